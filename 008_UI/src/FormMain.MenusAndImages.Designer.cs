using System.Windows.Forms;

namespace UI
{
    public partial class FormMain
    {
        /// <summary>
        /// Sets up what the other designer parts leave out: the category pages for sources and
        /// filters, the File, Services, Logfiles and Settings pages with their groups, the status
        /// bar, the popup menus, the job diagram images and images 0 to 123 of
        /// imageCollection_16x16color (InitializeComponentPart4 goes on from 124).
        /// </summary>
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfTestAll);
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfViewOutput, true);
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfTwitterStreamToResultsPanel, true);
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfTwitterStreamToDb);
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iResultsPanelShow, true);
            this.ribbonPageGroupTfTest.Name = "ribbonPageGroupTfTest";
            this.ribbonPageGroupTfTest.ShowCaptionButton = false;
            this.ribbonPageGroupTfTest.Text = "Test";
            // 
            // ribbonPageCategorySources
            // 
            this.ribbonPageCategorySources.Color = System.Drawing.Color.Empty;
            this.ribbonPageCategorySources.Name = "ribbonPageCategorySources";
            this.ribbonPageCategorySources.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageSource});
            this.ribbonPageCategorySources.Text = "Sources";
            this.ribbonPageCategorySources.Visible = false;
            // 
            // ribbonPageSource
            // 
            this.ribbonPageSource.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSourceEdit});
            this.ribbonPageSource.Name = "ribbonPageSource";
            this.ribbonPageSource.Text = "Source";
            this.ribbonPageSource.Visible = false;
            // 
            // ribbonPageGroupSourceEdit
            // 
            this.ribbonPageGroupSourceEdit.ItemLinks.Add(this.iSourceNew);
            this.ribbonPageGroupSourceEdit.ItemLinks.Add(this.iSourceCopy);
            this.ribbonPageGroupSourceEdit.ItemLinks.Add(this.iSourceDelete);
            this.ribbonPageGroupSourceEdit.ItemLinks.Add(this.iPreviewOriginal, true);
            this.ribbonPageGroupSourceEdit.Name = "ribbonPageGroupSourceEdit";
            this.ribbonPageGroupSourceEdit.ShowCaptionButton = false;
            this.ribbonPageGroupSourceEdit.Text = "Edit";
            // 
            // ribbonPageCategoryFilters
            // 
            this.ribbonPageCategoryFilters.Color = System.Drawing.Color.Empty;
            this.ribbonPageCategoryFilters.Name = "ribbonPageCategoryFilters";
            this.ribbonPageCategoryFilters.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageFilter});
            this.ribbonPageCategoryFilters.Text = "Filters";
            this.ribbonPageCategoryFilters.Visible = false;
            // 
            // ribbonPageFilter
            // 
            this.ribbonPageFilter.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFilterEdit,
            this.ribbonPageGroupFilterPreview});
            this.ribbonPageFilter.Name = "ribbonPageFilter";
            this.ribbonPageFilter.Text = "Filter";
            this.ribbonPageFilter.Visible = false;
            // 
            // ribbonPageGroupFilterEdit
            // 
            this.ribbonPageGroupFilterEdit.ItemLinks.Add(this.iFilterAdd);
            this.ribbonPageGroupFilterEdit.ItemLinks.Add(this.iFilterDelete);
            this.ribbonPageGroupFilterEdit.Name = "ribbonPageGroupFilterEdit";
            this.ribbonPageGroupFilterEdit.ShowCaptionButton = false;
            this.ribbonPageGroupFilterEdit.Text = "Edit";
            // 
            // ribbonPageGroupFilterPreview
            // 
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewOriginal);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewFiltered);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewAutoUpdate);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewApply, true);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewAutoApply);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewAlwaysOnTop, true);
            this.ribbonPageGroupFilterPreview.ItemLinks.Add(this.iPreviewClose);
            this.ribbonPageGroupFilterPreview.Name = "ribbonPageGroupFilterPreview";
            this.ribbonPageGroupFilterPreview.ShowCaptionButton = false;
            this.ribbonPageGroupFilterPreview.Text = "Preview";
            // 
            // ribbonPageFile
            // 
            this.ribbonPageFile.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFileJob,
            this.ribbonPageGroupFileExit});
            this.ribbonPageFile.Name = "ribbonPageFile";
            this.ribbonPageFile.Text = "File";
            // 
            // ribbonPageGroupFileJob
            // 
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iJobNew);
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iJobCcSave, true);
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iJobCcUndoChanges);
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iJobCcReload);
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iExpandAll, true);
            this.ribbonPageGroupFileJob.ItemLinks.Add(this.iCollapsAll);
            this.ribbonPageGroupFileJob.Name = "ribbonPageGroupFileJob";
            this.ribbonPageGroupFileJob.ShowCaptionButton = false;
            this.ribbonPageGroupFileJob.Text = "Jobs";
            // 
            // ribbonPageGroupFileExit
            // 
            this.ribbonPageGroupFileExit.ItemLinks.Add(this.iExit);
            this.ribbonPageGroupFileExit.Name = "ribbonPageGroupFileExit";
            this.ribbonPageGroupFileExit.ShowCaptionButton = false;
            this.ribbonPageGroupFileExit.Text = "Exit";
            // 
            // ribbonPageServices
            // 
            this.ribbonPageServices.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupService});
            this.ribbonPageServices.Name = "ribbonPageServices";
            this.ribbonPageServices.Text = "Services";
            // 
            // ribbonPageGroupService
            // 
            this.ribbonPageGroupService.ItemLinks.Add(this.iServiceStartStop);
            this.ribbonPageGroupService.ItemLinks.Add(this.iServiceEmulatedStartStop);
            this.ribbonPageGroupService.ItemLinks.Add(this.iCancelAllTests, true);
            this.ribbonPageGroupService.Name = "ribbonPageGroupService";
            this.ribbonPageGroupService.ShowCaptionButton = false;
            this.ribbonPageGroupService.Text = "Media Server Service";
            // 
            // ribbonPageLogfiles
            // 
            this.ribbonPageLogfiles.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupLogfilesView});
            this.ribbonPageLogfiles.Name = "ribbonPageLogfiles";
            this.ribbonPageLogfiles.Text = "Logfiles";
            // 
            // ribbonPageGroupLogfilesView
            // 
            this.ribbonPageGroupLogfilesView.ItemLinks.Add(this.iResultlog);
            this.ribbonPageGroupLogfilesView.ItemLinks.Add(this.iEventlog);
            this.ribbonPageGroupLogfilesView.Name = "ribbonPageGroupLogfilesView";
            this.ribbonPageGroupLogfilesView.ShowCaptionButton = false;
            this.ribbonPageGroupLogfilesView.Text = "View";
            // 
            // ribbonPageSettings
            // 
            this.ribbonPageSettings.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupSettingsOptions,
            this.ribbonPageGroupImportExport});
            this.ribbonPageSettings.Name = "ribbonPageSettings";
            this.ribbonPageSettings.Text = "Settings";
            // 
            // ribbonPageGroupSettingsOptions
            // 
            this.ribbonPageGroupSettingsOptions.ItemLinks.Add(this.iApplicationSettings);
            this.ribbonPageGroupSettingsOptions.ItemLinks.Add(this.iDatabaseSettings);
            this.ribbonPageGroupSettingsOptions.ItemLinks.Add(this.iTwitterAccounts);
            this.ribbonPageGroupSettingsOptions.ItemLinks.Add(this.iLicense);
            this.ribbonPageGroupSettingsOptions.Name = "ribbonPageGroupSettingsOptions";
            this.ribbonPageGroupSettingsOptions.ShowCaptionButton = false;
            this.ribbonPageGroupSettingsOptions.Text = "Options";
            // 
            // ribbonPageGroupImportExport
            // 
            this.ribbonPageGroupImportExport.ItemLinks.Add(this.iExport);
            this.ribbonPageGroupImportExport.ItemLinks.Add(this.iImport);
            this.ribbonPageGroupImportExport.ItemLinks.Add(this.iImportFromMs20, true);
            this.ribbonPageGroupImportExport.ItemLinks.Add(this.iImportJobs);
            this.ribbonPageGroupImportExport.Name = "ribbonPageGroupImportExport";
            this.ribbonPageGroupImportExport.ShowCaptionButton = false;
            this.ribbonPageGroupImportExport.Text = "Import/Export";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.iStatusService);
            this.ribbonStatusBar.ItemLinks.Add(this.iStatusEmulatedService);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 1757);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControl;
            this.ribbonStatusBar.Size = new System.Drawing.Size(2652, 39);
            // 
            // toolTipController
            // 
            this.toolTipController.BeforeShow += this.ToolTipController_BeforeShow;
            // 
            // popupMenuJobCc
            // 
            this.popupMenuJobCc.ItemLinks.Add(this.iJobNew);
            this.popupMenuJobCc.ItemLinks.Add(this.iJobCcSave, true);
            this.popupMenuJobCc.ItemLinks.Add(this.iJobCcUndoChanges);
            this.popupMenuJobCc.ItemLinks.Add(this.iJobCcReload);
            this.popupMenuJobCc.ItemLinks.Add(this.iImportJobs, true);
            this.popupMenuJobCc.ItemLinks.Add(this.iExpandAll, true);
            this.popupMenuJobCc.ItemLinks.Add(this.iCollapsAll);
            this.popupMenuJobCc.Name = "popupMenuJobCc";
            this.popupMenuJobCc.Ribbon = this.ribbonControl;
            // 
            // popupMenuJob
            // 
            this.popupMenuJob.ItemLinks.Add(this.iJobRename);
            this.popupMenuJob.ItemLinks.Add(this.iJobSave, true);
            this.popupMenuJob.ItemLinks.Add(this.iJobCopy);
            this.popupMenuJob.ItemLinks.Add(this.iJobDelete);
            this.popupMenuJob.ItemLinks.Add(this.iJobExport);
            this.popupMenuJob.ItemLinks.Add(this.iJobUndoChanges);
            this.popupMenuJob.ItemLinks.Add(this.iTfAdd, true);
            this.popupMenuJob.ItemLinks.Add(this.iJobValidate, true);
            this.popupMenuJob.ItemLinks.Add(this.iTfTestAll);
            this.popupMenuJob.ItemLinks.Add(this.iJobTestStartStop);
            this.popupMenuJob.ItemLinks.Add(this.iJobEnableDisable, true);
            this.popupMenuJob.ItemLinks.Add(this.iExpandAll, true);
            this.popupMenuJob.ItemLinks.Add(this.iCollapsAll);
            this.popupMenuJob.Name = "popupMenuJob";
            this.popupMenuJob.Ribbon = this.ribbonControl;
            // 
            // popupMenuTf
            // 
            this.popupMenuTf.ItemLinks.Add(this.iSourceNew);
            this.popupMenuTf.ItemLinks.Add(this.iFilterAdd);
            this.popupMenuTf.ItemLinks.Add(this.iTfCopy, true);
            this.popupMenuTf.ItemLinks.Add(this.iTfDelete);
            this.popupMenuTf.ItemLinks.Add(this.iTfMove);
            this.popupMenuTf.ItemLinks.Add(this.iTfCopyToJobs);
            this.popupMenuTf.ItemLinks.Add(this.iTfValidate, true);
            this.popupMenuTf.ItemLinks.Add(this.iTfTest);
            this.popupMenuTf.ItemLinks.Add(this.iTfViewOutput);
            this.popupMenuTf.ItemLinks.Add(this.iRemoveConnection, true);
            this.popupMenuTf.Name = "popupMenuTf";
            this.popupMenuTf.Ribbon = this.ribbonControl;
            // 
            // popupMenuSource
            // 
            this.popupMenuSource.ItemLinks.Add(this.iSourceNew);
            this.popupMenuSource.ItemLinks.Add(this.iSourceCopy);
            this.popupMenuSource.ItemLinks.Add(this.iSourceDelete);
            this.popupMenuSource.ItemLinks.Add(this.iPreviewOriginal, true);
            this.popupMenuSource.Name = "popupMenuSource";
            this.popupMenuSource.Ribbon = this.ribbonControl;
            // 
            // popupMenuFilter
            // 
            this.popupMenuFilter.ItemLinks.Add(this.iFilterAdd);
            this.popupMenuFilter.ItemLinks.Add(this.iFilterDelete);
            this.popupMenuFilter.ItemLinks.Add(this.iPreviewOriginal, true);
            this.popupMenuFilter.ItemLinks.Add(this.iPreviewFiltered);
            this.popupMenuFilter.ItemLinks.Add(this.iPreviewApply);
            this.popupMenuFilter.Name = "popupMenuFilter";
            this.popupMenuFilter.Ribbon = this.ribbonControl;
            // 
            // imageCollectionJobDiagram
            // 
            this.imageCollectionJobDiagram.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollectionJobDiagram.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionJobDiagram.ImageStream")));
            this.imageCollectionJobDiagram.InsertGalleryImage("ChnToChannel", "images/support/example_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/support/example_32x32.png"), 0);
            this.imageCollectionJobDiagram.Images.SetKeyName(0, "ChnToChannel");
            this.imageCollectionJobDiagram.InsertGalleryImage("DatabaseToXml", "images/data/database_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/database_32x32.png"), 1);
            this.imageCollectionJobDiagram.Images.SetKeyName(1, "DatabaseToXml");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "DummyOperations", typeof(global::UI.Properties.Resources), 2, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(2, "DummyOperations");
            this.imageCollectionJobDiagram.InsertGalleryImage("ExcelToPicture", "images/grid/grid_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/grid/grid_32x32.png"), 3);
            this.imageCollectionJobDiagram.Images.SetKeyName(3, "ExcelToPicture");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "FacebookToXml", typeof(global::UI.Properties.Resources), 4, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(4, "FacebookToXml");
            this.imageCollectionJobDiagram.InsertGalleryImage("FileCopy", "images/edit/copy_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/edit/copy_32x32.png"), 5);
            this.imageCollectionJobDiagram.Images.SetKeyName(5, "FileCopy");
            this.imageCollectionJobDiagram.InsertGalleryImage("HtmlToPicture", "images/miscellaneous/viewonweb_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/miscellaneous/viewonweb_32x32.png"), 6);
            this.imageCollectionJobDiagram.Images.SetKeyName(6, "HtmlToPicture");
            this.imageCollectionJobDiagram.InsertGalleryImage("MultipleXmlToSingleXml", "images/actions/merge_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/merge_32x32.png"), 7);
            this.imageCollectionJobDiagram.Images.SetKeyName(7, "MultipleXmlToSingleXml");
            this.imageCollectionJobDiagram.InsertGalleryImage("PictureToPicture", "images/content/image_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/image_32x32.png"), 8);
            this.imageCollectionJobDiagram.Images.SetKeyName(8, "PictureToPicture");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "TwitterToDatabase", typeof(global::UI.Properties.Resources), 9, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(9, "TwitterToDatabase");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "TwitterToXml", typeof(global::UI.Properties.Resources), 10, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(10, "TwitterToXml");
            this.imageCollectionJobDiagram.InsertGalleryImage("XmlToChn", "images/export/exporttoxml_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_32x32.png"), 11);
            this.imageCollectionJobDiagram.Images.SetKeyName(11, "XmlToChn");
            this.imageCollectionJobDiagram.InsertGalleryImage("XmlToDatabase", "images/export/exporttoxml_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_32x32.png"), 12);
            this.imageCollectionJobDiagram.Images.SetKeyName(12, "XmlToDatabase");
            this.imageCollectionJobDiagram.InsertGalleryImage("XmlToXml", "images/export/exporttoxml_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_32x32.png"), 13);
            this.imageCollectionJobDiagram.Images.SetKeyName(13, "XmlToXml");
            this.imageCollectionJobDiagram.InsertGalleryImage("MultipleTextToSingleText", "images/actions/merge_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/merge_32x32.png"), 14);
            this.imageCollectionJobDiagram.Images.SetKeyName(14, "MultipleTextToSingleText");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "JsonToXml", typeof(global::UI.Properties.Resources), 15, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(15, "JsonToXml");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "SendData", typeof(global::UI.Properties.Resources), 16, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(16, "SendData");
            this.imageCollectionJobDiagram.InsertGalleryImage("RegisterEmbeddedSources", "images/data/editdatasource_32x32.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/editdatasource_32x32.png"), 17);
            this.imageCollectionJobDiagram.Images.SetKeyName(17, "RegisterEmbeddedSources");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "Multiple", typeof(global::UI.Properties.Resources), 18, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(18, "Multiple");
            this.imageCollectionJobDiagram.InsertImage(global::UI.Properties.Resources.group_32x32, "Timer", typeof(global::UI.Properties.Resources), 19, "group_32x32");
            this.imageCollectionJobDiagram.Images.SetKeyName(19, "Timer");
            // 
            // imageCollection_16x16color
            // 
            this.imageCollection_16x16color.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection_16x16color.ImageStream")));
            this.imageCollection_16x16color.InsertGalleryImage("add_16x16.png", "images/actions/add_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/add_16x16.png"), 0);
            this.imageCollection_16x16color.Images.SetKeyName(0, "add_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("addfile_16x16.png", "images/actions/addfile_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/addfile_16x16.png"), 1);
            this.imageCollection_16x16color.Images.SetKeyName(1, "addfile_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("additem_16x16.png", "images/actions/additem_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/additem_16x16.png"), 2);
            this.imageCollection_16x16color.Images.SetKeyName(2, "additem_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("apply_16x16.png", "images/actions/apply_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/apply_16x16.png"), 3);
            this.imageCollection_16x16color.Images.SetKeyName(3, "apply_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("cancel_16x16.png", "images/actions/cancel_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/cancel_16x16.png"), 4);
            this.imageCollection_16x16color.Images.SetKeyName(4, "cancel_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("clear_16x16.png", "images/actions/clear_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/clear_16x16.png"), 5);
            this.imageCollection_16x16color.Images.SetKeyName(5, "clear_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("clearformatting_16x16.png", "images/actions/clearformatting_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/clearformatting_16x16.png"), 6);
            this.imageCollection_16x16color.Images.SetKeyName(6, "clearformatting_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("clip_16x16.png", "images/actions/clip_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/clip_16x16.png"), 7);
            this.imageCollection_16x16color.Images.SetKeyName(7, "clip_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("close_16x16.png", "images/actions/close_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/close_16x16.png"), 8);
            this.imageCollection_16x16color.Images.SetKeyName(8, "close_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("convert_16x16.png", "images/actions/convert_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/convert_16x16.png"), 9);
            this.imageCollection_16x16color.Images.SetKeyName(9, "convert_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("deletelist_16x16.png", "images/actions/deletelist_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/deletelist_16x16.png"), 10);
            this.imageCollection_16x16color.Images.SetKeyName(10, "deletelist_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("deletelist2_16x16.png", "images/actions/deletelist2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/deletelist2_16x16.png"), 11);
            this.imageCollection_16x16color.Images.SetKeyName(11, "deletelist2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("download_16x16.png", "images/actions/download_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/download_16x16.png"), 12);
            this.imageCollection_16x16color.Images.SetKeyName(12, "download_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("group_16x16.png", "images/actions/group_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/group_16x16.png"), 13);
            this.imageCollection_16x16color.Images.SetKeyName(13, "group_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("hide_16x16.png", "images/actions/hide_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/hide_16x16.png"), 14);
            this.imageCollection_16x16color.Images.SetKeyName(14, "hide_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("importimage_16x16.png", "images/actions/importimage_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/importimage_16x16.png"), 15);
            this.imageCollection_16x16color.Images.SetKeyName(15, "importimage_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("insert_16x16.png", "images/actions/insert_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/insert_16x16.png"), 16);
            this.imageCollection_16x16color.Images.SetKeyName(16, "insert_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("loadfrom_16x16.png", "images/actions/loadfrom_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/loadfrom_16x16.png"), 17);
            this.imageCollection_16x16color.Images.SetKeyName(17, "loadfrom_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("merge_16x16.png", "images/actions/merge_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/merge_16x16.png"), 18);
            this.imageCollection_16x16color.Images.SetKeyName(18, "merge_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("new_16x16.png", "images/actions/new_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/new_16x16.png"), 19);
            this.imageCollection_16x16color.Images.SetKeyName(19, "new_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("open_16x16.png", "images/actions/open_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/open_16x16.png"), 20);
            this.imageCollection_16x16color.Images.SetKeyName(20, "open_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("refresh_16x16.png", "images/actions/refresh_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/refresh_16x16.png"), 21);
            this.imageCollection_16x16color.Images.SetKeyName(21, "refresh_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("refresh2_16x16.png", "images/actions/refresh2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/refresh2_16x16.png"), 22);
            this.imageCollection_16x16color.Images.SetKeyName(22, "refresh2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("remove_16x16.png", "images/actions/remove_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/remove_16x16.png"), 23);
            this.imageCollection_16x16color.Images.SetKeyName(23, "remove_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("removeitem_16x16.png", "images/actions/removeitem_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/removeitem_16x16.png"), 24);
            this.imageCollection_16x16color.Images.SetKeyName(24, "removeitem_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("show_16x16.png", "images/actions/show_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/show_16x16.png"), 25);
            this.imageCollection_16x16color.Images.SetKeyName(25, "show_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("squeeze_16x16.png", "images/actions/squeeze_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/squeeze_16x16.png"), 26);
            this.imageCollection_16x16color.Images.SetKeyName(26, "squeeze_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stretch_16x16.png", "images/actions/stretch_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/actions/stretch_16x16.png"), 27);
            this.imageCollection_16x16color.Images.SetKeyName(27, "stretch_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontalbottom_16x16.png", "images/alignment/alignhorizontalbottom_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontalbottom_16x16.png"), 28);
            this.imageCollection_16x16color.Images.SetKeyName(28, "alignhorizontalbottom_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontalbottom2_16x16.png", "images/alignment/alignhorizontalbottom2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontalbottom2_16x16.png"), 29);
            this.imageCollection_16x16color.Images.SetKeyName(29, "alignhorizontalbottom2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontalcenter_16x16.png", "images/alignment/alignhorizontalcenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontalcenter_16x16.png"), 30);
            this.imageCollection_16x16color.Images.SetKeyName(30, "alignhorizontalcenter_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontalcenter2_16x16.png", "images/alignment/alignhorizontalcenter2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontalcenter2_16x16.png"), 31);
            this.imageCollection_16x16color.Images.SetKeyName(31, "alignhorizontalcenter2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontaltop_16x16.png", "images/alignment/alignhorizontaltop_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontaltop_16x16.png"), 32);
            this.imageCollection_16x16color.Images.SetKeyName(32, "alignhorizontaltop_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignhorizontaltop2_16x16.png", "images/alignment/alignhorizontaltop2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignhorizontaltop2_16x16.png"), 33);
            this.imageCollection_16x16color.Images.SetKeyName(33, "alignhorizontaltop2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalcenter_16x16.png", "images/alignment/alignverticalcenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalcenter_16x16.png"), 34);
            this.imageCollection_16x16color.Images.SetKeyName(34, "alignverticalcenter_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalcenter2_16x16.png", "images/alignment/alignverticalcenter2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalcenter2_16x16.png"), 35);
            this.imageCollection_16x16color.Images.SetKeyName(35, "alignverticalcenter2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalleft_16x16.png", "images/alignment/alignverticalleft_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalleft_16x16.png"), 36);
            this.imageCollection_16x16color.Images.SetKeyName(36, "alignverticalleft_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalleft2_16x16.png", "images/alignment/alignverticalleft2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalleft2_16x16.png"), 37);
            this.imageCollection_16x16color.Images.SetKeyName(37, "alignverticalleft2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalright_16x16.png", "images/alignment/alignverticalright_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalright_16x16.png"), 38);
            this.imageCollection_16x16color.Images.SetKeyName(38, "alignverticalright_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("alignverticalright2_16x16.png", "images/alignment/alignverticalright2_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/alignverticalright2_16x16.png"), 39);
            this.imageCollection_16x16color.Images.SetKeyName(39, "alignverticalright2_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("contentarrangeincolums_16x16.png", "images/alignment/contentarrangeincolums_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/contentarrangeincolums_16x16.png"), 40);
            this.imageCollection_16x16color.Images.SetKeyName(40, "contentarrangeincolums_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("contentarrangeinrows_16x16.png", "images/alignment/contentarrangeinrows_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/contentarrangeinrows_16x16.png"), 41);
            this.imageCollection_16x16color.Images.SetKeyName(41, "contentarrangeinrows_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("contentautoarrange_16x16.png", "images/alignment/contentautoarrange_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/alignment/contentautoarrange_16x16.png"), 42);
            this.imageCollection_16x16color.Images.SetKeyName(42, "contentautoarrange_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("behindtext_16x16.png", "images/arrange/behindtext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/behindtext_16x16.png"), 43);
            this.imageCollection_16x16color.Images.SetKeyName(43, "behindtext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("bringforward_16x16.png", "images/arrange/bringforward_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/bringforward_16x16.png"), 44);
            this.imageCollection_16x16color.Images.SetKeyName(44, "bringforward_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("bringtofront_16x16.png", "images/arrange/bringtofront_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/bringtofront_16x16.png"), 45);
            this.imageCollection_16x16color.Images.SetKeyName(45, "bringtofront_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("bringtofrontoftext_16x16.png", "images/arrange/bringtofrontoftext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/bringtofrontoftext_16x16.png"), 46);
            this.imageCollection_16x16color.Images.SetKeyName(46, "bringtofrontoftext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("editwrappoints_16x16.png", "images/arrange/editwrappoints_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/editwrappoints_16x16.png"), 47);
            this.imageCollection_16x16color.Images.SetKeyName(47, "editwrappoints_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("infrontoftext_16x16.png", "images/arrange/infrontoftext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/infrontoftext_16x16.png"), 48);
            this.imageCollection_16x16color.Images.SetKeyName(48, "infrontoftext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("inlinewithtext_16x16.png", "images/arrange/inlinewithtext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/inlinewithtext_16x16.png"), 49);
            this.imageCollection_16x16color.Images.SetKeyName(49, "inlinewithtext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("morelayoutoptions_16x16.png", "images/arrange/morelayoutoptions_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/morelayoutoptions_16x16.png"), 50);
            this.imageCollection_16x16color.Images.SetKeyName(50, "morelayoutoptions_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("sendbackward_16x16.png", "images/arrange/sendbackward_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/sendbackward_16x16.png"), 51);
            this.imageCollection_16x16color.Images.SetKeyName(51, "sendbackward_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("sendbehindtext_16x16.png", "images/arrange/sendbehindtext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/sendbehindtext_16x16.png"), 52);
            this.imageCollection_16x16color.Images.SetKeyName(52, "sendbehindtext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("sendtoback_16x16.png", "images/arrange/sendtoback_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/sendtoback_16x16.png"), 53);
            this.imageCollection_16x16color.Images.SetKeyName(53, "sendtoback_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("sqare_16x16.png", "images/arrange/sqare_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/sqare_16x16.png"), 54);
            this.imageCollection_16x16color.Images.SetKeyName(54, "sqare_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("through_16x16.png", "images/arrange/through_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/through_16x16.png"), 55);
            this.imageCollection_16x16color.Images.SetKeyName(55, "through_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("tight_16x16.png", "images/arrange/tight_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/tight_16x16.png"), 56);
            this.imageCollection_16x16color.Images.SetKeyName(56, "tight_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("topandbuttom_16x16.png", "images/arrange/topandbuttom_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/topandbuttom_16x16.png"), 57);
            this.imageCollection_16x16color.Images.SetKeyName(57, "topandbuttom_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_bottomcenter_16x16.png", "images/arrange/withtextwrapping_bottomcenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_bottomcenter_16x16.png"), 58);
            this.imageCollection_16x16color.Images.SetKeyName(58, "withtextwrapping_bottomcenter_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_bottomleft_16x16.png", "images/arrange/withtextwrapping_bottomleft_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_bottomleft_16x16.png"), 59);
            this.imageCollection_16x16color.Images.SetKeyName(59, "withtextwrapping_bottomleft_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_bottomright_16x16.png", "images/arrange/withtextwrapping_bottomright_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_bottomright_16x16.png"), 60);
            this.imageCollection_16x16color.Images.SetKeyName(60, "withtextwrapping_bottomright_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_centercenter_16x16.png", "images/arrange/withtextwrapping_centercenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_centercenter_16x16.png"), 61);
            this.imageCollection_16x16color.Images.SetKeyName(61, "withtextwrapping_centercenter_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_centerleft_16x16.png", "images/arrange/withtextwrapping_centerleft_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_centerleft_16x16.png"), 62);
            this.imageCollection_16x16color.Images.SetKeyName(62, "withtextwrapping_centerleft_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_centerright_16x16.png", "images/arrange/withtextwrapping_centerright_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_centerright_16x16.png"), 63);
            this.imageCollection_16x16color.Images.SetKeyName(63, "withtextwrapping_centerright_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_topcenter_16x16.png", "images/arrange/withtextwrapping_topcenter_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_topcenter_16x16.png"), 64);
            this.imageCollection_16x16color.Images.SetKeyName(64, "withtextwrapping_topcenter_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_topleft_16x16.png", "images/arrange/withtextwrapping_topleft_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_topleft_16x16.png"), 65);
            this.imageCollection_16x16color.Images.SetKeyName(65, "withtextwrapping_topleft_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("withtextwrapping_topright_16x16.png", "images/arrange/withtextwrapping_topright_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/withtextwrapping_topright_16x16.png"), 66);
            this.imageCollection_16x16color.Images.SetKeyName(66, "withtextwrapping_topright_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("wraptext_16x16.png", "images/arrange/wraptext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrange/wraptext_16x16.png"), 67);
            this.imageCollection_16x16color.Images.SetKeyName(67, "wraptext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("doublefirst_16x16.png", "images/arrows/doublefirst_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/doublefirst_16x16.png"), 68);
            this.imageCollection_16x16color.Images.SetKeyName(68, "doublefirst_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("doublelast_16x16.png", "images/arrows/doublelast_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/doublelast_16x16.png"), 69);
            this.imageCollection_16x16color.Images.SetKeyName(69, "doublelast_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("doublenext_16x16.png", "images/arrows/doublenext_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/doublenext_16x16.png"), 70);
            this.imageCollection_16x16color.Images.SetKeyName(70, "doublenext_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("doubleprev_16x16.png", "images/arrows/doubleprev_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/doubleprev_16x16.png"), 71);
            this.imageCollection_16x16color.Images.SetKeyName(71, "doubleprev_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("first_16x16.png", "images/arrows/first_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/first_16x16.png"), 72);
            this.imageCollection_16x16color.Images.SetKeyName(72, "first_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("last_16x16.png", "images/arrows/last_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/last_16x16.png"), 73);
            this.imageCollection_16x16color.Images.SetKeyName(73, "last_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("movedown_16x16.png", "images/arrows/movedown_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/movedown_16x16.png"), 74);
            this.imageCollection_16x16color.Images.SetKeyName(74, "movedown_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("moveup_16x16.png", "images/arrows/moveup_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/moveup_16x16.png"), 75);
            this.imageCollection_16x16color.Images.SetKeyName(75, "moveup_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("next_16x16.png", "images/arrows/next_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/next_16x16.png"), 76);
            this.imageCollection_16x16color.Images.SetKeyName(76, "next_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("prev_16x16.png", "images/arrows/prev_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/arrows/prev_16x16.png"), 77);
            this.imageCollection_16x16color.Images.SetKeyName(77, "prev_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("area_16x16.png", "images/chart/area_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/area_16x16.png"), 78);
            this.imageCollection_16x16color.Images.SetKeyName(78, "area_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("bar_16x16.png", "images/chart/bar_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/bar_16x16.png"), 79);
            this.imageCollection_16x16color.Images.SetKeyName(79, "bar_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("bubble_16x16.png", "images/chart/bubble_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/bubble_16x16.png"), 80);
            this.imageCollection_16x16color.Images.SetKeyName(80, "bubble_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("chart_16x16.png", "images/chart/chart_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/chart_16x16.png"), 81);
            this.imageCollection_16x16color.Images.SetKeyName(81, "chart_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("chartsrotate_16x16.png", "images/chart/chartsrotate_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/chartsrotate_16x16.png"), 82);
            this.imageCollection_16x16color.Images.SetKeyName(82, "chartsrotate_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("chartsshowlegend_16x16.png", "images/chart/chartsshowlegend_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/chartsshowlegend_16x16.png"), 83);
            this.imageCollection_16x16color.Images.SetKeyName(83, "chartsshowlegend_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("chartyaxissettings_16x16.png", "images/chart/chartyaxissettings_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/chartyaxissettings_16x16.png"), 84);
            this.imageCollection_16x16color.Images.SetKeyName(84, "chartyaxissettings_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("drilldown_16x16.png", "images/chart/drilldown_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/drilldown_16x16.png"), 85);
            this.imageCollection_16x16color.Images.SetKeyName(85, "drilldown_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("drilldownonarguments_chart_16x16.png", "images/chart/drilldownonarguments_chart_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/drilldownonarguments_chart_16x16.png"), 86);
            this.imageCollection_16x16color.Images.SetKeyName(86, "drilldownonarguments_chart_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("drilldownonarguments_pie_16x16.png", "images/chart/drilldownonarguments_pie_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/drilldownonarguments_pie_16x16.png"), 87);
            this.imageCollection_16x16color.Images.SetKeyName(87, "drilldownonarguments_pie_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("drilldownonseries_chart_16x16.png", "images/chart/drilldownonseries_chart_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/drilldownonseries_chart_16x16.png"), 88);
            this.imageCollection_16x16color.Images.SetKeyName(88, "drilldownonseries_chart_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("drilldownonseries_pie_16x16.png", "images/chart/drilldownonseries_pie_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/drilldownonseries_pie_16x16.png"), 89);
            this.imageCollection_16x16color.Images.SetKeyName(89, "drilldownonseries_pie_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("fullstackedarea_16x16.png", "images/chart/fullstackedarea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/fullstackedarea_16x16.png"), 90);
            this.imageCollection_16x16color.Images.SetKeyName(90, "fullstackedarea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("fullstackedbar_16x16.png", "images/chart/fullstackedbar_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/fullstackedbar_16x16.png"), 91);
            this.imageCollection_16x16color.Images.SetKeyName(91, "fullstackedbar_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("fullstackedline_16x16.png", "images/chart/fullstackedline_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/fullstackedline_16x16.png"), 92);
            this.imageCollection_16x16color.Images.SetKeyName(92, "fullstackedline_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("fullstackedsplinearea_16x16.png", "images/chart/fullstackedsplinearea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/fullstackedsplinearea_16x16.png"), 93);
            this.imageCollection_16x16color.Images.SetKeyName(93, "fullstackedsplinearea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("highlowclose_16x16.png", "images/chart/highlowclose_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/highlowclose_16x16.png"), 94);
            this.imageCollection_16x16color.Images.SetKeyName(94, "highlowclose_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("kpi_16x16.png", "images/chart/kpi_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/kpi_16x16.png"), 95);
            this.imageCollection_16x16color.Images.SetKeyName(95, "kpi_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("line_16x16.png", "images/chart/line_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/line_16x16.png"), 96);
            this.imageCollection_16x16color.Images.SetKeyName(96, "line_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("openhighlowclosecandlestick_16x16.png", "images/chart/openhighlowclosecandlestick_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/openhighlowclosecandlestick_16x16.png"), 97);
            this.imageCollection_16x16color.Images.SetKeyName(97, "openhighlowclosecandlestick_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("openhighlowclosestock_16x16.png", "images/chart/openhighlowclosestock_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/openhighlowclosestock_16x16.png"), 98);
            this.imageCollection_16x16color.Images.SetKeyName(98, "openhighlowclosestock_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("pie_16x16.png", "images/chart/pie_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/pie_16x16.png"), 99);
            this.imageCollection_16x16color.Images.SetKeyName(99, "pie_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("pielabelsdatalabels_16x16.png", "images/chart/pielabelsdatalabels_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/pielabelsdatalabels_16x16.png"), 100);
            this.imageCollection_16x16color.Images.SetKeyName(100, "pielabelsdatalabels_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("pielabelstooltips_16x16.png", "images/chart/pielabelstooltips_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/pielabelstooltips_16x16.png"), 101);
            this.imageCollection_16x16color.Images.SetKeyName(101, "pielabelstooltips_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("piestyledonut_16x16.png", "images/chart/piestyledonut_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/piestyledonut_16x16.png"), 102);
            this.imageCollection_16x16color.Images.SetKeyName(102, "piestyledonut_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("piestylepie_16x16.png", "images/chart/piestylepie_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/piestylepie_16x16.png"), 103);
            this.imageCollection_16x16color.Images.SetKeyName(103, "piestylepie_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("point_16x16.png", "images/chart/point_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/point_16x16.png"), 104);
            this.imageCollection_16x16color.Images.SetKeyName(104, "point_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("previewchart_16x16.png", "images/chart/previewchart_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/previewchart_16x16.png"), 105);
            this.imageCollection_16x16color.Images.SetKeyName(105, "previewchart_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("rangearea_16x16.png", "images/chart/rangearea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/rangearea_16x16.png"), 106);
            this.imageCollection_16x16color.Images.SetKeyName(106, "rangearea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("rangebar_16x16.png", "images/chart/rangebar_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/rangebar_16x16.png"), 107);
            this.imageCollection_16x16color.Images.SetKeyName(107, "rangebar_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("sidebysiderangebar_16x16.png", "images/chart/sidebysiderangebar_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/sidebysiderangebar_16x16.png"), 108);
            this.imageCollection_16x16color.Images.SetKeyName(108, "sidebysiderangebar_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("spline_16x16.png", "images/chart/spline_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/spline_16x16.png"), 109);
            this.imageCollection_16x16color.Images.SetKeyName(109, "spline_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("splinearea_16x16.png", "images/chart/splinearea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/splinearea_16x16.png"), 110);
            this.imageCollection_16x16color.Images.SetKeyName(110, "splinearea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stackedarea_16x16.png", "images/chart/stackedarea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/stackedarea_16x16.png"), 111);
            this.imageCollection_16x16color.Images.SetKeyName(111, "stackedarea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stackedbar_16x16.png", "images/chart/stackedbar_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/stackedbar_16x16.png"), 112);
            this.imageCollection_16x16color.Images.SetKeyName(112, "stackedbar_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stackedline_16x16.png", "images/chart/stackedline_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/stackedline_16x16.png"), 113);
            this.imageCollection_16x16color.Images.SetKeyName(113, "stackedline_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stackedsplinearea_16x16.png", "images/chart/stackedsplinearea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/stackedsplinearea_16x16.png"), 114);
            this.imageCollection_16x16color.Images.SetKeyName(114, "stackedsplinearea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("steparea_16x16.png", "images/chart/steparea_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/steparea_16x16.png"), 115);
            this.imageCollection_16x16color.Images.SetKeyName(115, "steparea_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("stepline_16x16.png", "images/chart/stepline_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/chart/stepline_16x16.png"), 116);
            this.imageCollection_16x16color.Images.SetKeyName(116, "stepline_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("barcode_16x16.png", "images/content/barcode_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/barcode_16x16.png"), 117);
            this.imageCollection_16x16color.Images.SetKeyName(117, "barcode_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("checkbox_16x16.png", "images/content/checkbox_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/checkbox_16x16.png"), 118);
            this.imageCollection_16x16color.Images.SetKeyName(118, "checkbox_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("image_16x16.png", "images/content/image_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/image_16x16.png"), 119);
            this.imageCollection_16x16color.Images.SetKeyName(119, "image_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("notes_16x16.png", "images/content/notes_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/notes_16x16.png"), 120);
            this.imageCollection_16x16color.Images.SetKeyName(120, "notes_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("textbox_16x16.png", "images/content/textbox_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/textbox_16x16.png"), 121);
            this.imageCollection_16x16color.Images.SetKeyName(121, "textbox_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("watermark_16x16.png", "images/content/watermark_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/content/watermark_16x16.png"), 122);
            this.imageCollection_16x16color.Images.SetKeyName(122, "watermark_16x16.png");
            this.imageCollection_16x16color.InsertGalleryImage("addnewdatasource_16x16.png", "images/data/addnewdatasource_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/data/addnewdatasource_16x16.png"), 123);
            this.imageCollection_16x16color.Images.SetKeyName(123, "addnewdatasource_16x16.png");
        }
    }
}
