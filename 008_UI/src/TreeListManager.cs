/*
 * Builds and maintains a DevExpress TreeList with a JobCc root, its jobs, each job's
 * transformations, and each transformation's sources and filters. Each node's Tag holds the DTO it
 * shows. JobCcToTree clears and rebuilds the tree through a cascade of *ToTree methods. Each level
 * checks its own RefreshType flag, appends missing nodes and updates existing ones, and the
 * list-level methods prune children whose DTO is gone. Nodes are looked up by Tag, so the DTOs
 * themselves are the keys. Focus changes go back to the main form through IFormMain.DataToScreen,
 * either directly or after a 500 ms debounce, and PropertyChanged handlers keep job and source
 * names current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DTO;
using Dto = DTO;

namespace UI
{
    /// <summary>
    /// Owns the TreeList and the image collection used for node icons. It sends focus and delete
    /// requests to the main form interface, and sends transformation deletes to a registered
    /// TransformationsHelperClass.
    /// </summary>
    internal class TreeListManager
    {
        #region public properties

        public TreeList TreeList
        {
            get { return _treeList; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Windows Forms timer used as a debounce. Each focus change restarts it, and its tick
        /// handler (attached in InitTimerDataToScreenDelay) syncs the main form once, 500 ms after
        /// the last change.
        /// </summary>
        private readonly Timer _timerDataToScreenDelay = new Timer { Interval = 500, Enabled = false };
        private readonly TreeList _treeList;
        /// <summary>
        /// Set in InitializeGui. Every icon lookup by key name reads from it, so InitializeGui must
        /// run before any node is built.
        /// </summary>
        private ImageCollection _imageCollectionTreeviewSelect;
        private readonly IFormMain _iFormMain;
        /// <summary>
        /// Set through Register. The Delete key on a transformation node calls into it, so Register
        /// must be called before that key is handled.
        /// </summary>
        private TransformationsHelperClass _transformationsHelperClass;
        /// <summary>
        /// The transformation whose sources currently carry the SourcePropertyChanged handler. It
        /// is kept so those handlers can be removed when the current transformation changes.
        /// </summary>
        private Dto.Transformation _oldTransformation;

        #endregion

        #region Public methods

        public TreeListManager(IFormMain iFormMain)
        {
            _treeList = new TreeList();
            _iFormMain = iFormMain;
            // DataManager's event is static, so this subscription keeps the manager reachable from
            // DataManager. The handler moves the source-name listeners each time the current
            // transformation changes.
            DataManager.TransformationChanged += DataManager_TransformationChanged;
        }

        #endregion

        #region  Internal methods

        public void Register(TransformationsHelperClass transformationsHelperClass)
        {
            _transformationsHelperClass = transformationsHelperClass;
        }

        /// <summary>
        /// Delete job in treelist
        /// </summary>
        internal void DeleteJob(Job job)
        {
            // Removing the name listener first means a later JobName change on the deleted job no
            // longer reaches SetJobName, which would look for a node that no longer exists.
            job.PropertyChanged -= Job_PropertyChanged;
            TreeList.Nodes.Remove(TreeList.FindNode(n => n.Tag.Equals(job)));
        }


        /// <summary>
        /// Build treelist info and events.
        /// </summary>
        /// <param name="imageCollectionTreeviewSelect"></param>
        internal void InitializeGui(ImageCollection imageCollectionTreeviewSelect)
        {
            _imageCollectionTreeviewSelect = imageCollectionTreeviewSelect;
            // BeginInit and EndInit batch the property changes so the control applies them
            // together.
            _treeList.BeginInit();
            _treeList.Appearance.FocusedCell.Options.UseBackColor = true;
            _treeList.Dock = DockStyle.Fill;
            _treeList.Location = new Point(2, 21);
            _treeList.Name = "treeList";
            _treeList.OptionsBehavior.AutoMoveRowFocus = true;
            // Editing is off by default. F2 on a job node or MakeTreeListEditable turns it on, and
            // TreeList_HiddenEditor turns it off again when the editor closes.
            _treeList.OptionsBehavior.Editable = false;
            _treeList.OptionsBehavior.ImmediateEditor = false;
            _treeList.OptionsBehavior.MoveOnEdit = false;
            _treeList.OptionsSelection.UseIndicatorForSelection = true;
            _treeList.OptionsView.ShowColumns = false;
            _treeList.OptionsView.ShowIndicator = false;
            // The same collection later supplies every node image, looked up by key name.
            _treeList.SelectImageList = imageCollectionTreeviewSelect;
            _treeList.Size = new Size(222, 613);
            _treeList.TabIndex = 2;
            _treeList.HiddenEditor += TreeList_HiddenEditor;
            _treeList.CellValueChanged += TreeList_CellValueChanged;
            _treeList.KeyDown += TreeList_KeyDown;
            _treeList.MouseDown += TreeList_MouseDown;
            _treeList.EndInit();
        }

        /// <summary>
        /// Build treelist content and events.
        /// </summary>
        internal void InitTreeList()
        {
            // Clearing first lets this run again without doubling the columns.
            _treeList.Columns.Clear();

            // Initialize column 1 (case and testcase in treelist)
            TreeListColumn treeControlColumnName = new TreeListColumn { Visible = true, VisibleIndex = 0 };

            // Initialize column 2 (case and testcase in treelist)
            TreeListColumn treeControlColumnSortNumber = new TreeListColumn
                                                         {
                                                             Visible = false,
                                                             OptionsColumn = { AllowSort = true },
                                                             SortOrder = SortOrder.Ascending,
                                                             SortMode = ColumnSortMode.Default
                                                         };

            // Add the new columns in treelist
            _treeList.Columns.AddRange(
                new[] {
                          treeControlColumnName,
                          treeControlColumnSortNumber
                      });
        }

        internal void MakeTreeListEditable()
        {
            // Editing stays on only until the editor closes, when TreeList_HiddenEditor switches
            // it off again.
            _treeList.OptionsBehavior.Editable = true;
            _treeList.ShowEditor();
        }

        /// <summary>
        /// Set the jobname in treelist after change the primairy job info.
        /// </summary>
        /// <param name="currentJob"></param>
        internal void SetJobName(Job currentJob)
        {
            // The job must already have a node, because the result is used without a null check.
            // Both columns get the name because a job's name is also its sort key.
            TreeListNode node = _treeList.FindNode(n => n.Tag.Equals(currentJob));
            node.SetValue(0, currentJob.JobName);
            node.SetValue(1, currentJob.JobName);
        }

        #endregion

        #region Treelist events

        internal void TreelistExpandAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // With no focused node the command does nothing.
            if (_treeList.FocusedNode != null)
            {
                _treeList.FocusedNode.ExpandAll();
            }
        }

        internal void TreelistCollapsAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The recursive helper handles a null focused node by returning at once.
            TreelistCollapsAll(_treeList.FocusedNode);
        }

        /// <summary>
        /// Choose the context menu (with right mousebutton) in the treelist that matches the selected item.
        /// </summary>
        internal void TreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks made while Ctrl, Shift or Alt is held, or while the tree is in any state
            // other than Regular, are left to the control.
            if ((Control.ModifierKeys != Keys.None) || _treeList.State != TreeListState.Regular)
            {
                return;
            }

            // Hit testing maps the click position to a node. Clicks on empty space end here.
            TreeListHitInfo hitInfo = _treeList.CalcHitInfo(new Point(e.X, e.Y));
            if (hitInfo.Node == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // On a right click, the popup menu is chosen for the hit node and that node is
                // focused. The main form is then synced at once instead of through the debounce
                // timer, so it shows the object the menu will act on.
                _treeList.Focus();
                _iFormMain.TreelistSetPopupMenu(hitInfo.Node);
                _treeList.FocusedNode = hitInfo.Node;
                TreelistFocusedNodeSyncToScreen();
            }

            //
            // select the current job-node in treelist and show in mainform
            // 
            if (hitInfo.Node.Tag.GetType() == typeof(Job)
                && hitInfo.Node.Tag.Equals(DataManager.CurrentJob)
                && _iFormMain.CurrentFocusedType != typeof(Job)
                && !hitInfo.Node.Expanded)
            {
                // This check runs for any mouse button. It switches the form back to the job view
                // only when the clicked node holds the current job, the node is collapsed, and the
                // main form's focused type is not already Job.
                _iFormMain.DataToScreen(DataManager.CurrentJob,
                                        DataManager.CurrentTransformation,
                                        DataManager.CurrentSource,
                                        DataManager.CurrentFilter,
                                        typeof(Job),
                                        RefreshType.Job);
            }
        }

        /// <summary>
        /// Keydown event in Treelist. For handle editing and items deleting with the delete key.
        /// </summary>
        private void TreeList_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete without modifiers dispatches on the type of the focused node's Tag. Each
            // branch returns, so at most one delete call runs, and each call passes true.
            if (e.KeyCode == Keys.Delete && e.Modifiers == 0)
            {
                if (_treeList.FocusedNode.Tag is Job)
                {
                    _iFormMain.JobDelete(true);
                    return;
                }
                if (_treeList.FocusedNode.Tag is Dto.Transformation)
                {
                    _transformationsHelperClass.TfDelete(true);
                    return;
                }
                if (_treeList.FocusedNode.Tag is Source)
                {
                    _iFormMain.SourceDelete(true);
                    return;
                }
                if (_treeList.FocusedNode.Tag is Filter)
                {
                    _iFormMain.FilterDelete(true);
                    return;
                }
            }
            // F2 starts renaming only on job nodes; other node types ignore the key.
            if (e.KeyCode == Keys.F2 && e.Modifiers == 0)
            {
                if (_treeList.FocusedNode.Tag as Job != null)
                {
                    _treeList.OptionsBehavior.Editable = true;
                    _treeList.ShowEditor();
                }
            }
        }

        /// <summary>
        /// Sync the screen (Main UI, Cylerio.CommonLibrary) when the treelist changes focus to another node, in the UI or by user.
        /// </summary>
        internal void TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Stopping then starting resets the 500 ms interval. For example, moving through five
            // nodes with the arrow keys 100 ms apart gives one sync, 500 ms after the last move,
            // for the node focused at that moment.
            _timerDataToScreenDelay.Stop();
            _timerDataToScreenDelay.Start();
        }

        /// <summary>
        /// When editing the name of the job is finished.
        /// </summary>
        private void TreeList_HiddenEditor(object sender, EventArgs e)
        {
            // This makes editing one-shot: after each edit the tree returns to read-only until F2
            // or MakeTreeListEditable turns editing on again.
            _treeList.OptionsBehavior.Editable = false;
        }

        /// <summary>
        /// The name mustn't be empty, so set it otherwise.
        /// </summary>
        private void TreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only job names are written back; edits on other node types have no effect here.
            Job job = e.Node.Tag as Job;
            if (job != null)
            {
                // Blank or whitespace-only input is ignored and the job keeps its previous name. A
                // stored name reaches the node's two columns through Job_PropertyChanged when the
                // job reports the JobName change.
                if (!String.IsNullOrWhiteSpace(e.Value.ToString()))
                {
                    job.JobName = e.Value.ToString();
                }
            }
        }

        #endregion

        #region Tree helpers

        /// <summary>
        /// Collapse the nodes and childnodes recursive
        /// </summary>
        private void TreelistCollapsAll(TreeListNode node)
        {
            // A null start, such as when no node is focused, makes the collapse a no-op.
            if (node == null)
            {
                return;
            }

            // The node is collapsed before its children are visited, so the whole subtree ends up
            // collapsed depth-first.
            node.Expanded = false;
            foreach (TreeListNode childnode in node.Nodes)
            {
                TreelistCollapsAll(childnode);
            }
        }

        /// <summary>
        /// Find the upper type-dtoObject in the treelist, from the selected node.
        /// </summary>
        private static DtoBase TreeGetDtoBaseFromNode(TreeListNode node, Type type)
        {
            // Starts at the node itself and walks up through its parents. It returns the first Tag
            // whose runtime type equals the requested type exactly, so a subclass does not match.
            // It returns null after the root with no match, as when asking for a Transformation
            // from a job node.
            while (node != null)
            {
                if (node.Tag.GetType() == type)
                {
                    return (DtoBase)node.Tag;
                }
                node = node.ParentNode;
            }

            return null;
        }

        /// <summary>
        /// Makes transformation node visible and try to make the source node visible 
        ///or try to make the filter node visible if the source is not present .
        /// </summary>
        internal void TreeListExpandToCurrentObject()
        {
            _treeList.Focus();
            // Checks job, transformation, source and filter in that order, and focuses the first
            // one that has a node and whose type equals the main form's focused type. With focused
            // type Source, the job and transformation fail the type check and the current source's
            // node is focused. If nothing matches, focus is left unchanged. Job and source come
            // from the main form; transformation and filter come from DataManager.
            foreach (DtoBase dtoObject in new DtoBase[]
                {
                    _iFormMain.CurrentJob,
                    DataManager.CurrentTransformation,
                    _iFormMain.CurrentSource,
                    DataManager.CurrentFilter
                })
            {
                if (dtoObject != null)
                {
                    TreeListNode currentNode = _treeList.FindNode(n => n.Tag.Equals(dtoObject));
                    if (currentNode != null && currentNode.Tag.GetType() == _iFormMain.CurrentFocusedType)
                    {
                        _treeList.FocusedNode = currentNode;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sync the job, transformation, source and filter from the selected node.
        /// </summary>
        internal void TreelistFocusedNodeSyncToScreen()
        {
            // With no focused node the main form is not updated.
            TreeListNode currentNode = _treeList.FocusedNode;
            if (currentNode == null)
            {
                return;
            }
            // Job and transformation are found by walking up from the focused node, while source
            // and filter are taken only from the node itself. A focused filter node yields its
            // job, its parent transformation, no source, and the filter. A focused job node yields
            // only the job.
            Job job = TreeGetDtoBaseFromNode(currentNode, typeof (Job)) as Job;
            Dto.Transformation transformation = TreeGetDtoBaseFromNode(currentNode, typeof (Dto.Transformation)) as Dto.Transformation;
            Source source = currentNode.Tag as Source;
            Filter filter = currentNode.Tag as Filter;
            // The Tag's runtime type tells the main form which kind of object now has focus.
            _iFormMain.DataToScreen(job,
                                    transformation,
                                    source,
                                    filter,
                                    currentNode.Tag.GetType(),
                                    RefreshType.NoneOrAuto);
        }


        /// <summary>
        /// Try to find the node to focus by the type of the node. This method will open down to the indicated node, because the treelist refresh has collapsed those itens up.
        /// </summary>
        internal TreeListNode FindNodeToFocusByObject(object currentObject)
        {
            // Returns null when no node has the object as its Tag.
            TreeListNode node = _treeList.FindNode(n => n.Tag.Equals(currentObject));
            if (node == null)
            {
                return null;
            }

            // Walks up from the found node, and for each collapsed ancestor met, the result moves
            // one level up from the found node. Example: found node F, expanded parent P,
            // collapsed root R. At P nothing moves; at R the result moves to F's parent, so P is
            // returned. With every ancestor expanded, F itself is returned.
            TreeListNode top = node;
            while (node.ParentNode != null)
            {
                if (!node.ParentNode.Expanded)
                {
                    top = top.ParentNode;
                }
                node = node.ParentNode;
            }
            return top;
        }


        /// <summary>
        /// Change the job-icon according to the Enabled state
        /// </summary> 
        internal void TreeListSetJobIcon(Job job)
        {
            // A job without a node is skipped.
            TreeListNode node = _treeList.FindNode(n => n.Tag.Equals(job));
            if (node == null)
            {
                return;
            }

            // Enabled and HasChanges together pick one of four image keys; a disabled job with
            // changes, for example, gets "Job_disabled_changed".
            string iconName;
            if (job.Enabled)
            {
                if (job.HasChanges())
                {
                    iconName = "Job_changed";
                }
                else
                {
                    iconName = "Job";
                }
            }
            else
            {
                if (job.HasChanges())
                {
                    iconName = "Job_disabled_changed";
                }
                else
                {
                    iconName = "Job_disabled";
                }
            }

            // The key name becomes an index into the shared image collection. The selected image
            // is set to the same index so the icon stays the same when the node is selected.
            node.ImageIndex = _imageCollectionTreeviewSelect.Images.Keys.IndexOf(iconName);
            node.SelectImageIndex = node.ImageIndex;
        }
        #endregion

        #region TreeListFocusedNodeChanged timer

        internal void InitTimerDataToScreenDelay()
        {
            // Call this once before the timer is needed; each call attaches another Tick handler.
            // The handler stops the timer first, so one burst of focus changes leads to a single
            // sync.
            _timerDataToScreenDelay.Tick += (sender, e) =>
                {
                    _timerDataToScreenDelay.Stop();
                    TreelistFocusedNodeSyncToScreen();
                };
        }

        #endregion

        #region Treelist <--> Object

        /// <summary>
        /// Build the tree from the Treelist and set all the correct icons.
        ///Also connect the events.
        /// </summary>
        internal void JobCcToTree(JobCc jobCc, RefreshType refreshType)
        {
            // Only a refresh carrying the JobCc flag rebuilds the tree; any other value returns
            // without touching it.
            if (!refreshType.HasFlag(RefreshType.JobCc))
            {
                return;
            }

            // The unbound-load bracket batches the node changes. ClearNodes removes every node, so
            // the tree is rebuilt from scratch and expansion state comes only from the DTOs
            // afterwards.
            _treeList.BeginUnboundLoad();
            _treeList.ClearNodes();

            // Adds the root node with only the name value and no sort key. Its image indices are
            // replaced right away by the image keyed "MediaServer2".
            TreeListNode jobCcNode = _treeList.AppendNode(new object[] {jobCc.Name}, -1, 9, 9, -1);
            jobCcNode.ImageIndex = _imageCollectionTreeviewSelect.Images.Keys.IndexOf("MediaServer2");
            jobCcNode.SelectImageIndex = jobCcNode.ImageIndex;
            jobCcNode.Tag = jobCc;
            // Passes JobsAndChildren instead of the caller's refreshType, so the levels below the
            // root are driven by that fixed value.
            JobsToTree(jobCc, RefreshType.JobsAndChildren);
            _treeList.EndUnboundLoad();

            // Expand the tree according to Expanded property
            _treeList.NodesIterator.DoOperation(n =>
            {
                if (n.Tag is JobCc) { n.Expanded = ((JobCc)n.Tag).Expanded; } else // do not delete else (VsTools marks it as incorrect)
                if (n.Tag is Job) { n.Expanded = ((Job)n.Tag).Expanded; } else
                if (n.Tag is Dto.Transformation) { n.Expanded = ((Dto.Transformation)n.Tag).Expanded; } else
                if (n.Tag is Source) { n.Expanded = ((Source)n.Tag).Expanded; } else
                if (n.Tag is Filter) { n.Expanded = ((Filter)n.Tag).Expanded; }
            }
                );
            // Widens the name column to fit the new node texts.
            _treeList.Columns[0].BestFit();
        }

        /// <summary>
        /// Build the tree from the jobs in the Treelist and set all the correct icons. If a job doesn't exist, add it.
        /// </summary>
        internal void JobsToTree(JobCc jobCc, RefreshType refreshType)
        {
            // Without the Jobs flag, no job nodes are added or updated, but the pruning below
            // still runs.
            if (refreshType.HasFlag(RefreshType.Jobs))
            {
                foreach (Job job in jobCc.Jobs)
                {
                    JobToTree(jobCc, job, refreshType);
                }
            }

            // The JobCc node is found by reference equality here, while the single-item methods
            // match nodes with Equals.
            TreeListNode jobCcNode = _treeList.FindNode(n => n.Tag == jobCc);
            if (jobCcNode != null)
            {
                // Walks backwards so RemoveAt does not shift children not yet checked. Only
                // job-tagged children whose job is no longer in jobCc.Jobs (by reference) are
                // removed.
                for (int i = jobCcNode.Nodes.Count - 1; i >= 0; i--)
                {
                    Job jobInNode = jobCcNode.Nodes[i].Tag as Job;
                    if (jobInNode != null && !jobCc.Jobs.Exists(j => j == jobInNode))
                    {
                        jobCcNode.Nodes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Build the tree from the jobs in the Treelist and set all the correct icons. If a job doesn't exist, add it.
        /// </summary>
        internal void JobToTree(JobCc jobCc, Job job, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Job))
            {
                return;
            }
            // The JobCc node becomes the parent of a new job node.
            TreeListNode jobCcNode = _treeList.FindNode(n => n.Tag.Equals(jobCc));
            TreeListNode jobNode = _treeList.FindNode(n => n.Tag.Equals(job));
                // Zoek node die overeen komt met een type.

            if (jobNode == null)
            {
                // A new node gets the name in both columns, as display text and sort key. The
                // PropertyChanged subscription keeps its text in step with later renames, and the
                // icon is set from the job's state.
                jobNode = _treeList.AppendNode(new object[] {job.JobName, job.JobName}, jobCcNode);
                jobNode.Tag = job;
                job.PropertyChanged += Job_PropertyChanged;
                TreeListSetJobIcon(job);
            }
            else
            {
                // An existing node only has its text refreshed; its icon is left unchanged.
                jobNode[0] = job.JobName;
                jobNode[1] = job.JobName;
            }

            // Child transformations are built only when the Tfs flag is set.
            if (refreshType.HasFlag(RefreshType.Tfs))
            {
                TfsToTree(job, refreshType);
            }
        }

        /// <summary>
        /// Build the tree from the Treelist and set all the correct icons. Also connect the events. 
        /// </summary>
        internal void TfsToTree(Job job, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Tfs))
            {
                return;
            }

            // Each transformation is added or updated first; the loop below then removes stale
            // nodes.
            foreach (Dto.Transformation transformation in job.Transformations)
            {
                TfToTree(job, transformation, refreshType);
            }

            TreeListNode jobNode = _treeList.FindNode(n => n.Tag == job);
            // Zoek node die overeen komt met een type.

            if (jobNode != null)
            {
                // Walks backwards so indices stay valid, and removes only transformation-tagged
                // children that are no longer in job.Transformations, compared by reference.
                for (int i = jobNode.Nodes.Count - 1; i >= 0; i--)
                {
                    Dto.Transformation tfInNode = jobNode.Nodes[i].Tag as Dto.Transformation;
                    if (tfInNode != null && !job.Transformations.Exists(f => f == tfInNode))
                    {
                        jobNode.Nodes.RemoveAt(i);
                    }
                }
            }
        }


        /// <summary>
        /// Build the tree from the Treelist and set all the correct icons. Also connect the events. 
        /// </summary>
        public void TfToTree(Job job, Dto.Transformation transformation, RefreshType refreshType)
        {
            // Requires the Tf flag. A new transformation node is appended under the node that
            // holds the job.
            if (!refreshType.HasFlag(RefreshType.Tf))
            {
                return;
            }

            TreeListNode jobNode = _treeList.FindNode(n => n.Tag.Equals(job)); // Zoek node die overeen komt met een type.
            TreeListNode transformationNode = _treeList.FindNode(n => n.Tag.Equals(transformation));
                // Zoek node die overeen komt met een type.

            if (transformationNode == null)
            {
                // The sort key is the four-digit sequence number, so 3 becomes "0003". The icon is
                // looked up by the transformation's definition name.
                transformationNode = _treeList.AppendNode(
                    new object[]
                    {transformation.TransformationName, transformation.SequenceNumber.ToString("0000")}, jobNode);
                transformationNode.Tag = transformation;
                transformationNode.ImageIndex =
                    _imageCollectionTreeviewSelect.Images.Keys.IndexOf(transformation.TransformationDefName);
                transformationNode.SelectImageIndex = transformationNode.ImageIndex;
            }
            else
            {
                // Object already exists, change values is they have changed
                transformationNode[0] = transformation.TransformationName;
                // Refreshes the sort key as well, so a changed sequence number moves the node
                // within the ascending sort.
                transformationNode[1] = transformation.SequenceNumber.ToString("0000");
            }

            // Sources and filters are refreshed after every transformation add or update, and each
            // method checks its own flag.
            SourcesToTree(transformation, refreshType);
            FiltersToTree(transformation, refreshType);
        }

        internal void SourcesToTree(Dto.Transformation transformation, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Sources))
            {
                return;
            }

            // Each source is added or updated before stale source nodes are pruned.
            foreach (Source source in transformation.Sources)
            {
                SourceToTree(transformation, source, refreshType);
            }
            TreeListNode tfsNode = _treeList.FindNode(n => n.Tag == transformation);
            if (tfsNode != null)
            {
                // Walks backwards and removes only source-tagged children that are no longer in
                // transformation.Sources. Filter children are left alone by the type check.
                for (int i = tfsNode.Nodes.Count - 1; i >= 0; i--)
                {
                    Source sourceInNode = tfsNode.Nodes[i].Tag as Source;
                    if (sourceInNode != null && !transformation.Sources.Exists(f => f == sourceInNode))
                    {
                        tfsNode.Nodes.RemoveAt(i);
                    }
                }
            }
        }

        internal void SourceToTree(Dto.Transformation transformation, Source source, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Source))
            {
                return;
            }
            TreeListNode transformationNode = _treeList.FindNode(n => n.Tag.Equals(transformation));
            TreeListNode sourceNode = _treeList.FindNode(n => n.Tag.Equals(source));

            if (sourceNode == null)
            {
                // The sort key is "a" plus four digits, such as "a0002", which places sources
                // ahead of the "z" filter keys.
                sourceNode = _treeList.AppendNode(
                    new object[]
                    {
                        source.SourceName,
                        "a" + source.SequenceNumber.ToString("0000")
                    },
                    transformationNode);
                sourceNode.Tag = source;
                sourceNode.ImageIndex = _imageCollectionTreeviewSelect.Images.Keys.IndexOf("Source");
                sourceNode.SelectImageIndex = sourceNode.ImageIndex;
            }
            else
            {
                // Both the name and the sort key are refreshed; SourcePropertyChanged relies on
                // this path to show a renamed source.
                sourceNode[0] = source.SourceName;
                sourceNode[1] = "a" + source.SequenceNumber.ToString("0000");
            }
        }

        internal void FiltersToTree(Dto.Transformation transformation, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Filters))
            {
                return;
            }

            // Each filter is added or updated before stale filter nodes are pruned.
            foreach (Filter filter in transformation.Filters)
            {
                FilterToTree(transformation, filter, refreshType);
            }
            TreeListNode tfsNode = _treeList.FindNode(n => n.Tag == transformation);
            if (tfsNode != null)
            {
                // Walks backwards and removes only filter-tagged children that are no longer in
                // transformation.Filters; source children pass the type check untouched.
                for (int i = tfsNode.Nodes.Count - 1; i >= 0; i--)
                {
                    Filter filterInNode = tfsNode.Nodes[i].Tag as Filter;
                    if (filterInNode != null && !transformation.Filters.Exists(f => f == filterInNode))
                    {
                        tfsNode.Nodes.RemoveAt(i);
                    }
                }
            }
        }

        internal void FilterToTree(Dto.Transformation transformation, Filter filter, RefreshType refreshType)
        {
            if (!refreshType.HasFlag(RefreshType.Filter))
            {
                return;
            }
            TreeListNode transformationNode = _treeList.FindNode(n => n.Tag.Equals(transformation));
            TreeListNode filterNode = _treeList.FindNode(n => n.Tag.Equals(filter));

            if (filterNode == null)
            {
                // The label comes from the filter's definition. The sort key is "z" plus four
                // digits, such as "z0005", so filters follow every source. The icon is looked up
                // by the definition name.
                filterNode = _treeList.AppendNode(
                    new object[]
                    {
                        filter.FilterDef.Label,
                        "z" + filter.SequenceNumber.ToString("0000")
                    }, transformationNode);
                filterNode.Tag = filter;
                filterNode.ImageIndex = _imageCollectionTreeviewSelect.Images.Keys.IndexOf(filter.FilterDefName);
                filterNode.SelectImageIndex = filterNode.ImageIndex;
            }
            else // Object already exists, change values is they have changed
            {
                // Only the sort key is refreshed; the label set when the node was created stays as
                // it was.
                filterNode[1] = "z" + filter.SequenceNumber.ToString("0000");
            }
        }

        public void UpdateTransformation(Dto.Transformation currentTransformation)
        {
            // The transformation must already have a node, because the result is used without a
            // null check. The sort key gets the same four-digit format used when the node was
            // built.
            TreeListNode node = _treeList.FindNode(n => n.Tag.Equals(currentTransformation));
            node.SetValue(0, currentTransformation.TransformationName);
            node.SetValue(1, currentTransformation.SequenceNumber.ToString("0000"));
        }

        private void DataManager_TransformationChanged(object sender, EventArgs e)
        {
            // Handlers move from the previous transformation's sources to the current one's, so
            // source renames update the tree only for the transformation that was current at the
            // last change.
            if (_oldTransformation != null)
            {
                foreach (Source source in _oldTransformation.Sources)
                {
                    source.PropertyChanged -= SourcePropertyChanged;
                }
            }
            if (DataManager.CurrentTransformation != null)
            {
                foreach (Source source in DataManager.CurrentTransformation.Sources)
                {
                    source.PropertyChanged += SourcePropertyChanged;
                }
            }
            // Remembered so the next change knows whose sources to unsubscribe.
            _oldTransformation = DataManager.CurrentTransformation;
        }

        private void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A SourceName change refreshes DataManager.CurrentSource, not the sender, and passes
            // only the Source flag, so SourceToTree updates or adds that single node.
            if (e.PropertyName == "SourceName")
            {
                SourceToTree(DataManager.CurrentTransformation, DataManager.CurrentSource, RefreshType.Source);
            }
        }

        private void Job_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only JobName changes are mirrored here; icon changes go through TreeListSetJobIcon
            // instead.
            if (e.PropertyName == "JobName")
            {
                Job job = sender as Job;
                if (job != null)
                {
                    SetJobName(job);
                }
            }
        }


        #endregion
    }
}
