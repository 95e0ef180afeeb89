/*
 * Main ribbon window of an editor for a job collection (JobCc) made of jobs, transformations,
 * sources and filters. The current selection lives in the static DataManager: the Current*
 * properties only forward to it, and the tree list manager, job canvas manager and helper classes
 * receive this form as IFormMain so they see that same selection. The constructor builds those
 * managers in a fixed order around InitializeComponent, sets process-wide BL switches, restores
 * saved settings, and reads the Windows service state once before the refresh timers start. Editor
 * change handlers write straight into DataManager's current objects and then refresh the tree and
 * canvas. The status bar toggles start or stop both the installed Windows service and an emulated
 * MediaServerService held by this form, and closing the form checks for unsaved changes and
 * running tests before saving settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.ServiceModel;
using System.ServiceProcess;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BL;
using BL.Filters;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DTO;
using DTO.Enums;
using MediaServerConstants;
using MSS;
using SyriVik;
using CalvoMex;
using CalvoMex.ApiStream;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using Cursors = System.Windows.Forms.Cursors;
using DataFormats = System.Windows.Forms.DataFormats;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using Timer = System.Windows.Forms.Timer;
using Job = DTO.Job;
using Transformation = DTO.Transformation;
using JobCc = DTO.JobCc;
using Source = DTO.Source;

namespace UI
{
    public partial class FormMain : DevExpress.XtraBars.Ribbon.RibbonForm, IFormMain
    {
        public Control PopupControl
        {
            get { return _popupControl; }
        }
        /// <summary>
        /// These properties read DataManager on every call and cache nothing, so a selection
        /// changed anywhere in the process shows up here at once.
        /// </summary>
        public JobCc CurrentJobCc
        {
            get { return DataManager.CurrentJobCc; }
        }

        public Job CurrentJob
        {
            get { return DataManager.CurrentJob; }
        }

        public Source CurrentSource
        {
            get { return DataManager.CurrentSource; }
        }

        /// <summary>
        /// Holds the Type of the object that has focus; the constructor starts it at typeof(JobCc),
        /// and it is passed to DataToScreen as the focused-type argument, which
        /// JobCanvasLayoutControlItem_Click overrides with typeof(Job).
        /// </summary>
        public Type CurrentFocusedType
        {
            get { return DataManager.CurrentFocusedType; }
        }
        #region Private variables

        /// <summary>
        /// Service name that every ServiceController in this form uses to look up the installed
        /// Windows service whose state the status bar shows.
        /// </summary>
        private const string ServiceName = "Cylerio Media Server";
        private const int WaitForServiceSec=20;
        private MSS.MediaServerService _serviceEmulated;
        private FormMediaPreview _formMediaPreview;
        private readonly List<StreamCollector> _streamCollectors = new List<StreamCollector>();
        private DateTime _streamCollectorStopTime = DateTime.MinValue;
        /// <summary>
        /// Test tasks that ServiceEmulatedStartStop_ItemClick waits on for 50 ms to find out
        /// whether any test is still running.
        /// </summary>
        private readonly List<Task> _testTasks = new List<Task>();
        private DtoBase _currentDtoBase;
        /// <summary>
        /// Registry path under the current user's hive, built from the Manufacturer and ProductName
        /// constants, so each Windows user gets their own entry.
        /// </summary>
        private readonly String _dxLayoutRegistryPath = @"HKEY_CURRENT_USER\Software\" + Constants.Manufacturer + @"\" + Constants.ProductName;
        private Control _popupControl;
        private bool _previewAutoRefresh, _previewAutoApply;
        private bool _previewAlwaysOnTop;
        private CancellationTokenSource _testCts;
        /// <summary>
        /// WCF proxies for IJobGetStatusInfo, one named remote and one local, each paired with the
        /// ChannelFactory fields below of the same kind.
        /// </summary>
        private IJobGetStatusInfo _pipeJobProxyRemote;
        private IJobGetStatusInfo _pipeJobProxyLocal;
        private ChannelFactory<IJobGetStatusInfo> _pipeJobFactoryRemote;
        private ChannelFactory<IJobGetStatusInfo> _pipeJobFactoryLocal;
        private DxScrollHelper _dxScrollHelper;
        #endregion
        #region Private helper variables

        /// <summary>
        /// A Windows Forms timer that ticks on the UI thread every second, so its handler may touch
        /// controls directly; it is created disabled and InitTimerRefreshTfStatus in the
        /// constructor sets it up.
        /// </summary>
        private readonly Timer _timerRefreshTfStatus = new Timer { Interval = 1000, Enabled = false };
        private readonly FiltersHelperClass _filtersHelperClass;
        private readonly TransformationsHelperClass _transformationsHelperClass;
        private readonly JobsHelperClass _jobsHelperClass;
        private readonly TreeListManager _treeListManager;
        /// <summary>
        /// Same kind of UI-thread timer with a 10-second interval, also created disabled and set up
        /// by InitTimerRefreshServiceState.
        /// </summary>
        private readonly Timer _timerRefreshServiceStatus = new Timer { Interval = 10000, Enabled = false };
        /// <summary>
        /// Assigned only at the very end of the constructor, starting as an empty list.
        /// </summary>
        private readonly List<SourceControlsManager> _sourceControlsManagerList;
        private readonly JobCanvasManager _jobCanvasManager;
        #endregion
        #region Designer controls

        /// <summary>
        /// Designer-created fields; they stay null until InitializeComponent assigns them, so no
        /// constructor step that needs one of them can run before that call.
        /// </summary>
        private IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private BarButtonItem iJobNew;
        private BarButtonItem iJobSave;
        private BarButtonItem iExit;
        private BarButtonItem iAbout;
        private BarStaticItem iStatusService;
        private BarStaticItem iStatusEmulatedService;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFileJob;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFileExit;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu appMenu;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private BarButtonItem iApplicationSettings;
        private BarButtonItem iDatabaseSettings;
        private BarButtonItem iService;
        private BarButtonItem iExport;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageServices;
        private BarButtonItem iImport;
        private BarButtonItem iImportFromMs20;
        private BarButtonItem iLicense;
        private BarButtonItem iJobCopy;
        private BarButtonItem iJobDelete;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupService;
        private BarButtonItem iTfDelete;
        private BarButtonItem iTfTest;
        private BarButtonItem iTfTestAll;
        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategoryTransformations;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageTransformation;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupTransformationEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch repositoryItemToggleSwitch1;
        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategorySources;
        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategoryFilters;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageSource;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSourceEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageFilter;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFilterEdit;
        private BarButtonItem iSourceNew;
        private BarButtonItem iSourceCopy;
        private BarButtonItem iSourceDelete;
        private BarButtonItem iFilterDelete;
        private BarButtonItem iPreviewOriginal;
        private BarButtonItem iPreviewFiltered;
        private BarButtonItem iPreviewApply;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupTfTest;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFilterPreview;
        private BarButtonItem iResultlog;
        private BarButtonItem iEventlog;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageLogfiles;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupLogfilesView;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategoryJobs;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageJob;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupJob;
        private ImageCollection imageCollectionTreeviewSelect;
        private BarButtonItem iCollapsAll;
        private BarButtonItem iExpandAll;
        private PopupMenu popupMenuJob;
        private PopupMenu popupMenuTf;
        private ImageCollection imageCollectionJobDiagram;
        private ToolTipController toolTipController;
        private PopupMenu popupMenuSource;
        private PopupMenu popupMenuFilter;
        private BarButtonItem iRemoveConnection;
        private DevExpress.XtraLayout.Converter.LayoutConverter layoutConverter1;
        private BarButtonItem iJobUndoChanges;
        private BarSubItem iTfAdd;
        private BarButtonItem iTfViewOutput;
        private BarButtonItem iJobRename;
        private BarButtonItem iJobEnableDisable;
        private ImageCollection imageCollection_16x16color;
        private ImageCollection imageCollection_32x32color;
        private BarButtonItem iJobCcSave;
        private BarButtonItem iJobCcUndoChanges;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupImportExport;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageSettings;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSettingsOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSettingsSkins;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSettingsConfiguration;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageStyle;
        private BarButtonItem iJobCcReload;
        private PopupMenu popupMenuJobCc;
        private DockPanel dockPanelRtbResults;
        private ControlContainer controlContainerForRtbResults;
        private RichTextBox rtbResults;
        private BarButtonItem iTfLinkSetAuto;
        private PopupMenu popupMenuTfLink;
        private BarButtonItem iTfLinkSetManual;
        private PopupMenu popupMenuFilterAdd;
        private PopupMenu popupMenuSourceAdd;
        private DockManager dockManager;
        private SplitContainerControl sccTreeJob;
        private GroupControl groupControl1;
        private SplitContainerControl sccDiagramDetails;
        private GroupControl gcJobDiagram;
        private DevExpress.XtraLayout.LayoutControl layoutControlJobDiagram;
        private XtraScrollableControl xtraScrollableControlJobCanvas;
        private DevExpress.XtraLayout.LayoutControlGroup RootJob;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemJobCanvas;
        private SplitContainerControl sccJobOrTf;
        private GroupControls.GCJobDetails gcJobDetails;
        private GroupControl gcTransformationDetails;
        private SplitContainerControl sccTfSourcesAndFilters;
        private SplitContainerControl sccTfDetailsTriggers;
        private SplitContainerControl sccSourcesFilters;
        private DevExpress.XtraLayout.LayoutControl layoutControlTf;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupTfAndTriggers;
        private GroupControl gcSources;
        private DraggableXtc xtraTabControlSources;
        private GCFilters gcFilters;
        private BarCheckItem iPreviewAutoUpdate;
        private BarCheckItem iPreviewAutoApply;
        private BarButtonItem iPreviewClose;
        private PopupMenu popupMenuPreview;
        private BarCheckItem iPreviewAlwaysOnTop;
        private BarButtonItem iResultsPanelShow;
        private BarCheckItem iTfTwitterStreamToResultsPanel;
        private BarCheckItem iTfTwitterStreamToDb;
        private BarCheckItem iServiceStartStop;
        private BarCheckItem iServiceEmulatedStartStop;
        private BarButtonItem iCancelAllTests;
        private BarButtonItem iTfValidate;
        private ErrorProvider errorProvider1;
        private BarButtonItem iTwitterAccounts;
        private BarButtonItem iJobValidate;
        private BarButtonItem iTfCopy;
        private BarSubItem iFilterAdd;
        private BarCheckItem iJobTestStartStop;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private BarButtonItem iJobExport;
        private BarButtonItem iImportJobs;
        private BarButtonItem iTfMove;
        private BarButtonItem iTfCopyToJobs;
        private BarButtonItem barButtonItemGeneral;
        private BarButtonItem barButtonItemRestApi;
        private TextEdit textEditTfName;
        private TextEdit textEditTfTransformationDefName;
        private MemoEdit memoEditTfDescription;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemTfDescription;
        private SplitContainerControl splitContainerControlDestination_Trigger;
        private SplitContainerControl splitContainerControlDestination;
        private GroupControls.GCDestinationSendControl gcDestinationSendControl;
        private GroupControls.GCTriggersControl gcTriggersControl;
        private GroupControls.GCDestinationControl gcDestinationControl;
        private BarButtonItem barButtonItemOAuth2;
        #endregion
        #region Constructor
        public FormMain()
        {
            // Adds TLS 1.2 to the process-wide set of allowed protocols with a bitwise OR, keeping
            // any protocols already enabled; this affects every later ServicePointManager-based
            // connection in the process, not just those of this form.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            // The tree list manager is created before InitializeComponent, but its GUI is set up
            // only afterwards because it needs imageCollectionTreeviewSelect from the designer,
            // and its TreeList is then placed inside groupControl1.
            _treeListManager = new TreeListManager(this);
            InitializeComponent();
            _treeListManager.InitializeGui(imageCollectionTreeviewSelect);
            groupControl1.Controls.Add(_treeListManager.TreeList);
            // The filters helper must exist before gcFilters.InitializeControl receives it
            // together with the tree list manager.
            _filtersHelperClass = new FiltersHelperClass(this);
            gcFilters.InitializeControl(imageCollectionTreeviewSelect, _treeListManager, _filtersHelperClass);
            gcFilters.IFormMain = this;
            _treeListManager.InitTreeList();
            InitMenus();
            // The canvas manager gets the scrollable canvas, the diagram images and the
            // transformation and link popup menus, so all these controls must already exist here.
            _jobCanvasManager = new JobCanvasManager(xtraScrollableControlJobCanvas, this, imageCollectionJobDiagram, ribbonControl, popupMenuTf, popupMenuTfLink, imageCollection_16x16color);
            _jobCanvasManager.InitJobCanvas();
            // Clicking on the canvas gives it focus, see JobCanvas_MouseDown.
            xtraScrollableControlJobCanvas.MouseDown += JobCanvas_MouseDown;
            InitTabControls();
            InitBaseEditsDrop();
            Common.SetAllowCustomizationMenu(this, false);
            InitMaxSizes();
            // habit: turn off XSL compile (save memory usage)
            TextFilters.CacheXslCompiledTransform = false;
            // These three assignments are static switches, so they hold for any BL code that runs
            // in this process, including tests and the emulated service started from this window.
            BL.Transformation.IgnoreCheckSourceTimestamp = true;
            CommonIO.SaveToDb = false;  // no DB please
            DataManager.CurrentJobCc = JobCcFill();    // when adding nodes this will be overwritten
            // Starting with JobCc as the focused type makes the first DataToScreen in
            // FormMain_Shown treat the whole collection as the focus.
            DataManager.CurrentFocusedType = typeof(JobCc);
            // Holding Shift while the form is built skips SettingsRestore, so the window starts
            // with its default settings.
            if (ModifierKeys != Keys.Shift)
            {
                SettingsRestore();
            }
            sccTreeJob.Visible = false;  // Hide for now: unhide when fully loaded in Form_Shown
            // The service state is read once right away, so the status bar is correct before the
            // 10-second refresh timer first fires; the ServiceController is disposed straight
            // after that single query.
            InitServiceState();
            using (ServiceController serviceController = new ServiceController(ServiceName))
            {
                ServiceStateRefresh(serviceController);
            }
            _treeListManager.InitTimerDataToScreenDelay();
            InitTimerRefreshTfStatus();
            InitTimerRefreshServiceState();
            _jobCanvasManager.InitTimerJobCanvasPaint();
            // Turns on double buffering with all painting in WM_PAINT, and marks the form opaque
            // so its background is not erased first, which lowers flicker when the canvas
            // repaints.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            // The transformations helper is registered with the tree list manager, and the jobs
            // helper raises JobChanged, which OnJobChanged handles; gcJobDetails receives this
            // same jobs helper.
            _transformationsHelperClass = new TransformationsHelperClass(this);
            _treeListManager.Register(_transformationsHelperClass);
            _jobsHelperClass = new JobsHelperClass(this);
            _jobsHelperClass.JobChanged += OnJobChanged;
            gcJobDetails.Initialize(_jobsHelperClass);
            // These three add-source buttons are wired here in code; SetTransformation shows or
            // hides the REST API and OAuth2 ones for each transformation.
            barButtonItemGeneral.ItemClick += SourceAddGeneral;
            barButtonItemRestApi.ItemClick += SourceAddRestApi;
            barButtonItemOAuth2.ItemClick += SourceAddOAuth2;
            _sourceControlsManagerList = new List<SourceControlsManager>();
        }
        #endregion
        /// <summary>
        /// Opens the add-filter menu at the cursor; Control.MousePosition is in screen coordinates,
        /// which is what PopupMenu.ShowPopup expects.
        /// </summary>
        public void ShowPopup()
        {
            popupMenuFilterAdd.ShowPopup(Control.MousePosition);
        }

        #region Initialization, Edit Event Handlers and Keydown Event Handlers

        /// <summary>
        /// The name editor's MaxLength comes from the MaxLengthAttribute on
        /// Transformation.TransformationName, so the user cannot type more than the model allows;
        /// the destination and job detail controls then apply their own limits.
        /// </summary>
        public void InitMaxSizes()
        {
            textEditTfName.Properties.MaxLength = MaxLengthAttribute.GetMaxLength(typeof(Transformation), "TransformationName");
            gcDestinationControl.InitMaxSizes();
            gcJobDetails.InitMaxSizes();
        }

        /// <summary>
        /// When DataManager.ObserveChanges is false this handler does nothing, so code that fills
        /// the editor, such as SetTransformation, does not write back into the model while the flag
        /// is off.
        /// </summary>
        private void TfName_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;
            DataManager.CurrentTransformation.TransformationName = textEditTfName.EditValue.ToString();
            // The tree node and the canvas (with RefreshType.Tf) are both refreshed, so the new
            // name appears in all three places as the user types.
            _treeListManager.UpdateTransformation(DataManager.CurrentTransformation);
            _jobCanvasManager.JobCanvasRefresh(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.Tf);
        }

        private void TfDescription_EditValueChanged(object sender, EventArgs e)
        {
            if (!DataManager.ObserveChanges) return;
            // Only the model changes here; unlike the name, no tree or canvas refresh follows.
            DataManager.CurrentTransformation.Description = memoEditTfDescription.EditValue.ToString();
        }

        #endregion End Edit Event Handlers

        #region RefreshDataToScreen

        /// <summary>
        /// Fills the transformation detail panel from one transformation; assigning EditValue here
        /// raises the change handlers above, which rely on ObserveChanges to ignore it.
        /// </summary>
        public void SetTransformation(Transformation transformation)
        {
            // Shortcuts disappear when the control is not visible
            barButtonItemOAuth2.Visibility = BL.Transformation.IsOauth2SourceAllowed(transformation)
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;
            barButtonItemRestApi.Visibility = BL.Transformation.IsRestApiSourceAllowed(transformation)
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;
            // A null label, name or description is shown as an empty string.
            textEditTfTransformationDefName.EditValue = transformation.TransformationDef.Label ?? "";
            textEditTfName.EditValue = transformation.TransformationName ?? "";
            memoEditTfDescription.EditValue = transformation.Description ?? "";
            // SendData transformations show only panel 2 with the send control, and any other type
            // shows only panel 1 with the destination control; only the visible control receives
            // SetTransformation, so the hidden one keeps its earlier contents, while the triggers
            // control is updated every time.
            if (transformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.SendData)
            {
                splitContainerControlDestination.PanelVisibility = SplitPanelVisibility.Panel2;
                gcDestinationSendControl.SetTransformation(transformation);
            }
            else
            {
                splitContainerControlDestination.PanelVisibility = SplitPanelVisibility.Panel1;
                gcDestinationControl.SetTransformation(transformation);
            }
            gcTriggersControl.SetTransformation(transformation);
        }
        #endregion

        #region FormEvents

        private void FormMain_Load(object sender, EventArgs e)
        {
            // We use a docking panel to show the rtb with the results. But usually we don't need it, so initially we hide it.
            // Unfortunately we cannot hide it when we initialize it in the designer, because that gives a runtime error.
            // Therefore we force initialization here.
            // Show it only on request.
            dockPanelRtbResults.DockManager.ForceInitialize();
            dockPanelRtbResults.Hide();
            // Lets the mouse wheel scroll the job canvas.
            _dxScrollHelper = new DxScrollHelper(xtraScrollableControlJobCanvas);
            _dxScrollHelper.EnableScrollOnMouseWheel();
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout wrap the first full refresh
        /// (RefreshType.JobCcAndChildren), so the tree, the canvas and the details are laid out
        /// once; the split container hidden in the constructor is shown only after that, and only
        /// then is the current transformation scrolled into view.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            SuspendLayout();
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.JobCcAndChildren);
            _treeListManager.TreeListExpandToCurrentObject();
            sccTreeJob.Visible = true;
            _jobCanvasManager.JobCanvasScrollTfIntoView();
            ResumeLayout();
        }

        /// <summary>
        /// Closes started by Application.Exit, Task Manager or a Windows shutdown return at once,
        /// with no prompt, no test stop and no settings save. Other reasons go on; only UserClosing
        /// (for example Alt+F4 or the window's close button) asks about unsaved changes.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.ApplicationExitCall)
                return;
            if (e.CloseReason == CloseReason.TaskManagerClosing)
                return;
            if (e.CloseReason == CloseReason.WindowsShutDown)
                return;
            try
            {
                using (new Common.WaitCursor(this))
                {
                    // Button2 is the default, so pressing Enter on this prompt picks Cancel and
                    // keeps the form open.
                    if (DataManager.CurrentJobCc.HasChanges() && e.CloseReason == CloseReason.UserClosing)
                    {
                        // ask confirmation
                        DialogResult result = XtraMessageBox.Show(
                        "Are you sure you want to quit without saving?",
                        Constants.ApplicationName,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.Cancel)
                        {
                            e.Cancel = true; // cancelled, do nothing
                            return;
                        }
                    }
                    // The preview window is closed first; if TestStopAll returns false the close
                    // is cancelled and SettingsSave is skipped.
                    _formMediaPreview?.Close();
                    if (!TestStopAll())
                    {
                        e.Cancel = true;
                        return;
                    }
                    SettingsSave();
                }
            }
            catch (Exception ex)
            {
                // An exception is only shown as a warning; e.Cancel stays false, so the form still
                // closes.
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Statusbar service start/stop
        /// <summary>
        /// Reads the check item's Down state as the requested state: down starts the installed
        /// service, up stops it, and any exception from either call is shown as a warning.
        /// </summary>
        private void ServiceStartStop_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    if (iServiceStartStop.Down)
                    {
                        ServiceStart();
                    }
                    else
                    {
                        ServiceStop();
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Task.WaitAll with a 50 ms timeout returns true at once for an empty list and false if
        /// any test task is still running, which brings up the prompt. If a finished test task is
        /// faulted or cancelled, WaitAll throws, and the catch shows that as an error instead of
        /// starting the service.
        /// </summary>
        private void ServiceEmulatedStartStop_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                try
                {
                    if (iServiceEmulatedStartStop.Down)
                    {
                        if (!Task.WaitAll(_testTasks.ToArray(), 50))
                        {
                            if (XtraMessageBox.Show("The Media Server cannot start the emulated service because one or more tests are still running.\n\n"
                                                + "Press 'OK' to stop these running tests and then start the emulated service, or\n"
                                                + "press 'Cancel' to return without starting the emulated service.",
                                                Constants.ApplicationName, MessageBoxButtons.OKCancel,
                                                MessageBoxIcon.Information) == DialogResult.Cancel)
                            {
                                // On Cancel the toggle is set back to up, so the button matches
                                // the service that was not started.
                                iServiceEmulatedStartStop.Down = false;
                                return;
                            }
                        }
                        ServiceEmulatedStart();
                    }
                    else
                    {
                        ServiceEmulatedStop();
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        /// <summary>
        /// Clicking either status item runs the same one-off query of the installed service with
        /// its own short-lived ServiceController.
        /// </summary>
        private void StatusService_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (ServiceController serviceController = new ServiceController(ServiceName))
            {
                ServiceStateRefresh(serviceController);
            }
        }

        private void ServiceEmulatedShow_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (ServiceController serviceController = new ServiceController(ServiceName))
            {
                ServiceStateRefresh(serviceController);
            }
        }

        #region Job Menu events
        private void OnJobCcChanged(object sender, EventArgs e)
        {
            JobCcReflectStatus();
        }
        /// <summary>
        /// The confirmation appears only when a collection exists and has changes; otherwise
        /// JobCcUndoChanges reloads without asking, and Button2 makes Cancel the default answer.
        /// </summary>
        private void JobCcReload_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (new Common.WaitCursor(this))
            {
                if (DataManager.CurrentJobCc != null && DataManager.CurrentJobCc.HasChanges())
                {
                    if (XtraMessageBox.Show("This will reload all jobs from the database.\nYou will loose all unsaved changes!",
                        Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        return;
                }
                JobCcUndoChanges();
            }
        }

        #endregion

        /// <summary>
        /// Making the canvas the active control moves keyboard focus onto it when the user clicks
        /// empty canvas space.
        /// </summary>
        private void JobCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            ActiveControl = xtraScrollableControlJobCanvas;
        }

        private void JobAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            JobAdd();
        }

        /// <summary>
        /// Without a selected job this shows a warning and returns before JobDelete is called.
        /// </summary>
        private void JobDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DataManager.CurrentJob == null)
            {
                XtraMessageBox.Show("Select a job first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _jobsHelperClass.JobDelete(true);
        }

        /// <summary>
        /// Same guard as delete: with no current job the export is not started.
        /// </summary>
        private void JobExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (DataManager.CurrentJob == null)
            {
                XtraMessageBox.Show("Select a job first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _jobsHelperClass.JobExport();
        }


        /// <summary>
        /// The check item's Down state is passed on as the new enabled state.
        /// </summary>
        private void JobEnable_ItemClick(object sender, ItemClickEventArgs e)
        {
            _jobsHelperClass.JobEnable(iJobEnableDisable.Down);
        }

        /// <summary>
        /// Renaming is done by inline editing in the tree list rather than in a dialog.
        /// </summary>
        private void JobRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            _treeListManager.MakeTreeListEditable();
        }

        /// <summary>
        /// If JobSave throws, the refresh is skipped and the error is shown; after a successful
        /// save the job and its children are redrawn with RefreshType.JobAndChildren.
        /// </summary>
        private void JobSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                _jobsHelperClass.JobSave(DataManager.CurrentJob);
                DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.JobAndChildren);
            }
            catch(Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only OK goes on; Cancel or closing the message box leaves the job untouched.
        /// </summary>
        private void JobUndoChanges_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show("This job will be re-read from the database." + Environment.NewLine 
				+ " All unsaved changes will be lost!",
				Constants.ApplicationName,
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning) != DialogResult.OK)
                return;
            _jobsHelperClass.JobUndoChanges();
        }

        /// <summary>
        /// Clicking the canvas area moves the focus to the current job (typeof(Job)) while keeping
        /// the current transformation, source and filter.
        /// </summary>
        private void JobCanvasLayoutControlItem_Click(object sender, EventArgs e)
        {
            DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, typeof(Job), RefreshType.NoneOrAuto);
        }

        /// <summary>
        /// The clone gets the current name plus " (copy)", so "Import" becomes "Import (copy)" and
        /// copying that gives "Import (copy) (copy)". It is appended to the collection's Jobs,
        /// SetChanged marks the collection as changed so closing the form will ask for
        /// confirmation, and DataToScreen then selects the new job with no transformation, source
        /// or filter.
        /// </summary>
        private void JobCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                using (new Common.WaitCursor(this))
                {
                    Job newJob = BL.Job.Clone(DataManager.CurrentJobCc, DataManager.CurrentJob);
                    newJob.JobName = DataManager.CurrentJob.JobName + " (copy)";
                    DataManager.CurrentJobCc.Jobs.Add(newJob);
                    DataManager.CurrentJobCc.SetChanged();
                    DataToScreen(newJob, null, null, null, typeof(Job), RefreshType.NoneOrAuto);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
