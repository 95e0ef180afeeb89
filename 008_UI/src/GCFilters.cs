/*
 * Keeps a draggable tab strip in step with a transformation's filters, one tab per filter with the
 * Filter object in its Tag, and hosts the editing controls of one filter. SetFilters adds, moves
 * and removes tabs to follow the sorted filter list, and SetFilter builds one
 * FilterControlsManager's layout onto a filter's tab. Header buttons and dragging reorder filters
 * by changing sequence numbers, then ask the main form through DataToScreen to redraw filters and
 * their children. The event handlers use the collaborators passed to InitializeControl and the
 * wiring made by InitTabControls, so both run before the control is used.
 */
using BL;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;
using DTO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using Filter = DTO.Filter;
using Transformation = DTO.Transformation;
using TfFilter = BL.TfFilter;

namespace UI
{
  internal partial class GCFilters : XtraUserControl
  {
    private IFormMain _iFormMain;
    private TreeListManager _treeListManager;
    private FiltersHelperClass _filtersHelperClass;
    /// <summary>
    /// SetFilter clears this list before it adds one manager, so it has at most one entry.
    /// </summary>
    private readonly List<FilterControlsManager> _filterControlsManagerList;

    public IFormMain IFormMain
    {
      set
      {
        _iFormMain = value;
      }
      get
      {
        return _iFormMain;
      }
    }
    public DraggableXtc XtraTabControlFilters
    {
      get
      {
        return xtraTabControlFilters;
      }
    }
    public GCFilters()
    {
      InitializeComponent();
      _filterControlsManagerList = new List<FilterControlsManager>();
    }

    /// <summary>
    /// The tabs take their images from this collection, while SetFilters computes ImageIndex from
    /// the collection it is given, so both calls need the same collection.
    /// </summary>
    public void InitializeControl(ImageCollection imageCollectionTreeviewSelect, TreeListManager treeListManager, FiltersHelperClass filtersHelperClass)
    {
      xtraTabControlFilters.Images = imageCollectionTreeviewSelect;
      _treeListManager = treeListManager;
      _filtersHelperClass = filtersHelperClass;
    }

    /// <summary>
    /// SelectedPageChanged is subscribed here once; a RegisterEvent that does not follow an
    /// UnregisterEvent adds a second subscription.
    /// </summary>
    internal void InitTabControls(RibbonControl ribbonControl, PopupMenuBase popupMenuFilter)
    {
      XtraTabControlFilters.SelectedPageChanged += Filter_SelectedTabChanged;
      Click += Filters_Click;
      XtraTabControlFilters.Enter += Filter_TabEnter;
      XtraTabControlFilters.Click += Filters_Click;      
      XtraTabControlFilters.CustomHeaderButtonClick += Filter_CustomTabButtonClick;
      ribbonControl.Manager.SetPopupContextMenu(XtraTabControlFilters, popupMenuFilter);
    }

    /// <summary>
    /// Restores the handler that UnregisterEvent removed; tab changes made in between cause no
    /// refresh from Filter_SelectedTabChanged.
    /// </summary>
    internal void RegisterEvent()
    {
      XtraTabControlFilters.SelectedPageChanged += Filter_SelectedTabChanged;
    }

    internal void UnregisterEvent()
    {
      XtraTabControlFilters.SelectedPageChanged -= Filter_SelectedTabChanged;
    }

