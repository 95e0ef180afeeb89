// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList), which can't be had: the tree list is a
// System.Windows.Forms TreeView whose nodes show their first column's value and their image; sibling order follows the
// column sorted on; the first column is edited in place through the label editor. Members the callers use only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
  public enum TreeListState { Regular, Editing }

  public class TreeListOptionsBehavior
  {
    /// <summary>
    /// DevExpress applies all four options, but this stub reads only Editable, and only in
    /// ShowEditor.
    /// </summary>
    public bool Editable { get; set; } = true;
    public bool AutoMoveRowFocus { get; set; }
    public bool ImmediateEditor { get; set; } = true;
    public bool MoveOnEdit { get; set; } = true;
  }

  public class TreeListOptionsView
  {
    /// <summary>
    /// Never read: this stub draws no column header panel or row indicator, unlike DevExpress,
    /// which shows both by default.
    /// </summary>
    public bool ShowColumns { get; set; } = true;
    public bool ShowIndicator { get; set; } = true;
  }

  public class TreeListOptionsSelection
  {
    public bool UseIndicatorForSelection { get; set; }
  }

  public class TreeListAppearanceCollection
  {
    /// <summary>
    /// Never applied to drawing in this stub, unlike DevExpress, which paints the focused cell with
    /// it.
    /// </summary>
    public AppearanceObject FocusedCell { get; } = new AppearanceObject();
  }

  /// <summary>A graphics object borrowed for measuring, released again after use.</summary>
  public class TreeListGraphicsInfo
  {
    readonly TreeList _treeList;
    Bitmap _bitmap;
    bool _own;
    internal TreeListGraphicsInfo(TreeList treeList) { _treeList = treeList; }

    internal Graphics Graphics { get; private set; }

    public void AddGraphics(Graphics graphics)
    {
      if (Graphics != null) return;
      _own = graphics == null;
      if (graphics == null)
      {
        _bitmap = new Bitmap(1, 1);
        graphics = Graphics.FromImage(_bitmap);
      }
      Graphics = graphics;
    }

    public void ReleaseGraphics()
    {
      if (_own) Graphics?.Dispose();
      _bitmap?.Dispose();
      _bitmap = null;
      Graphics = null;
    }
  }

  public class TreeListViewInfo
  {
    internal TreeListViewInfo(TreeList treeList) { GInfo = new TreeListGraphicsInfo(treeList); }
    public TreeListGraphicsInfo GInfo { get; }
  }

  public class TreeListHitInfo
  {
    internal TreeListHitInfo(TreeListNode node) { Node = node; }
    public TreeListNode Node { get; }
  }

  public class TreeListNodesIterator
  {
    readonly TreeList _treeList;
    internal TreeListNodesIterator(TreeList treeList) { _treeList = treeList; }

    /// <summary>Runs the operation on every node, parents before their children.</summary>
    public void DoOperation(TreeListOperation operation) => DoOperation(operation.Execute);

    public void DoOperation(Action<TreeListNode> operation)
    {
      foreach (var node in _treeList.AllNodes().ToList()) operation(node);
    }
  }

  public class CellValueChangedEventArgs : EventArgs
  {
    /// <summary>
    /// No Column is given here, unlike DevExpress, whose arguments also name the changed column.
    /// </summary>
    internal CellValueChangedEventArgs(TreeListNode node, object value) { Node = node; Value = value; }
    public TreeListNode Node { get; }
    public object Value { get; }
  }

  public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

  /// <summary>
  /// Carries no data in this stub, unlike DevExpress, whose arguments give the new and the previous
  /// focused node.
  /// </summary>
  public class FocusedNodeChangedEventArgs : EventArgs { }

  public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

  /// <summary>
  /// A tree of nodes holding one value per column. Each node shows its first column's value and the image of
  /// SelectImageList at ImageIndex (SelectImageIndex while focused). Siblings are ordered by the first column that has a
  /// SortOrder. ShowEditor edits the focused node's first value in place; HiddenEditor follows when editing ends.
  /// </summary>
  public class TreeList : TreeView
  {
    /// <summary>
    /// The view shows only the first column's value of each node, and the other values are kept but
    /// never displayed, unlike DevExpress, which shows one cell per visible column.
    /// </summary>
    readonly ImageList _imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
    ImageCollection _selectImageList;
    int _nextId;
    int _blankImageIndex = -1;
    bool _editing;
    TreeListNode _focused;

    public TreeList()
    {
      Nodes = new TreeListNodes(this, null);
      Columns = new TreeListColumnCollection(this);
      NodesIterator = new TreeListNodesIterator(this);
      ViewInfo = new TreeListViewInfo(this);
      HideSelection = false;
      FullRowSelect = true;
      LabelEdit = false;
    }

    public event FocusedNodeChangedEventHandler FocusedNodeChanged;
    public event CellValueChangedEventHandler CellValueChanged;
    public event EventHandler HiddenEditor;

    public new TreeListNodes Nodes { get; }
    public TreeListColumnCollection Columns { get; }
    public TreeListNodesIterator NodesIterator { get; }
    public TreeListViewInfo ViewInfo { get; }
    public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
    public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
    public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
    public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
    /// <summary>
    /// Only Regular and Editing are reported here, whereas DevExpress's TreeListState has further
    /// states.
    /// </summary>
    public TreeListState State => _editing ? TreeListState.Editing : TreeListState.Regular;

    public ImageCollection SelectImageList
    {
      get => _selectImageList;
      set { _selectImageList = value; RefreshImages(); }
    }

    public TreeListNode FocusedNode
    {
      get => _focused;
      set
      {
        if (value == _focused) return;
        SelectedNode = value?.TreeNode;
        if (SelectedNode == null) SetFocused(value);
      }
    }

    public void BeginInit() { }
    public void EndInit() { }

    public void BeginUnboundLoad() => BeginUpdate();

    public void EndUnboundLoad()
    {
      RefreshImages();
      EndUpdate();
    }

    /// <summary>Adds a node with the values of nodeData (an object[] by column) under parentNode, or at the root if null.</summary>
    public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
    {
      var node = new TreeListNode(this, _nextId++, nodeData as object[] ?? new[] { nodeData });
      (parentNode?.Nodes ?? Nodes).Add(node);
      return node;
    }

    /// <summary>Adds a node under the node with id parentNodeId (-1: at the root) with the given images.</summary>
    public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
    {
      // stateImageIndex is ignored in this stub, whereas DevExpress shows a state image for the
      // node.
      var node = AppendNode(nodeData, parentNodeId < 0 ? null : FindNode(n => n.Id == parentNodeId));
      node.ImageIndex = imageIndex;
      node.SelectImageIndex = selectImageIndex;
      return node;
    }

    /// <summary>The first node, parents before children, that matches; null if none does.</summary>
    public TreeListNode FindNode(Predicate<TreeListNode> match) => AllNodes().FirstOrDefault(n => match(n));

    public void ClearNodes()
    {
      Nodes.Clear();
      SetFocused(null);
    }

    /// <summary>Starts in-place editing of the focused node's first value when the tree is editable.</summary>
    public void ShowEditor()
    {
      // This stub always edits the first column through the TreeView label editor, whatever column
      // is focused, unlike DevExpress, which opens the editor of the focused cell.
      if (!OptionsBehavior.Editable || SelectedNode == null) return;
      _editing = true;
      LabelEdit = true;
      SelectedNode.BeginEdit();
    }

    public TreeListHitInfo CalcHitInfo(Point point) => new TreeListHitInfo(GetNodeAt(point)?.Tag as TreeListNode);

    internal IEnumerable<TreeListNode> AllNodes()
    {
      var stack = new Stack<TreeListNode>(Nodes.Reverse());
      while (stack.Count > 0)
      {
        var node = stack.Pop();
        yield return node;
        foreach (var child in node.Nodes.Reverse()) stack.Push(child);
      }
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      base.OnAfterSelect(e);
      SetFocused(e.Node?.Tag as TreeListNode);
    }

    void SetFocused(TreeListNode node)
    {
      if (node == _focused) return;
      _focused = node;
      FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs());
    }

    protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
    {
      base.OnAfterLabelEdit(e);
      LabelEdit = false;
      _editing = false;
      var node = e.Node?.Tag as TreeListNode;
      if (node != null && e.Label != null && !e.CancelEdit)
      {
        node.SetValueCore(0, e.Label);
        CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, e.Label));
      }
      HiddenEditor?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Copies SelectImageList into the view's image list, plus a blank image for nodes without one.</summary>
    internal void RefreshImages()
    {
      var images = _selectImageList?.Images;
      int count = images?.Count ?? 0;
      if (ImageList != null && _blankImageIndex == count) return;
      var size = _selectImageList?.ImageSize ?? new Size(16, 16);
      _imageList.Images.Clear();
      _imageList.ImageSize = size;
      for (int i = 0; i < count; i++) _imageList.Images.Add(images[i] ?? new Bitmap(size.Width, size.Height));
      _imageList.Images.Add(new Bitmap(size.Width, size.Height));
      _blankImageIndex = count;
      ImageList = _imageList;
      ImageIndex = _blankImageIndex;
      SelectedImageIndex = _blankImageIndex;
      foreach (var node in AllNodes()) node.UpdateImages();
    }

    internal int ViewImageIndex(int index) => index >= 0 && index < _blankImageIndex ? index : Math.Max(_blankImageIndex, 0);

    /// <summary>The column whose values order siblings, or null.</summary>
    internal TreeListColumn SortColumn => Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None);

    internal int Compare(TreeListNode a, TreeListNode b)
    {
      var column = SortColumn;
      if (column == null) return 0;
      object x = a[column.AbsoluteIndex], y = b[column.AbsoluteIndex];
      int result = x is IComparable cx && y != null && x.GetType() == y.GetType()
        ? cx.CompareTo(y)
        : string.Compare(x?.ToString(), y?.ToString(), StringComparison.CurrentCulture);
      return column.SortOrder == SortOrder.Descending ? -result : result;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing) _imageList.Dispose();
      base.Dispose(disposing);
    }
  }
}

