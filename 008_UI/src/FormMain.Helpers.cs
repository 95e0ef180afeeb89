/*
 * Helper members of the main ribbon form. One method asks the user to confirm a restart when
 * elevation is needed. Another walks the control tree and refreshes each editor's tooltip so it
 * shows the editor's current value. The results log can be written from any thread: each append is
 * handed to the UI thread, which shows the docked panel when asked and trims old lines. The rest
 * shows hints for popup menu items, opens the Twitter settings dialog, and forwards job, filter,
 * source and canvas actions to shared helpers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BL;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DTO;
using DTO.Enums;
using UI.Extensions;
using MediaServerConstants;
using Cylerio.CommonLibrary;
using Cylerio.CommonLibrary.Extensions;
using Job = DTO.Job;
using MainConfiguration = BL.MainConfiguration;

namespace UI
{
  public partial class FormMain : RibbonForm, IFormMain
  {
    /// <summary>
    /// Returns true when no elevation is needed or the user clicks OK. The prompt wording depends
    /// on whether the current job has unsaved changes. Cancel is the default button, so pressing
    /// Enter aborts.
    /// </summary>
    private bool CheckElevationState()
    {
      if (Common.NeedsToElevate())
      {
        if (DataManager.CurrentJobCc.HasChanges())
        {
          if (XtraMessageBox.Show(
                "The application needs to restart for this action. You have unsaved changes. Changes might get lost if you proceed.",
                Constants.ApplicationName,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            return false;
        }
        else
        {
          if (XtraMessageBox.Show(
                "The application needs to restart for this action. Continue?",
                Constants.ApplicationName,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            return false;
        }
      }
      return true;
    }

    #region SuperTips

    /// <summary>
    /// Recurses through every descendant control. Each BaseEdit found gets the shared tooltip
    /// controller and a refreshed supertip.
    /// </summary>
    private void RefreshSuperTips(Control control)
    {
      var bc = control as BaseEdit;
      if (bc != null)
      {
        bc.ToolTipController = toolTipController;
        SetSupertip(bc);
      }

      if (control.Controls.Count > 0)
        foreach (Control child in control.Controls)
          RefreshSuperTips(child);
    }

    /// <summary>
    /// The last two supertip items are kept as a "Current value:" title followed by the value text.
    /// On a later call, only the old value item is replaced. For example, a 2-item tip grows to 4
    /// items on the first call and stays at 4 afterwards.
    /// </summary>
    private static void SetSupertip(BaseEdit baseEdit)
    {
      if (!(baseEdit is IAutoHeightControl))
      {
        if (baseEdit.SuperTip == null)
          baseEdit.SuperTip = new SuperToolTip();

        if (baseEdit.SuperTip.Items.Count < 3
          || baseEdit.SuperTip.Items[baseEdit.SuperTip.Items.Count - 2].Text != "Current value:")
        {
          baseEdit.SuperTip.Items.AddTitle("Current value:");
        }
        else
        {
          baseEdit.SuperTip.Items.RemoveAt(baseEdit.SuperTip.Items.Count - 1);
        }

        baseEdit.SuperTip.Items.Add(baseEdit.Properties.GetDisplayText(baseEdit.EditValue));
        // The width is at least 316 and grows when the raw value, measured in the tooltip font,
        // needs more room. A null value is measured as an empty string.
        baseEdit.SuperTip.MaxWidth = Math.Max(316, Common.GetMaxLengthNeeded(
          baseEdit.EditValue == null ? "" : baseEdit.EditValue.ToString(),
          baseEdit.SuperTip.Appearance.Font));
      }
    }

    #endregion

    #region Results

    public void ResultsAppendLine(string result, bool alert = true)
    {
      ResultsAppend(result + Environment.NewLine, alert);
    }

    public void ResultsAppend(string result, bool alert = true)
    {
      // The work is queued to the UI thread, so callers on background threads return before the
      // text is appended.
      this.UiThreadBeginInvoke(new Action(() =>
      {
        // An ObjectDisposedException is swallowed, so work queued after the form has closed does
        // nothing.
        try
        {
          if ((dockPanelRtbResults.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible) ||
              !dockPanelRtbResults.Visible)
          {
            // While the panel is hidden, a non-alert message is dropped entirely rather than
            // stored for later.
            if (!alert)
              return;

            // The show and float steps run inside one dock manager update, so the layout is
            // applied once.
            dockManager.BeginUpdate();
            dockPanelRtbResults.Show();
            dockPanelRtbResults.MakeFloat();
            dockManager.EndUpdate();
          }

          if (result != null)
          {
            // Each pass replaces the first two lines with one placeholder, removing one line net.
            // For example, 257 lines become 256 and then 255 before the append runs.
            while (rtbResults.Lines.Count() > 255)
            {
              rtbResults.Lines = new[] { "... (line(s) removed)..." }.Concat(
                rtbResults.Lines.Skip(2)).ToArray();
            }

            rtbResults.AppendText(result);
            rtbResults.ScrollToCaret();
          }
        }
        catch (ObjectDisposedException)
        {
        }
      }));
    }

    #endregion

    /// <summary>
    /// Hides any current hint first, and skips links that have their own supertip. Otherwise it
    /// shows the item's supertip at the link, or builds one from the caption and Hint at the mouse
    /// position. Nothing is shown when the Hint is blank.
    /// </summary>
    private void PopupMenuEnableTooltips(BarItemLink barItemLink)
    {
      toolTipController.HideHint();

      if (barItemLink == null || barItemLink.GetSuperTip() != null)
        return;

      var superToolTip1 = barItemLink.Item.SuperTip;
      if (superToolTip1 == null)
      {
        if (barItemLink.Item.Hint.IsNullOrBlanc())
          return;

        superToolTip1 = new SuperToolTip();
        superToolTip1.Items.AddTitle(barItemLink.Caption);
        superToolTip1.Items.Add(barItemLink.Item.Hint);

        ToolTipControlInfo controlInfo = new ToolTipControlInfo(System.Windows.Forms.Control.MousePosition, "")
        {
          SuperTip = superToolTip1
        };
        toolTipController.ShowHint(controlInfo);
      }
      else
      {
        ToolTipControlInfo controlInfo = new ToolTipControlInfo(barItemLink, "")
        {
          SuperTip = superToolTip1
        };
        toolTipController.ShowHint(controlInfo);
      }
    }

    /// <summary>
    /// Passes the configured consumer key and secret to a modal dialog, which is disposed once it
    /// closes.
    /// </summary>
    private void TwitterAccounts_ItemClick(object sender, ItemClickEventArgs e)
    {
      var apiKey = MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerKey).Value;
      var apiSecret = MainConfiguration.GetByKeyAsEnum(MainConfigKey.TwitterConsumerSecret).Value;
      using (var f = new FormTwitterSettings(apiKey, apiSecret))
      {
        f.ShowDialog();
      }
    }

    #region FilterAndJobHelper

    public void FilterDelete(bool warn)
    {
      _filtersHelperClass.FilterDelete(warn);
    }

    public void JobDelete(bool warn)
    {
      _jobsHelperClass.JobDelete(warn);
    }
    #endregion

    /// <summary>
    /// Removes the job's node from the tree through the tree list manager.
    /// </summary>
    public void DeleteNodeFromTree(Job tag)
    {
      _treeListManager.DeleteJob(tag);
    }

    /// <summary>
    /// Invalidate only schedules a repaint of the canvas.
    /// </summary>
    public void RefreshCanvas()
    {
      xtraScrollableControlJobCanvas.Invalidate();
    }

    /// <summary>
    /// This handler and the two after it each map a ribbon item to a SourceKind for SourceAdd.
    /// </summary>
    private void SourceAddGeneral(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      SourceAdd(SourceKind.General);
    }

    private void SourceAddRestApi(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      SourceAdd(SourceKind.RestApi);
    }

    private void SourceAddOAuth2(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      SourceAdd(SourceKind.OAuth2);
    }

    /// <summary>
    /// Formatting handler for a binding: a bound value "Import" displays as "Job Diagram (Import)".
    /// </summary>
    private void Binding_Format(object sender, ConvertEventArgs e)
    {
      e.Value = "Job Diagram (" + e.Value + ")";
    }

    /// <summary>
    /// Disposes the designer component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
