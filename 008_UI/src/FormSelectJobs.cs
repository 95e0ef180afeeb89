/*
 * Shows a list of jobs with checkboxes and returns the checked ones after the dialog closes. In
 * single-selection mode, which is the default, checking one job unchecks all the others. OK is
 * enabled only while at least one job is checked. A right-click menu checks all or none, and the
 * window geometry is saved to user settings when the form closes.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DTO;
using UI.Properties;
#endregion Using Directives

namespace UI
{
  public partial class FormSelectJobs : XtraForm
  {
    #region Fields

    private readonly bool _singleSelection;

    #endregion Fields

    private List<Job> Jobs { get; set; }


    /// <summary>
    /// Private, so the form is always built with a job list. It switches to centring on the parent
    /// after the designer sets manual placement.
    /// </summary>
    private FormSelectJobs()
    {
      InitializeComponent();
      StartPosition = FormStartPosition.CenterParent;
      }


    public FormSelectJobs(List<Job> jobList, bool singleSelection = true)
      : this()
    {
      _singleSelection = singleSelection;
      Jobs = jobList;

      // Items are bound to the Job objects themselves, which lets GetSelectedJobs cast the checked
      // items back to Job.
      checkedListBoxJobs.DataSource = Jobs;
      checkedListBoxJobs.ValueMember = "Id";
      checkedListBoxJobs.DisplayMember = "JobName";
      }


    private void FormNewsfeedServerImport_Load(object sender, EventArgs e)
    {
      // The prefix is added only once, so loading the form again keeps a single application name
      // in the title.
      if (!Text.StartsWith(MediaServerConstants.Constants.ApplicationName))
      {
        Text = MediaServerConstants.Constants.ApplicationName + " - " + Text;
      }
    }


    private void CheckedListBoxJobs_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      // A right-click selects the item under the cursor. -1 means there is no item at that point.
      var f = checkedListBoxJobs.IndexFromPoint(e.X, e.Y);
      if (f == -1)
      {
        return;
      }
      checkedListBoxJobs.SelectedIndex = f;
      }


    private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
      for (int f = 0; f < checkedListBoxJobs.Items.Count; f++)
      {
        checkedListBoxJobs.SetItemChecked(f, true);
      }

    }


    private void SelectNoneToolStripMenuItem_Click(object sender, EventArgs e)
    {
      for (int f = 0; f < checkedListBoxJobs.Items.Count; f++)
      {
        checkedListBoxJobs.SetItemChecked(f, false);
      }

    }


    private void FormNewsfeedServerImport_FormClosing(object sender, FormClosingEventArgs e)
    {
      Settings.Default.GeometryFormNewsfeedServerImport = Common.GeometryToString(this);
      Settings.Default.Save();
    }


    private void CheckedListBoxJobs_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      // ItemCheck fires before the checked state changes, so this update is posted to run once
      // CheckedItems reflects the new state.
      BeginInvoke(new MethodInvoker(() =>
      {
        buttonOK.Enabled = checkedListBoxJobs.CheckedItems.Count > 0;
        if (!_singleSelection)
        {
          return;
        }
        if (e.NewValue != CheckState.Checked)
        {
          return;
        }
        for (int f = 0; f < checkedListBoxJobs.Items.Count; f++)
        {
          if (e.Index != f)
          {
            checkedListBoxJobs.SetItemChecked(f, false);
          }
        }
      }));
      }



    /// <summary>
    /// Returns null, not an empty list, when nothing is checked.
    /// </summary>
    public List<Job> GetSelectedJobs()
    {
      if (checkedListBoxJobs.CheckedItems.Count > 0)
      {
        return checkedListBoxJobs.CheckedItems.Cast<Job>().Select(job => job).ToList();
      }
      return null;
      }
  }
}