namespace DevExpress.XtraTreeList.Nodes
{
  public class TreeListNode
  {
    readonly List<object> _values;
    int _imageIndex = -1, _selectImageIndex = -1;

    internal TreeListNode(TreeList treeList, int id, object[] values)
    {
      TreeList = treeList;
      Id = id;
      _values = new List<object>(values);
      TreeNode = new TreeNode { Tag = this, Text = values.Length > 0 ? values[0]?.ToString() ?? "" : "" };
      Nodes = new TreeListNodes(treeList, this);
      UpdateImages();
    }

    internal TreeNode TreeNode { get; }
    internal TreeList TreeList { get; }
    internal int Id { get; }
    public object Tag { get; set; }
    public TreeListNodes Nodes { get; }
    public TreeListNode ParentNode { get; internal set; }
    internal int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

    public int ImageIndex { get => _imageIndex; set { _imageIndex = value; UpdateImages(); } }
    public int SelectImageIndex { get => _selectImageIndex; set { _selectImageIndex = value; UpdateImages(); } }

    public bool Expanded
    {
      get => TreeNode.IsExpanded;
      set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); }
    }

    public void ExpandAll() => TreeNode.ExpandAll();

    /// <summary>The value in the column with that index (or the column itself); null past the last value.</summary>
    public object this[object columnId]
    {
      get
      {
        int index = ColumnIndex(columnId);
        return index >= 0 && index < _values.Count ? _values[index] : null;
      }
      set => SetValue(columnId, value);
    }

    public void SetValue(object columnId, object value) => SetValueCore(ColumnIndex(columnId), value);

    internal void SetValueCore(int index, object value)
    {
      if (index < 0) return;
      while (_values.Count <= index) _values.Add(null);
      _values[index] = value;
      if (index == 0) TreeNode.Text = value?.ToString() ?? "";
      if (TreeList.SortColumn?.AbsoluteIndex == index) (ParentNode?.Nodes ?? TreeList.Nodes).Resort(this);
    }

    static int ColumnIndex(object columnId)
    {
      if (columnId is int index) return index;
      if (columnId is Columns.TreeListColumn column) return column.AbsoluteIndex;
      return -1;
    }

    internal void UpdateImages()
    {
      TreeNode.ImageIndex = TreeList.ViewImageIndex(_imageIndex);
      TreeNode.SelectedImageIndex = TreeList.ViewImageIndex(_selectImageIndex >= 0 ? _selectImageIndex : _imageIndex);
    }
  }

  /// <summary>The children of a node (or the root nodes), kept in adding order; the view shows them sorted.</summary>
  public class TreeListNodes : IEnumerable<TreeListNode>
  {
    readonly List<TreeListNode> _nodes = new List<TreeListNode>();
    readonly TreeList _treeList;
    readonly TreeListNode _owner;

    internal TreeListNodes(TreeList treeList, TreeListNode owner) { _treeList = treeList; _owner = owner; }

    public int Count => _nodes.Count;
    public TreeListNode this[int index] => _nodes[index];

    TreeNodeCollection ViewNodes => _owner != null ? _owner.TreeNode.Nodes : ((TreeView)_treeList).Nodes;

    internal void Add(TreeListNode node)
    {
      node.ParentNode = _owner;
      _nodes.Add(node);
      ViewNodes.Insert(SortedIndex(node), node.TreeNode);
    }

    int SortedIndex(TreeListNode node)
    {
      var view = ViewNodes;
      int i = 0;
      while (i < view.Count && (view[i] == node.TreeNode || _treeList.Compare((TreeListNode)view[i].Tag, node) <= 0)) i++;
      return i;
    }

    /// <summary>Moves a node whose sort value changed to its place among its siblings, keeping the focus.</summary>
    internal void Resort(TreeListNode node)
    {
      var view = ViewNodes;
      if (!view.Contains(node.TreeNode)) return;
      var focused = _treeList.SelectedNode;
      bool expanded = node.TreeNode.IsExpanded;
      view.Remove(node.TreeNode);
      view.Insert(SortedIndex(node), node.TreeNode);
      if (expanded) node.TreeNode.Expand();
      if (focused != null && _treeList.SelectedNode != focused) _treeList.SelectedNode = focused;
    }

    public void Remove(TreeListNode node)
    {
      if (node == null || !_nodes.Remove(node)) return;
      node.TreeNode.Remove();
      if (_treeList.FocusedNode != null && (_treeList.FocusedNode == node || IsBelow(_treeList.FocusedNode, node)))
        _treeList.FocusedNode = (_treeList.SelectedNode?.Tag as TreeListNode);
    }

    public void RemoveAt(int index) => Remove(_nodes[index]);

    internal void Clear()
    {
      _nodes.Clear();
      ViewNodes.Clear();
    }

    static bool IsBelow(TreeListNode node, TreeListNode ancestor)
    {
      for (var n = node.ParentNode; n != null; n = n.ParentNode)
        if (n == ancestor) return true;
      return false;
    }

    public IEnumerator<TreeListNode> GetEnumerator() => _nodes.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
  public abstract class TreeListOperation
  {
    internal abstract void Execute(TreeListNode node);
  }

  /// <summary>Measures the widest cell of a column: text plus indent and image, over the nodes it is run on.</summary>
  public class TreeListOperationColumnBestWidth : TreeListOperation
  {
    readonly TreeList _treeList;
    readonly TreeListColumn _column;

    public TreeListOperationColumnBestWidth(TreeList treeList, TreeListColumn column) { _treeList = treeList; _column = column; }

    public int BestWidth { get; private set; }

    internal override void Execute(TreeListNode node)
    {
      var text = node[_column.AbsoluteIndex]?.ToString() ?? "";
      var graphics = _treeList.ViewInfo.GInfo.Graphics;
      int textWidth = graphics != null
        ? (int)Math.Ceiling(graphics.MeasureString(text, _treeList.Font).Width)
        : TextRenderer.MeasureText(text, _treeList.Font).Width;
      int imageWidth = _treeList.ImageList?.ImageSize.Width ?? 0;
      BestWidth = Math.Max(BestWidth, (node.Level + 1) * _treeList.Indent + imageWidth + textWidth + 8);
    }
  }
}

