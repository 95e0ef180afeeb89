/*
 * Makes a set of job, transformation, source and filter objects current in DataManager and shows
 * them in the tree, the ribbon, the job diagram and the detail panels. DataToScreen is the entry
 * point: it first makes each requested object belong to the one above it, then moves the focus up
 * to the nearest object that exists. Only then does it store the objects in DataManager, with
 * ObserveChanges turned off, and rebuild what the refresh flags ask for. JobCcFill loads the job
 * list, and the change events it subscribes to drive the status methods that enable the save and
 * undo buttons. Before any popup menu opens, the diagram control under the mouse is stored in
 * _popupControl.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using DTO;
using DTO.Enums;
using UI.Properties;

namespace UI
{
    /// <summary>
    /// The display path: filling the job list, showing the current job, transformation, source and
    /// filter in the tree, the diagram and the detail panels, and the menus that go with them.
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// Handed to every filter editor that DataToScreen builds; it starts as an empty array, not
        /// null.
        /// </summary>
        private System.Drawing.Color[] _customColors = new System.Drawing.Color[0];

        #region Initialization

        /// <summary>
        /// Runs once during setup: the source tabs get the source popup menu, and the tab pages
        /// that SourcesToScreen creates later get the same menu one by one.
        /// </summary>
        private void InitTabControls()
        {
            gcFilters.InitTabControls(ribbonControl, popupMenuFilter);
            xtraTabControlSources.SelectedPageChanged += Source_SelectedTabChanged;
            xtraTabControlSources.Click += Sources_Click;
            xtraTabControlSources.Enter += Source_TabEnter;
            xtraTabControlSources.CustomHeaderButtonClick += Source_CustomTabButtonClick;
            // A click on the group box goes to the same handler as a click on the tabs.
            gcSources.Click += Sources_Click;
            ribbonControl.Manager.SetPopupContextMenu(xtraTabControlSources, popupMenuSource);
            // A focus change in the tree shows the selected object (after the tree's short delay).
            _treeListManager.TreeList.FocusedNodeChanged += _treeListManager.TreeList_FocusedNodeChanged;
        }

        /// <summary>
        /// Fills the "add transformation" submenu with one item per transformation type; the
        /// item's Tag holds the type for TfAdd_ItemClick.
        /// </summary>
        private void InitTfAddSelectType()
        {
            // Cleared first, so calling this again replaces the items instead of adding a second
            // copy.
            iTfAdd.ItemLinks.Clear();
            foreach (TransformationDef transformationDef in DAL.TransformationDef.GetAllOrderByName())
            {
                // The glyph is taken from the tree's image collection, with the transformation
                // type's name as the key.
                var barButtonItem = new BarButtonItem
                {
                    Caption = transformationDef.Label,
                    Tag = transformationDef,
                    Glyph = imageCollectionTreeviewSelect.Images[transformationDef.TransformationDefName]
                };
                barButtonItem.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItem.SuperTip.Items.AddTitle(transformationDef.Label);
                barButtonItem.SuperTip.Items.Add(transformationDef.Description);
                barButtonItem.ItemClick += TfAdd_ItemClick;
                iTfAdd.ItemLinks.Add(barButtonItem);
            }
        }

        /// <summary>
        /// The link and transformation menus act on the diagram control they were opened on
        /// (PopupControl); opened anywhere else they act on the current transformation.
        /// </summary>
        private void PopupMenusSetEventhandlers()
        {
            // Every one of these menus gets the same BeforePopup handler, so whichever one opens,
            // _popupControl is set again for that popup.
            foreach (PopupMenu popupMenu in new[] { popupMenuJobCc, popupMenuJob, popupMenuTf, popupMenuTfLink, popupMenuSource, popupMenuFilter, popupMenuPreview })
            {
                popupMenu.BeforePopup += PopupMenu_BeforePopup;
            }
        }

        private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            // MousePosition is in screen coordinates. PointToClient turns it into canvas
            // coordinates, so GetChildAtPoint can find the canvas's direct child under the
            // pointer, or null.
            Control control = xtraScrollableControlJobCanvas.GetChildAtPoint(xtraScrollableControlJobCanvas.PointToClient(MousePosition));
            // Only a control tagged with a transformation counts. Empty canvas or any other
            // control leaves _popupControl null, and the menu then acts on the current
            // transformation.
            _popupControl = control != null && control.Tag is DTO.Transformation ? control : null;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Each setting read here is the string SettingsSave writes for the same control, so the
        /// two methods must name the same controls and settings.
        /// </summary>
        private void SettingsRestore()
        {
            Common.GeometryFromString(Settings.Default.GeometryFormMain, this);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccTreeJob, sccTreeJob);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccDiagramDetails, sccDiagramDetails);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccJobOrTf, sccJobOrTf);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccTfSourcesAndFilters, sccTfSourcesAndFilters);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccTfDetailsTriggers, sccTfDetailsTriggers);
            Common.SetSplitterGeometryFromString(Settings.Default.GeometrySccSourcesFilters, sccSourcesFilters);
            Common.SetDockpanelGeometryFromString(Settings.Default.GeometryDockPanelRtbResults, dockPanelRtbResults);
        }

        private void SettingsSave()
        {
            Settings.Default.GeometryFormMain = Common.GeometryToString(this);
            Settings.Default.GeometrySccTreeJob = Common.SplitterGeometryToString(sccTreeJob);
            Settings.Default.GeometrySccDiagramDetails = Common.SplitterGeometryToString(sccDiagramDetails);
            Settings.Default.GeometrySccJobOrTf = Common.SplitterGeometryToString(sccJobOrTf);
            Settings.Default.GeometrySccTfSourcesAndFilters = Common.SplitterGeometryToString(sccTfSourcesAndFilters);
            Settings.Default.GeometrySccTfDetailsTriggers = Common.SplitterGeometryToString(sccTfDetailsTriggers);
            Settings.Default.GeometrySccSourcesFilters = Common.SplitterGeometryToString(sccSourcesFilters);
            Settings.Default.GeometryDockPanelRtbResults = Common.DockpanelGeometryToString(dockPanelRtbResults);
            // Writes the user settings to storage; without this call the values set above last
            // only for this session.
            Settings.Default.Save();
        }

        #endregion

        #region Jobs and their status

        /// <summary>
        /// Reads all jobs with everything below them from the database into a new job list, sorted
        /// by name, with no changes pending.
        /// </summary>
        private JobCc JobCcFill()
        {
            // Expanded = true makes the list's root show its jobs.
            var jobCc = new JobCc { Name = MediaServerConstants.Constants.ProductName, Expanded = true };
            jobCc.Jobs = BL.Job.GetAllOrderByName(int.MaxValue);
            foreach (Job job in jobCc.Jobs)
            {
                // The AcceptChanges that follows clears any change the renumbering records, so a
                // freshly read job shows as unsaved only after a real edit.
                BL.Job.SortAndRenumberTransformations(job);
                job.AcceptChanges();
                // The handler is attached after AcceptChanges, so clearing the load-time changes
                // cannot call OnJobChanged.
                job.DataChangedDetector.OnHasChangesChanged += OnJobChanged;
            }
            jobCc.AcceptChanges();
            // The same order applies to the list itself: accept first, then listen.
            jobCc.DataChangedDetector.OnHasChangesChanged += OnJobCcChanged;
            return jobCc;
        }

        /// <summary>
        /// "Save all" and "Undo all changes" are available while the job list has unsaved changes.
        /// </summary>
        private void JobCcReflectStatus()
        {
            // Before the first fill the list is null; that counts as unchanged and both buttons
            // stay off.
            bool hasChanges = DataManager.CurrentJobCc != null && DataManager.CurrentJobCc.HasChanges();
            iJobCcSave.Enabled = hasChanges;
            iJobCcUndoChanges.Enabled = hasChanges;
        }

        /// <summary>
        /// Shows a job's state: its tree icon and, for the current job, the save, undo and
        /// enable buttons. The job list counts as changed while any of its jobs has changes.
        /// </summary>
        private void JobReflectStatus(Job job)
        {
            // A null job returns before JobCcReflectStatus is reached; DataToScreen calls
            // JobCcReflectStatus on its own to cover that case.
            if (job == null) return;
            _treeListManager.TreeListSetJobIcon(job);
            // The list's flag is worked out again from its jobs each time. Example: two changed
            // jobs, one of them saved, and the list stays changed; once neither has changes, the
            // list is accepted.
            if (DataManager.CurrentJobCc?.Jobs.Exists(j => j.HasChanges()) == true)
                DataManager.CurrentJobCc.SetChanged();
            else
                DataManager.CurrentJobCc?.AcceptChanges();
            // These buttons act on the current job, so another job's change only updates its tree
            // icon.
            if (job == DataManager.CurrentJob)
            {
                iJobSave.Enabled = job.HasChanges();
                iJobUndoChanges.Enabled = job.HasChanges();
                iJobEnableDisable.Down = job.Enabled;
            }
            JobCcReflectStatus();
        }

        /// <summary>
        /// Sets every transformation of the current job back to Idle before a new test run.
        /// </summary>
        private void TfStatussesClear()
        {
            // With no current job there is nothing to reset or redraw.
            if (DataManager.CurrentJob == null) return;
            foreach (DTO.Transformation transformation in DataManager.CurrentJob.Transformations)
                transformation.StatusAsEnum = TfStatus.Idle;
            TfStatusDisplayAll(DataManager.CurrentJob);
        }

        /// <summary>
        /// Redraws each transformation's status in the diagram. It is called on the UI thread,
        /// including from the test tasks through UiThreadBeginInvoke.
        /// </summary>
        public void TfStatusDisplayAll(Job job)
        {
            if (job == null) return;
            foreach (DTO.Transformation transformation in job.Transformations.ToList())
                _jobCanvasManager.TfStatusDisplay(transformation);
        }

        #endregion

        #region Tree and diagram

        public void TfToTree(Job job, DTO.Transformation transformation, RefreshType refreshType)
        {
            // Passes the call straight to the tree manager; DataManager's current objects are left
            // as they are.
            _treeListManager.TfToTree(job, transformation, refreshType);
        }

        public void JobCanvasRefresh(Job job, DTO.Transformation transformation, Source source, DTO.Filter filter, Type focusedType, RefreshType refreshType)
        {
            // Passes the call straight to the diagram manager, without making the given objects
            // current.
            _jobCanvasManager.JobCanvasRefresh(job, transformation, source, filter, focusedType, refreshType);
        }

        /// <summary>
        /// Gives the tree the popup menu of the kind of object the node holds.
        /// </summary>
        public void TreelistSetPopupMenu(TreeListNode node)
        {
            // For any tag not listed below the tree is given null as its menu.
            PopupMenu popupMenu = null;
            if (node.Tag is JobCc) popupMenu = popupMenuJobCc;
            else if (node.Tag is Job) popupMenu = popupMenuJob;
            else if (node.Tag is DTO.Transformation) popupMenu = popupMenuTf;
            else if (node.Tag is Source) popupMenu = popupMenuSource;
            else if (node.Tag is DTO.Filter) popupMenu = popupMenuFilter;
            ribbonControl.Manager.SetPopupContextMenu(_treeListManager.TreeList, popupMenu);
        }

        private void TreeListFocusCurrentObject()
        {
            // The source test uses IsAssignableFrom, so a focused type derived from Source, such
            // as OAuth2Source, finds the current source. A null or unmatched type falls through to
            // the job list.
            object current = DataManager.CurrentFocusedType == typeof(DTO.Filter) ? DataManager.CurrentFilter
                : typeof(Source).IsAssignableFrom(DataManager.CurrentFocusedType) ? DataManager.CurrentSource
                : DataManager.CurrentFocusedType == typeof(DTO.Transformation) ? DataManager.CurrentTransformation
                : DataManager.CurrentFocusedType == typeof(Job) ? (object)DataManager.CurrentJob
                : DataManager.CurrentJobCc;
            if (current == null) return;
            TreeListNode node = _treeListManager.TreeList.FindNode(n => n.Tag != null && n.Tag.Equals(current));
            // Setting FocusedNode raises FocusedNodeChanged, which the tree manager handles (see
            // InitTabControls), so a node that is already focused is left alone.
            if (node == null || node == _treeListManager.TreeList.FocusedNode) return;
            // Expands every ancestor, from the parent upwards, so the node is visible when it gets
            // the focus.
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                parent.Expanded = true;
            _treeListManager.TreeList.FocusedNode = node;
        }

        #endregion

        #region DataToScreen

        /// <summary>
        /// Makes the given objects current and shows them. refreshType names what must be rebuilt
        /// (see RefreshType); on top of that a new job rebuilds the diagram and a new
        /// transformation rebuilds its source and filter tabs. A source or filter that does not
        /// belong to the transformation is replaced by its first one.
        /// </summary>
        public void DataToScreen(Job job, DTO.Transformation transformation, Source source, DTO.Filter filter, Type focusedType, RefreshType refreshType)
        {
            // A transformation with no job, or one from another job, is dropped. Example:
            // DataToScreen(null, tf, ...) shows nothing below the job list.
            if (job == null || (transformation != null && !job.Transformations.Contains(transformation)))
                transformation = null;
            if (transformation == null)
            {
                source = null;
                filter = null;
            }
            else
            {
                // A stale source or filter falls back to the transformation's first one. With an
                // empty list that is null, which is how SourceDelete ends up showing the
                // transformation.
                if (source == null || !transformation.Sources.Contains(source))
                    source = transformation.Sources.FirstOrDefault();
                if (filter == null || !transformation.Filters.Contains(filter))
                    filter = transformation.Filters.FirstOrDefault();
            }
            // The focus drops one level at a time, in this order, so a chain of missing objects
            // falls through. Example: Filter with no transformation becomes Source, then
            // Transformation, then Job, or JobCc when the job is null too.
            if (focusedType == typeof(DTO.Filter) && filter == null) focusedType = typeof(Source);
            if (focusedType == typeof(Source) && source == null) focusedType = typeof(DTO.Transformation);
            if (focusedType == typeof(DTO.Transformation) && transformation == null) focusedType = typeof(Job);
            if (focusedType == typeof(Job) && job == null) focusedType = typeof(JobCc);

            // These comparisons need the old current objects, so they must run before DataManager
            // is updated below.
            bool jobChanged = job != DataManager.CurrentJob;
            bool transformationChanged = transformation != DataManager.CurrentTransformation;
            // Flags are only ever added here. Example: switching jobs with RefreshType.Filter ends
            // up as Filter | Tfs.
            if (jobChanged) refreshType |= RefreshType.Tfs;
            if (transformationChanged && transformation != null) refreshType |= RefreshType.Tf;
            // A job or filter that has no node yet (new, imported, copied) gets one, with its children.
            if (job != null && _treeListManager.TreeList.FindNode(n => n.Tag == job) == null) refreshType |= RefreshType.JobAndChildren;
            if (filter != null && _treeListManager.TreeList.FindNode(n => n.Tag == filter) == null) refreshType |= RefreshType.FiltersAndChildren;

            // Filling the editors must not write back into the objects shown.
            DataManager.ObserveChanges = false;
            // Paired with the ResumeLayout in the finally block, so layout resumes even when a
            // refresh throws.
            SuspendLayout();
            try
            {
                // Stored first, because TreeListFocusCurrentObject and the managers below read the
                // current objects from DataManager.
                DataManager.CurrentJob = job;
                DataManager.CurrentTransformation = transformation;
                DataManager.CurrentSource = source;
                DataManager.CurrentFilter = filter;
                DataManager.CurrentFocusedType = focusedType;

                #region Tree
                JobCc jobCc = DataManager.CurrentJobCc;
                // Only the broadest flag that is set picks the tree method; the whole refreshType
                // is passed on to it.
                if (refreshType.HasFlag(RefreshType.JobCc))
                    _treeListManager.JobCcToTree(jobCc, refreshType);
                else if (refreshType.HasFlag(RefreshType.Jobs))
                    _treeListManager.JobsToTree(jobCc, refreshType);
                else if (job != null)
                {
                    if (refreshType.HasFlag(RefreshType.Job))
                        _treeListManager.JobToTree(jobCc, job, refreshType);
                    else if (refreshType.HasFlag(RefreshType.Tfs))
                        _treeListManager.TfsToTree(job, refreshType);
                    else if (transformation != null)
                    {
                        if (refreshType.HasFlag(RefreshType.Tf))
                            _treeListManager.TfToTree(job, transformation, refreshType);
                        else
                        {
                            // The sources branch and the filters branch are independent, so both
                            // can run in one call.
                            if (refreshType.HasFlag(RefreshType.Sources))
                                _treeListManager.SourcesToTree(transformation, refreshType);
                            else if (source != null)
                                _treeListManager.SourceToTree(transformation, source, refreshType);
                            if (refreshType.HasFlag(RefreshType.Filters))
                                _treeListManager.FiltersToTree(transformation, refreshType);
                            else if (filter != null)
                                _treeListManager.FilterToTree(transformation, filter, refreshType);
                        }
                    }
                }
                // Focused after the rebuild, so a newly created node can be found.
                TreeListFocusCurrentObject();
                #endregion

                #region Ribbon
                // Each ribbon category and page is visible only while its object is set.
                ribbonPageCategoryJobs.Visible = job != null;
                ribbonPageJob.Visible = job != null;
                ribbonPageCategoryTransformations.Visible = transformation != null;
                ribbonPageTransformation.Visible = transformation != null;
                ribbonPageCategorySources.Visible = source != null;
                ribbonPageSource.Visible = source != null;
                ribbonPageCategoryFilters.Visible = filter != null;
                ribbonPageFilter.Visible = filter != null;
                #endregion

                #region Diagram and job details
                // The caption binding is renewed only when the job changes; clearing it first
                // drops the previous job's binding.
                if (jobChanged)
                {
                    gcJobDiagram.DataBindings.Clear();
                    if (job == null)
                        gcJobDiagram.Text = "Job diagram";
                    else
                    {
                        // The caption only shows the name; Mono's binding follows no PropertyChanged, so the job tells of renames.
                        var binding = new Binding("Text", job, "JobName", true, DataSourceUpdateMode.Never);
                        binding.Format += Binding_Format;
                        gcJobDiagram.DataBindings.Add(binding);
                        // Removing before adding keeps a single handler on a job that is shown
                        // again. Handlers left on earlier jobs are ignored through the sender
                        // check in Job_CaptionChanged.
                        job.PropertyChanged -= Job_CaptionChanged;
                        job.PropertyChanged += Job_CaptionChanged;
                    }
                }
                // The diagram gets the focused type and the flags after the fallbacks and
                // additions above.
                _jobCanvasManager.JobCanvasRefresh(job, transformation, source, filter, focusedType, refreshType);
                gcJobDetails.SetJob(job);
                JobReflectStatus(job);
                JobCcReflectStatus();
                #endregion

                #region Transformation details, sources and filters
                // Without a transformation only the first panel of sccJobOrTf stays visible.
                sccJobOrTf.PanelVisibility = transformation == null ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both;
                if (transformation != null)
                {
                    gcTransformationDetails.Text = "Transformation details - " + transformation.TransformationName;
                    SetTransformation(transformation);
                    // The source tabs are rebuilt only for a new transformation or the Sources
                    // flag; otherwise the existing tabs stay and only the selection moves.
                    if (transformationChanged || refreshType.HasFlag(RefreshType.Sources))
                        SourcesToScreen(transformation);
                    SourceSelect(source);
                    // The filter editors' events stay off while they are filled, and come back in
                    // finally even if filling throws.
                    gcFilters.UnregisterEvent();
                    try
                    {
                        // The filter tabs are rebuilt only for a new transformation or the Filters
                        // flag; SetFilter below refreshes the selected filter either way.
                        if (transformationChanged || refreshType.HasFlag(RefreshType.Filters))
                            gcFilters.SetFilters(transformation, imageCollectionTreeviewSelect, ribbonControl, popupMenuFilter);
                        if (filter != null)
                        {
                            gcFilters.SetFilter(transformation, filter, imageCollectionTreeviewSelect, _customColors, errorProvider1);
                            gcFilters.SelectTabPage(filter);
                        }
                    }
                    finally
                    {
                        gcFilters.RegisterEvent();
                    }
                }
                #endregion
            }
            finally
            {
                ResumeLayout();
                // Restored in finally, so an exception during the refresh cannot leave change
                // observation switched off.
                DataManager.ObserveChanges = true;
            }
        }

        private void Job_CaptionChanged(object sender, PropertyChangedEventArgs e)
        {
            // ReadValue reloads the caption from JobName through Binding_Format. The null check
            // covers the case where no Text binding is set.
            if (sender == DataManager.CurrentJob) gcJobDiagram.DataBindings["Text"]?.ReadValue();
        }

        /// <summary>
        /// One tab per source of the transformation, each holding the source's edit controls.
        /// </summary>
        private void SourcesToScreen(DTO.Transformation transformation)
        {
            // Unhooked so the page changes caused by removing and adding tabs do not reach
            // Source_SelectedTabChanged; it is hooked again in finally.
            xtraTabControlSources.SelectedPageChanged -= Source_SelectedTabChanged;
            try
            {
                // Each manager is cleaned up before the list forgets it.
                foreach (SourceControlsManager sourceControlsManager in _sourceControlsManagerList)
                    sourceControlsManager.CleanUp();
                _sourceControlsManagerList.Clear();
                // Iterates over a copy, because removing pages changes the collection being looped
                // over.
                foreach (XtraTabPage xtraTabPage in xtraTabControlSources.TabPages.ToList())
                    xtraTabControlSources.TabPages.Remove(xtraTabPage);
                foreach (Source source in transformation.Sources)
                {
                    var xtraTabPage = new XtraTabPage
                    {
                        Text = source.SourceName,
                        ImageIndex = imageCollectionTreeviewSelect.Images.Keys.IndexOf("Source"),
                        Tag = source
                    };
                    // One controls manager per source is kept in _sourceControlsManagerList, so
                    // the next rebuild can clean them up.
                    var sourceControlsManager = new SourceControlsManager(this);
                    sourceControlsManager.SourceControlsCreate(transformation, source, imageCollection_16x16color.Images["show_16x16.png"]);
                    sourceControlsManager.LayoutControl.Dock = DockStyle.Fill;
                    xtraTabPage.Controls.Add(sourceControlsManager.LayoutControl);
                    _sourceControlsManagerList.Add(sourceControlsManager);
                    xtraTabControlSources.TabPages.Add(xtraTabPage);
                    ribbonControl.Manager.SetPopupContextMenu(xtraTabPage, popupMenuSource);
                }
                // Button order as in the designer: 0 Add, 1 Delete, 2 move left, 3 move right.
                xtraTabControlSources.CustomHeaderButtons[0].Visible = transformation.Sources.Count == 0 || transformation.TransformationDef.MultipleSourcesAllowed;
                // Example: with one source, Add shows only when multiple sources are allowed,
                // Delete shows, and the two move buttons stay hidden because moving needs at least
                // two.
                xtraTabControlSources.CustomHeaderButtons[1].Visible = transformation.Sources.Count > 0;
                xtraTabControlSources.CustomHeaderButtons[2].Visible = transformation.Sources.Count > 1;
                xtraTabControlSources.CustomHeaderButtons[3].Visible = transformation.Sources.Count > 1;
            }
            finally
            {
                xtraTabControlSources.SelectedPageChanged += Source_SelectedTabChanged;
            }
        }

        private void SourceSelect(Source source)
        {
            // The page is found by reference to the source stored in its Tag.
            XtraTabPage xtraTabPage = source == null ? null : xtraTabControlSources.TabPages.FirstOrDefault(t => t.Tag == source);
            // With no matching page, or the page already selected, nothing changes.
            if (xtraTabPage == null || xtraTabControlSources.SelectedTabPage == xtraTabPage) return;
            // Unhooked for the moment, so this selection made in code does not run the handler
            // meant for user clicks.
            xtraTabControlSources.SelectedPageChanged -= Source_SelectedTabChanged;
            xtraTabControlSources.SelectedTabPage = xtraTabPage;
            xtraTabControlSources.SelectedPageChanged += Source_SelectedTabChanged;
        }

        #endregion
    }
}
