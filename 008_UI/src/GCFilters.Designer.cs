using System.ComponentModel;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.Utils;

namespace UI
{
  partial class GCFilters
  {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      SerializableAppearanceObject serializableAppearanceObject5 = new SerializableAppearanceObject();
      DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GCFilters));
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
      this.groupControlFilters = new DevExpress.XtraEditors.GroupControl();
      this.xtraTabControlFilters = new DraggableXtc();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlFilters)).BeginInit();
      this.groupControlFilters.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlFilters)).BeginInit();
      this.SuspendLayout();
      // 
      // groupControlFilters
      // 
      this.groupControlFilters.Controls.Add(this.xtraTabControlFilters);
      this.groupControlFilters.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupControlFilters.Location = new System.Drawing.Point(0, 0);
      this.groupControlFilters.Name = "groupControlFilters";
      this.groupControlFilters.Size = new System.Drawing.Size(522, 177);
      this.groupControlFilters.TabIndex = 0;
      this.groupControlFilters.Text = "Filters";
      // 
      // xtraTabControlFilters
      // 
      this.xtraTabControlFilters.AllowDrop = true;
      toolTipTitleItem5.Text = "Add";
      toolTipItem6.LeftIndent = 6;
      toolTipItem6.Text = "Add a new filter to the current transformation.";
      superToolTip5.Items.Add(toolTipTitleItem5);
      superToolTip5.Items.Add(toolTipItem6);
      toolTipTitleItem6.Text = "Delete";
      toolTipItem7.LeftIndent = 6;
      toolTipItem7.Text = "Delete the selected filter from the current transformation.";
      superToolTip6.Items.Add(toolTipTitleItem6);
      superToolTip6.Items.Add(toolTipItem7);
      toolTipTitleItem7.Text = "Move left";
      toolTipItem8.LeftIndent = 6;
      toolTipItem8.Text = "Move the selected filter to the left.";
      superToolTip7.Items.Add(toolTipTitleItem7);
      superToolTip7.Items.Add(toolTipItem8);
      toolTipTitleItem8.Text = "Move right";
      toolTipItem9.LeftIndent = 6;
      toolTipItem9.Text = "Move the selected filter to the right.";
      superToolTip8.Items.Add(toolTipTitleItem8);
      superToolTip8.Items.Add(toolTipItem9);
      this.xtraTabControlFilters.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject5, "", "Add", superToolTip5, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("xtraTabControlFilters.CustomHeaderButtons"))), serializableAppearanceObject6, "", "Delete", superToolTip6, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.SpinLeft, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject7, "", "SpinLeft", superToolTip7, true),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.SpinRight, "", -1, true, true, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, serializableAppearanceObject8, "", "SpinRight", superToolTip8, true)});
      this.xtraTabControlFilters.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xtraTabControlFilters.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
      this.xtraTabControlFilters.HeaderButtons = DevExpress.XtraTab.TabButtons.Prev | DevExpress.XtraTab.TabButtons.Next;
      this.xtraTabControlFilters.HeaderButtonsShowMode = DevExpress.XtraTab.TabButtonShowMode.Never;
      this.xtraTabControlFilters.Location = new System.Drawing.Point(2, 21);
      this.xtraTabControlFilters.Margin = new System.Windows.Forms.Padding(0);
      this.xtraTabControlFilters.MultiLine = DevExpress.Utils.DefaultBoolean.False;
      this.xtraTabControlFilters.Name = "xtraTabControlFilters";
      this.xtraTabControlFilters.Size = new System.Drawing.Size(518, 154);
      this.xtraTabControlFilters.TabIndex = 39;
      this.xtraTabControlFilters.TabPageMoved += Filters_TabPageMoved;
      // 
      // GCFilters
      // 
      this.Controls.Add(this.groupControlFilters);
      this.Name = "GCFilters";
      this.Size = new System.Drawing.Size(522, 177);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlFilters)).EndInit();
      this.groupControlFilters.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlFilters)).EndInit();
      this.ResumeLayout(false);

    }

    private DraggableXtc xtraTabControlFilters;
    private DevExpress.XtraEditors.GroupControl groupControlFilters;
  }
}
