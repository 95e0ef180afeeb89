/*
 * StatusPanel shows an append-only log in a read-only RichTextBox inside a DevExpress dock panel
 * named "statusPanel". The constructor restores the dock layout from a registry key under
 * HKEY_CURRENT_USER and saves it there whenever a panel closes. It reuses the panel if the
 * restored layout already has one, and adds a Clear header button. The constructor and AppendLine
 * both give focus back to the control that was active before, or to the form if that fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;


namespace UI
{
   public class StatusPanel
   {
      readonly RichTextBox _richTextBox;
      readonly DockPanel _dockPanel;
      readonly DockManager _dockManager;

      public StatusPanel(DockManager dockManager, string caption)
      {
          var initialActiveControl = (Control)(dockManager.Form.ActiveControl);

          _dockManager = dockManager;

          _dockManager.RestoreLayoutFromRegistry(@"HKEY_CURRENT_USER\Software\Cylerio\Media Server 3.1");

          _dockManager.ClosingPanel += (send, e) =>
          {
              dockManager.SaveLayoutToRegistry(@"HKEY_CURRENT_USER\Software\Cylerio\Media Server 3.1");
          };

         _dockPanel = _dockManager.Panels["statusPanel"];

         // Without a stored panel of that name a new floating one is added at (100, 100); either
         // way the options below are set again.
         _dockPanel = _dockPanel ?? _dockManager.AddPanel(new Point(100, 100));
         _dockPanel.Name = "statusPanel";

         _dockPanel.Options.AllowDockAsTabbedDocument = false;

         _dockPanel.Options.ShowCloseButton = true;
         _dockPanel.Options.ShowAutoHideButton = true;
         _dockPanel.Options.ShowMaximizeButton = false;

         _dockPanel.Text = caption;

         _dockPanel.CustomHeaderButtons.Add(new CustomHeaderButton("Clear", ButtonStyle.PushButton));

         // The handler uses _richTextBox, which is assigned further down; this works because the
         // handler runs only on a click after the constructor has finished.
         _dockPanel.CustomButtonClick += (sender, e) =>
         {
            if (e.Button.Properties.Caption == "Clear")
            {
               _richTextBox.Clear();
            }

         };

          _richTextBox = new RichTextBox();

         _dockPanel.ControlContainer.Controls.Add(_richTextBox);
         _richTextBox.Dock = DockStyle.Fill;
         _richTextBox.ReadOnly = true;
         _richTextBox.Multiline = true;
         _richTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;

          if (initialActiveControl == null || !initialActiveControl.Focus())
          {
              _dockManager.Form.Focus();
          }
      }

      public void AppendLine(string line)
      {
          var initialActiveControl = (Control)(_dockManager.Form.ActiveControl);

          // Shows the panel again if the user closed it, so new lines are always visible.
          if (!_dockPanel.Visible) _dockPanel.Show();

          _richTextBox.AppendText(line + Environment.NewLine);
          // Scrolls so the newest line stays in view.
          _richTextBox.ScrollToCaret();

          if (initialActiveControl == null || !initialActiveControl.Focus())
          {
              _dockManager.Form.Focus();
          }
      }
   }
}
