/*
 * Shows the event log records from the business layer in a read-only grid, where the user can
 * sort, refresh, delete selected rows or clear the whole log. The constructor restores the saved
 * window geometry, seeds a multi-column sort order and loads the grid. PopulateDataGrid reloads
 * the rows on F5, on Refresh and after clearing. Sorting uses two parallel lists, column names and
 * "A"/"D" directions, held in priority order: a header click moves that column to the front, and
 * the SortCompare handler walks both lists to compare each pair of rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BL;
using DevExpress.XtraEditors;
using MediaServerConstants;
using DTO;
using UI.Properties;

namespace UI
{
	public class FormEventLogViewer : XtraForm
	{
		private IContainer components;

		private DataGridView dgvEventLog;

		private DataGridViewTextBoxColumn Id;

		private DataGridViewTextBoxColumn DateTime;

		private DataGridViewTextBoxColumn Info;

		private DataGridViewTextBoxColumn Data;

		private DataGridViewTextBoxColumn Severity;

		private SplitContainer splitContainer1;

		private SimpleButton buttonClose;

		private SimpleButton buttonDelete;

		private ToolTip toolTip1;

		private SimpleButton buttonHelp;

		private SimpleButton buttonRefresh;

		/// <summary>
		/// Grid column names in sort priority order, with index 0 as the primary key; it must stay
		/// index-aligned with _sortDirections.
		/// </summary>
		private readonly ArrayList _sortColumns = new ArrayList();

		/// <summary>
		/// "A" for ascending or "D" for descending, for the column at the same index in
		/// _sortColumns.
		/// </summary>
		private readonly ArrayList _sortDirections = new ArrayList();

		private SimpleButton buttonClearList;

		public FormEventLogViewer()
		{
			InitializeComponent();

			Common.GeometryFromString(Settings.Default.GeometryFormEventLogViewer, this);

			// The starting order sorts Id descending first, with the other columns ascending as
			// tie-breakers.
			_sortColumns.Add("Id");
			_sortColumns.Add("DateTime");
			_sortColumns.Add("Info");
			_sortColumns.Add("Data");
			_sortColumns.Add("Severity");
			_sortDirections.Add("D");
			_sortDirections.Add("A");
			_sortDirections.Add("A");
			_sortDirections.Add("A");
			_sortDirections.Add("A");

			PopulateDataGrid();
		}

		private void PopulateDataGrid()
		{
			using (new Common.WaitCursor(this))
			{
				// Clearing first keeps a reload from appending duplicate rows.
				dgvEventLog.Rows.Clear();
				foreach (DTO.EventLog item in global::BL.EventLog.GetAll())
				{
					dgvEventLog.Rows.Add(item.Id,
					                     item.DateTime,
					                     item.Info,
					                     item.Data,
					                     item.Severity);
				}
				// Ascending is always passed so the grid uses SortResult exactly as returned; the
				// real direction of each key comes from _sortDirections inside SortCompare.
				dgvEventLog.Sort(dgvEventLog.Columns[0], ListSortDirection.Ascending);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F5 is handled here, before any child control gets it; returning true marks the key
			// as consumed.
			if (keyData == Keys.F5)
			{
				PopulateDataGrid();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Cells are cast back to their stored types, so the row values added in PopulateDataGrid
		/// must keep these types and this column order.
		/// </summary>
		private void DgvEventLog_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
		{
			DataGridViewRow dataGridViewRow1 = dgvEventLog.Rows[e.RowIndex1];
			DataGridViewRow dataGridViewRow2 = dgvEventLog.Rows[e.RowIndex2];

			var item1 = new DTO.EventLog();
			item1.Id				= (int)dataGridViewRow1.Cells[0].Value;
			item1.DateTime		= (System.DateTime)dataGridViewRow1.Cells[1].Value;
			item1.Info			= dataGridViewRow1.Cells[2].Value.ToString();
			item1.Data			= dataGridViewRow1.Cells[3].Value.ToString();
			item1.Severity		= (int)dataGridViewRow1.Cells[4].Value;

			var item2 = new DTO.EventLog();
			item2.Id				= (int)dataGridViewRow2.Cells[0].Value;
			item2.DateTime		= (System.DateTime)dataGridViewRow2.Cells[1].Value;
			item2.Info			= dataGridViewRow2.Cells[2].Value.ToString();
			item2.Data			= dataGridViewRow2.Cells[3].Value.ToString();
			item2.Severity		= (int)dataGridViewRow2.Cells[4].Value;

			int result = 0;
			// Keys are tried in priority order, and once result is nonzero the result == 0 checks
			// skip the later keys. Example: with order Severity "A", Id "D", two severity-2 rows
			// tie, then ids 5 and 7 give -1 * -1 = 1, so id 7 sorts first.
			for (int s = 0; s < _sortColumns.Count; s++)
			{
				int direction = _sortDirections[s].ToString() == "A" ? 1 : -1;
				if (result == 0 && _sortColumns[s].ToString() == "Id")
				{
					result = item1.Id.CompareTo(item2.Id) * direction;
				}
				if (result == 0 && _sortColumns[s].ToString() == "DateTime")
				{
					result = item1.DateTime.CompareTo(item2.DateTime) * direction;
				}
				if (result == 0 && _sortColumns[s].ToString() == "Info")
				{
					result = item1.Info.CompareTo(item2.Info) * direction;
				}
				if (result == 0 && _sortColumns[s].ToString() == "Data")
				{
					result = item1.Data.CompareTo(item2.Data) * direction;
				}
				if (result == 0 && _sortColumns[s].ToString() == "Severity")
				{
					result = item1.Severity.CompareTo(item2.Severity) * direction;
				}
			}

			e.SortResult = result;
			// Handled tells the grid to use SortResult instead of its own cell comparison.
			e.Handled = true;
		}

		private void DgvEventLog_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}

			// Example: with order [Id, DateTime, Info, Data, Severity], clicking Info (index 2)
			// inserts it at 0, then RemoveAt(3) drops the old copy, giving [Info, Id, DateTime,
			// Data, Severity]. Its direction moves with it unchanged. Clicking the column that is
			// already first only toggles its direction.
			int columnIndex = _sortColumns.IndexOf(dgvEventLog.Columns[e.ColumnIndex].Name);
			if (columnIndex == 0)
			{
				_sortDirections[0] = _sortDirections[0].ToString() == "A" ? "D" : "A";
			}
			else
			{
				_sortColumns.Insert(0, _sortColumns[columnIndex]);
				_sortColumns.RemoveAt(columnIndex + 1);
				_sortDirections.Insert(0, _sortDirections[columnIndex]);
				_sortDirections.RemoveAt(columnIndex + 1);
			}
			// Any sort call routes through SortCompare, which applies the whole priority list and
			// not just the clicked column.
			dgvEventLog.Sort(dgvEventLog.Columns[e.ColumnIndex], ListSortDirection.Ascending);
		}

		private void DgvEventLog_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			try
			{
				// The record is deleted in the business layer while the grid is still about to
				// remove the row.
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
				foreach (DataGridViewRow dataGridViewRow in dgvEventLog.SelectedRows)
				{
					DeleteRecord(dataGridViewRow);
					dgvEventLog.Rows.Remove(dataGridViewRow);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Static, so it reaches the form for the wait cursor through the row's grid. An
		/// ApplicationException is shown here and not rethrown; other exceptions reach the caller's
		/// handler.
		/// </summary>
		private static void DeleteRecord(DataGridViewRow row)
		{
			using (new Common.WaitCursor(row.DataGridView.FindForm()))
			{
				try
				{
					// Cell 0 is the hidden Id column, which serves as the record key.
					global::BL.EventLog.DeleteById((int)row.Cells[0].Value);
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

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			Help.ShowPopup(buttonHelp,
			               "Browse through the log-records." + Environment.NewLine +
			               Environment.NewLine +
			               "Click a columnheader to sort on that column." + Environment.NewLine +
			               Environment.NewLine +
			               "To delete data:" + Environment.NewLine +
			               "1. select 1 or more rows by clicking the rowheaders on the left;"	+ Environment.NewLine +
			               "2. press or click Delete to delete the selected row(s).",
			               new Point(Cursor.Position.X, Cursor.Position.Y));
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
			// Cancel leaves the log untouched; OK deletes every record and then reloads, so the
			// grid shows the emptied log.
			if (XtraMessageBox.Show("Are you sure you want to empty the whole event log?",
			                        Constants.ApplicationName,
			                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				return;
			}

			try
			{
				global::BL.EventLog.DeleteAll();
				PopulateDataGrid();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void FormEventLogViewer_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// The constructor reads this setting back through GeometryFromString.
				Settings.Default.GeometryFormEventLogViewer = Common.GeometryToString(this);
				Settings.Default.Save();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void FormEventLogViewer_Load(object sender, EventArgs e)
		{
			// The prefix is added only when it is missing, so the title never gets the application
			// name twice.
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

		/// <summary>
		/// Every column uses Programmatic sort mode, so header clicks do not sort by themselves;
		/// ColumnHeaderMouseClick and SortCompare drive all ordering.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
		    DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
		    ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UI.FormEventLogViewer));
		    DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
		    DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
		    DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
		    DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
		    DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
		    DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
		    DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
		    DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
		    DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
		    this.dgvEventLog = new System.Windows.Forms.DataGridView();
		    this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
		    this.DateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
		    this.Info = new System.Windows.Forms.DataGridViewTextBoxColumn();
		    this.Data = new System.Windows.Forms.DataGridViewTextBoxColumn();
		    this.Severity = new System.Windows.Forms.DataGridViewTextBoxColumn();
		    this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		    this.buttonClearList = new DevExpress.XtraEditors.SimpleButton();
		    this.buttonRefresh = new DevExpress.XtraEditors.SimpleButton();
		    this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
		    this.buttonHelp = new DevExpress.XtraEditors.SimpleButton();
		    this.buttonDelete = new DevExpress.XtraEditors.SimpleButton();
		    this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		    ((System.ComponentModel.ISupportInitialize)(this.dgvEventLog)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
		    this.splitContainer1.Panel1.SuspendLayout();
		    this.splitContainer1.Panel2.SuspendLayout();
		    this.splitContainer1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // dgvEventLog
		    // 
		    this.dgvEventLog.AllowUserToAddRows = false;
		    this.dgvEventLog.AllowUserToOrderColumns = true;
		    this.dgvEventLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
		    this.dgvEventLog.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
		    this.dgvEventLog.CausesValidation = false;
		    this.dgvEventLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		    this.dgvEventLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.DateTime,
            this.Info,
            this.Data,
            this.Severity});
		    this.dgvEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.dgvEventLog.Location = new System.Drawing.Point(0, 0);
		    this.dgvEventLog.Name = "dgvEventLog";
		    this.dgvEventLog.ReadOnly = true;
		    this.dgvEventLog.RowHeadersWidth = 20;
		    this.dgvEventLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
		    this.dgvEventLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		    this.dgvEventLog.ShowEditingIcon = false;
		    this.dgvEventLog.Size = new System.Drawing.Size(750, 484);
		    this.dgvEventLog.TabIndex = 0;
		    this.toolTip1.SetToolTip(this.dgvEventLog, "\r\n");
		    this.dgvEventLog.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvEventLog_ColumnHeaderMouseClick);
		    this.dgvEventLog.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DgvEventLog_SortCompare);
		    this.dgvEventLog.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DgvEventLog_UserDeletingRow);
		    // 
		    // Id
		    // 
		    this.Id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
		    this.Id.HeaderText = "Id";
		    this.Id.Name = "Id";
		    this.Id.ReadOnly = true;
		    this.Id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
		    this.Id.Visible = false;
		    // 
		    // DateTime
		    // 
		    this.DateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
		    this.DateTime.HeaderText = "Date/time";
		    this.DateTime.Name = "DateTime";
		    this.DateTime.ReadOnly = true;
		    this.DateTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
		    this.DateTime.Width = 79;
		    // 
		    // Info
		    // 
		    dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		    this.Info.DefaultCellStyle = dataGridViewCellStyle1;
		    this.Info.HeaderText = "Info";
		    this.Info.Name = "Info";
		    this.Info.ReadOnly = true;
		    this.Info.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
		    // 
		    // Data
		    // 
		    this.Data.DataPropertyName = "Data";
		    dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		    this.Data.DefaultCellStyle = dataGridViewCellStyle2;
		    this.Data.HeaderText = "Data";
		    this.Data.Name = "Data";
		    this.Data.ReadOnly = true;
		    this.Data.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
		    // 
		    // Severity
		    // 
		    this.Severity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
		    this.Severity.HeaderText = "Severity";
		    this.Severity.Name = "Severity";
		    this.Severity.ReadOnly = true;
		    this.Severity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
		    this.Severity.Width = 72;
		    // 
		    // splitContainer1
		    // 
		    this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
		    this.splitContainer1.IsSplitterFixed = true;
		    this.splitContainer1.Location = new System.Drawing.Point(0, 0);
		    this.splitContainer1.Name = "splitContainer1";
		    this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
		    // 
		    // splitContainer1.Panel1
		    // 
		    this.splitContainer1.Panel1.Controls.Add(this.dgvEventLog);
		    // 
		    // splitContainer1.Panel2
		    // 
		    this.splitContainer1.Panel2.Controls.Add(this.buttonClearList);
		    this.splitContainer1.Panel2.Controls.Add(this.buttonRefresh);
		    this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
		    this.splitContainer1.Panel2.Controls.Add(this.buttonHelp);
		    this.splitContainer1.Panel2.Controls.Add(this.buttonDelete);
		    this.splitContainer1.Size = new System.Drawing.Size(750, 519);
		    this.splitContainer1.SplitterDistance = 484;
		    this.splitContainer1.TabIndex = 2;
		    // 
		    // buttonClearList
		    // 
		    this.buttonClearList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.buttonClearList.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.buttonClearList.Appearance.Options.UseFont = true;
		    this.buttonClearList.BackgroundImage = global::UI.Properties.Resources.Actions_edit_clear_list;
		    this.buttonClearList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
		    this.buttonClearList.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("buttonClearList.Image")));
		    this.buttonClearList.Location = new System.Drawing.Point(33, 3);
		    this.buttonClearList.Name = "buttonClearList";
		    this.buttonClearList.Size = new System.Drawing.Size(27, 23);
		    toolTipTitleItem3.Text = "Clear";
		    toolTipItem3.LeftIndent = 6;
		    toolTipItem3.Text = "Remove all items from the event log.";
		    superToolTip2.Items.Add(toolTipTitleItem3);
		    superToolTip2.Items.Add(toolTipItem3);
		    this.buttonClearList.SuperTip = superToolTip2;
		    this.buttonClearList.TabIndex = 4;
		    this.buttonClearList.Click += new System.EventHandler(this.ButtonClearList_Click);
		    // 
		    // buttonRefresh
		    // 
		    this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.buttonRefresh.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.buttonRefresh.Appearance.Options.UseFont = true;
		    this.buttonRefresh.BackgroundImage = global::UI.Properties.Resources.Refresh;
		    this.buttonRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
		    this.buttonRefresh.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("buttonRefresh.Image")));
		    this.buttonRefresh.Location = new System.Drawing.Point(63, 3);
		    this.buttonRefresh.Name = "buttonRefresh";
		    this.buttonRefresh.Size = new System.Drawing.Size(27, 23);
		    toolTipTitleItem4.Text = "Refresh (F5)";
		    toolTipItem4.LeftIndent = 6;
		    toolTipItem4.Text = "Reload all eventlog items from the database.\r\nAs long as the service is running " +
		        "new eventlog items can be added. Use this option to see all items, including any" +
		        " newly added items.";
		    superToolTip3.Items.Add(toolTipTitleItem4);
		    superToolTip3.Items.Add(toolTipItem4);
		    this.buttonRefresh.SuperTip = superToolTip3;
		    this.buttonRefresh.TabIndex = 1;
		    this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
		    // 
		    // buttonClose
		    // 
		    this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.buttonClose.Location = new System.Drawing.Point(672, 3);
		    this.buttonClose.Name = "buttonClose";
		    this.buttonClose.Size = new System.Drawing.Size(75, 23);
		    this.buttonClose.TabIndex = 3;
		    this.buttonClose.Text = "Close";
		    this.toolTip1.SetToolTip(this.buttonClose, "Close form    (Esc)");
		    this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
		    // 
		    // buttonHelp
		    // 
		    this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.buttonHelp.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.buttonHelp.Appearance.Options.UseFont = true;
		    this.buttonHelp.Location = new System.Drawing.Point(101, 3);
		    this.buttonHelp.Name = "buttonHelp";
		    this.buttonHelp.Size = new System.Drawing.Size(27, 23);
		    this.buttonHelp.TabIndex = 2;
		    this.buttonHelp.Text = "?";
		    this.toolTip1.SetToolTip(this.buttonHelp, "Help");
		    this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
		    // 
		    // buttonDelete
		    // 
		    this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.buttonDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
		    this.buttonDelete.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("buttonDelete.Image")));
		    this.buttonDelete.Location = new System.Drawing.Point(3, 3);
		    this.buttonDelete.LookAndFeel.SkinName = "Money Twins";
		    this.buttonDelete.Name = "buttonDelete";
		    this.buttonDelete.Size = new System.Drawing.Size(27, 23);
		    toolTipTitleItem5.Text = "Delete (Del)";
		    toolTipItem5.LeftIndent = 6;
		    toolTipItem5.Text = "Delete the selected record(s) from the list.";
		    superToolTip4.Items.Add(toolTipTitleItem5);
		    superToolTip4.Items.Add(toolTipItem5);
		    this.buttonDelete.SuperTip = superToolTip4;
		    this.buttonDelete.TabIndex = 0;
		    this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
		    // 
		    // FormEventLogViewer
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.CancelButton = this.buttonClose;
		    this.ClientSize = new System.Drawing.Size(750, 519);
		    this.Controls.Add(this.splitContainer1);
		    this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
		    this.Name = "FormEventLogViewer";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		    this.Text = "Event Log";
		    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEventLogViewer_FormClosing);
		    this.Load += new System.EventHandler(this.FormEventLogViewer_Load);
		    ((System.ComponentModel.ISupportInitialize)(this.dgvEventLog)).EndInit();
		    this.splitContainer1.Panel1.ResumeLayout(false);
		    this.splitContainer1.Panel2.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
		    this.splitContainer1.ResumeLayout(false);
		    this.ResumeLayout(false);

		}

	}
}
