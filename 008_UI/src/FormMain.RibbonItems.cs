/*
 * Configures the ribbon's bar items for jobs, transformations, sources, filters, preview and
 * service control. Each item gets a caption, resource glyphs, a tooltip and a click handler, and
 * the items are then grouped onto Job and Transformation pages that start hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BL;
using DTO;
using SyriVik;
using Cylerio.CommonLibrary;
using CalvoMex;
using UI.Properties;
using System.Security.Cryptography.X509Certificates;

namespace UI
{
    /// <summary>
    /// Represents the main window
    /// </summary>
    public partial class FormMain : DevExpress.XtraBars.Ribbon.RibbonForm, IFormMain
    {
        #region Methods

        /// <summary>
        /// Sets properties on the bar item fields without creating them, so those fields must
        /// already be instantiated. Add filter fills its submenu on GetItemData instead of handling
        /// clicks.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem31 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem32 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem33 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem34 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem35 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem35 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem36 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem36 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem37 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem37 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem38 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem38 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem39 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem39 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip35 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem40 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem40 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip36 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem41 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem41 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip37 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem42 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem42 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip38 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem43 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem43 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip39 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem44 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem44 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip40 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem45 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem45 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip41 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem46 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem46 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip42 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem47 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem47 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip43 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem48 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem48 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip44 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem49 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem49 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip45 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem50 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem50 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip46 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem51 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem51 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip47 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem52 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem52 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip48 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem53 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem53 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip49 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem54 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem54 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip50 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem55 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem55 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem56 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip51 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem57 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem57 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip52 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem58 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem58 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip53 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem59 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem59 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip54 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem60 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem60 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip55 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem61 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem61 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip56 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem62 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem62 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip57 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem63 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem63 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem64 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip58 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem65 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem64 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip59 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem66 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem65 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip60 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem67 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem66 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip61 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem68 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem67 = new DevExpress.Utils.ToolTipItem();
            this.iJobDelete.AllowAllUp = true;
            this.iJobDelete.Caption = "Delete job";
            this.iJobDelete.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobDelete.Glyph")));
            this.iJobDelete.Id = 6;
            this.iJobDelete.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobDelete.LargeGlyph")));
            this.iJobDelete.Name = "iJobDelete";
            toolTipTitleItem31.Text = "Delete job";
            toolTipItem31.LeftIndent = 6;
            toolTipItem31.Text = "Delete the currently selected job configuration";
            superToolTip26.Items.Add(toolTipTitleItem31);
            superToolTip26.Items.Add(toolTipItem31);
            this.iJobDelete.SuperTip = superToolTip26;
            this.iJobDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobDelete_ItemClick);
            // 
            // iJobUndoChanges
            // 
            this.iJobUndoChanges.Caption = "Undo job changes";
            this.iJobUndoChanges.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobUndoChanges.Description = "Restore the job to its original state";
            this.iJobUndoChanges.Enabled = false;
            this.iJobUndoChanges.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobUndoChanges.Glyph")));
            this.iJobUndoChanges.Id = 54;
            this.iJobUndoChanges.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobUndoChanges.LargeGlyph")));
            this.iJobUndoChanges.Name = "iJobUndoChanges";
            toolTipTitleItem32.Text = "Undo job changes";
            toolTipItem32.LeftIndent = 6;
            toolTipItem32.Text = "Reload the current job configuration from the database. All unsaved changes will " +
    "be lost.";
            superToolTip27.Items.Add(toolTipTitleItem32);
            superToolTip27.Items.Add(toolTipItem32);
            this.iJobUndoChanges.SuperTip = superToolTip27;
            this.iJobUndoChanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobUndoChanges_ItemClick);
            // 
            // iTfDelete
            // 
            this.iTfDelete.Caption = "Delete transformation";
            this.iTfDelete.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfDelete.Glyph")));
            this.iTfDelete.Id = 17;
            this.iTfDelete.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfDelete.LargeGlyph")));
            this.iTfDelete.Name = "iTfDelete";
            toolTipTitleItem33.Text = "Delete transformation";
            toolTipItem33.LeftIndent = 6;
            toolTipItem33.Text = "Delete the currently selected transformation";
            superToolTip28.Items.Add(toolTipTitleItem33);
            superToolTip28.Items.Add(toolTipItem33);
            this.iTfDelete.SuperTip = superToolTip28;
            this.iTfDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfDelete_ItemClick);
            // 
            // iTfTest
            // 
            this.iTfTest.Caption = "Test transformation";
            this.iTfTest.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfTest.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfTest.Glyph")));
            this.iTfTest.Id = 18;
            this.iTfTest.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfTest.LargeGlyph")));
            this.iTfTest.Name = "iTfTest";
            toolTipTitleItem34.Text = "Test transformation";
            toolTipItem34.LeftIndent = 6;
            toolTipItem34.Text = "Execute a single test-run for the currently selected transformation.";
            superToolTip29.Items.Add(toolTipTitleItem34);
            superToolTip29.Items.Add(toolTipItem34);
            this.iTfTest.SuperTip = superToolTip29;
            this.iTfTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfTest_ItemClick);
            // 
            // iTfTestAll
            // 
            this.iTfTestAll.Caption = "Test all transformations";
            this.iTfTestAll.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfTestAll.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfTestAll.Glyph")));
            this.iTfTestAll.Id = 19;
            this.iTfTestAll.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfTestAll.LargeGlyph")));
            this.iTfTestAll.Name = "iTfTestAll";
            toolTipTitleItem35.Text = "Test all transformations";
            toolTipItem35.LeftIndent = 6;
            toolTipItem35.Text = "Run all transformations within the current job configuration. Transformations are" +
    " run sequentially and only once, independant of their polling values or dependa" +
    "ncy triggers.";
            superToolTip30.Items.Add(toolTipTitleItem35);
            superToolTip30.Items.Add(toolTipItem35);
            this.iTfTestAll.SuperTip = superToolTip30;
            this.iTfTestAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfTestAll_ItemClick);
            // 
            // iSourceNew
            // 
            this.iSourceNew.Caption = "Add source";
            this.iSourceNew.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iSourceNew.Glyph = ((System.Drawing.Image)(resources.GetObject("iSourceNew.Glyph")));
            this.iSourceNew.Id = 32;
            this.iSourceNew.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iSourceNew.LargeGlyph")));
            this.iSourceNew.Name = "iSourceNew";
            toolTipTitleItem36.Text = "Add source";
            toolTipItem36.LeftIndent = 6;
            toolTipItem36.Text = "Add a new Source definition to the current Transformation.";
            superToolTip31.Items.Add(toolTipTitleItem36);
            superToolTip31.Items.Add(toolTipItem36);
            this.iSourceNew.SuperTip = superToolTip31;
            this.iSourceNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SourceAdd_ItemClick);
            // 
            // iSourceCopy
            // 
            this.iSourceCopy.Caption = "Copy source";
            this.iSourceCopy.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iSourceCopy.Glyph = ((System.Drawing.Image)(resources.GetObject("iSourceCopy.Glyph")));
            this.iSourceCopy.Id = 33;
            this.iSourceCopy.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iSourceCopy.LargeGlyph")));
            this.iSourceCopy.Name = "iSourceCopy";
            toolTipTitleItem37.Text = "Copy source";
            toolTipItem37.LeftIndent = 6;
            toolTipItem37.Text = "Create a copy of the currently selected Source definition and add it to the curr" +
    "ently selected Transformation.";
            superToolTip32.Items.Add(toolTipTitleItem37);
            superToolTip32.Items.Add(toolTipItem37);
            this.iSourceCopy.SuperTip = superToolTip32;
            this.iSourceCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SourceCopy_ItemClick);
            // 
            // iSourceDelete
            // 
            this.iSourceDelete.Caption = "Delete source";
            this.iSourceDelete.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iSourceDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("iSourceDelete.Glyph")));
            this.iSourceDelete.Id = 34;
            this.iSourceDelete.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iSourceDelete.LargeGlyph")));
            this.iSourceDelete.Name = "iSourceDelete";
            toolTipTitleItem38.Text = "Delete source";
            toolTipItem38.LeftIndent = 6;
            toolTipItem38.Text = "Delete the currently selected Source definition.";
            superToolTip33.Items.Add(toolTipTitleItem38);
            superToolTip33.Items.Add(toolTipItem38);
            this.iSourceDelete.SuperTip = superToolTip33;
            this.iSourceDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SourceDelete_ItemClick);
            // 
            // iFilterDelete
            // 
            this.iFilterDelete.Caption = "Delete filter";
            this.iFilterDelete.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iFilterDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("iFilterDelete.Glyph")));
            this.iFilterDelete.Id = 37;
            this.iFilterDelete.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iFilterDelete.LargeGlyph")));
            this.iFilterDelete.Name = "iFilterDelete";
            toolTipTitleItem39.Text = "Delete filter";
            toolTipItem39.LeftIndent = 6;
            toolTipItem39.Text = "Delete the currently selected Filter definition.";
            superToolTip34.Items.Add(toolTipTitleItem39);
            superToolTip34.Items.Add(toolTipItem39);
            this.iFilterDelete.SuperTip = superToolTip34;
            this.iFilterDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FilterDelete_ItemClick);
            // 
            // iPreviewOriginal
            // 
            this.iPreviewOriginal.Caption = "View original";
            this.iPreviewOriginal.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewOriginal.Glyph = ((System.Drawing.Image)(resources.GetObject("iPreviewOriginal.Glyph")));
            this.iPreviewOriginal.Id = 38;
            this.iPreviewOriginal.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iPreviewOriginal.LargeGlyph")));
            this.iPreviewOriginal.Name = "iPreviewOriginal";
            toolTipTitleItem40.Text = "View original";
            toolTipItem40.LeftIndent = 6;
            toolTipItem40.Text = "Show a preview of the current Source without applying any filters.";
            superToolTip35.Items.Add(toolTipTitleItem40);
            superToolTip35.Items.Add(toolTipItem40);
            this.iPreviewOriginal.SuperTip = superToolTip35;
            this.iPreviewOriginal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewOriginal_ItemClick);
            // 
            // iPreviewFiltered
            // 
            this.iPreviewFiltered.Caption = "Preview filtered";
            this.iPreviewFiltered.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewFiltered.Glyph = ((System.Drawing.Image)(resources.GetObject("iPreviewFiltered.Glyph")));
            this.iPreviewFiltered.Id = 39;
            this.iPreviewFiltered.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iPreviewFiltered.LargeGlyph")));
            this.iPreviewFiltered.Name = "iPreviewFiltered";
            toolTipTitleItem41.Text = "Preview filtered";
            toolTipItem41.LeftIndent = 6;
            toolTipItem41.Text = "Show a preview of the Source, applying filters from the first filter until (and i" +
    "ncluding) the current filter.";
            superToolTip36.Items.Add(toolTipTitleItem41);
            superToolTip36.Items.Add(toolTipItem41);
            this.iPreviewFiltered.SuperTip = superToolTip36;
            this.iPreviewFiltered.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewFiltered_ItemClick);
            // 
            // iPreviewApply
            // 
            this.iPreviewApply.Caption = "Apply preview to filter";
            this.iPreviewApply.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewApply.Glyph = ((System.Drawing.Image)(resources.GetObject("iPreviewApply.Glyph")));
            this.iPreviewApply.Id = 40;
            this.iPreviewApply.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iPreviewApply.LargeGlyph")));
            this.iPreviewApply.Name = "iPreviewApply";
            toolTipTitleItem42.Text = "Apply preview to filter";
            toolTipItem42.LeftIndent = 6;
            toolTipItem42.Text = "Apply parameters from the preview to adjust the current filter properties.";
            superToolTip37.Items.Add(toolTipTitleItem42);
            superToolTip37.Items.Add(toolTipItem42);
            this.iPreviewApply.SuperTip = superToolTip37;
            this.iPreviewApply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewApply_ItemClick);
            // 
            // iCollapsAll
            // 
            this.iCollapsAll.Caption = "Collapse";
            this.iCollapsAll.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iCollapsAll.Glyph = ((System.Drawing.Image)(resources.GetObject("iCollapsAll.Glyph")));
            this.iCollapsAll.Id = 51;
            this.iCollapsAll.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iCollapsAll.LargeGlyph")));
            this.iCollapsAll.Name = "iCollapsAll";
            toolTipTitleItem43.Text = "Collapse";
            toolTipItem43.LeftIndent = 6;
            toolTipItem43.Text = "Hide the child objects for the currently selected object";
            superToolTip38.Items.Add(toolTipTitleItem43);
            superToolTip38.Items.Add(toolTipItem43);
            this.iCollapsAll.SuperTip = superToolTip38;
            this.iCollapsAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TreelistCollapsAll_ItemClick);
            // 
            // iExpandAll
            // 
            this.iExpandAll.Caption = "Expand";
            this.iExpandAll.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iExpandAll.Glyph = ((System.Drawing.Image)(resources.GetObject("iExpandAll.Glyph")));
            this.iExpandAll.Id = 52;
            this.iExpandAll.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iExpandAll.LargeGlyph")));
            this.iExpandAll.Name = "iExpandAll";
            toolTipTitleItem44.Text = "Expand";
            toolTipItem44.LeftIndent = 6;
            toolTipItem44.Text = "Show the child objects for the currently selected object.";
            superToolTip39.Items.Add(toolTipTitleItem44);
            superToolTip39.Items.Add(toolTipItem44);
            this.iExpandAll.SuperTip = superToolTip39;
            this.iExpandAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TreelistExpandAll_ItemClick);
            // 
            // iRemoveConnection
            // 
            this.iRemoveConnection.Caption = "Remove connection";
            this.iRemoveConnection.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iRemoveConnection.Glyph = ((System.Drawing.Image)(resources.GetObject("iRemoveConnection.Glyph")));
            this.iRemoveConnection.Id = 53;
            this.iRemoveConnection.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iRemoveConnection.LargeGlyph")));
            this.iRemoveConnection.Name = "iRemoveConnection";
            toolTipTitleItem45.Text = "Remove connection";
            toolTipItem45.LeftIndent = 6;
            toolTipItem45.Text = resources.GetString("toolTipItem37.Text");
            superToolTip40.Items.Add(toolTipTitleItem45);
            superToolTip40.Items.Add(toolTipItem45);
            this.iRemoveConnection.SuperTip = superToolTip40;
            this.iRemoveConnection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfDisconnect_ItemClick);
            // 
            // iTfAdd
            // 
            this.iTfAdd.Caption = "Add transformation";
            this.iTfAdd.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfAdd.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfAdd.Glyph")));
            this.iTfAdd.Id = 59;
            this.iTfAdd.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfAdd.LargeGlyph")));
            this.iTfAdd.Name = "iTfAdd";
            toolTipTitleItem46.Text = "Add transformation";
            toolTipItem46.LeftIndent = 6;
            toolTipItem46.Text = "Add a new transformation to the current job configuration.";
            superToolTip41.Items.Add(toolTipTitleItem46);
            superToolTip41.Items.Add(toolTipItem46);
            this.iTfAdd.SuperTip = superToolTip41;
            // 
            // iTfViewOutput
            // 
            this.iTfViewOutput.Caption = "View transformation output";
            this.iTfViewOutput.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfViewOutput.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfViewOutput.Glyph")));
            this.iTfViewOutput.Id = 77;
            this.iTfViewOutput.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfViewOutput.LargeGlyph")));
            this.iTfViewOutput.Name = "iTfViewOutput";
            toolTipTitleItem47.Text = "View transformation output";
            toolTipItem47.LeftIndent = 6;
            toolTipItem47.Text = "Try to open the output file from the current Transformation, using the default " +
    "viewer for the file type.";
            superToolTip42.Items.Add(toolTipTitleItem47);
            superToolTip42.Items.Add(toolTipItem47);
            this.iTfViewOutput.SuperTip = superToolTip42;
            this.iTfViewOutput.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfOutput_ItemClick);
            // 
            // iTfLinkSetAuto
            // 
            this.iTfLinkSetAuto.Caption = "Set auto link";
            this.iTfLinkSetAuto.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfLinkSetAuto.Glyph = global::UI.Properties.Resources.group_16x16;
            this.iTfLinkSetAuto.Id = 84;
            this.iTfLinkSetAuto.LargeGlyph = global::UI.Properties.Resources.group_32x32;
            this.iTfLinkSetAuto.Name = "iTfLinkSetAuto";
            toolTipTitleItem48.Text = "Set auto link";
            toolTipItem48.LeftIndent = 6;
            toolTipItem48.Text = "Auto link lets the computer create the destination and source paths for related " +
    "transformations.";
            superToolTip43.Items.Add(toolTipTitleItem48);
            superToolTip43.Items.Add(toolTipItem48);
            this.iTfLinkSetAuto.SuperTip = superToolTip43;
            this.iTfLinkSetAuto.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfLinkSetAuto_ItemClick);
            // 
            // iTfLinkSetManual
            // 
            this.iTfLinkSetManual.Caption = "Set manual link";
            this.iTfLinkSetManual.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfLinkSetManual.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfLinkSetManual.Glyph")));
            this.iTfLinkSetManual.Id = 86;
            this.iTfLinkSetManual.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfLinkSetManual.LargeGlyph")));
            this.iTfLinkSetManual.Name = "iTfLinkSetManual";
            toolTipTitleItem49.Text = "Set manual link";
            toolTipItem49.LeftIndent = 6;
            toolTipItem49.Text = "Define the destination and source paths for related transformations yourself.";
            superToolTip44.Items.Add(toolTipTitleItem49);
            superToolTip44.Items.Add(toolTipItem49);
            this.iTfLinkSetManual.SuperTip = superToolTip44;
            this.iTfLinkSetManual.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfLinkSetManual_ItemClick);
            // 
            // iPreviewAutoUpdate
            // 
            this.iPreviewAutoUpdate.Caption = "Auto update preview filtered";
            this.iPreviewAutoUpdate.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewAutoUpdate.Id = 23;
            this.iPreviewAutoUpdate.Name = "iPreviewAutoUpdate";
            toolTipTitleItem50.Text = "Auto update preview filtered";
            toolTipItem50.LeftIndent = 6;
            toolTipItem50.Text = "The preview window is updated immediately after any change you make in a filter.\r" +
    "\nBe aware that after every change ALL filters are applied (this might be slow, e" +
    "specially when using a Wait filter).";
            superToolTip45.Items.Add(toolTipTitleItem50);
            superToolTip45.Items.Add(toolTipItem50);
            this.iPreviewAutoUpdate.SuperTip = superToolTip45;
            this.iPreviewAutoUpdate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewAutoUpdate_ItemClick);
            // 
            // iPreviewAutoApply
            // 
            this.iPreviewAutoApply.Caption = "Auto apply preview to filter";
            this.iPreviewAutoApply.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewAutoApply.Id = 14;
            this.iPreviewAutoApply.Name = "iPreviewAutoApply";
            toolTipTitleItem51.Text = "Auto apply preview to filter";
            toolTipItem51.LeftIndent = 6;
            toolTipItem51.Text = "The changes that you make in the preview window (resize and crop) are immediately" +
    " stored in the filter properties.\r\nThis only works for Resize and Crop filters.";
            superToolTip46.Items.Add(toolTipTitleItem51);
            superToolTip46.Items.Add(toolTipItem51);
            this.iPreviewAutoApply.SuperTip = superToolTip46;
            this.iPreviewAutoApply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewAutoApply_ItemClick);
            // 
            // iPreviewClose
            // 
            this.iPreviewClose.Caption = "Close preview";
            this.iPreviewClose.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewClose.Glyph = ((System.Drawing.Image)(resources.GetObject("iPreviewClose.Glyph")));
            this.iPreviewClose.Id = 15;
            this.iPreviewClose.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iPreviewClose.LargeGlyph")));
            this.iPreviewClose.Name = "iPreviewClose";
            toolTipTitleItem52.Text = "Close preview";
            toolTipItem52.LeftIndent = 6;
            toolTipItem52.Text = "Close the preview window";
            superToolTip47.Items.Add(toolTipTitleItem52);
            superToolTip47.Items.Add(toolTipItem52);
            this.iPreviewClose.SuperTip = superToolTip47;
            this.iPreviewClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewClose_ItemClick);
            // 
            // iPreviewAlwaysOnTop
            // 
            this.iPreviewAlwaysOnTop.Caption = "Always on top";
            this.iPreviewAlwaysOnTop.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iPreviewAlwaysOnTop.Checked = true;
            this.iPreviewAlwaysOnTop.Glyph = ((System.Drawing.Image)(resources.GetObject("iPreviewAlwaysOnTop.Glyph")));
            this.iPreviewAlwaysOnTop.Id = 10;
            this.iPreviewAlwaysOnTop.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iPreviewAlwaysOnTop.LargeGlyph")));
            this.iPreviewAlwaysOnTop.Name = "iPreviewAlwaysOnTop";
            toolTipTitleItem53.Text = "Always on top";
            toolTipItem53.LeftIndent = 6;
            toolTipItem53.Text = "If checked, the preview window will always be displayed on top of the other wind" +
    "ows, so it stays visible.";
            superToolTip48.Items.Add(toolTipTitleItem53);
            superToolTip48.Items.Add(toolTipItem53);
            this.iPreviewAlwaysOnTop.SuperTip = superToolTip48;
            this.iPreviewAlwaysOnTop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PreviewAlwaysOnTop_ItemClick);
            // 
            // iResultsPanelShow
            // 
            this.iResultsPanelShow.Caption = "Show results panel";
            this.iResultsPanelShow.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iResultsPanelShow.Glyph = ((System.Drawing.Image)(resources.GetObject("iResultsPanelShow.Glyph")));
            this.iResultsPanelShow.Id = 9;
            this.iResultsPanelShow.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iResultsPanelShow.LargeGlyph")));
            this.iResultsPanelShow.Name = "iResultsPanelShow";
            this.iResultsPanelShow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ResultsPanelShow_ItemClick);
            // 
            // iTfTwitterStreamToResultsPanel
            // 
            this.iTfTwitterStreamToResultsPanel.Caption = "Start/Stop Twitter stream to results panel";
            this.iTfTwitterStreamToResultsPanel.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfTwitterStreamToResultsPanel.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfTwitterStreamToResultsPanel.Glyph")));
            this.iTfTwitterStreamToResultsPanel.Id = 7;
            this.iTfTwitterStreamToResultsPanel.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfTwitterStreamToResultsPanel.LargeGlyph")));
            this.iTfTwitterStreamToResultsPanel.Name = "iTfTwitterStreamToResultsPanel";
            this.iTfTwitterStreamToResultsPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfTwitterStreamToResultsPanel_ItemClick);
            // 
            // iTfTwitterStreamToDb
            // 
            this.iTfTwitterStreamToDb.Caption = "Start/Stop Twitter stream to database";
            this.iTfTwitterStreamToDb.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfTwitterStreamToDb.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfTwitterStreamToDb.Glyph")));
            this.iTfTwitterStreamToDb.Id = 8;
            this.iTfTwitterStreamToDb.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfTwitterStreamToDb.LargeGlyph")));
            this.iTfTwitterStreamToDb.Name = "iTfTwitterStreamToDb";
            this.iTfTwitterStreamToDb.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfTwitterStreamToDb_ItemClick);
            // 
            // iServiceStartStop
            // 
            this.iServiceStartStop.Caption = "Start/Stop service";
            this.iServiceStartStop.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iServiceStartStop.Glyph = ((System.Drawing.Image)(resources.GetObject("iServiceStartStop.Glyph")));
            this.iServiceStartStop.Id = 21;
            this.iServiceStartStop.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iServiceStartStop.LargeGlyph")));
            this.iServiceStartStop.Name = "iServiceStartStop";
            toolTipTitleItem54.Text = "Start/Stop service";
            toolTipItem54.LeftIndent = 6;
            toolTipItem54.Text = "Start or Stop the Media Server Service. This service is a Windows service that r" +
    "uns independant from the Media Server Configuration Tool, but it uses the same " +
    "database.";
            superToolTip49.Items.Add(toolTipTitleItem54);
            superToolTip49.Items.Add(toolTipItem54);
            this.iServiceStartStop.SuperTip = superToolTip49;
            this.iServiceStartStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ServiceStartStop_ItemClick);
            // 
            // iServiceEmulatedStartStop
            // 
            this.iServiceEmulatedStartStop.Caption = "Start/Stop emulated service";
            this.iServiceEmulatedStartStop.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iServiceEmulatedStartStop.Glyph = ((System.Drawing.Image)(resources.GetObject("iServiceEmulatedStartStop.Glyph")));
            this.iServiceEmulatedStartStop.Id = 13;
            this.iServiceEmulatedStartStop.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iServiceEmulatedStartStop.LargeGlyph")));
            this.iServiceEmulatedStartStop.Name = "iServiceEmulatedStartStop";
            toolTipTitleItem55.Text = "Start/Stop emulated service";
            toolTipItem55.LeftIndent = 6;
            toolTipItem55.Text = resources.GetString("toolTipItem47.Text");
            toolTipTitleItem56.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            toolTipTitleItem56.Appearance.Options.UseImage = true;
            toolTipTitleItem56.Image = ((System.Drawing.Image)(resources.GetObject("toolTipTitleItem48.Image")));
            toolTipTitleItem56.LeftIndent = 6;
            toolTipTitleItem56.Text = "The emulated service runs the same jobs as the normal service does.\r\nNever run bo" +
    "th services simultaneously, because the results of each service could easily int" +
    "erfere with each other.";
            superToolTip50.Items.Add(toolTipTitleItem55);
            superToolTip50.Items.Add(toolTipItem55);
            superToolTip50.Items.Add(toolTipSeparatorItem1);
            superToolTip50.Items.Add(toolTipTitleItem56);
            this.iServiceEmulatedStartStop.SuperTip = superToolTip50;
            this.iServiceEmulatedStartStop.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.iServiceEmulatedStartStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ServiceEmulatedStartStop_ItemClick);
            // 
            // iCancelAllTests
            // 
            this.iCancelAllTests.Caption = "Cancel all running tests";
            this.iCancelAllTests.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iCancelAllTests.Description = "Cancel all running tests";
            this.iCancelAllTests.Glyph = ((System.Drawing.Image)(resources.GetObject("iCancelAllTests.Glyph")));
            this.iCancelAllTests.Id = 12;
            this.iCancelAllTests.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iCancelAllTests.LargeGlyph")));
            this.iCancelAllTests.Name = "iCancelAllTests";
            toolTipTitleItem57.Text = "Cancel all running tests";
            toolTipItem57.LeftIndent = 6;
            toolTipItem57.Text = resources.GetString("toolTipItem48.Text");
            superToolTip51.Items.Add(toolTipTitleItem57);
            superToolTip51.Items.Add(toolTipItem57);
            this.iCancelAllTests.SuperTip = superToolTip51;
            this.iCancelAllTests.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TestsCancelAll_ItemClick);
            // 
            // iTfValidate
            // 
            this.iTfValidate.Caption = "Validate transformation";
            this.iTfValidate.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfValidate.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfValidate.Glyph")));
            this.iTfValidate.Id = 11;
            this.iTfValidate.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfValidate.LargeGlyph")));
            this.iTfValidate.Name = "iTfValidate";
            toolTipTitleItem58.Text = "Validate transformation";
            toolTipItem58.LeftIndent = 6;
            toolTipItem58.Text = "Check the current transformation for configuration errors.";
            superToolTip52.Items.Add(toolTipTitleItem58);
            superToolTip52.Items.Add(toolTipItem58);
            this.iTfValidate.SuperTip = superToolTip52;
            this.iTfValidate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfValidate_ItemClick);
            // 
            // iTwitterAccounts
            // 
            this.iTwitterAccounts.Caption = "Twitter accounts";
            this.iTwitterAccounts.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTwitterAccounts.Glyph = ((System.Drawing.Image)(resources.GetObject("iTwitterAccounts.Glyph")));
            this.iTwitterAccounts.Id = 88;
            this.iTwitterAccounts.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTwitterAccounts.LargeGlyph")));
            this.iTwitterAccounts.Name = "iTwitterAccounts";
            toolTipTitleItem59.Text = "Twitter accounts";
            toolTipItem59.LeftIndent = 6;
            toolTipItem59.Text = "Manage Twitter accounts that allow the Media Server to read Twitter data.";
            superToolTip53.Items.Add(toolTipTitleItem59);
            superToolTip53.Items.Add(toolTipItem59);
            this.iTwitterAccounts.SuperTip = superToolTip53;
            this.iTwitterAccounts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TwitterAccounts_ItemClick);
            // 
            // iJobValidate
            // 
            this.iJobValidate.AllowAllUp = true;
            this.iJobValidate.Caption = "Validate job";
            this.iJobValidate.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobValidate.Description = "Validate job";
            this.iJobValidate.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobValidate.Glyph")));
            this.iJobValidate.Id = 90;
            this.iJobValidate.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobValidate.LargeGlyph")));
            this.iJobValidate.Name = "iJobValidate";
            toolTipTitleItem60.Text = "Validate job";
            toolTipItem60.LeftIndent = 6;
            toolTipItem60.Text = "Check the current job configuration for errors. If possible, automatic repairs w" +
    "ill be applied (but not saved). ";
            superToolTip54.Items.Add(toolTipTitleItem60);
            superToolTip54.Items.Add(toolTipItem60);
            this.iJobValidate.SuperTip = superToolTip54;
            this.iJobValidate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobValidate_ItemClick);
            // 
            // iTfCopy
            // 
            this.iTfCopy.Caption = "Copy transformation";
            this.iTfCopy.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iTfCopy.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfCopy.Glyph")));
            this.iTfCopy.Id = 91;
            this.iTfCopy.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfCopy.LargeGlyph")));
            this.iTfCopy.Name = "iTfCopy";
            toolTipTitleItem61.Text = "Copy transformation";
            toolTipItem61.LeftIndent = 6;
            toolTipItem61.Text = "Create a copy of the current Transformation and add this to the current Job conf" +
    "iguration.";
            superToolTip55.Items.Add(toolTipTitleItem61);
            superToolTip55.Items.Add(toolTipItem61);
            this.iTfCopy.SuperTip = superToolTip55;
            this.iTfCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfCopy_ItemClick);
            // 
            // iFilterAdd
            // 
            this.iFilterAdd.Caption = "Add filter";
            this.iFilterAdd.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iFilterAdd.Glyph = ((System.Drawing.Image)(resources.GetObject("iFilterAdd.Glyph")));
            this.iFilterAdd.Id = 93;
            this.iFilterAdd.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iFilterAdd.LargeGlyph")));
            this.iFilterAdd.Name = "iFilterAdd";
            toolTipTitleItem62.Text = "Add filter";
            toolTipItem62.LeftIndent = 6;
            toolTipItem62.Text = "Add a new filter to the transformation. A list appears with available filters.";
            superToolTip56.Items.Add(toolTipTitleItem62);
            superToolTip56.Items.Add(toolTipItem62);
            this.iFilterAdd.SuperTip = superToolTip56;
            this.iFilterAdd.GetItemData += new System.EventHandler(this.FilterAdd_RefreshSubMenu);
            // 
            // iJobTestStartStop
            // 
            this.iJobTestStartStop.Caption = "Start/Stop job test";
            this.iJobTestStartStop.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.iJobTestStartStop.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobTestStartStop.Glyph")));
            this.iJobTestStartStop.Id = 94;
            this.iJobTestStartStop.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobTestStartStop.LargeGlyph")));
            this.iJobTestStartStop.Name = "iJobTestStartStop";
            toolTipTitleItem63.Text = "Start/Stop job test";
            toolTipItem63.LeftIndent = 6;
            toolTipItem63.Text = "Start or Stop a testrun for the currently selected job.\r\nA job test is like a sma" +
    "ll service for this job only";
            toolTipTitleItem64.LeftIndent = 6;
            toolTipTitleItem64.Text = "NB:\r\nto prevent unpredictable results:\r\ndon\'t test jobs that are already running v" +
    "ia the regular Media Server Service";
            superToolTip57.Items.Add(toolTipTitleItem63);
            superToolTip57.Items.Add(toolTipItem63);
            superToolTip57.Items.Add(toolTipSeparatorItem2);
            superToolTip57.Items.Add(toolTipTitleItem64);
            this.iJobTestStartStop.SuperTip = superToolTip57;
            this.iJobTestStartStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobTestStartStop_ItemClick);
            // 
            // iJobExport
            // 
            this.iJobExport.AllowAllUp = true;
            this.iJobExport.Caption = "Export job";
            this.iJobExport.Glyph = ((System.Drawing.Image)(resources.GetObject("iJobExport.Glyph")));
            this.iJobExport.Id = 96;
            this.iJobExport.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iJobExport.LargeGlyph")));
            this.iJobExport.Name = "iJobExport";
            toolTipTitleItem65.Text = "Export job";
            toolTipItem64.LeftIndent = 6;
            toolTipItem64.Text = "Exports the job to a xml file.";
            superToolTip58.Items.Add(toolTipTitleItem65);
            superToolTip58.Items.Add(toolTipItem64);
            this.iJobExport.SuperTip = superToolTip58;
            this.iJobExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.JobExport_ItemClick);
            // 
            // iImportJobs
            // 
            this.iImportJobs.Caption = "Import jobs";
            this.iImportJobs.Glyph = ((System.Drawing.Image)(resources.GetObject("iImportJobs.Glyph")));
            this.iImportJobs.Id = 97;
            this.iImportJobs.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iImportJobs.LargeGlyph")));
            this.iImportJobs.Name = "iImportJobs";
            toolTipTitleItem66.Text = "Import jobs";
            toolTipItem65.LeftIndent = 6;
            toolTipItem65.Text = "Imports a xml file with jobs and adds the jobs.";
            superToolTip59.Items.Add(toolTipTitleItem66);
            superToolTip59.Items.Add(toolTipItem65);
            this.iImportJobs.SuperTip = superToolTip59;
            this.iImportJobs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ImportJobs_ItemClick);
            // 
            // iTfMove
            // 
            this.iTfMove.Caption = "Move transformation";
            this.iTfMove.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfMove.Glyph")));
            this.iTfMove.Id = 98;
            this.iTfMove.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfMove.LargeGlyph")));
            this.iTfMove.Name = "iTfMove";
            toolTipTitleItem67.Text = "Move transformation";
            toolTipItem66.LeftIndent = 6;
            toolTipItem66.Text = "Move the currently selected transformation";
            superToolTip60.Items.Add(toolTipTitleItem67);
            superToolTip60.Items.Add(toolTipItem66);
            this.iTfMove.SuperTip = superToolTip60;
            this.iTfMove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfMove_ItemClick);
            // 
            // iTfCopyToJobs
            // 
            this.iTfCopyToJobs.Caption = "Copy transformation to other job(s)";
            this.iTfCopyToJobs.Glyph = ((System.Drawing.Image)(resources.GetObject("iTfCopyToJobs.Glyph")));
            this.iTfCopyToJobs.Id = 99;
            this.iTfCopyToJobs.LargeGlyph = ((System.Drawing.Image)(resources.GetObject("iTfCopyToJobs.LargeGlyph")));
            this.iTfCopyToJobs.Name = "iTfCopyToJobs";
            toolTipTitleItem68.Text = "Copy transformation to other job(s)";
            toolTipItem67.LeftIndent = 6;
            toolTipItem67.Text = "Copies the currently selected transformations to other job(s)";
            superToolTip61.Items.Add(toolTipTitleItem68);
            superToolTip61.Items.Add(toolTipItem67);
            this.iTfCopyToJobs.SuperTip = superToolTip61;
            this.iTfCopyToJobs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TfCopy_ItemToJobClick);
            // 
            // barButtonItemGeneral
            // 
            this.barButtonItemGeneral.Caption = "General";
            this.barButtonItemGeneral.Id = 101;
            this.barButtonItemGeneral.Name = "barButtonItemGeneral";
            // 
            // barButtonItemRestApi
            // 
            this.barButtonItemRestApi.Caption = "Rest Api";
            this.barButtonItemRestApi.Id = 103;
            this.barButtonItemRestApi.Name = "barButtonItemRestApi";
            // 
            // barButtonItemOAuth2
            // 
            this.barButtonItemOAuth2.Caption = "OAuth2";
            this.barButtonItemOAuth2.Id = 104;
            this.barButtonItemOAuth2.Name = "barButtonItemOAuth2";
            // 
            // ribbonPageCategoryJobs
            // 
            this.ribbonPageCategoryJobs.Color = System.Drawing.Color.Empty;
            this.ribbonPageCategoryJobs.Name = "ribbonPageCategoryJobs";
            this.ribbonPageCategoryJobs.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageJob});
            this.ribbonPageCategoryJobs.Text = "Jobs";
            this.ribbonPageCategoryJobs.Visible = false;
            // 
            // ribbonPageJob
            // 
            this.ribbonPageJob.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupJob});
            this.ribbonPageJob.Name = "ribbonPageJob";
            this.ribbonPageJob.Text = "Job";
            this.ribbonPageJob.Visible = false;
            // 
            // ribbonPageGroupJob
            // 
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobRename);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobSave, true);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobCopy);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobDelete);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobExport);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobUndoChanges);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iTfAdd, true);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobValidate, true);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iTfTestAll);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobTestStartStop);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iCancelAllTests);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iResultsPanelShow, true);
            this.ribbonPageGroupJob.ItemLinks.Add(this.iJobEnableDisable, true);
            this.ribbonPageGroupJob.Name = "ribbonPageGroupJob";
            this.ribbonPageGroupJob.ShowCaptionButton = false;
            this.ribbonPageGroupJob.Text = "Job";
            // 
            // ribbonPageCategoryTransformations
            // 
            this.ribbonPageCategoryTransformations.Color = System.Drawing.Color.Empty;
            this.ribbonPageCategoryTransformations.Name = "ribbonPageCategoryTransformations";
            this.ribbonPageCategoryTransformations.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageTransformation});
            this.ribbonPageCategoryTransformations.Text = "Transformations";
            this.ribbonPageCategoryTransformations.Visible = false;
            // 
            // ribbonPageTransformation
            // 
            this.ribbonPageTransformation.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupTransformationEdit,
            this.ribbonPageGroupTfTest});
            this.ribbonPageTransformation.Name = "ribbonPageTransformation";
            this.ribbonPageTransformation.Text = "Transformation";
            this.ribbonPageTransformation.Visible = false;
            // 
            // ribbonPageGroupTransformationEdit
            // 
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iSourceNew);
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iFilterAdd);
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iTfCopy, true);
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iTfDelete);
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iTfMove);
            this.ribbonPageGroupTransformationEdit.ItemLinks.Add(this.iTfCopyToJobs);
            this.ribbonPageGroupTransformationEdit.Name = "ribbonPageGroupTransformationEdit";
            this.ribbonPageGroupTransformationEdit.ShowCaptionButton = false;
            this.ribbonPageGroupTransformationEdit.Text = "Edit";
            // 
            // ribbonPageGroupTfTest
            // 
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfValidate);
            this.ribbonPageGroupTfTest.ItemLinks.Add(this.iTfTest);
        }

        #endregion
    }
}
