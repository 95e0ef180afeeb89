using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.StyleFormatConditions;
using UI.Controls;

namespace UI
{
    public partial class FormMain
    {
        private void InitializeComponentPart7()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.dockManager.DockingOptions.ShowAutoHideButton = false;
            this.dockManager.DockingOptions.ShowMaximizeButton = false;
            this.dockManager.DockModeVS2005FadeSpeed = 750;
            this.dockManager.Form = this;
            this.dockManager.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelRtbResults});
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});

            // 
            // dockPanelRtbResults
            // 
            this.dockPanelRtbResults.Controls.Add(this.controlContainerForRtbResults);
            var serializableAppearanceObjectClear = new SerializableAppearanceObject();
            this.dockPanelRtbResults.CustomHeaderButtons.AddRange(new DevExpress.XtraBars.Docking2010.IButton[] {
            new DevExpress.XtraBars.Docking.CustomHeaderButton("Clear", ((System.Drawing.Image)(resources.GetObject("dockPanelRtbResults.CustomHeaderButtons"))), -1, DevExpress.XtraBars.Docking2010.HorizontalImageLocation.Default, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "Clear", false, -1, true, null, true, false, true, serializableAppearanceObjectClear, null, null, -1)});
            this.dockPanelRtbResults.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelRtbResults.FloatLocation = new System.Drawing.Point(62, 606);
            this.dockPanelRtbResults.FloatSize = new System.Drawing.Size(348, 460);
            this.dockPanelRtbResults.Header = "Results";
            this.dockPanelRtbResults.ID = new System.Guid("7c72d51b-3f25-443b-b0d9-4a53390b273c");
            this.dockPanelRtbResults.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelRtbResults.Name = "dockPanelRtbResults";
            this.dockPanelRtbResults.Options.AllowDockAsTabbedDocument = false;
            this.dockPanelRtbResults.Options.AllowDockBottom = false;
            this.dockPanelRtbResults.Options.AllowDockFill = false;
            this.dockPanelRtbResults.Options.AllowDockLeft = false;
            this.dockPanelRtbResults.Options.AllowDockRight = false;
            this.dockPanelRtbResults.Options.AllowDockTop = false;
            this.dockPanelRtbResults.Options.FloatOnDblClick = false;
            this.dockPanelRtbResults.Options.ShowAutoHideButton = false;
            this.dockPanelRtbResults.Options.ShowMaximizeButton = false;
            this.dockPanelRtbResults.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanelRtbResults.SavedIndex = 0;
            this.dockPanelRtbResults.Size = new System.Drawing.Size(348, 460);
            this.dockPanelRtbResults.Text = "Info/Results";
            this.dockPanelRtbResults.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockPanelRtbResults.CustomButtonClick += new DevExpress.XtraBars.Docking2010.ButtonEventHandler(this.DockPanelResults_CustomButtonClick);
            // 
            // controlContainerForRtbResults
            // 
            this.controlContainerForRtbResults.Controls.Add(this.rtbResults);
            this.controlContainerForRtbResults.Location = new System.Drawing.Point(3, 27);
            this.controlContainerForRtbResults.Name = "controlContainerForRtbResults";
            this.controlContainerForRtbResults.Size = new System.Drawing.Size(342, 430);
            this.controlContainerForRtbResults.TabIndex = 0;
            // 
            // rtbResults
            // 
            this.rtbResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbResults.Location = new System.Drawing.Point(0, 0);
            this.rtbResults.Name = "rtbResults";
            this.rtbResults.ReadOnly = true;
            this.rtbResults.Size = new System.Drawing.Size(342, 430);
            this.rtbResults.TabIndex = 0;
            this.rtbResults.Text = "";
            // 
            // layoutControlTf
            // 
            this.layoutControlTf.Controls.Add(this.textEditTfTransformationDefName);
            this.layoutControlTf.Controls.Add(this.textEditTfName);
            this.layoutControlTf.Controls.Add(this.memoEditTfDescription);
            this.layoutControlTf.Dock = DockStyle.Fill;
            this.layoutControlTf.Location = new System.Drawing.Point(0, 0);
            this.layoutControlTf.Margin = new Padding(0);
            this.layoutControlTf.Name = "layoutControlTf";
            this.layoutControlTf.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(60, 342, 582, 582);
            this.layoutControlTf.Root = this.layoutControlGroupTfAndTriggers;
            this.layoutControlTf.Size = new System.Drawing.Size(206, 188);
            this.layoutControlTf.TabIndex = 10;
            this.layoutControlTf.Text = "layoutControl2";
            // 
            // textEditTfTransformationDefName
            // 
            this.textEditTfTransformationDefName.EditValue = "";
            this.textEditTfTransformationDefName.Location = new System.Drawing.Point(135, 5);
            this.textEditTfTransformationDefName.Margin = new Padding(15, 16, 15, 16);
            this.textEditTfTransformationDefName.Name = "textEditTfTransformationDefName";
            this.textEditTfTransformationDefName.Properties.ReadOnly = true;
            this.textEditTfTransformationDefName.Size = new System.Drawing.Size(66, 36);
            this.textEditTfTransformationDefName.StyleController = this.layoutControlTf;
            this.textEditTfTransformationDefName.TabIndex = 0;
            ToolTipTitleItem toolTipTitleItem10 = new ToolTipTitleItem();
            ToolTipItem toolTipItem10 = new ToolTipItem();
            toolTipTitleItem10.Text = "Type";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "The transformation type estimates which functions the transformation can perform. You specify the type " +
                                 "when you create a transformation. This value cannot be changed afterwards.";
            var superToolTip10 = new SuperToolTip();
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.textEditTfTransformationDefName.SuperTip = superToolTip10;
            // 
            // textEditTfName
            // 
            this.textEditTfName.EditValue = "";
            this.textEditTfName.Location = new System.Drawing.Point(135, 45);
            this.textEditTfName.Margin = new Padding(15, 16, 15, 16);
            this.textEditTfName.Name = "textEditTfName";
            this.textEditTfName.Size = new System.Drawing.Size(66, 36);
            this.textEditTfName.StyleController = this.layoutControlTf;
            this.textEditTfName.TabIndex = 1;
            ToolTipTitleItem toolTipTitleItem12 = new ToolTipTitleItem();
            ToolTipItem toolTipItem12 = new ToolTipItem();
            toolTipTitleItem12.Text = "Name";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "This is the name of the transformation as it is displayed in the tree, in messages, etc.";
            var superToolTip12 = new SuperToolTip();
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.textEditTfName.SuperTip = superToolTip12;

            this.textEditTfName.EditValueChanged += TfName_EditValueChanged;

            // memoEditTfDescription
            // 
            this.memoEditTfDescription.EditValue = "";
            this.memoEditTfDescription.Location = new System.Drawing.Point(135, 85);
            this.memoEditTfDescription.Margin = new Padding(15, 16, 15, 16);
            this.memoEditTfDescription.MinimumSize = new System.Drawing.Size(0, 149);
            this.memoEditTfDescription.Name = "memoEditTfDescription";
            this.memoEditTfDescription.Size = new System.Drawing.Size(66, 149);
            this.memoEditTfDescription.StyleController = this.layoutControlTf;
            this.memoEditTfDescription.TabIndex = 2;
            this.memoEditTfDescription.UseOptimizedRendering = true;
            ToolTipTitleItem toolTipTitleItem13 = new ToolTipTitleItem();
            ToolTipItem toolTipItem13 = new ToolTipItem();
            toolTipTitleItem13.Text = "Description";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "Optional transformation description. Here you can store a global description of the function and" +
                                 " purpose of the transformation."; 
            var superToolTip13 = new SuperToolTip();
            superToolTip13.Items.Add(toolTipTitleItem13);
            superToolTip13.Items.Add(toolTipItem13);
            memoEditTfDescription.SuperTip = superToolTip13;

            this.memoEditTfDescription.EditValueChanged += TfDescription_EditValueChanged;

            // 
            // layoutControlGroupTfAndTriggers
            // 
            this.layoutControlGroupTfAndTriggers.CustomizationFormText = "Root";
            this.layoutControlGroupTfAndTriggers.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroupTfAndTriggers.GroupBordersVisible = false;
            this.layoutControlGroupTfAndTriggers.Items.AddRange(new LayoutControlItem[] { this.layoutControlItemTfType, this.layoutControlItemTfName, this.layoutControlItemTfDescription });
            this.layoutControlGroupTfAndTriggers.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupTfAndTriggers.Name = "Root";
            this.layoutControlGroupTfAndTriggers.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            this.layoutControlGroupTfAndTriggers.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroupTfAndTriggers.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
            this.layoutControlGroupTfAndTriggers.Size = new System.Drawing.Size(206, 188);
            this.layoutControlGroupTfAndTriggers.Text = "Root";
            // 
            // layoutControlItemTfType
            // 
            this.layoutControlItemTfType.Control = this.textEditTfTransformationDefName;
            this.layoutControlItemTfType.CustomizationFormText = "Type:";
            this.layoutControlItemTfType.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemTfType.Name = "layoutControlItemTfType";
            this.layoutControlItemTfType.Size = new System.Drawing.Size(200, 40);
            this.layoutControlItemTfType.Text = "Type:";
            this.layoutControlItemTfType.TextSize = new System.Drawing.Size(125, 29);
            this.layoutControlItemTfType.TextToControlDistance = 5;
            // 
            // layoutControlItemTfName
            // 
            this.layoutControlItemTfName.Control = this.textEditTfName;
            this.layoutControlItemTfName.CustomizationFormText = "Name:";
            this.layoutControlItemTfName.Location = new System.Drawing.Point(0, 40);
            this.layoutControlItemTfName.Name = "layoutControlItemTfName";
            this.layoutControlItemTfName.Size = new System.Drawing.Size(200, 40);
            this.layoutControlItemTfName.Text = "Name:";
            this.layoutControlItemTfName.TextSize = new System.Drawing.Size(125, 29);
            this.layoutControlItemTfName.TextToControlDistance = 5;
            // 
            // layoutControlItemTfDescription
            // 
            this.layoutControlItemTfDescription.Control = this.memoEditTfDescription;
            this.layoutControlItemTfDescription.CustomizationFormText = "Description:";
            this.layoutControlItemTfDescription.Location = new System.Drawing.Point(0, 80);
            this.layoutControlItemTfDescription.MinSize = new System.Drawing.Size(149, 32);
            this.layoutControlItemTfDescription.Name = "layoutControlItemTfDescription";
            this.layoutControlItemTfDescription.Size = new System.Drawing.Size(200, 102);
            this.layoutControlItemTfDescription.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemTfDescription.Text = "Description:";
            this.layoutControlItemTfDescription.TextSize = new System.Drawing.Size(125, 29);
            this.layoutControlItemTfDescription.TextToControlDistance = 5;
            // 
            // ribbonPageGroupSettingsSkins
            // 
            this.ribbonPageGroupSettingsSkins.Name = "ribbonPageGroupSettingsSkins";
            this.ribbonPageGroupSettingsSkins.ShowCaptionButton = false;
            this.ribbonPageGroupSettingsSkins.Text = "Skins";
            // 
            // ribbonPageGroupSettingsConfiguration
            // 
            this.ribbonPageGroupSettingsConfiguration.AllowTextClipping = false;
            this.ribbonPageGroupSettingsConfiguration.Name = "ribbonPageGroupSettingsConfiguration";
            this.ribbonPageGroupSettingsConfiguration.ShowCaptionButton = false;
            this.ribbonPageGroupSettingsConfiguration.Text = "Configuration";
            // 
            // ribbonPageStyle
            // 
            this.ribbonPageStyle.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSettingsConfiguration,
            this.ribbonPageGroupSettingsSkins});
            this.ribbonPageStyle.Name = "ribbonPageStyle";
            this.ribbonPageStyle.Text = "Settings";
            // 
            // popupMenuTfLink
            // 
            this.popupMenuTfLink.ItemLinks.Add(this.iTfLinkSetAuto);
            this.popupMenuTfLink.ItemLinks.Add(this.iTfLinkSetManual);
            this.popupMenuTfLink.ItemLinks.Add(this.iRemoveConnection);
            this.popupMenuTfLink.Name = "popupMenuTfLink";
            this.popupMenuTfLink.Ribbon = this.ribbonControl;
            // 
            // popupMenuFilterAdd
            // 
            this.popupMenuFilterAdd.Name = "popupMenuFilterAdd";
            this.popupMenuFilterAdd.Ribbon = this.ribbonControl;
            this.popupMenuFilterAdd.BeforePopup += FilterAdd_RefreshPopupMenu;
            // 
            // popupMenuSourceAdd
            // 
            this.popupMenuSourceAdd.ItemLinks.Add(this.barButtonItemGeneral);
            this.popupMenuSourceAdd.ItemLinks.Add(this.barButtonItemRestApi);
            this.popupMenuSourceAdd.ItemLinks.Add(this.barButtonItemOAuth2);
            this.popupMenuSourceAdd.Name = "popupMenuSourceAdd";
            this.popupMenuSourceAdd.Ribbon = this.ribbonControl;
            // 
            // sccTreeJob
            // 
            this.sccTreeJob.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccTreeJob.Location = new System.Drawing.Point(0, 234);
            this.sccTreeJob.Margin = new Padding(7);
            this.sccTreeJob.Name = "sccTreeJob";
            
            // 
            // sccTreeJob.Panel1
            // 
            this.sccTreeJob.Panel1.Controls.Add(this.groupControl1);
            this.sccTreeJob.Panel1.MinSize = 50;
            this.sccTreeJob.Panel1.Text = "Panel1";
            // 
            // sccTreeJob.Panel2
            // 
            this.sccTreeJob.Panel2.Controls.Add(this.sccDiagramDetails);
            this.sccTreeJob.Panel2.MinSize = 200;
            this.sccTreeJob.Panel2.Text = "Panel2";
            this.sccTreeJob.Size = new System.Drawing.Size(2652, 1523);
            this.sccTreeJob.SplitterPosition = 226;
            this.sccTreeJob.TabIndex = 3;
            this.sccTreeJob.Text = "splitContainerControl1";
            this.sccTreeJob.DoubleClick += SplitterItemTreeJobdata_DoubleClick;
            // 
            // groupControl1
            // 
            this.groupControl1.Dock = DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Margin = new Padding(7);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(226, 1523);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Jobs tree";
            // 
            // sccDiagramDetails
            // 
            this.sccDiagramDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccDiagramDetails.Horizontal = false;
            this.sccDiagramDetails.Location = new System.Drawing.Point(0, 0);
            this.sccDiagramDetails.Margin = new Padding(7);
            this.sccDiagramDetails.Name = "sccDiagramDetails";
            // 
            // sccDiagramDetails.Panel1
            // 
            this.sccDiagramDetails.Panel1.Controls.Add(this.gcJobDiagram);
            this.sccDiagramDetails.Panel1.MinSize = 100;
            this.sccDiagramDetails.Panel1.Text = "Panel1";
            // 
            // sccDiagramDetails.Panel2
            // 
            this.sccDiagramDetails.Panel2.Controls.Add(this.sccJobOrTf);
            this.sccDiagramDetails.Panel2.MinSize = 200;
            this.sccDiagramDetails.Panel2.Text = "Panel2";
            this.sccDiagramDetails.Size = new System.Drawing.Size(2420, 1523);
            this.sccDiagramDetails.SplitterPosition = 133;
            this.sccDiagramDetails.TabIndex = 0;
            this.sccDiagramDetails.Text = "splitContainerControl1";
            this.sccDiagramDetails.DoubleClick += SplitterItemJobDiagramDetails_DoubleClick;
            // 
            // gcJobDiagram
            // 
            this.gcJobDiagram.Controls.Add(layoutControlJobDiagram);
            this.gcJobDiagram.Dock = DockStyle.Fill;
            this.gcJobDiagram.Location = new System.Drawing.Point(0, 0);
            this.gcJobDiagram.Margin = new Padding(7);
            this.gcJobDiagram.Name = "gcJobDiagram";
            this.gcJobDiagram.Size = new System.Drawing.Size(2420, 133);
            this.gcJobDiagram.TabIndex = 0;
            this.gcJobDiagram.Text = "Job diagram";
            this.gcJobDiagram.Click += JobCanvasLayoutControlItem_Click;
            // 
            // layoutControlJobDiagram
            // 
            this.layoutControlJobDiagram.Controls.Add(xtraScrollableControlJobCanvas);
            this.layoutControlJobDiagram.Dock = DockStyle.Fill;
            this.layoutControlJobDiagram.Location = new System.Drawing.Point(2, 37);
            this.layoutControlJobDiagram.Margin = new Padding(7);
            this.layoutControlJobDiagram.Name = "layoutControlJobDiagram";
            this.layoutControlJobDiagram.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1562, 589, 250, 350);
            this.layoutControlJobDiagram.Root = this.RootJob;
            this.layoutControlJobDiagram.Size = new System.Drawing.Size(2416, 94);
            this.layoutControlJobDiagram.TabIndex = 59;
            this.layoutControlJobDiagram.Text = "layoutControl2";
            // 
            // xtraScrollableControlJobCanvas
            // 
            this.xtraScrollableControlJobCanvas.AlwaysScrollActiveControlIntoView = false;
            this.xtraScrollableControlJobCanvas.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.xtraScrollableControlJobCanvas.Appearance.Options.UseBackColor = true;
            this.xtraScrollableControlJobCanvas.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControlJobCanvas.Margin = new Padding(0);
            this.xtraScrollableControlJobCanvas.Name = "xtraScrollableControlJobCanvas";
            this.xtraScrollableControlJobCanvas.Padding = new Padding(13);
            this.xtraScrollableControlJobCanvas.Size = new System.Drawing.Size(2416, 94);
            this.xtraScrollableControlJobCanvas.TabIndex = 0;
            // 
            // RootJob
            // 
            this.RootJob.CustomizationFormText = "Root";
            this.RootJob.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.RootJob.GroupBordersVisible = false;
            this.RootJob.Items.AddRange(new LayoutControlItem[] {this.layoutControlItemJobCanvas });
            this.RootJob.Location = new System.Drawing.Point(0, 0);
            this.RootJob.Name = "RootJob";
            this.RootJob.OptionsItemText.TextAlignMode = TextAlignModeGroup.AlignLocal;
            this.RootJob.OptionsItemText.TextToControlDistance = 5;
            this.RootJob.Padding = new DevExpress.XtraLayout.Utils.Padding(0,0,0,0);
            this.RootJob.Size = new System.Drawing.Size(2416, 94);
            this.RootJob.Text = "RootJob";
            this.RootJob.TextVisible = false;
            // 
            // layoutControlItemJobCanvas
            // 
            this.layoutControlItemJobCanvas.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.layoutControlItemJobCanvas.AppearanceItemCaption.Options.UseFont = true;
            this.layoutControlItemJobCanvas.AppearanceItemCaption.Options.UseTextOptions = true;
            this.layoutControlItemJobCanvas.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.layoutControlItemJobCanvas.Control = xtraScrollableControlJobCanvas;
            this.layoutControlItemJobCanvas.CustomizationFormText = "layoutControlItem45";
            this.layoutControlItemJobCanvas.FillControlToClientArea = false;
            this.layoutControlItemJobCanvas.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemJobCanvas.MinSize = new System.Drawing.Size(104, 1);
            this.layoutControlItemJobCanvas.Name = "layoutControlItemJobCanvas";
            this.layoutControlItemJobCanvas.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItemJobCanvas.Size = new System.Drawing.Size(2416, 94);
            this.layoutControlItemJobCanvas.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemJobCanvas.Text = "<job-name>";
            this.layoutControlItemJobCanvas.TextLocation = DevExpress.Utils.Locations.Right;
            this.layoutControlItemJobCanvas.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemJobCanvas.TextToControlDistance = 0;
            this.layoutControlItemJobCanvas.TextVisible = false;
            this.layoutControlItemJobCanvas.Click += JobCanvasLayoutControlItem_Click;
            // 
            // sccJobOrTf
            // 
            this.sccJobOrTf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccJobOrTf.Horizontal = false;
            this.sccJobOrTf.Location = new System.Drawing.Point(0, 0);
            this.sccJobOrTf.Margin = new Padding(7);
            this.sccJobOrTf.Name = "sccJobOrTf";
            // 
            // sccJobOrTf.Panel1
            // 
            this.sccJobOrTf.Panel1.Controls.Add(this.gcJobDetails);
            this.sccJobOrTf.Panel1.MinSize = 100;
            this.sccJobOrTf.Panel1.Text = "Panel1";
            // 
            // sccJobOrTf.Panel2
            // 
            this.sccJobOrTf.Panel2.Controls.Add(this.gcTransformationDetails);
            this.sccJobOrTf.Panel2.Text = "Panel2";
            this.sccJobOrTf.Size = new System.Drawing.Size(2420, 1384);
            this.sccJobOrTf.SplitterPosition = 145;
            this.sccJobOrTf.TabIndex = 0;
            this.sccJobOrTf.Text = "splitContainerControl1";
            // 
            // gcJobDetails
            // 
            this.gcJobDetails.Dock = DockStyle.Fill;
            this.gcJobDetails.Location = new System.Drawing.Point(0, 0);
            this.gcJobDetails.Margin = new Padding(15, 16, 15, 16);
            this.gcJobDetails.Name = "gcJobDetails";
            this.gcJobDetails.Size = new System.Drawing.Size(2420, 145);
            this.gcJobDetails.TabIndex = 0;
            // 
            // gcTransformationDetails
            // 
            this.gcTransformationDetails.Controls.Add(this.sccTfSourcesAndFilters);
            this.gcTransformationDetails.Dock = DockStyle.Fill;
            this.gcTransformationDetails.Location = new System.Drawing.Point(0, 0);
            this.gcTransformationDetails.Margin = new Padding(7);
            this.gcTransformationDetails.Name = "gcTransformationDetails";
            this.gcTransformationDetails.Size = new System.Drawing.Size(2420, 1233);
            this.gcTransformationDetails.TabIndex = 0;
            this.gcTransformationDetails.Text = "Transformation details";
            this.gcTransformationDetails.Click += TfDetails_Click;
            // 
            // sccTfSourcesAndFilters
            // 
            this.sccTfSourcesAndFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccTfSourcesAndFilters.Horizontal = false;
            this.sccTfSourcesAndFilters.Location = new System.Drawing.Point(2, 37);
            this.sccTfSourcesAndFilters.Margin = new Padding(7);
            this.sccTfSourcesAndFilters.Name = "sccTfSourcesAndFilters";
            // 
            // sccTfSourcesAndFilters.Panel1
            // 
            this.sccTfSourcesAndFilters.Panel1.Controls.Add(this.sccTfDetailsTriggers);
            this.sccTfSourcesAndFilters.Panel1.Text = "Panel1";
            // 
            // sccTfSourcesAndFilters.Panel2
            // 
            this.sccTfSourcesAndFilters.Panel2.Controls.Add(this.sccSourcesFilters);
            this.sccTfSourcesAndFilters.Panel2.MinSize = 100;
            this.sccTfSourcesAndFilters.Panel2.Text = "Panel2";
            this.sccTfSourcesAndFilters.Size = new System.Drawing.Size(2416, 1194);
            this.sccTfSourcesAndFilters.SplitterPosition = 188;
            this.sccTfSourcesAndFilters.TabIndex = 0;
            this.sccTfSourcesAndFilters.Text = "splitContainerControl1";
            // 
            // sccTfDetailsTriggers
            // 
            this.sccTfDetailsTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccTfDetailsTriggers.Location = new System.Drawing.Point(0, 0);
            this.sccTfDetailsTriggers.Margin = new Padding(7);
            this.sccTfDetailsTriggers.Name = "sccTfDetailsTriggers";
            // 
            // sccTfDetailsTriggers.Panel1
            // 
            this.sccTfDetailsTriggers.Panel1.Controls.Add(this.layoutControlTf);
            this.sccTfDetailsTriggers.Panel1.MinSize = 100;
            this.sccTfDetailsTriggers.Panel1.Text = "Panel1";
            // 
            // sccTfDetailsTriggers.Panel2
            // 
            this.sccTfDetailsTriggers.Panel2.Controls.Add(this.splitContainerControlDestination_Trigger);
            this.sccTfDetailsTriggers.Panel2.MinSize = 100;
            this.sccTfDetailsTriggers.Panel2.Text = "Panel2";
            this.sccTfDetailsTriggers.Size = new System.Drawing.Size(2416, 188);
            this.sccTfDetailsTriggers.SplitterPosition = 206;
            this.sccTfDetailsTriggers.TabIndex = 0;
            this.sccTfDetailsTriggers.Text = "splitContainerControl2";
            // 
            // splitContainerControlDestination_Trigger
            // 
            this.splitContainerControlDestination_Trigger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControlDestination_Trigger.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControlDestination_Trigger.Margin = new Padding(7);
            this.splitContainerControlDestination_Trigger.Name = "splitContainerControlDestination_Trigger";
            this.splitContainerControlDestination_Trigger.Panel1.Controls.Add(this.splitContainerControlDestination);
            this.splitContainerControlDestination_Trigger.Panel1.Text = "Panel1";
            // 
            // splitContainerControlDestination_Trigger.Panel2
            // 
            this.splitContainerControlDestination_Trigger.Panel2.Controls.Add(this.gcTriggersControl);
            this.splitContainerControlDestination_Trigger.Panel2.Text = "Panel2";
            this.splitContainerControlDestination_Trigger.Size = new System.Drawing.Size(2204, 188);
            this.splitContainerControlDestination_Trigger.SplitterPosition = 482;
            this.splitContainerControlDestination_Trigger.TabIndex = 0;
            this.splitContainerControlDestination_Trigger.Text = "splitContainerControl1";
            // 
            // splitContainerControlDestination
            // 
            this.splitContainerControlDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControlDestination.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControlDestination.Margin = new Padding(7);
            this.splitContainerControlDestination.Name = "splitContainerControlDestination";
            // 
            // splitContainerControlDestination.Panel1
            // 
            this.splitContainerControlDestination.Panel1.Controls.Add(this.gcDestinationControl);
            this.splitContainerControlDestination.Panel1.Text = "Panel1";
            // 
            // splitContainerControlDestination.Panel2
            // 
            this.splitContainerControlDestination.Panel2.Controls.Add(this.gcDestinationSendControl);
            this.splitContainerControlDestination.Panel2.Text = "Panel2";
            this.splitContainerControlDestination.Size = new System.Drawing.Size(482, 188);
            this.splitContainerControlDestination.SplitterPosition = 284;
            this.splitContainerControlDestination.TabIndex = 0;
            this.splitContainerControlDestination.Text = "splitContainerControl2";
            // 
            // gcDestinationControl
            // 
            this.gcDestinationControl.Dock = DockStyle.Fill;
            this.gcDestinationControl.Location = new System.Drawing.Point(0, 0);
            this.gcDestinationControl.Margin = new Padding(15, 16, 15, 16);
            this.gcDestinationControl.Name = "gcDestinationControl";
            this.gcDestinationControl.Size = new System.Drawing.Size(284, 188);
            this.gcDestinationControl.TabIndex = 0;
            // 
            // gcDestinationSendControl
            // 
            this.gcDestinationSendControl.Dock = DockStyle.Fill;
            this.gcDestinationSendControl.Location = new System.Drawing.Point(0, 0);
            this.gcDestinationSendControl.Margin = new Padding(15, 16, 15, 16);
            this.gcDestinationSendControl.Name = "gcDestinationSendControl";
            this.gcDestinationSendControl.Size = new System.Drawing.Size(192, 188);
            this.gcDestinationSendControl.TabIndex = 0;
            // 
            // gcTriggersControl
            // 
            this.gcTriggersControl.Dock = DockStyle.Fill;
            this.gcTriggersControl.Location = new System.Drawing.Point(0, 0);
            this.gcTriggersControl.Margin = new Padding(15, 16, 15, 16);
            this.gcTriggersControl.Name = "gcTriggersControl";
            this.gcTriggersControl.Size = new System.Drawing.Size(1716, 188);
            this.gcTriggersControl.TabIndex = 0;
            // 
            // sccSourcesFilters
            // 
            this.sccSourcesFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sccSourcesFilters.Location = new System.Drawing.Point(0, 0);
            this.sccSourcesFilters.Margin = new Padding(7);
            this.sccSourcesFilters.Name = "sccSourcesFilters";
            // 
            // sccSourcesFilters.Panel1
            // 
            this.sccSourcesFilters.Panel1.Controls.Add(this.gcSources);
            this.sccSourcesFilters.Panel1.MinSize = 100;
            this.sccSourcesFilters.Panel1.Text = "Panel1";
            // 
            // sccSourcesFilters.Panel2
            // 
            this.sccSourcesFilters.Panel2.Controls.Add(this.gcFilters);
            this.sccSourcesFilters.Panel2.MinSize = 100;
            this.sccSourcesFilters.Panel2.Text = "Panel2";
            this.sccSourcesFilters.Size = new System.Drawing.Size(2416, 1000);
            this.sccSourcesFilters.SplitterPosition = 460;
            this.sccSourcesFilters.TabIndex = 0;
            this.sccSourcesFilters.Text = "splitContainerControl3";
            // 
            // gcSources
            // 
            this.gcSources.Controls.Add(this.xtraTabControlSources);
            this.gcSources.Dock = DockStyle.Fill;
            this.gcSources.Location = new System.Drawing.Point(0, 0);
            this.gcSources.Margin = new Padding(7);
            this.gcSources.Name = "gcSources";
            this.gcSources.Size = new System.Drawing.Size(460, 1000);
            this.gcSources.TabIndex = 0;
            this.gcSources.Text = "Sources";
            //
            // xtraTabControlSources
            //
            this.xtraTabControlSources.AllowDrop = true;
            this.xtraTabControlSources.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            ToolTipTitleItem toolTipTitleItem14 = new ToolTipTitleItem();
            ToolTipItem toolTipItem14 = new ToolTipItem();
            toolTipTitleItem14.Text = "Add source";
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = "Add a new source to the current transformation";
            var superToolTip14 = new SuperToolTip();
            superToolTip14.Items.Add(toolTipTitleItem14);
            superToolTip14.Items.Add(toolTipItem14);
            var serializableAppearanceObject14 = new SerializableAppearanceObject();
            ToolTipTitleItem toolTipTitleItem15 = new ToolTipTitleItem();
            ToolTipItem toolTipItem15 = new ToolTipItem();
            toolTipTitleItem15.Text = "Delete source";
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = "Delete the selected source from the current transformation.";
            var superToolTip15 = new SuperToolTip();
            superToolTip15.Items.Add(toolTipTitleItem15);
            superToolTip15.Items.Add(toolTipItem15);
            var serializableAppearanceObject15 = new SerializableAppearanceObject();
            ToolTipTitleItem toolTipTitleItem16 = new ToolTipTitleItem();
            ToolTipItem toolTipItem16 = new ToolTipItem();
            toolTipTitleItem16.Text = "Move left";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = "Move the selected source to the left.";
            var superToolTip16 = new SuperToolTip();
            superToolTip16.Items.Add(toolTipTitleItem16);
            superToolTip16.Items.Add(toolTipItem16);
            var serializableAppearanceObject16 = new SerializableAppearanceObject();
            ToolTipTitleItem toolTipTitleItem17 = new ToolTipTitleItem();
            ToolTipItem toolTipItem17 = new ToolTipItem();
            toolTipTitleItem17.Text = "Move right";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = "Move the selected source to the right.";
            var superToolTip17 = new SuperToolTip();
            superToolTip17.Items.Add(toolTipTitleItem17);
            superToolTip17.Items.Add(toolTipItem17);
            var serializableAppearanceObject17 = new SerializableAppearanceObject();
            this.xtraTabControlSources.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(ButtonPredefines.Plus, "Add source", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject14, "", "Add", superToolTip14, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(ButtonPredefines.Delete, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("xtraTabControlSources.CustomHeaderButtons"))), serializableAppearanceObject15, "Delete selected source", "Delete", superToolTip15, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(ButtonPredefines.SpinLeftDisabled, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject16, "", "SpinLeft", superToolTip16, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(ButtonPredefines.SpinRightDisabled, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject17, "", "SpinRight", superToolTip17, true)});
            this.xtraTabControlSources.Dock = DockStyle.Fill;
            this.xtraTabControlSources.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabControlSources.HeaderButtons = ((DevExpress.XtraTab.TabButtons)((DevExpress.XtraTab.TabButtons.Prev | DevExpress.XtraTab.TabButtons.Next)));
            this.xtraTabControlSources.HeaderButtonsShowMode = ((DevExpress.XtraTab.TabButtonShowMode)(DevExpress.XtraTab.TabButtonShowMode.Always));
            this.xtraTabControlSources.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabControlSources.Images = this.imageCollectionTreeviewSelect;
            this.xtraTabControlSources.Location = new System.Drawing.Point(2, 37);
            this.xtraTabControlSources.Margin = new Padding(0);
            this.xtraTabControlSources.MultiLine = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabControlSources.Name = "xtraTabControlSources";
            this.xtraTabControlSources.Size = new System.Drawing.Size(456, 961);
            this.xtraTabControlSources.TabIndex = 38;
            this.xtraTabControlSources.TabPageMoved += new DraggableXtc.OnTabPageMoved(this.Sources_TabPageMoved);
            // 
            // gcFilters
            // 
            this.gcFilters.Dock = DockStyle.Fill;
            this.gcFilters.IFormMain = null;
            this.gcFilters.Location = new System.Drawing.Point(0, 0);
            this.gcFilters.Margin = new Padding(7);
            this.gcFilters.Name = "gcFilters";
            this.gcFilters.Size = new System.Drawing.Size(1950, 1000);
            this.gcFilters.TabIndex = 0;
            // 
            // popupMenuPreview
            // 
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewOriginal);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewFiltered, true);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewAutoUpdate);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewApply, true);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewAutoApply);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewAlwaysOnTop, true);
            this.popupMenuPreview.ItemLinks.Add(this.iPreviewClose, true);
            this.popupMenuPreview.Name = "popupMenuPreview";
            this.popupMenuPreview.Ribbon = this.ribbonControl;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Money Twins";

            // 
            // FormMain
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 29F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2652, 1796);
            this.Controls.Add(this.sccTreeJob);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbonControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(7);
            this.Name = "FormMain";
            this.Ribbon = this.ribbonControl;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "Cylerio Media Server - Configuration Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionTreeviewSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.appMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemToggleSwitch1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuJobCc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuJob)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionJobDiagram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection_16x16color)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection_32x32color)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.dockPanelRtbResults.ResumeLayout(false);
            this.controlContainerForRtbResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTf)).EndInit();
            this.layoutControlTf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfTransformationDefName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTfName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTfDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupTfAndTriggers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemTfDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTfLink)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuFilterAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSourceAdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccTreeJob)).EndInit();
            this.sccTreeJob.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccDiagramDetails)).EndInit();
            this.sccDiagramDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcJobDiagram)).EndInit();
            this.gcJobDiagram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlJobDiagram)).EndInit();
            this.layoutControlJobDiagram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RootJob)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemJobCanvas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccJobOrTf)).EndInit();
            this.sccJobOrTf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcTransformationDetails)).EndInit();
            this.gcTransformationDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sccTfSourcesAndFilters)).EndInit();
            this.sccTfSourcesAndFilters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sccTfDetailsTriggers)).EndInit();
            this.sccTfDetailsTriggers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlDestination_Trigger)).EndInit();
            this.splitContainerControlDestination_Trigger.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlDestination)).EndInit();
            this.splitContainerControlDestination.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sccSourcesFilters)).EndInit();
            this.sccSourcesFilters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSources)).EndInit();
            this.gcSources.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlSources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
