/*
 * Edits one transformation's trigger settings: its polling interval, whether the source timestamp
 * is checked, and the transformation it depends on. SetTransformation loads these values into the
 * editors and fills the dependency list from DataManager.CurrentJob. The change handlers then
 * write each edit back to DataManager.CurrentTransformation. Every handler does nothing while
 * DataManager.ObserveChanges is false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UI.Extensions;

namespace UI.GroupControls
{
    public partial class GCTriggersControl : DevExpress.XtraEditors.XtraUserControl
    {
        public GCTriggersControl()
        {
            InitializeComponent();
        }

        public void SetTransformation(DTO.Transformation transformation)
        {
            timeEditPollingInterval.EditValue = transformation.PollingInterval;
            checkEditCheckSourceTimestamp.EditValue = transformation.CheckSourceTimestamp;

            // The dependency row is hidden for Panopto transformations and shown for every other
            // kind.
            layoutControlItemTfDependentTf.Visibility =
                transformation.TransformationDef.TransformationDefNameAsEnum == DTO.Enums.TransformationDefName.Panopto
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            
            // With no current job the lookup keeps whatever list and selection it already had.
            FillLookUpDependentTf(DataManager.CurrentJob, transformation);
        }

        private void TfDetails_Click(object sender, EventArgs e)
        {
            
        }

        private void PollingInterval_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges)
                return;

            // A value cleared with the editor's delete button is stored as null.
            if (timeEditPollingInterval.EditValue == null)
            {
                DataManager.CurrentTransformation.PollingInterval = null;
                return;
            }

            DateTime time = timeEditPollingInterval.Time;
            // Only the time of day counts, so 0:00:00, the editor's initial value, is also stored
            // as null; a zero interval and an empty one mean the same.
            if (time.Hour == 0 && time.Minute == 0 && time.Second == 0)
            {
                DataManager.CurrentTransformation.PollingInterval = null;
                return;
            }

            DataManager.CurrentTransformation.PollingInterval = time;
        }

        private void TfDependantTf_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;

            BL.Transformation.Disconnect(DataManager.CurrentJob, DataManager.CurrentTransformation);

            if (lookUpEditTfDepTf.EditValue != null && (int)lookUpEditTfDepTf.EditValue!=0)
            {
                // The selected row's Id picks the matching transformation from the current job's
                // list.
                DTO.Transformation transformation = (DataManager.CurrentJob.Transformations.Find(t => t.Id == (int)lookUpEditTfDepTf.GetColumnValue("Id")));
                BL.Transformation.Connect(DataManager.CurrentTransformation, transformation);
            }
        }

        private void CheckEditCheckSourceTimestampEditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges)
                return;

            DataManager.CurrentTransformation.CheckSourceTimestamp =  checkEditCheckSourceTimestamp.Checked;
        }

        private void FillLookUpDependentTf(DTO.Job job, DTO.Transformation transformation)
        {
            if (job != null)
            {
                // Only transformations that BL.Job.TfCanLink accepts for this one are offered,
                // ordered by SequenceNumber.
                List<DTO.Transformation> tfList = job.Transformations.FindAll(t => BL.Job.TfCanLink(
                    job,
                    transformation,
                    t,
                    true));
                tfList.Sort((t1, t2) => t1.SequenceNumber.CompareTo(t2.SequenceNumber));
                // The placeholder keeps its default Id, which the edit handler treats as no
                // dependency.
                tfList.Insert(0, new DTO.Transformation() { TransformationName = "<none>" });

                lookUpEditTfDepTf.Properties.DataSource = tfList;
                // A missing DependentTransformationId becomes 0 and selects the placeholder at
                // index 0; an id not in the list gives -1.
                lookUpEditTfDepTf.ItemIndex = tfList.FindIndex(t => t.Id == transformation.DependentTransformationId.GetValueOrDefault(0));
            }
        }
    }
}