    internal void SetFilters(Transformation transformation, ImageCollection imageCollectionTreeviewSelect, RibbonControl ribbonControl, PopupMenuBase popupMenuFilter)
    {
      // A moved filter (spin or drag) has a new sequence number; the list follows it.
      BL.Transformation.SortAndRenumberFilters(transformation);
      // add or move tabs
      for (int i = 0; i < transformation.Filters.Count; i++)
      {
        Filter filter = transformation.Filters[i];
        XtraTabPage xtraTabPage = XtraTabControlFilters.TabPages.FirstOrDefault(t => t.Tag.Equals(filter));
        if (xtraTabPage != null)
        {
          // Tabs are placed in filter order one index at a time, so after the loop positions 0 to
          // Count-1 match the filters and any leftover tabs sit at the end.
          XtraTabControlFilters.TabPages.Move(i, xtraTabPage);
        }
        else
        {
          xtraTabPage = new XtraTabPage
          {
            Text = filter.FilterDef.Label,
            ImageIndex = imageCollectionTreeviewSelect.Images.Keys.IndexOf(filter.FilterDefName),
            Tag = filter
          };
          XtraTabControlFilters.TabPages.Insert(i, xtraTabPage);
          ribbonControl.Manager.SetPopupContextMenu(xtraTabPage, popupMenuFilter);
        }
      }
      // remove tabs
      while (XtraTabControlFilters.TabPages.Count > transformation.Filters.Count)
      {
        XtraTabPage xtraTabPage = XtraTabControlFilters.TabPages[transformation.Filters.Count];
        ribbonControl.Manager.SetPopupContextMenu(xtraTabPage, null);
        XtraTabControlFilters.TabPages.Remove(xtraTabPage);
        // The removed filter's controls are cleaned up so that no manager outlives its tab.
        FilterControlsManager filterControlsManager = _filterControlsManagerList.FirstOrDefault(p => p.Filter == xtraTabPage.Tag);
        if (filterControlsManager != null)
        {
          filterControlsManager.CleanUp();
          _filterControlsManagerList.Remove(filterControlsManager);
        }
      }
      FilterSetHeaderButtons(transformation);
    }

    internal void SetFilter(Transformation transformation, Filter filter, ImageCollection imageCollection, Color[] customColors, ErrorProvider errorProvider1)
    {
      // Controls already built for this same filter object are kept as they are.
      if (_filterControlsManagerList.FirstOrDefault(p => p.Filter == filter) != null)
      {
        return;
      }
      XtraTabPage xtraTabPage = XtraTabControlFilters.TabPages.FirstOrDefault(t => t.Tag.Equals(filter));
      if (xtraTabPage == null)
      {
        // The filter must already have a tab, which SetFilters creates.
        throw new MyFatalException();
      }
      // Only one filter's controls exist at a time, so every earlier manager is cleaned up first.
      foreach (FilterControlsManager filterControlsManager in _filterControlsManagerList)
      {
        filterControlsManager.CleanUp();
      }
      _filterControlsManagerList.Clear();
      xtraTabPage.Controls.Clear();
      FilterControlsManager myFilterControlsManager = new FilterControlsManager(_iFormMain);
      myFilterControlsManager.FilterControlsCreate(transformation, filter, imageCollection, customColors);
      _filterControlsManagerList.Add(myFilterControlsManager);
      xtraTabPage.Controls.Add(myFilterControlsManager.LayoutControl);
      myFilterControlsManager.LayoutControl.Dock = DockStyle.Fill;
    }

    /// <summary>Shows the filter's values again: its properties raise no change event.</summary>
    internal void RefreshFilterControls()
    {
      foreach (FilterControlsManager filterControlsManager in _filterControlsManagerList)
      {
        // Only direct children of the layout control are visited; ReadValue copies each binding's
        // current source value into its control.
        foreach (Control control in filterControlsManager.LayoutControl.Controls)
        {
          foreach (Binding binding in control.DataBindings)
          {
            binding.ReadValue();
          }
        }
      }
    }

    internal void SelectTabPage(Filter filter)
    {
      XtraTabControlFilters.SelectedTabPage = XtraTabControlFilters.TabPages.FirstOrDefault(x => x.Tag.Equals(filter));
    }
    
    private void FilterSetHeaderButtons(Transformation transformation)
    {
      // The button indexes follow the Designer order: 0 Add, 1 Delete, 2 SpinLeft, 3 SpinRight.
      // Add is shown only when the transformation's definition has filter definitions, Delete
      // needs at least one filter, and the move buttons need two.
      bool existsByTransformationDefName = TfFilter.GetByTransformationDefName(transformation.TransformationDefName).Count > 0;
      bool allowAdd = transformation.Filters.Count > 0;
      bool allowMoveLeftRight = transformation.Filters.Count > 1;
      xtraTabControlFilters.CustomHeaderButtons[0].Visible = existsByTransformationDefName;
      xtraTabControlFilters.CustomHeaderButtons[1].Visible = allowAdd;
      xtraTabControlFilters.CustomHeaderButtons[2].Visible = allowMoveLeftRight;
      xtraTabControlFilters.CustomHeaderButtons[3].Visible = allowMoveLeftRight;
    }

