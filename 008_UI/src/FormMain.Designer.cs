namespace UI
{
    public partial class FormMain
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>      
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            this.imageCollectionTreeviewSelect = new DevExpress.Utils.ImageCollection(this.components);
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.appMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.iExit = new DevExpress.XtraBars.BarButtonItem();
            this.iAbout = new DevExpress.XtraBars.BarButtonItem();
            this.iStatusService = new DevExpress.XtraBars.BarStaticItem();
            this.iStatusEmulatedService = new DevExpress.XtraBars.BarStaticItem();
            this.iApplicationSettings = new DevExpress.XtraBars.BarButtonItem();
            this.iDatabaseSettings = new DevExpress.XtraBars.BarButtonItem();
            this.iService = new DevExpress.XtraBars.BarButtonItem();
            this.iExport = new DevExpress.XtraBars.BarButtonItem();
            this.iImport = new DevExpress.XtraBars.BarButtonItem();
            this.iImportFromMs20 = new DevExpress.XtraBars.BarButtonItem();
            this.iLicense = new DevExpress.XtraBars.BarButtonItem();
            this.iResultlog = new DevExpress.XtraBars.BarButtonItem();
            this.iEventlog = new DevExpress.XtraBars.BarButtonItem();
            this.iJobCcSave = new DevExpress.XtraBars.BarButtonItem();
            this.iJobCcUndoChanges = new DevExpress.XtraBars.BarButtonItem();
            this.iJobCcReload = new DevExpress.XtraBars.BarButtonItem();
            this.iJobNew = new DevExpress.XtraBars.BarButtonItem();
            this.iJobSave = new DevExpress.XtraBars.BarButtonItem();
            this.iJobRename = new DevExpress.XtraBars.BarButtonItem();
            this.iJobEnableDisable = new DevExpress.XtraBars.BarButtonItem();
            this.iJobCopy = new DevExpress.XtraBars.BarButtonItem();
            this.iJobDelete = new DevExpress.XtraBars.BarButtonItem();
            this.iJobUndoChanges = new DevExpress.XtraBars.BarButtonItem();
            this.iTfDelete = new DevExpress.XtraBars.BarButtonItem();
            this.iTfTest = new DevExpress.XtraBars.BarButtonItem();
            this.iTfTestAll = new DevExpress.XtraBars.BarButtonItem();
            this.iSourceNew = new DevExpress.XtraBars.BarButtonItem();
            this.iSourceCopy = new DevExpress.XtraBars.BarButtonItem();
            this.iSourceDelete = new DevExpress.XtraBars.BarButtonItem();
            this.iFilterDelete = new DevExpress.XtraBars.BarButtonItem();
            this.iPreviewOriginal = new DevExpress.XtraBars.BarButtonItem();
            this.iPreviewFiltered = new DevExpress.XtraBars.BarButtonItem();
            this.iPreviewApply = new DevExpress.XtraBars.BarButtonItem();
            this.iCollapsAll = new DevExpress.XtraBars.BarButtonItem();
            this.iExpandAll = new DevExpress.XtraBars.BarButtonItem();
            this.iRemoveConnection = new DevExpress.XtraBars.BarButtonItem();
            this.iTfAdd = new DevExpress.XtraBars.BarSubItem();
            this.iTfViewOutput = new DevExpress.XtraBars.BarButtonItem();
            this.iTfLinkSetAuto = new DevExpress.XtraBars.BarButtonItem();
            this.iTfLinkSetManual = new DevExpress.XtraBars.BarButtonItem();
            this.iPreviewAutoUpdate = new DevExpress.XtraBars.BarCheckItem();
            this.iPreviewAutoApply = new DevExpress.XtraBars.BarCheckItem();
            this.iPreviewClose = new DevExpress.XtraBars.BarButtonItem();
            this.iPreviewAlwaysOnTop = new DevExpress.XtraBars.BarCheckItem();
            this.iResultsPanelShow = new DevExpress.XtraBars.BarButtonItem();
            this.iTfTwitterStreamToResultsPanel = new DevExpress.XtraBars.BarCheckItem();
            this.iTfTwitterStreamToDb = new DevExpress.XtraBars.BarCheckItem();
            this.iServiceStartStop = new DevExpress.XtraBars.BarCheckItem();
            this.iServiceEmulatedStartStop = new DevExpress.XtraBars.BarCheckItem();
            this.iCancelAllTests = new DevExpress.XtraBars.BarButtonItem();
            this.iTfValidate = new DevExpress.XtraBars.BarButtonItem();
            this.iTwitterAccounts = new DevExpress.XtraBars.BarButtonItem();
            this.iJobValidate = new DevExpress.XtraBars.BarButtonItem();
            this.iTfCopy = new DevExpress.XtraBars.BarButtonItem();
            this.iFilterAdd = new DevExpress.XtraBars.BarSubItem();
            this.iJobTestStartStop = new DevExpress.XtraBars.BarCheckItem();
            this.iJobExport = new DevExpress.XtraBars.BarButtonItem();
            this.iImportJobs = new DevExpress.XtraBars.BarButtonItem();
            this.iTfMove = new DevExpress.XtraBars.BarButtonItem();
            this.iTfCopyToJobs = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGeneral = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRestApi = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOAuth2 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageCategoryJobs = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribbonPageJob = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupJob = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageCategoryTransformations = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribbonPageTransformation = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupTransformationEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupTfTest = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageCategorySources = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribbonPageSource = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupSourceEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageCategoryFilters = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribbonPageFilter = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFilterEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupFilterPreview = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageFile = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFileExit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupFileJob = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageServices = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupService = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageLogfiles = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupLogfilesView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageSettings = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupSettingsOptions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupImportExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemToggleSwitch1 = new DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.popupMenuJobCc = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuJob = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuTf = new DevExpress.XtraBars.PopupMenu(this.components);
            this.imageCollectionJobDiagram = new DevExpress.Utils.ImageCollection(this.components);
            this.popupMenuSource = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuFilter = new DevExpress.XtraBars.PopupMenu(this.components);
            this.layoutConverter1 = new DevExpress.XtraLayout.Converter.LayoutConverter(this.components);
            this.imageCollection_16x16color = new DevExpress.Utils.ImageCollection(this.components);
            this.imageCollection_32x32color = new DevExpress.Utils.ImageCollection(this.components);
            this.dockManager = new UI.CustomDockManager();
            this.components.Add(this.dockManager);
            this.dockPanelRtbResults = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainerForRtbResults = new DevExpress.XtraBars.Docking.ControlContainer();
            this.rtbResults = new System.Windows.Forms.RichTextBox();
            this.layoutControlTf = new DevExpress.XtraLayout.LayoutControl();
            this.textEditTfTransformationDefName = new DevExpress.XtraEditors.TextEdit();
            this.textEditTfName = new DevExpress.XtraEditors.TextEdit();
            this.memoEditTfDescription = new DevExpress.XtraEditors.MemoEdit();
            this.layoutControlGroupTfAndTriggers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemTfType = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemTfDescription = new DevExpress.XtraLayout.LayoutControlItem();
            this.ribbonPageGroupSettingsSkins = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupSettingsConfiguration = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageStyle = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.popupMenuTfLink = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuFilterAdd = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuSourceAdd = new DevExpress.XtraBars.PopupMenu(this.components);
            this.sccTreeJob = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.sccDiagramDetails = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcJobDiagram = new DevExpress.XtraEditors.GroupControl();
            this.layoutControlJobDiagram = new DevExpress.XtraLayout.LayoutControl();
            this.xtraScrollableControlJobCanvas = new DevExpress.XtraEditors.XtraScrollableControl();
            this.RootJob = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemJobCanvas = new DevExpress.XtraLayout.LayoutControlItem();
            this.sccJobOrTf = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcJobDetails = new UI.GroupControls.GCJobDetails();
            this.gcTransformationDetails = new DevExpress.XtraEditors.GroupControl();
            this.sccTfSourcesAndFilters = new DevExpress.XtraEditors.SplitContainerControl();
            this.sccTfDetailsTriggers = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControlDestination_Trigger = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControlDestination = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcDestinationControl = new UI.GroupControls.GCDestinationControl();
            this.gcDestinationSendControl = new UI.GroupControls.GCDestinationSendControl();
            this.gcTriggersControl = new UI.GroupControls.GCTriggersControl();
            this.sccSourcesFilters = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcSources = new DevExpress.XtraEditors.GroupControl();
            this.xtraTabControlSources = new UI.DraggableXtc();
            this.gcFilters = new UI.GCFilters();
            this.popupMenuPreview = new DevExpress.XtraBars.PopupMenu(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionTreeviewSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.appMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemToggleSwitch1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuJobCc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuJob)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionJobDiagram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection_16x16color)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection_32x32color)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.dockPanelRtbResults.SuspendLayout();
            this.controlContainerForRtbResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTf)).BeginInit();
            this.layoutControlTf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfTransformationDefName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTfDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTfAndTriggers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTfLink)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFilterAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSourceAdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccTreeJob)).BeginInit();
            this.sccTreeJob.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccDiagramDetails)).BeginInit();
            this.sccDiagramDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcJobDiagram)).BeginInit();
            this.gcJobDiagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlJobDiagram)).BeginInit();
            this.layoutControlJobDiagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RootJob)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemJobCanvas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccJobOrTf)).BeginInit();
            this.sccJobOrTf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTransformationDetails)).BeginInit();
            this.gcTransformationDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccTfSourcesAndFilters)).BeginInit();
            this.sccTfSourcesAndFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccTfDetailsTriggers)).BeginInit();
            this.sccTfDetailsTriggers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlDestination_Trigger)).BeginInit();
            this.splitContainerControlDestination_Trigger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlDestination)).BeginInit();
            this.splitContainerControlDestination.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccSourcesFilters)).BeginInit();
            this.sccSourcesFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSources)).BeginInit();
            this.gcSources.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlSources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageCollectionTreeviewSelect
            // 
            this.imageCollectionTreeviewSelect.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionTreeviewSelect.ImageStream")));
            this.imageCollectionTreeviewSelect.Images.SetKeyName(0, "Border");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(1, "Browsersize");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(2, "ChannelTemplate");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("ChnToChannel", "images/support/example_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/support/example_16x16.png"), 3);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(3, "ChnToChannel");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(4, "Copy");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(5, "Crop");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("DatabaseToXml", "images/data/database_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/database_16x16.png"), 6);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(6, "DatabaseToXml");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(7, "DbConnection");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(8, "DbInsertQuery");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(9, "DbTable");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(10, "DbUpdateQuery");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(11, "DummyOperations");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(12, "Edit");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("ExcelToPicture", "images/grid/grid_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/grid/grid_16x16.png"), 13);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(13, "ExcelToPicture");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(14, "ExcelView");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(15, "ExportToDisk");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(16, "FacebookGraphApi");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(17, "FacebookToXml");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("FileCopy", "images/edit/copy_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/edit/copy_16x16.png"), 18);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(18, "FileCopy");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("filter", "images/filter/masterfilter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/filter/masterfilter_16x16.png"), 19);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(19, "filter");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("Hide", "images/actions/hide_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/hide_16x16.png"), 20);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(20, "Hide");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("HtmlToPicture", "images/miscellaneous/viewonweb_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/miscellaneous/viewonweb_16x16.png"), 21);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(21, "HtmlToPicture");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(22, "ImportFromDisk");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(23, "Job");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(24, "Job_changed");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(25, "Job_disabled");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(26, "Job_disabled_changed");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(27, "JustWait");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("MultipleXmlToSingleXml", "images/actions/merge_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/merge_16x16.png"), 28);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(28, "MultipleXmlToSingleXml");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("PictureToPicture", "images/content/image_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/image_16x16.png"), 29);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(29, "PictureToPicture");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("ReadDatabase", "images/data/database_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/database_16x16.png"), 30);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(30, "ReadDatabase");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("RegisterEmbeddedSources", "images/data/editdatasource_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/editdatasource_16x16.png"), 31);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(31, "RegisterEmbeddedSources");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(32, "Resize");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(33, "Rotate");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("rss", "images/mail/newfeed_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/mail/newfeed_16x16.png"), 34);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(34, "rss");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("settings", "images/setup/properties_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/setup/properties_16x16.png"), 35);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(35, "settings");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(36, "Source");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(37, "SurroundWith");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(38, "TdInsertQuery");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(39, "TdTable");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(40, "ThrowException");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(41, "Transformation");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(42, "TwitterHomeTimeLine");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(43, "TwitterSearch");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(44, "TwitterStreamParameters");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(45, "TwitterToDatabase");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(46, "TwitterToXml");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(47, "Wait");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("XmlToChn", "images/export/exporttoxml_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_16x16.png"), 48);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(48, "XmlToChn");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("XmlToDatabase", "images/export/exporttoxml_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_16x16.png"), 49);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(49, "XmlToDatabase");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("XmlToXml", "images/export/exporttoxml_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_16x16.png"), 50);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(50, "XmlToXml");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(51, "Xslt");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(52, "Encryption");
            this.imageCollectionTreeviewSelect.InsertImage(global::UI.Properties.Resources.Cylerio, "MediaServer2", typeof(global::UI.Properties.Resources), 53, "Cylerio");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(53, "MediaServer2");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("MultipleTextToSingleText", "images/actions/merge_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/merge_16x16.png"), 54);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(54, "MultipleTextToSingleText");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(55, "TextSurroundWith");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(56, "RestApiToText");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("ApiParameters", "images/programming/ide_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/programming/ide_16x16.png"), 57);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(57, "ApiParameters");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(58, "ApiOauth2");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("EmbeddedSource", "images/actions/download_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/download_16x16.png"), 59);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(59, "EmbeddedSource");
            this.imageCollectionTreeviewSelect.InsertGalleryImage("FindAndReplace", "images/find/find_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/find/find_16x16.png"), 60);
            this.imageCollectionTreeviewSelect.Images.SetKeyName(60, "FindAndReplace");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(61, "SendData");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(62, "JsonToXml");
            this.imageCollectionTreeviewSelect.Images.SetKeyName(63, "DataSelection");
            // 
            // ribbonControl
            // 
            this.ribbonControl.ApplicationButtonDropDownControl = this.appMenu;
            this.ribbonControl.ApplicationButtonText = null;
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.iExit,
            this.iAbout,
            this.iStatusService,
            this.iStatusEmulatedService,
            this.iApplicationSettings,
            this.iDatabaseSettings,
            this.iService,
            this.iExport,
            this.iImport,
            this.iImportFromMs20,
            this.iLicense,
            this.iResultlog,
            this.iEventlog,
            this.iJobCcSave,
            this.iJobCcUndoChanges,
            this.iJobCcReload,
            this.iJobNew,
            this.iJobSave,
            this.iJobRename,
            this.iJobEnableDisable,
            this.iJobCopy,
            this.iJobDelete,
            this.iJobUndoChanges,
            this.iTfDelete,
            this.iTfTest,
            this.iTfTestAll,
            this.iSourceNew,
            this.iSourceCopy,
            this.iSourceDelete,
            this.iFilterDelete,
            this.iPreviewOriginal,
            this.iPreviewFiltered,
            this.iPreviewApply,
            this.iCollapsAll,
            this.iExpandAll,
            this.iRemoveConnection,
            this.iTfAdd,
            this.iTfViewOutput,
            this.iTfLinkSetAuto,
            this.iTfLinkSetManual,
            this.iPreviewAutoUpdate,
            this.iPreviewAutoApply,
            this.iPreviewClose,
            this.iPreviewAlwaysOnTop,
            this.iResultsPanelShow,
            this.iTfTwitterStreamToResultsPanel,
            this.iTfTwitterStreamToDb,
            this.iServiceStartStop,
            this.iServiceEmulatedStartStop,
            this.iCancelAllTests,
            this.iTfValidate,
            this.iTwitterAccounts,
            this.iJobValidate,
            this.iTfCopy,
            this.iFilterAdd,
            this.iJobTestStartStop,
            this.iJobExport,
            this.iImportJobs,
            this.iTfMove,
            this.iTfCopyToJobs,
            this.barButtonItemGeneral,
            this.barButtonItemRestApi,
            this.barButtonItemOAuth2});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.Margin = new System.Windows.Forms.Padding(7);
            this.ribbonControl.MaxItemId = 105;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.PageCategories.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageCategory[] {
            this.ribbonPageCategoryJobs,
            this.ribbonPageCategoryTransformations,
            this.ribbonPageCategorySources,
            this.ribbonPageCategoryFilters});
            this.ribbonControl.PageHeaderItemLinks.Add(this.iAbout);
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageFile,
            this.ribbonPageServices,
            this.ribbonPageLogfiles,
            this.ribbonPageSettings});
            this.ribbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemToggleSwitch1,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl.ShowCategoryInCaption = false;
            this.ribbonControl.Size = new System.Drawing.Size(2652, 234);
            this.ribbonControl.StatusBar = this.ribbonStatusBar;
            this.ribbonControl.Toolbar.ItemLinks.Add(this.iJobNew);
            this.ribbonControl.Toolbar.ItemLinks.Add(this.iJobSave);
            this.ribbonControl.Toolbar.ItemLinks.Add(this.iJobCcSave);
            // 
            // appMenu
            // 
            this.appMenu.Name = "appMenu";
            this.appMenu.Ribbon = this.ribbonControl;
            this.appMenu.ShowRightPane = true;
            // 
            // iExit
            // 
            this.iExit.Caption = "Close";
            this.iExit.Description = "Close this program after prompting you to save unsaved data.";
            this.iExit.Glyph = ((System.Drawing.Image)(resources.GetObject("iExit.Glyph")));
            this.iExit.Id = 20;
            this.iExit.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt));
            this.iExit.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iExit.LargeGlyph")));
            this.iExit.Name = "iExit";
            toolTipTitleItem1.Text = "Close";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Close this program. You will be warned if there are unsaved data.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.iExit.SuperTip = superToolTip1;
            this.iExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Exit_ItemClick);
            // 
            // iAbout
            // 
            this.iAbout.Caption = "About";
            this.iAbout.Description = "Displays general program information.";
            this.iAbout.Glyph = ((System.Drawing.Image)(resources.GetObject("iAbout.Glyph")));
            this.iAbout.Id = 24;
            this.iAbout.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iAbout.LargeGlyph")));
            this.iAbout.Name = "iAbout";
            toolTipTitleItem2.Text = "About";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Display general program information.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.iAbout.SuperTip = superToolTip2;
            this.iAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.About_ItemClick);
            // 
            // iStatusService
            // 
            this.iStatusService.Caption = "Service status: running";
            this.iStatusService.Glyph = ((System.Drawing.Image)(resources.GetObject("iStatusService.Glyph")));
            this.iStatusService.Id = 31;
            this.iStatusService.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iStatusService.LargeGlyph")));
            this.iStatusService.Name = "iStatusService";
            toolTipTitleItem3.Text = "Service status";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Shows the last known status of the Media Server Service, e.g. running, stopped." +
    "\r\n\r\nClick on this area to refresh it\'s content.\r\n";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.iStatusService.SuperTip = superToolTip3;
            this.iStatusService.TextAlignment = System.Drawing.StringAlignment.Near;
            this.iStatusService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StatusService_ItemClick);
            // 
            // iStatusEmulatedService
            // 
            this.iStatusEmulatedService.Caption = "Emulated service status: not running";
            this.iStatusEmulatedService.Glyph = ((System.Drawing.Image)(resources.GetObject("iStatusEmulatedService.Glyph")));
            this.iStatusEmulatedService.Id = 22;
            this.iStatusEmulatedService.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iStatusEmulatedService.LargeGlyph")));
            this.iStatusEmulatedService.Name = "iStatusEmulatedService";
            toolTipTitleItem4.Text = "Emulated service status";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Shows the last known status of the Emulated Service, e.g. running, not running." +
    "\r\n\r\nClick on this area to refresh it\'s content.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.iStatusEmulatedService.SuperTip = superToolTip4;
            this.iStatusEmulatedService.TextAlignment = System.Drawing.StringAlignment.Near;
            this.iStatusEmulatedService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.StatusService_ItemClick);
            //
            // iApplicationSettings
            // 
            this.iApplicationSettings.Caption = "Application";
            this.iApplicationSettings.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iApplicationSettings.Glyph = ((System.Drawing.Image)(resources.GetObject("iApplicationSettings.Glyph")));
            this.iApplicationSettings.Id = 72;
            this.iApplicationSettings.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iApplicationSettings.LargeGlyph")));
            this.iApplicationSettings.Name = "iApplicationSettings";
            toolTipTitleItem5.Text = "Application settings";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "View and edit application settings.";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.iApplicationSettings.SuperTip = superToolTip5;
            this.iApplicationSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ApplicationSettings_ItemClick);
            // 
            // iDatabaseSettings
            // 
            this.iDatabaseSettings.Caption = "Database";
            this.iDatabaseSettings.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iDatabaseSettings.Glyph = ((System.Drawing.Image)(resources.GetObject("iDatabaseSettings.Glyph")));
            this.iDatabaseSettings.Id = 73;
            this.iDatabaseSettings.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iDatabaseSettings.LargeGlyph")));
            this.iDatabaseSettings.Name = "iDatabaseSettings";
            toolTipTitleItem6.Text = "Database settings";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "View and edit settings for the Media Server configuration database.";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.iDatabaseSettings.SuperTip = superToolTip6;
            this.iDatabaseSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DatabaseSettings_ItemClick);
            //
            // iService
            // 
            this.iService.Caption = "Service";
            this.iService.Glyph = ((System.Drawing.Image)(resources.GetObject("iService.Glyph")));
            this.iService.Id = 74;
            this.iService.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iService.LargeGlyph")));
            this.iService.Name = "iService";
            toolTipTitleItem7.Text = "Service";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Start or stop the Media Server Service";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.iService.SuperTip = superToolTip7;
            // 
            // iExport
            // 
            this.iExport.Caption = "Export";
            this.iExport.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iExport.Description = "Export job configurations";
            toolTipTitleItem8.Text = "Export";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Export job configurations";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.iExport.DropDownSuperTip = superToolTip8;
            this.iExport.Glyph = ((System.Drawing.Image)(resources.GetObject("iExport.Glyph")));
            this.iExport.Id = 75;
            this.iExport.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iExport.LargeGlyph")));
            this.iExport.Name = "iExport";
            toolTipTitleItem9.Text = "Export";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Export the configuration to an external xml-file.";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.iExport.SuperTip = superToolTip9;
            this.iExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Export_ItemClick);
            // 
            // iImport
            // 
            this.iImport.Caption = "Import";
            this.iImport.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iImport.Glyph = ((System.Drawing.Image)(resources.GetObject("iImport.Glyph")));
            this.iImport.Id = 2;
            this.iImport.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iImport.LargeGlyph")));
            this.iImport.Name = "iImport";
            toolTipTitleItem10.Text = "Import";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Import configuration from an external xml-file.";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.iImport.SuperTip = superToolTip10;
            this.iImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Import_ItemClick);
            // 
            // iImportFromMs20
            // 
            this.iImportFromMs20.Caption = "Import 2.0 jobs";
            this.iImportFromMs20.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iImportFromMs20.Glyph = ((System.Drawing.Image)(resources.GetObject("iImportFromMs20.Glyph")));
            this.iImportFromMs20.Id = 3;
            this.iImportFromMs20.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iImportFromMs20.LargeGlyph")));
            this.iImportFromMs20.Name = "iImportFromMs20";
            toolTipTitleItem11.Text = "Import 2.0 jobs";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Import jobs from an xml-file that previously has been generated by the Media Ser" +
    "ver 2.0 (this is an older version, also called Newsfeed Server).";
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.iImportFromMs20.SuperTip = superToolTip11;
            this.iImportFromMs20.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ImportFromMs20_ItemClick);
            // 
            // iLicense
            // 
            this.iLicense.Caption = "License";
            this.iLicense.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iLicense.Description = "License";
            this.iLicense.Glyph = ((System.Drawing.Image)(resources.GetObject("iLicense.Glyph")));
            this.iLicense.Id = 4;
            this.iLicense.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iLicense.LargeGlyph")));
            this.iLicense.Name = "iLicense";
            toolTipTitleItem12.Text = "License";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "View current license or update license key for the Media Server.";
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.iLicense.SuperTip = superToolTip12;
            this.iLicense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.License_ItemClick);
            // 
            // iResultlog
            // 
            this.iResultlog.Caption = "Resultlog";
            this.iResultlog.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iResultlog.Glyph = ((System.Drawing.Image)(resources.GetObject("iResultlog.Glyph")));
            this.iResultlog.GlyphDisabled = ((System.Drawing.Image)(resources.GetObject("iResultlog.GlyphDisabled")));
            this.iResultlog.Id = 42;
            this.iResultlog.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iResultlog.LargeGlyph")));
            this.iResultlog.LargeGlyphDisabled = ((System.Drawing.Image)(resources.GetObject("iResultlog.LargeGlyphDisabled")));
            this.iResultlog.Name = "iResultlog";
            toolTipTitleItem13.Text = "Resultlog";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "Open the Media Server Resultlog to view or delete info about job execution resul" +
    "ts.";
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            this.iResultlog.SuperTip = superToolTip13;
            this.iResultlog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Resultlog_ItemClick);
            // 
            // iEventlog
            // 
            this.iEventlog.Caption = "Eventlog";
            this.iEventlog.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iEventlog.Glyph = ((System.Drawing.Image)(resources.GetObject("iEventlog.Glyph")));
            this.iEventlog.Id = 43;
            this.iEventlog.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iEventlog.LargeGlyph")));
            this.iEventlog.Name = "iEventlog";
            toolTipTitleItem14.Text = "Eventlog";
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = "Open the Media Server Eventlog to view or delete event-records from the Media Se" +
    "rver.";
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            this.iEventlog.SuperTip = superToolTip14;
            this.iEventlog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Eventlog_ItemClick);
            // 
            // iJobCcSave
            // 
            this.iJobCcSave.Caption = "Save all changes";
            this.iJobCcSave.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobCcSave.Enabled = false;
            this.iJobCcSave.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobCcSave.Glyph")));
            this.iJobCcSave.Id = 80;
            this.iJobCcSave.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobCcSave.LargeGlyph")));
            this.iJobCcSave.Name = "iJobCcSave";
            toolTipTitleItem15.Text = "Save all changes";
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = "Save all changes in all jobs to the database.\r\nEnabled jobs that are changed will automatically be reloaded and restarted by the Media Server Service.\r\nDisabled jobs will be stopped.";
            superToolTip15.Items.Add(toolTipTitleItem15);
            superToolTip15.Items.Add(toolTipItem15);
            this.iJobCcSave.SuperTip = superToolTip15;
            this.iJobCcSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SaveAll_ItemClick);
            // 
            // iJobCcUndoChanges
            // 
            this.iJobCcUndoChanges.Caption = "Undo all changes";
            this.iJobCcUndoChanges.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobCcUndoChanges.Enabled = false;
            this.iJobCcUndoChanges.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobCcUndoChanges.Glyph")));
            this.iJobCcUndoChanges.Id = 81;
            this.iJobCcUndoChanges.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobCcUndoChanges.LargeGlyph")));
            this.iJobCcUndoChanges.Name = "iJobCcUndoChanges";
            toolTipTitleItem16.Text = "Undo all changes";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = "All jobs will be reloaded from the database, disregarding all changes you made a" +
    "fter the jobs were last saved.";
            superToolTip16.Items.Add(toolTipTitleItem16);
            superToolTip16.Items.Add(toolTipItem16);
            this.iJobCcUndoChanges.SuperTip = superToolTip16;
            this.iJobCcUndoChanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobCcReload_ItemClick);
            // 
            // iJobCcReload
            // 
            this.iJobCcReload.Caption = "Reload all jobs";
            this.iJobCcReload.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobCcReload.Glyph")));
            this.iJobCcReload.Id = 83;
            this.iJobCcReload.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobCcReload.LargeGlyph")));
            this.iJobCcReload.Name = "iJobCcReload";
            toolTipTitleItem17.Text = "Reload all jobs";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = resources.GetString("toolTipItem17.Text");
            superToolTip17.Items.Add(toolTipTitleItem17);
            superToolTip17.Items.Add(toolTipItem17);
            this.iJobCcReload.SuperTip = superToolTip17;
            this.iJobCcReload.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobCcReload_ItemClick);
            // 
            // iJobNew
            // 
            this.iJobNew.AllowAllUp = true;
            this.iJobNew.Caption = "Create new job";
            this.iJobNew.Description = "Creates a new, empty job definition.";
            this.iJobNew.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobNew.Glyph")));
            this.iJobNew.Hint = "Add a new job configuration.";
            this.iJobNew.Id = 1;
            this.iJobNew.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control));
            this.iJobNew.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobNew.LargeGlyph")));
            this.iJobNew.Name = "iJobNew";
            toolTipTitleItem18.Text = "Create new job";
            toolTipItem18.LeftIndent = 6;
            toolTipItem18.Text = "Creates a new, empty job definition.";
            superToolTip18.Items.Add(toolTipTitleItem18);
            superToolTip18.Items.Add(toolTipItem18);
            this.iJobNew.SuperTip = superToolTip18;
            this.iJobNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobAdd_ItemClick);
            // 
            // iJobSave
            // 
            this.iJobSave.AllowAllUp = true;
            this.iJobSave.Caption = "&Save job";
            this.iJobSave.Description = "Saves the active document.";
            this.iJobSave.Enabled = false;
            this.iJobSave.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobSave.Glyph")));
            this.iJobSave.Hint = "Save the current job configuration.";
            this.iJobSave.Id = 16;
            this.iJobSave.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobSave.LargeGlyph")));
            this.iJobSave.Name = "iJobSave";
            toolTipTitleItem19.Text = "Save job";
            toolTipItem19.LeftIndent = 6;
            toolTipItem19.Text = "Validate and save changes in the current job";
            superToolTip19.Items.Add(toolTipTitleItem19);
            superToolTip19.Items.Add(toolTipItem19);
            this.iJobSave.SuperTip = superToolTip19;
            this.iJobSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobSave_ItemClick);
            // 
            // iJobRename
            // 
            this.iJobRename.Caption = "Rename job";
            this.iJobRename.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobRename.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobRename.Glyph")));
            this.iJobRename.Id = 78;
            this.iJobRename.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobRename.LargeGlyph")));
            this.iJobRename.Name = "iJobRename";
            toolTipTitleItem20.Text = "Rename job";
            toolTipItem20.LeftIndent = 6;
            toolTipItem20.Text = "Change the name of the currently selected job configuration.";
            superToolTip20.Items.Add(toolTipTitleItem20);
            superToolTip20.Items.Add(toolTipItem20);
            this.iJobRename.SuperTip = superToolTip20;
            this.iJobRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobRename_ItemClick);
            // 
            // iJobEnableDisable
            // 
            this.iJobEnableDisable.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.iJobEnableDisable.Caption = "Enable/Disable job";
            this.iJobEnableDisable.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobEnableDisable.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobEnableDisable.Glyph")));
            this.iJobEnableDisable.Id = 79;
            this.iJobEnableDisable.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobEnableDisable.LargeGlyph")));
            this.iJobEnableDisable.Name = "iJobEnableDisable";
            toolTipTitleItem21.Text = "Enable/Disable job";
            toolTipItem21.LeftIndent = 6;
            toolTipItem21.Text = "Enable or disable the currently selected job.\r\nOnly valid jobs can be enabled.\r\nDisabled jobs will be stopped by the service (i.e. all its running transformations will be stopped).";
            superToolTip21.Items.Add(toolTipTitleItem21);
            superToolTip21.Items.Add(toolTipItem21);
            this.iJobEnableDisable.SuperTip = superToolTip21;
            this.iJobEnableDisable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobEnable_ItemClick);
            // 
            // iJobCopy
            // 
            this.iJobCopy.AllowAllUp = true;
            this.iJobCopy.Caption = "Copy job";
            this.iJobCopy.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobCopy.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobCopy.Glyph")));
            this.iJobCopy.Id = 5;
            this.iJobCopy.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobCopy.LargeGlyph")));
            this.iJobCopy.Name = "iJobCopy";
            toolTipTitleItem22.Text = "Copy job";
            toolTipItem22.LeftIndent = 6;
            toolTipItem22.Text = "Save a copy of the current job configuration as a new job configuration.";
            superToolTip22.Items.Add(toolTipTitleItem22);
            superToolTip22.Items.Add(toolTipItem22);
            this.iJobCopy.SuperTip = superToolTip22;
            this.iJobCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobCopy_ItemClick);
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
            this.InitializeComponentPart7();
        }
    }
}
