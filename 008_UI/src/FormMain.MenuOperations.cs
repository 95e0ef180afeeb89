/*
 * Event handlers for the main form's ribbon, popup and tab items, plus the setup that wires menus
 * and the status timer. Most handlers either pass the work to a helper object (jobs,
 * transformations, filters, tree list) or to another part of this form, and then redraw through
 * DataToScreen. The current job, transformation, source and filter come from DataManager, and a
 * RefreshType sets how much of the screen is rebuilt. Shared state includes DataManager's current
 * items, _popupControl (the control whose context menu was opened), _testTasks (running tests) and
 * the preview flags. Most handlers catch exceptions and show them in a message box; the license
 * and settings handlers also log the error and close the form.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using BL;
using BL.Enums;
using PuppeteerSharp;
using CalvoMex;
using MediaServerConstants;

namespace UI
{
    public partial class FormMain
    {

        #region JobMenuOperations

        private void JobValidate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The wait cursor stays for the whole validation and is reset when the using block
            // ends, even if validation throws.
            using (new Common.WaitCursor(this))
            {
                try
                {
                    // validates  jobs.
                    _jobsHelperClass.JobValidate();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }


        /// <summary>
        /// Handles a toggle button whose Down state has already flipped when this runs: Down means
        /// start a single job test, up means stop all tests.
        /// </summary>
        private void JobTestStartStop_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (Common.WaitCursor waitCursor = new Common.WaitCursor(this))
            {
                try
                {
                    // Only one test may run at a time, so a running emulated service has to be
                    // dealt with first; choosing OK carries on to start the test.
                    if (this.iJobTestStartStop.Down)
                    {
                        // only one job-test can run at the same time, in order to prevent different jobs be executed at the same time.
                        // so, don't allow running test while the service is running.
                        if (_serviceEmulated != null && _serviceEmulated.IsRunning)
                            if (XtraMessageBox.Show("To run a single job-test the emulated service must be stopped.\n\nPress 'OK' to stop the emulated service and then start a single job-test, or\npress 'Cancel' to return without starting a single job-test.", Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                            {
                                // Cancel puts the toggle back to up, so the button does not show a
                                // test that never started.
                                this.iJobTestStartStop.Down = false;
                                return;
                            }
                        // Results from earlier runs are cleared before the new test writes into
                        // the results box.
                        rtbResults.Clear();
                        JobTestStart();
                    }
                    else
                    {
                        // If stopping fails, the button is set back to Down, because tests are
                        // still running.
                        if (!TestStopAll())
                        {
                            DisplayTestResult(0, "Unable to stop all tests.", "", SeverityFlag.Error);
                            this.iJobTestStartStop.Down = true;
                        }
                    }

                    return;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        #endregion JobMenuOperations

        #region JobDetails
        /// <summary>
        /// The sender is expected to be the changed job; any other sender reaches JobReflectStatus
        /// as null.
        /// </summary>
        private void OnJobChanged(object sender, EventArgs e)
        {
            JobReflectStatus(sender as DTO.Job);
        }

        #endregion JobDetails


        #region TfDetails

        private void TfDetails_Click(object sender, EventArgs e)
        {
            // Moves focus to the transformation details without a forced rebuild;
            // RefreshType.NoneOrAuto leaves the refresh choice to DataToScreen.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource , DataManager.CurrentFilter, typeof(DTO.Transformation), RefreshType.NoneOrAuto);
        }
        #endregion TfDetails

        #region TfOperations

        private void TfAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The clicked menu item carries the transformation definition to add in its Tag, so
            // one handler serves every entry in the add menu.
            _transformationsHelperClass.TfAdd(e.Item.Tag as TransformationDef);
        }


        private void TfDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passing true makes the helper ask before deleting.
            _transformationsHelperClass.TfDelete(true);
        }


        private void TfMove_ItemClick(object sender, ItemClickEventArgs e)
        {
            _transformationsHelperClass.TfMove();
        }


        private void TfCopy_ItemToJobClick(object sender, ItemClickEventArgs e)
        {
            _transformationsHelperClass.TfCopy();
        }


        /// <summary>
        /// Reports whether the current transformation is valid; with no current transformation it
        /// does nothing.
        /// </summary>
        private void TfValidate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // test whether there is a current transformation:
            if (DataManager.CurrentTransformation == null) return;

            string messages = BL.Transformation.Validate(DataManager.CurrentTransformation);
            // A blank or null message string from Validate means the transformation has no
            // problems.
            if (Cylerio.CommonLibrary.Extensions.Extensions.IsNullOrBlanc(messages))
                DisplayTestResult(DataManager.CurrentTransformation.Id, "Transformation [" + DataManager.CurrentTransformation.TransformationName + "] is valid.", "", SeverityFlag.Ok);
            else
            {
                // When there are problems, the transformation and its children are redrawn first,
                // and then the messages are shown as a model warning.
                DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfAndChildren);
                DisplayTestResult(DataManager.CurrentTransformation.Id, messages, "", SeverityFlag.ModelWarning);
            }
        }

        private void TfTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            TfTestSingle(DataManager.CurrentTransformation);
            // After the test is started, the transformation and its children are redrawn with the
            // same current items.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfAndChildren);
        }

        private void TfOutput_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    TfViewOutput();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// When the command comes from a context popup, the transformation is taken from the popup
        /// control's Tag; otherwise the current transformation is used.
        /// </summary>
        private void TfDisconnect_ItemClick(object sender, ItemClickEventArgs e)
        {
            DTO.Transformation tfUpper;

            if (_popupControl == null)
                tfUpper = DataManager.CurrentTransformation;
            else
                tfUpper = _popupControl.Tag as DTO.Transformation;

            // Nothing is changed when no transformation is found, for example when the popup's Tag
            // holds something else.
            if (tfUpper == null) return;

            BL.Transformation.Disconnect(DataManager.CurrentJob, tfUpper);
            // Disconnecting changes links between transformations, so all transformations are
            // redrawn (TfsAndChildren), not only the current one.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfsAndChildren);
        }

        private void TfTestAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    TfTestAll();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }



        /// <summary>
        /// Tests every transformation of the current job and reports when the tests finish; it
        /// throws when no job is selected, and the caller shows that as a message.
        /// </summary>
        private void TfTestAll()
        {
            if (DataManager.CurrentJob == null)
                throw new ApplicationException("Select a job first.");

            // All running tests must stop before a full run; if they cannot be stopped, the method
            // returns without testing.
            if (!TestStopAll()) return;
            DisplayTestResult(0, "Start testing all transformations", "", SeverityFlag.Information);

            // Old statuses are cleared first, so the status shown for each transformation comes
            // from this run only.
            TfStatussesClear();
            DataManager.CurrentJob.Transformations.ForEach(TfTestSingle);
            // The continuation waits on a snapshot of _testTasks taken at this moment; the count
            // it reports is the number of tasks in that snapshot.
            Task.Factory.ContinueWhenAll(_testTasks.ToArray(), tasks =>
            {
                DisplayTestResult(0, "Ready - " + tasks.Count().ToString() + " transformations have been tested.", "", SeverityFlag.Information);
            }
            );
            // This redraw runs right after the tests are started, without waiting for them to
            // finish.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfsAndChildren);
        }


        private void TfCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                using (new Common.WaitCursor(this))
                {
                    // Gets an Id for the clone from the Ids already in the job, so the copy does
                    // not clash with an existing transformation.
                    int initialId = BL.Common.GetInitialId(DataManager.CurrentJob.Transformations.ConvertAll(t => t.Id));
                    var copy = BL.Transformation.Clone(DataManager.CurrentTransformation, initialId, DataManager.CurrentJob.Id, DataManager.CurrentTransformation.DataChangedDetector);

                    copy.TransformationName = DataManager.CurrentTransformation.TransformationName + " (copy)";
                    // Adding 5 to the sequence number places the copy just after the original; for
                    // example, 20 becomes 25, which sorts before a following transformation at 30.
                    copy.SequenceNumber = DataManager.CurrentTransformation.SequenceNumber + 5;
                    DataManager.CurrentJob.Transformations.Add(copy);
                    // The job is marked as changed so the new transformation is saved with it.
                    DataManager.CurrentJob.SetChanged();

                    // The copy becomes the shown transformation, with no source or filter
                    // selected.
                    DataToScreen(DataManager.CurrentJob, copy, null, null, typeof(DTO.Transformation), RefreshType.TfsAndChildren);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        /// <summary>
        /// Turns the link between the popup's transformation (upper) and the transformation that
        /// depends on it (lower) into an automatic link.
        /// </summary>
        private void TfLinkSetAuto_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    // Any missing piece (popup, upper transformation or lower transformation)
                    // throws, and the catch below turns that into a message box.
                    if (_popupControl == null) throw new MyFatalException();
                    DTO.Transformation tfUpper = _popupControl.Tag as DTO.Transformation;
                    if (tfUpper == null) throw new MyFatalException();
                    // The lower transformation is the one whose Id equals the upper one's
                    // DependentTransformationId; a null id becomes 0 for this match.
                    DTO.Transformation tfLower = DataManager.CurrentJob.Transformations.Find(t => t.Id == tfUpper.DependentTransformationId.GetValueOrDefault(0));
                    if (tfLower == null) throw new MyFatalException();

                    BL.Transformation.MakeLinkAuto(tfUpper, tfLower);

                    // An automatic link can change the lower transformation's sources, so the
                    // current source is looked up again only when the lower transformation is the
                    // one on screen.
                    if (tfLower.Equals(DataManager.CurrentTransformation)) // if tfLower is the CurrentTransformation
                    {
                        // The source that is selected is the one whose path equals the upper
                        // transformation's output file (DestinationDirectory plus FileName),
                        // compared without regard to case; if none matches, CurrentSource becomes
                        // null.
                        DataManager.CurrentSource = DataManager.CurrentTransformation.Sources.Find(s => s.SourcePath.Equals(Path.Combine(tfUpper.DestinationDirectory, tfUpper.FileName), StringComparison.InvariantCultureIgnoreCase));
                    }

                    DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfsAndChildren);
                    return;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }


        /// <summary>
        /// Turns the link between the popup's transformation and the transformation that depends on
        /// it into a manual link.
        /// </summary>
        private void TfLinkSetManual_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {

                // This check is outside the try block, so its exception goes to the caller and not
                // to the message box below.
                if (_popupControl == null || !(_popupControl.Tag is DTO.Transformation)) throw new MyFatalException();
                DTO.Transformation tfUpper = _popupControl.Tag as DTO.Transformation;

                try
                {
                    // The lower transformation is found by the upper one's
                    // DependentTransformationId; a null id becomes 0 for the lookup.
                    BL.Transformation.MakeLinkManual(tfUpper, DataManager.CurrentJob.Transformations.Find(t => t.Id == tfUpper.DependentTransformationId.GetValueOrDefault(0)));
                    DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.TfsAndChildren);
                    return;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void TfTwitterStreamToResultsPanel_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The same item both starts and stops the Twitter stream into the results panel.
            TfTwitterStreamToResultsPanelStartStop();
        }

        private void TfTwitterStreamToDb_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The same item both starts and stops the Twitter stream into the database.
            TfTwitterStreamToDbStartStop();
        }

        #endregion TfOperations


        #region SourcesOperations

        private void Sources_Click(object sender, EventArgs e)
        {
            // Moves focus to the Sources area while keeping the current source selected.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, typeof(DTO.Source), RefreshType.NoneOrAuto);
        }


        /// <summary>
        /// After the user drags a tab, the sources are renumbered in tab order: tabs 0, 1 and 2 get
        /// 10, 20 and 30.
        /// </summary>
        private void Sources_TabPageMoved(object sender, EventArgs e)
        {
            for (int i = 0; i < xtraTabControlSources.TabPages.Count; i++)
            {
                (xtraTabControlSources.TabPages[i].Tag as DTO.Source).SequenceNumber = i * 10 + 10;
                // this assignment leads to dataChanged, so source ticks wil be updated.
            }
            // The sources are then sorted and renumbered on the transformation itself, so the data
            // order matches the tab order before the redraw.
            BL.Transformation.SortAndRenumberSources(DataManager.CurrentTransformation);
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.SourcesAndChildren);
        }


        private void SourceAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This is a substring test against the pipe-separated list of definition tags; listed
            // tags get a popup for choosing the source kind, and all others add a General source
            // at once.
            if ("Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Auth|Cc|Ge|Gh|Gp|Jx|Sd".Contains(DataManager.CurrentTransformation.TransformationDef.Tag))
                popupMenuSourceAdd.ShowPopup(Control.MousePosition);
            else
                SourceAdd(DTO.SourceKind.General);
        }


        private void SourceDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // askBeforeDelete makes SourceDelete ask for confirmation before it removes the
            // source.
            SourceDelete(askBeforeDelete: true);
        }


        /// <summary>
        /// A page that is missing or has no Tag results in a null source being sent to
        /// DataToScreen.
        /// </summary>
        private void Source_SelectedTabChanged(object sender, TabPageChangedEventArgs e)
        {
            // refreshes the following tabs: source, filter.
            DTO.Source source = null;

            if (e.Page != null && e.Page.Tag != null)
                source = e.Page.Tag as DTO.Source;

            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, source, DataManager.CurrentFilter, typeof(DTO.Source), RefreshType.NoneOrAuto);
        }

        /// <summary>
        /// The header buttons are told apart by the string in their Tag; Add follows the same kind
        /// choice as SourceAdd_ItemClick.
        /// </summary>
        private void Source_CustomTabButtonClick(object sender, CustomHeaderButtonEventArgs e)
        {
            if ((e.Button.Tag).ToString() == "Add")
            {
                if ("Ep|Hp|Pp|Rx|Rc|Mx|Xc|Xd|Ff|Dd|Xx|Auth|Cc|Ge|Gh|Gp|Jx|Sd".Contains(DataManager.CurrentTransformation.TransformationDef.Tag))
                    popupMenuSourceAdd.ShowPopup(Control.MousePosition);
                else
                    SourceAdd(kind: SourceKind.General);
            }
            else if ((e.Button.Tag).ToString() == "Delete")
            {
                SourceDelete(askBeforeDelete: true);
            }
            else if ((e.Button.Tag).ToString() == "SpinLeft")
                SourceSpinLeft();
            else if ((e.Button.Tag).ToString() == "SpinRight")
                SourceSpinRight();

        }

        private void Source_TabEnter(object sender, EventArgs e)
        {
            // Returns early when the tab control has no selected page, so a null page is never
            // read.
            if (xtraTabControlSources.SelectedTabPage == null) return;  // is a preventer because of software.
            // Entering the tab area makes the selected tab's source the current one and rebuilds
            // the source part of the tree list.
            DataManager.CurrentSource = xtraTabControlSources.SelectedTabPage.Tag as DTO.Source;
            _treeListManager.SourceToTree(DataManager.CurrentTransformation, DataManager.CurrentSource, RefreshType.Source);
        }


        /// <summary>
        /// Copies the current source into the same transformation; it needs both a current
        /// transformation and a current source.
        /// </summary>
        private void SourceCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DataManager.CurrentTransformation == null || DataManager.CurrentSource == null) return;

            // Transformations that allow only one source cannot take a copy, so the user is told
            // and nothing is added.
            if (!DataManager.CurrentTransformation.TransformationDef.MultipleSourcesAllowed)
            {
                XtraMessageBox.Show("This transformation can have only one source.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            DTO.Source sourceCopy = BL.Transformation.AddSourceAsCopy(DataManager.CurrentTransformation, DataManager.CurrentSource);
            sourceCopy.SourceName = DataManager.CurrentSource.SourceName + " (copy)";

            // The copy becomes the current source with no filter selected, and the whole
            // transformation is redrawn because its list of sources has changed.
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, sourceCopy, null, typeof(DTO.Source), RefreshType.TfAndChildren);
        }

        #endregion SourcesOperations

        #region FilterOperations

        private void FilterDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // warn: true makes the helper warn before deleting the filter.
            _filtersHelperClass.FilterDelete(warn: true);
        }

        /// <summary>
        /// Rebuilds the ribbon's add-filter submenu each time it opens, using the tree view image
        /// collection for the icons.
        /// </summary>
        private void FilterAdd_RefreshSubMenu(object sender, EventArgs e)
        {
            _filtersHelperClass.FiltersAddMenuRefresh(iFilterAdd.ItemLinks, imageCollectionTreeviewSelect);
        }

        /// <summary>
        /// Rebuilds the popup add-filter menu in the same way, so both menus list the same entries.
        /// </summary>
        private void FilterAdd_RefreshPopupMenu(object sender, CancelEventArgs e)
        {
            _filtersHelperClass.FiltersAddMenuRefresh(popupMenuFilterAdd.ItemLinks, imageCollectionTreeviewSelect);
        }

        #endregion FilterOperations

        #region Preview

        /// <summary>
        /// Position 0 means the preview shows the source before any filter is applied.
        /// </summary>
        private void PreviewOriginal_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                PreviewFiltered(0);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void PreviewFiltered_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The position is the current filter's index plus one, so the first filter gives
                // 1; a filter that is not in the list (index -1) gives 0, the unfiltered preview.
                PreviewFiltered(DataManager.CurrentTransformation.Filters.IndexOf(DataManager.CurrentFilter) + 1);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void PreviewApply_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                PreviewApply();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void PreviewAutoUpdate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The toggle's new Down state is copied into the flag that controls automatic preview
            // refresh.
            _previewAutoRefresh = iPreviewAutoUpdate.Down;
        }

        private void PreviewAutoApply_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The toggle's new Down state is copied into the flag that controls automatic apply.
            _previewAutoApply = iPreviewAutoApply.Down;
        }

        private void PreviewClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            PreviewClose();
        }


        private void PreviewAlwaysOnTop_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The flag is kept even when no preview window is open, and it is applied to an open
            // window right away.
            _previewAlwaysOnTop = iPreviewAlwaysOnTop.Down;
            if (_formMediaPreview != null)
                _formMediaPreview.TopMost = _previewAlwaysOnTop;
        }

        #endregion Preview

        #region Splitters

        /// <summary>
        /// Sets the desired height to the lowest bottom edge of any control on the job canvas plus
        /// a 34-pixel margin. AutoScrollPosition.Y is zero or negative, so subtracting it turns
        /// screen positions into canvas positions: Y=100, height 50 and scroll -40 give 224.
        /// </summary>
        private void SplitterItemJobDiagramDetails_DoubleClick(object sender, EventArgs e) // Job
        {
            int desiredHeight = 0; // calculate the desired height
            foreach (Control c in xtraScrollableControlJobCanvas.Controls)
                desiredHeight = Math.Max(c.Location.Y + c.Height + 34 - xtraScrollableControlJobCanvas.AutoScrollPosition.Y, desiredHeight);

            // After the splitter is toggled, the current transformation is scrolled back into
            // view.
            Common.ToggleSplitter((SplitContainerControl)sender, desiredHeight);
            _jobCanvasManager.JobCanvasScrollTfIntoView();
        }


        private void SplitterItemTreeJobdata_DoubleClick(object sender, EventArgs e) // Tree
        {
            // The desired width is the best width of the tree list's first column.
            int desiredWidth = Common.CalcBestWidth(_treeListManager.TreeList, _treeListManager.TreeList.Columns[0]);
            Common.ToggleSplitter((SplitContainerControl)sender, desiredWidth);
        }

        #endregion Splitters

        #region TreelistOperations 

        private void TreelistExpandAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The handler and its arguments are passed straight on to the tree list manager.
            _treeListManager.TreelistExpandAll_ItemClick(sender, e);
        }


        private void TreelistCollapsAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            _treeListManager.TreelistCollapsAll_ItemClick(sender, e);
        }
        #endregion TreelistOperations

        #region License

        /// <summary>
        /// Any error while setting the license is shown, logged and then closes the main form.
        /// </summary>
        private void License_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SetLicense();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                new LogWriter(LogMode.NoDebug).WriteMessage(0, ex.Message, BL.Common.ExceptionToString(ex), SeverityFlag.Error); // note: an exception here would be an ungracefull error.
                Close();
            }
        }

        #endregion License



        /// <summary>
        /// Stops all tests; the result telling whether every test stopped is not used here.
        /// </summary>
        private void TestsCancelAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            TestStopAll();
        }

        private void Exit_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// As with the license, a failure in application settings is shown, logged and then closes
        /// the form.
        /// </summary>
        private void ApplicationSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    SetAppSettings();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    new LogWriter(LogMode.NoDebug).WriteMessage(0, ex.Message, BL.Common.ExceptionToString(ex), SeverityFlag.Error);// note: an exception here would be an ungraceful error.
                    Close();
                }
            }
        }


        private void DatabaseSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    SetDbSettings();
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    new LogWriter(LogMode.NoDebug).WriteMessage(0, ex.Message, BL.Common.ExceptionToString(ex), SeverityFlag.Error);  // note: an exception here would be an ungraceful error.
                    // Before the form closes, a MyFatalException also goes through its own fatal
                    // handling, which is given a debug-mode log writer.
                    if (ex is MyFatalException) MyFatalException.HandleFatal(ex as MyFatalException, new LogWriter(LogMode.Debug));
                    Close();
                }
            }
        }


        /// <summary>
        /// Import is allowed only when no local test, no emulated service and no installed Windows
        /// service is running.
        /// </summary>
        private void Import_ItemClick(object sender, ItemClickEventArgs e)
        {
            // WaitAll with a 50 ms timeout returns false when any test task is still running,
            // which blocks the import.
            if (!Task.WaitAll(_testTasks.ToArray(), 50)) // test for a running test
            {
                XtraMessageBox.Show("Please stop all running tests before starting import.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (_serviceEmulated != null && _serviceEmulated.IsRunning)
            {
                XtraMessageBox.Show("Please stop the emulated service before starting import.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // If checking the service throws InvalidOperationException (for example, the service
            // is not installed) or NotImplementedException, the check is skipped and the import
            // goes on.
            using (var sc = new ServiceController(ServiceName))
            {
                try
                {
                    // A service that is still starting counts as running as well.
                    if (sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.StartPending)
                    {
                        XtraMessageBox.Show("Please stop the Media Server Service before starting import.", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                catch (InvalidOperationException)
                {
                }
                // Mono has no service manager, so no installed service can be running.
                catch (NotImplementedException)
                {
                }
            }
            // JobCcUndoChanges is handed to the import dialog as a callback.
            using (FormImportExport fi = new FormImportExport(FormImportExport.ImportExport.Import, JobCcUndoChanges))
            {
                fi.ShowInTaskbar = false;
                fi.ShowDialog(); // note: with this = MDI, FormResultLog.Layout cannot be saved.
            }
        }


        private void Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The export dialog gets the same JobCcUndoChanges callback, but here the main form is
            // passed as its owner.
            using (FormImportExport fe = new FormImportExport(FormImportExport.ImportExport.Export, JobCcUndoChanges))
            {
                fe.ShowInTaskbar = false;
                fe.ShowDialog(this); // note: with this = MDI, FormResultLog.Layout cannot be saved.
            }
        }
        private void ImportFromMs20_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The main form is passed to the helper to use as the owner of its dialogs.
                _jobsHelperClass.ImportNfsJob(this);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        private void ImportJobs_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _jobsHelperClass.ImportJobs();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }



        private void ResultsPanelShow_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Appending null with true shows the results panel without adding any text.
            ResultsAppend(null, true);
        }





        private void Resultlog_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the result log viewer, or brings it to the front if it is already open.
                Common.FormOpenOrActivate(typeof(FormResultLogViewer));
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void Eventlog_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opens the event log viewer, or brings it to the front if it is already open.
                Common.FormOpenOrActivate(typeof(FormEventLogViewer));
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void About_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (FormAbout fa = new FormAbout())
            {
                fa.ShowInTaskbar = false;
                fa.ShowDialog(this);
            }
        }


        private void SaveAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            JobCcSaveAll();
        }















        private void DockPanelResults_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            // The custom button is recognized by its caption; only Clear does anything, and it
            // empties the results box.
            if (e.Button.Properties.Caption == "Clear")
                rtbResults.Clear();
        }
        /// <summary>
        /// Fills in a supertip for an editor just before it appears, then sets how long it stays:
        /// 17 characters per second, at least 12 seconds.
        /// </summary>
        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            var editBase = e.SelectedObject as BaseEdit;
            if (editBase != null)
                SetSupertip(editBase);
            // calculate AutoPopDelay
            // Minimum 12 seconds, 17 characters per second delay, which is a reasonable reading speed
            if (e.SuperTip == null) return;
            int characters = 0;
            foreach (ToolTipItem toolTipItem in e.SuperTip.Items.OfType<ToolTipItem>())
            {
                characters += toolTipItem.Text.Length;
            }
            // Integer division rounds down to whole seconds: 340 characters give 20000 ms, while
            // 100 characters give 5000 ms and so the 12000 ms minimum is used.
            toolTipController.AutoPopDelay = Math.Max(12000, ((characters / 17) * 1000));
        }

        private void InitBaseEditsDrop()
        {
        }


        public void InitBaseEditDrop(BaseEdit baseEdit, bool includeFile)
        {
            // Dropping onto the given editor is turned off.
            baseEdit.AllowDrop = false;
        }


        /// <summary>
        /// Ties the context menus to the job diagram and the transformation details, fills the
        /// add-transformation choices, and sets the preview toggles from their stored flags.
        /// </summary>
        private void InitMenus()
        {
            ribbonControl.Manager.SetPopupContextMenu(gcJobDiagram, popupMenuJob);
            ribbonControl.Manager.SetPopupContextMenu(gcTransformationDetails, popupMenuTf);

            InitTfAddSelectType();

            iPreviewAutoApply.Down = _previewAutoApply;
            iPreviewAutoUpdate.Down = _previewAutoRefresh;
            iPreviewAlwaysOnTop.Down = _previewAlwaysOnTop;

            PopupMenusSetEventhandlers();
        }

        private void InitTimerRefreshTfStatus()
        {
            // Each tick reads DataManager.CurrentJob again, so the status redraw always follows
            // the current job; each call to this method attaches one more handler.
            _timerRefreshTfStatus.Tick += (sender, e) => TfStatusDisplayAll(DataManager.CurrentJob);
        }
    }
}
