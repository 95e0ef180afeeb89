/*
 * Shows one job in a panel of editors and writes each edit back into DataManager.CurrentJob. The
 * owner calls Initialize to hand over the JobsHelperClass, and InitMaxSizes if lengths should be
 * limited, then SetJob for each job shown. Every change handler returns while ObserveChanges is
 * off or no job is current. The destination directory can be typed or picked with the ellipsis
 * button, and a picked directory goes through the same change handler as typing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DTO;

namespace UI.GroupControls
{
    /// <summary>
    /// The job-details panel: id, name, enabled, default destination directory and description of
    /// the current job. Edits go straight into DataManager.CurrentJob; enabling goes through
    /// JobsHelperClass.JobEnable, which validates the job first.
    /// </summary>
    public class GCJobDetails : XtraUserControl
    {
        private readonly GroupControl groupControlJob;
        private readonly DevExpress.XtraLayout.LayoutControl layoutControlJob;
        private readonly TextEdit textEditJobId;
        private readonly TextEdit textEditJobName;
        private readonly CheckEdit checkEditJobEnabled;
        private readonly ButtonEdit buttonEditJobDestinationDir;
        private readonly MemoEdit memoEditJobDescription;
        /// <summary>
        /// Set by Initialize, which must run before a job is shown with changes observed, because
        /// the Enabled handler calls it.
        /// </summary>
        private JobsHelperClass _jobsHelperClass;

        public GCJobDetails()
        {
            groupControlJob = new GroupControl { Dock = DockStyle.Fill, Text = "Job details" };
            layoutControlJob = new DevExpress.XtraLayout.LayoutControl { Dock = DockStyle.Fill };
            textEditJobId = new TextEdit { Name = "textEditJobId" };
            // The id is shown but never written back; no handler is attached to this editor.
            textEditJobId.Properties.ReadOnly = true;
            textEditJobName = new TextEdit { Name = "textEditJobName" };
            checkEditJobEnabled = new CheckEdit { Name = "checkEditJobEnabled", Text = "" };
            buttonEditJobDestinationDir = new ButtonEdit { Name = "buttonEditJobDestinationDir" };
            buttonEditJobDestinationDir.Properties.Buttons.Clear();
            // The default buttons are cleared and one ellipsis button is added. Its Tag "Explore"
            // is what JobDestinationDir_ButtonClick checks.
            buttonEditJobDestinationDir.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis) { Tag = "Explore" });
            memoEditJobDescription = new MemoEdit { Name = "memoEditJobDescription" };
            layoutControlJob.Root.AddItem("Id:", textEditJobId);
            layoutControlJob.Root.AddItem("Name:", textEditJobName);
            layoutControlJob.Root.AddItem("Enabled:", checkEditJobEnabled);
            layoutControlJob.Root.AddItem("Default destination directory:", buttonEditJobDestinationDir);
            layoutControlJob.Root.AddItem("Description:", memoEditJobDescription);
            groupControlJob.Controls.Add(layoutControlJob);
            Controls.Add(groupControlJob);

            textEditJobName.EditValueChanged += JobName_EditValueChanged;
            checkEditJobEnabled.CheckedChanged += JobEnabled_CheckedChanged;
            buttonEditJobDestinationDir.EditValueChanged += JobDestinationDir_EditValueChanged;
            buttonEditJobDestinationDir.ButtonClick += JobDestinationDir_ButtonClick;
            memoEditJobDescription.EditValueChanged += JobDescription_EditValueChanged;
        }

        internal void Initialize(JobsHelperClass jobsHelperClass)
        {
            _jobsHelperClass = jobsHelperClass;
        }

        /// <summary>
        /// Editor lengths are limited to the MaxLength declared on the matching Job properties.
        /// </summary>
        public void InitMaxSizes()
        {
            // The property names are passed as strings, so they must follow any rename of JobName
            // or DefaultDestinationDirectory.
            textEditJobName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Job), "JobName");
            buttonEditJobDestinationDir.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Job), "DefaultDestinationDirectory");
        }

        /// <summary>
        /// Shows the job; the caller turns DataManager.ObserveChanges off around this, so filling
        /// the editors writes nothing back.
        /// </summary>
        public void SetJob(Job job)
        {
            // For a job named Nightly the caption reads "Job details - Nightly". With null, every
            // editor is cleared, the box unchecked and the whole control disabled.
            groupControlJob.Text = job == null ? "Job details" : "Job details - " + job.JobName;
            textEditJobId.EditValue = job == null ? "" : job.Id.ToString();
            textEditJobName.EditValue = job == null ? "" : job.JobName ?? "";
            // Setting Checked fires JobEnabled_CheckedChanged; with changes observed, loading a
            // job would enable or disable it.
            checkEditJobEnabled.Checked = job != null && job.Enabled;
            buttonEditJobDestinationDir.EditValue = job == null ? "" : job.DefaultDestinationDirectory ?? "";
            memoEditJobDescription.EditValue = job == null ? "" : job.Description ?? "";
            Enabled = job != null;
        }

        private void JobName_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges || DataManager.CurrentJob == null) return;
            // A blank name is not stored, as in the tree's in-place rename.
            if (String.IsNullOrWhiteSpace(textEditJobName.EditValue as string)) return;
            // The editor keeps showing the blank text while the job keeps its previous name.
            DataManager.CurrentJob.JobName = textEditJobName.EditValue.ToString();
        }

        private void JobEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges || DataManager.CurrentJob == null) return;
            // The new check state goes to JobEnable rather than straight onto the job.
            _jobsHelperClass.JobEnable(checkEditJobEnabled.Checked);
        }

        private void JobDestinationDir_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges || DataManager.CurrentJob == null) return;
            // A null editor value is stored as an empty string, not null.
            DataManager.CurrentJob.DefaultDestinationDirectory = (buttonEditJobDestinationDir.EditValue ?? "").ToString();
        }

        private void JobDestinationDir_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Runs even while ObserveChanges is off, but only for the Explore button and only with
            // a current job.
            if (DataManager.CurrentJob == null || e.Button.Tag == null || e.Button.Tag.ToString() != "Explore") return;
            // The picker starts at the job's stored directory. A null result leaves the editor
            // unchanged. A chosen directory is set as EditValue and so stored by
            // JobDestinationDir_EditValueChanged.
            string directory = Common.DirectoryPicker(DataManager.CurrentJob.DefaultDestinationDirectory, true);
            if (directory != null)
                buttonEditJobDestinationDir.EditValue = directory;
        }

        private void JobDescription_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges || DataManager.CurrentJob == null) return;
            // As with the directory, a null description becomes an empty string.
            DataManager.CurrentJob.Description = (memoEditJobDescription.EditValue ?? "").ToString();
        }
    }
}
