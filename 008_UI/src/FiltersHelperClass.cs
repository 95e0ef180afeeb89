/*
 * Deletes filters from and adds filters to the current transformation held by DataManager, and
 * builds the menu of filter types that can be added. After each change it asks the main form,
 * through IFormMain, to redisplay the job with a chosen item selected. Each menu entry is wired to
 * FilterAdd, which blocks a second filter of a type that disallows duplicates.
 */
#region Using Directives
using System;
using BL;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DTO;
using MediaServerConstants;
using System.Windows.Forms;
#endregion Using Directives

namespace UI
{
  internal class FiltersHelperClass
  {
    #region Fields

    /// <summary>
    /// Main form used to read the current job and source and to refresh the screen after a change.
    /// </summary>
    private readonly IFormMain _iFormMain;

    #endregion Fields

    public FiltersHelperClass(IFormMain iFormMain)
    {
      _iFormMain = iFormMain;
    }

    /// <summary>
    /// When warn is true the user confirms first; when false the filter is deleted without asking.
    /// </summary>
    internal void FilterDelete(bool warn)
    {
      DTO.Filter currentFilter = DataManager.CurrentFilter;
      DTO.Transformation currentTransformation = DataManager.CurrentTransformation;

      if (currentFilter == null)
      {
        XtraMessageBox.Show("Select a Filter first", Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      if (warn && XtraMessageBox.Show("Filter " + currentFilter.FilterDefLabel + " will be deleted.", Constants.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) ==
          DialogResult.Cancel)
      {
        return;
      }

      // Picks the item to select after deletion. With filters A, B, C: deleting A selects B,
      // deleting B selects C, and deleting C selects B. Deleting the only filter selects the
      // transformation itself.
      Object neighbour;
      int currentIndex = currentTransformation.Filters.FindIndex(s => s.Id == currentFilter.Id);
      if (currentIndex == 0)
      {
        neighbour = currentTransformation.Filters.Count == 1 ? (object)currentTransformation : currentTransformation.Filters[currentIndex + 1];
      }
      else if (currentIndex == currentTransformation.Filters.Count - 1)
      {
        neighbour = currentTransformation.Filters[currentIndex - 1];
      }
      else
      {
        neighbour = currentTransformation.Filters[currentIndex + 1];
      }
      // Removed only after the neighbour is chosen, because the index lookups need the list to
      // still hold the filter.
      currentTransformation.Filters.Remove(currentFilter);
      currentTransformation.SetChanged();
      // A filter neighbour is shown with the transformation and source. A transformation neighbour
      // is shown without a source or filter.
      if (neighbour is DTO.Filter)
      {
        _iFormMain.DataToScreen(_iFormMain.CurrentJob, currentTransformation, _iFormMain.CurrentSource, neighbour as DTO.Filter, typeof(DTO.Filter), RefreshType.Filters);
      }
      else
      {
        _iFormMain.DataToScreen(_iFormMain.CurrentJob, neighbour as DTO.Transformation, null, null, typeof(DTO.Transformation), RefreshType.Filters);
      }
    }


    /// <summary>
    /// Rebuilds the menu from scratch with one entry per filter type allowed for the current
    /// transformation's definition. Glyphs are looked up by filter definition name.
    /// </summary>
    internal void FiltersAddMenuRefresh(BarItemLinkCollection filterLinks, ImageCollection imageCollectionTreeviewSelect)
    {
      filterLinks.Clear();
      foreach (var tfFilter in BL.TfFilter.GetByTransformationDefName(DataManager.CurrentTransformation.TransformationDefName))
      {
        // Per-entry local captured by the click lambda, so each entry adds its own filter type.
        var local = tfFilter;
        var barButtonItem = new BarButtonItem();
        barButtonItem.Caption = local.Label;
        barButtonItem.Tag = local;
        barButtonItem.ItemClick += (s1, e1) => FilterAdd(local);
        barButtonItem.Glyph = imageCollectionTreeviewSelect.Images[local.FilterDefName];
        barButtonItem.SuperTip = new SuperToolTip();
        barButtonItem.SuperTip.Items.AddTitle(local.Label);
        barButtonItem.SuperTip.Items.AddSeparator();
        barButtonItem.SuperTip.Items.Add(BL.FilterDef.GetByFilterDefName(local.FilterDefName).Description);
        filterLinks.Add(barButtonItem);
      }
      // An empty list gets one disabled placeholder entry, so the menu never opens blank.
      if (filterLinks.Count == 0)
      {
        var barButtonItem = new BarButtonItem();
        barButtonItem.Caption = @"no filters available";
        barButtonItem.Enabled = false;
        filterLinks.Add(barButtonItem);
      }
    }

    private void FilterAdd(DTO.TfFilter tfFilter)
    {
      if (tfFilter == null)
      {
        return;
      }
      // Duplicates are detected by filter definition name among the filters already in the current
      // transformation.
      if (!tfFilter.DuplicateFilterAllowed)
      {
        if (DataManager.CurrentTransformation.Filters.Exists(f => f.FilterDefName == tfFilter.FilterDefName))
        {
          XtraMessageBox.Show("A filter of type '" + tfFilter.Label + "' can only be used once",
                              Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      // The business layer creates and attaches the filter, which is then shown selected.
      DTO.Filter filter = BL.Transformation.AddFilter(DataManager.CurrentTransformation, BL.FilterDef.GetByFilterDefName(tfFilter.FilterDefName), DataManager.CurrentTransformation.DataChangedDetector);
      _iFormMain.DataToScreen(_iFormMain.CurrentJob, DataManager.CurrentTransformation, _iFormMain.CurrentSource, filter, typeof(DTO.Filter), RefreshType.Filters);
    }

  }
}
