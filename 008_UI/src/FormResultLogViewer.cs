/*
 * Shows the result log in a read-only grid, newest first by the hidden Id column. Rows can be
 * deleted with the grid's delete key or by selection with the X button, the whole log emptied
 * after confirmation, and the grid reloaded by button or F5. All data comes from and goes to
 * BL.ResultLog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MediaServerConstants;

namespace UI
{
	/// <summary>
	/// The result log (the messages of the transformations, with their job and transformation
	/// names), built like FormEventLogViewer: browse, sort, delete rows, clear, refresh.
	/// </summary>
	public class FormResultLogViewer : XtraForm
	{
		private IContainer components;
		private DataGridView dgvResultLog;
		private DataGridViewTextBoxColumn Id;
		private DataGridViewTextBoxColumn DateTime;
		private DataGridViewTextBoxColumn JobName;
		private DataGridViewTextBoxColumn TransformationName;
		private DataGridViewTextBoxColumn Info;
		private DataGridViewTextBoxColumn Severity;
		private SplitContainer splitContainer1;
		private SimpleButton buttonClose;
		private SimpleButton buttonDelete;
		private SimpleButton buttonRefresh;
		private SimpleButton buttonClearList;
		private ToolTip toolTip1;

		public FormResultLogViewer()
		{
			InitializeComponent();
			PopulateDataGrid();
		}

		private void PopulateDataGrid()
		{
			using (new Common.WaitCursor(this))
			{
				dgvResultLog.Rows.Clear();
				foreach (DTO.ResultLogWithParents item in global::BL.ResultLog.GetAllWithParents())
				{
					// Values go in the column order of InitializeComponent; Id must stay first, as
					// DeleteRecord reads Cells[0] as an int and the sort uses Columns[0].
					dgvResultLog.Rows.Add(item.Id,
					                      item.DateTime,
					                      item.JobName,
					                      item.TransformationName,
					                      item.Info,
					                      item.Severity);
				}
				// Newest first.
				dgvResultLog.Sort(dgvResultLog.Columns[0], ListSortDirection.Descending);
			}
		}

		/// <summary>
		/// F5 is caught at form level so it reloads from any focused control; returning true ends
		/// further handling of the key.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F5)
			{
				PopulateDataGrid();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Runs when the user deletes a row with the keyboard; e.Cancel is never set, so the grid
		/// removes the row whatever the database delete did.
		/// </summary>
		private void DgvResultLog_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			try
			{
				DeleteRecord(e.Row);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			try
			{
				// Each row is deleted in the database before it leaves the grid; an exception
				// other than ApplicationException ends the loop, and the rows not yet reached
				// stay.
				foreach (DataGridViewRow dataGridViewRow in dgvResultLog.SelectedRows)
				{
					DeleteRecord(dataGridViewRow);
					dgvResultLog.Rows.Remove(dataGridViewRow);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// An ApplicationException from the delete is shown here and swallowed, so the caller goes
		/// on; any other exception reaches the caller's handler.
		/// </summary>
		private static void DeleteRecord(DataGridViewRow row)
		{
			using (new Common.WaitCursor(row.DataGridView.FindForm()))
			{
				try
				{
					global::BL.ResultLog.DeleteById((int)row.Cells[0].Value);
				}
				catch (ApplicationException ex)
				{
					XtraMessageBox.Show(ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void ButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonRefresh_Click(object sender, EventArgs e)
		{
			try
			{
				PopulateDataGrid();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ButtonClearList_Click(object sender, EventArgs e)
		{
			if (XtraMessageBox.Show("Are you sure you want to empty the whole result log?",
			                        Constants.ApplicationName,
			                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				return;
			}

			try
			{
				// Reloaded after emptying so the grid shows what the database now holds.
				global::BL.ResultLog.DeleteAll();
				PopulateDataGrid();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void FormResultLogViewer_Load(object sender, EventArgs e)
		{
			// The application name is prefixed only when missing, so a second Load keeps a single
			// prefix.
			if (!Text.StartsWith(Constants.ApplicationName))
			{
				Text = Constants.ApplicationName + @" - " + Text;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			var wrapStyle = new DataGridViewCellStyle { WrapMode = DataGridViewTriState.True };
			dgvResultLog = new DataGridView();
			Id = new DataGridViewTextBoxColumn();
			DateTime = new DataGridViewTextBoxColumn();
			JobName = new DataGridViewTextBoxColumn();
			TransformationName = new DataGridViewTextBoxColumn();
			Info = new DataGridViewTextBoxColumn();
			Severity = new DataGridViewTextBoxColumn();
			splitContainer1 = new SplitContainer();
			buttonClearList = new SimpleButton();
			buttonRefresh = new SimpleButton();
			buttonClose = new SimpleButton();
			buttonDelete = new SimpleButton();
			toolTip1 = new ToolTip(components);
			((ISupportInitialize)dgvResultLog).BeginInit();
			((ISupportInitialize)splitContainer1).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			SuspendLayout();
			//
			// dgvResultLog
			//
			dgvResultLog.AllowUserToAddRows = false;
			dgvResultLog.AllowUserToOrderColumns = true;
			dgvResultLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dgvResultLog.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			dgvResultLog.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvResultLog.Columns.AddRange(new DataGridViewColumn[] { Id, DateTime, JobName, TransformationName, Info, Severity });
			dgvResultLog.Dock = DockStyle.Fill;
			dgvResultLog.Name = "dgvResultLog";
			dgvResultLog.ReadOnly = true;
			dgvResultLog.RowHeadersWidth = 20;
			dgvResultLog.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dgvResultLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgvResultLog.TabIndex = 0;
			dgvResultLog.UserDeletingRow += DgvResultLog_UserDeletingRow;
			//
			// columns
			//
			Id.HeaderText = "Id";
			Id.Name = "Id";
			Id.Visible = false;
			DateTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			DateTime.HeaderText = "Date/time";
			DateTime.Name = "DateTime";
			JobName.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			JobName.HeaderText = "Job";
			JobName.Name = "JobName";
			TransformationName.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			TransformationName.HeaderText = "Transformation";
			TransformationName.Name = "TransformationName";
			Info.DefaultCellStyle = wrapStyle;
			Info.HeaderText = "Info";
			Info.Name = "Info";
			Severity.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			Severity.HeaderText = "Severity";
			Severity.Name = "Severity";
			//
			// splitContainer1
			//
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.FixedPanel = FixedPanel.Panel2;
			splitContainer1.IsSplitterFixed = true;
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = Orientation.Horizontal;
			splitContainer1.Panel1.Controls.Add(dgvResultLog);
			splitContainer1.Panel2.Controls.Add(buttonClearList);
			splitContainer1.Panel2.Controls.Add(buttonRefresh);
			splitContainer1.Panel2.Controls.Add(buttonClose);
			splitContainer1.Panel2.Controls.Add(buttonDelete);
			splitContainer1.Size = new Size(750, 519);
			splitContainer1.SplitterDistance = 484;
			splitContainer1.TabIndex = 2;
			//
			// buttonDelete
			//
			buttonDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonDelete.Location = new Point(3, 3);
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new Size(27, 23);
			buttonDelete.TabIndex = 0;
			buttonDelete.Text = "X";
			toolTip1.SetToolTip(buttonDelete, "Delete the selected record(s) from the list.");
			buttonDelete.Click += ButtonDelete_Click;
			//
			// buttonClearList
			//
			buttonClearList.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonClearList.BackgroundImage = global::UI.Properties.Resources.Actions_edit_clear_list;
			buttonClearList.BackgroundImageLayout = ImageLayout.Zoom;
			buttonClearList.Location = new Point(33, 3);
			buttonClearList.Name = "buttonClearList";
			buttonClearList.Size = new Size(27, 23);
			buttonClearList.TabIndex = 4;
			toolTip1.SetToolTip(buttonClearList, "Remove all items from the result log.");
			buttonClearList.Click += ButtonClearList_Click;
			//
			// buttonRefresh
			//
			buttonRefresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			buttonRefresh.BackgroundImage = global::UI.Properties.Resources.Refresh;
			buttonRefresh.BackgroundImageLayout = ImageLayout.Zoom;
			buttonRefresh.Location = new Point(63, 3);
			buttonRefresh.Name = "buttonRefresh";
			buttonRefresh.Size = new Size(27, 23);
			buttonRefresh.TabIndex = 1;
			toolTip1.SetToolTip(buttonRefresh, "Reload all result log items from the database (F5).");
			buttonRefresh.Click += ButtonRefresh_Click;
			//
			// buttonClose
			//
			buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(672, 3);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new Size(75, 23);
			buttonClose.TabIndex = 3;
			buttonClose.Text = "Close";
			toolTip1.SetToolTip(buttonClose, "Close form    (Esc)");
			buttonClose.Click += ButtonClose_Click;
			//
			// FormResultLogViewer
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new Size(750, 519);
			Controls.Add(splitContainer1);
			Name = "FormResultLogViewer";
			Text = "Result Log";
			Load += FormResultLogViewer_Load;
			((ISupportInitialize)dgvResultLog).EndInit();
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer1).EndInit();
			splitContainer1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