    private void Filter_CustomTabButtonClick(object sender, CustomHeaderButtonEventArgs e)
    {
      // The Tag strings compared here are the ones given to the header buttons in the Designer.
      if (e.Button.Tag.ToString() == "Add")
      {
        _iFormMain.ShowPopup();
      }
      else if (e.Button.Tag.ToString() == "Delete")
      {
        _filtersHelperClass.FilterDelete(true);
      }
      else if (e.Button.Tag.ToString() == "SpinLeft")
      {
        FilterSpinLeft();
      }
      else if (e.Button.Tag.ToString() == "SpinRight")
      {
        FilterSpinRight();
      }
    }

    private void Filter_SelectedTabChanged(object sender, TabPageChangedEventArgs e)
    {
      // The filter stays null when no page is selected or the page's Tag is null, and is passed on
      // as null.
      Filter filter = null;
      if (e.Page != null && e.Page.Tag != null)
      {
        filter = e.Page.Tag as Filter;
      }
      IFormMain.DataToScreen(DataManager.CurrentJob,
                             DataManager.CurrentTransformation,
                             DataManager.CurrentSource,
                             filter,
                             typeof(Filter),
                             RefreshType.NoneOrAuto);
      IFormMain.PreviewAutoRefresh();
    }

    private void Filters_Click(object sender, EventArgs e)
    {
      IFormMain.DataToScreen(DataManager.CurrentJob,
                             DataManager.CurrentTransformation,
                             DataManager.CurrentSource,
                             DataManager.CurrentFilter,
                             typeof(Filter),
                             RefreshType.NoneOrAuto);
    }

    private void Filter_TabEnter(object sender, EventArgs e)
    {
      // With no selected tab, or the tab of a filter being deleted (its focused editor leaving
      // hands the focus to this control), CurrentFilter keeps its value.
      if (XtraTabControlFilters.SelectedTabPage == null || !DataManager.CurrentTransformation.Filters.Contains(XtraTabControlFilters.SelectedTabPage.Tag as Filter))
      {
        return;
      }

      // The selected tab's filter becomes current, and the tree list is brought in line with it.
      DataManager.CurrentFilter = XtraTabControlFilters.SelectedTabPage.Tag as Filter;
      _treeListManager.FilterToTree(DataManager.CurrentTransformation, DataManager.CurrentFilter, RefreshType.Filter);
    }

    private void Filters_TabPageMoved(object sender, EventArgs e)
    {
      // Renumbers in tab order, 10, 20, 30 and so on, so that the order of a dragged tab strip
      // becomes the filters' order; index 2 gets 2*10+10 = 30.
      for (int i = 0; i < xtraTabControlFilters.TabPages.Count; i++)
      {
        ((Filter)xtraTabControlFilters.TabPages[i].Tag).SequenceNumber = ((i * 10) + 10);
      }
      _iFormMain.DataToScreen(DataManager.CurrentJob,
                              DataManager.CurrentTransformation,
                              DataManager.CurrentSource,
                              DataManager.CurrentFilter,
                              DataManager.CurrentFocusedType,
                              RefreshType.FiltersAndChildren);
    }

    private void FilterSpinRight()
    {
      Filter filter = xtraTabControlFilters.SelectedTabPage.Tag as Filter;
      // Returns when the tab holds no filter or the filter is already last.
      if (filter == null || filter.Equals(DataManager.CurrentTransformation.Filters[DataManager.CurrentTransformation.Filters.Count - 1]))
      {
        return;
      }
      // A jump of 15 passes exactly one neighbour when numbers step by 10: from 10, 20, 30, moving
      // the first to 25 sorts to 20, 25, 30.
      filter.SequenceNumber += 15;
      _iFormMain.DataToScreen(_iFormMain.CurrentJob,
                               DataManager.CurrentTransformation,
                               _iFormMain.CurrentSource,
                               filter,
                               typeof(Filter),
                               RefreshType.FiltersAndChildren);
    }

    private void FilterSpinLeft()
    {
      Filter filter = xtraTabControlFilters.SelectedTabPage.Tag as Filter;
      if (filter == null || filter.Equals(DataManager.CurrentTransformation.Filters[0]))
      {
        return;
      }
      // Mirrors FilterSpinRight: from 10, 20, 30, moving the last to 15 sorts to 10, 15, 20.
      filter.SequenceNumber -= 15;
      _iFormMain.DataToScreen(_iFormMain.CurrentJob,
                              DataManager.CurrentTransformation,
                              _iFormMain.CurrentSource,
                              filter,
                              typeof(Filter),
                              RefreshType.FiltersAndChildren);
    }
  }
}