namespace DevExpress.XtraTreeList.Columns
{
  public class TreeListOptionsColumn
  {
    /// <summary>
    /// AllowSort and SortMode are never read, and with no column headers the user cannot change the
    /// sort, unlike DevExpress, where clicking a header sorts by that column.
    /// </summary>
    public bool AllowSort { get; set; } = true;
  }

  public class TreeListColumn
  {
    public bool Visible { get; set; } = true;
    /// <summary>
    /// Visible and VisibleIndex are stored independently and never read, unlike DevExpress, where
    /// VisibleIndex -1 hides the column.
    /// </summary>
    public int VisibleIndex { get; set; } = -1;
    public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    public ColumnSortMode SortMode { get; set; }
    public SortOrder SortOrder { get; set; }
    /// <summary>
    /// BestFit sets this, but nothing draws columns at a width in this stub, unlike DevExpress,
    /// where Width sizes the column on screen.
    /// </summary>
    internal int Width { get; set; } = 75;
    internal int AbsoluteIndex { get; set; } = -1;
    internal TreeList TreeList { get; set; }

    /// <summary>Sets Width to the widest cell of the column.</summary>
    public void BestFit()
    {
      if (TreeList == null) return;
      var operation = new TreeListOperationColumnBestWidth(TreeList, this);
      TreeList.NodesIterator.DoOperation(operation);
      Width = operation.BestWidth;
    }
  }

  public class TreeListColumnCollection : IEnumerable<TreeListColumn>
  {
    readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
    readonly TreeList _treeList;
    internal TreeListColumnCollection(TreeList treeList) { _treeList = treeList; }

    internal int Count => _columns.Count;
    public TreeListColumn this[int index] => _columns[index];

    internal void Add(TreeListColumn column)
    {
      column.TreeList = _treeList;
      column.AbsoluteIndex = _columns.Count;
      _columns.Add(column);
    }

    public void AddRange(TreeListColumn[] columns)
    {
      foreach (var column in columns) Add(column);
    }

    public void Clear()
    {
      foreach (var column in _columns) column.TreeList = null;
      _columns.Clear();
    }

    public IEnumerator<TreeListColumn> GetEnumerator() => _columns.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}

namespace DevExpress.XtraTreeList.Menu { public static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.StyleFormatConditions { public static class NamespaceMarker { } }
