/*
 * Lets the user reorder tab pages by dragging their headers within this control. A left-button
 * mouse move that leaves a small box around the last press point starts a drag that carries the
 * selected page. While the drag hovers over another page's header, the two pages swap places and
 * TabPageMoved is raised. A swap is applied only when the cursor's movement since the previous
 * drag-over, along the header axis, points toward the destination page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;

namespace UI
{
  /// <summary>
  /// A draggable tabpage container based on the XtraTabControl.
  /// </summary>
  [ToolboxBitmap(typeof(DraggableXtc))]
  public class DraggableXtc : XtraTabControl
  {
    #region Fields

    /// <summary>
    /// Threshold box around the last press. Moving outside it with the left button held starts a
    /// drag. It stays Empty until the first press, so no drag can start before one.
    /// </summary>
    private Rectangle _rectDragBoxFromMouseDown;
    private Point _dragOffset = Point.Empty;
    /// <summary>
    /// Last cursor position recorded by a press or a drag-over. The next drag-over compares against
    /// it to find the direction of motion.
    /// </summary>
    private Point _previousPoint;

    #endregion Fields

    public DraggableXtc()
    {
      InitializeComponent();
      }


    [Description("Occurs when a tabpage position is moved by a drag && drop operation")]
    public event OnTabPageMoved TabPageMoved;
    public delegate void OnTabPageMoved(object sender, EventArgs e);


    /// <summary>
    /// Centres the system drag-size box on the point. For example, with a 4 by 4 drag size and a
    /// press at (100, 20), the box starts at (98, 18) and is 4 by 4.
    /// </summary>
    private void CalcRectDragBox(int x, int y)
    {
      var dragSize = SystemInformation.DragSize;
      _rectDragBoxFromMouseDown = new Rectangle(new Point(x - (dragSize.Width/2), y - (dragSize.Height/2)), dragSize);
      }


    /// <summary>
    /// Linear search by Equals. Returns -1 when the page is not in this control.
    /// </summary>
    private int FindIndex(XtraTabPage page)
    {
      for (int i = 0; i < TabPages.Count; i++)
      {
        if (TabPages[i].Equals(page))
        {
          return i;
        }
      }
      return -1;
      }


    /// <summary>
    /// Enables dropping and wires the three handlers that make up the drag sequence.
    /// </summary>
    private void InitializeComponent()
    {
      ((ISupportInitialize) (this)).BeginInit();
      SuspendLayout();
      // 
      // DraggableXtc
      // 
      AllowDrop = true;
      DragOver += DraggableXtc_DragOver;
      MouseDown += DraggableXtc_MouseDown;
      MouseMove += DraggableXtc_MouseMove;
      ((ISupportInitialize) (this)).EndInit();
      ResumeLayout(false);
      }


    private void DraggableXtc_DragOver(object sender, DragEventArgs e)
    {
      // Drag coordinates are in screen space, so they are converted to client space before the tab
      // headers are hit-tested.
      var hi = CalcHitInfo(PointToClient(new Point(e.X, e.Y)));

      var page = hi.Page;
      if (page != null)
      {
        var destinationTabPage = page;
        if (e.Data.GetDataPresent(typeof(XtraTabPage)))
        {
          e.Effect = DragDropEffects.Move;
          var draggedTabPage = (XtraTabPage)e.Data.GetData(typeof(XtraTabPage));
          int draggedIndex = FindIndex(draggedTabPage);
          int destinationIndex = FindIndex(destinationTabPage);
          // -1 means the dragged page is not one of this control's pages. Equal indexes mean the
          // cursor is still over the dragged page's own header.
          if (draggedIndex != -1 && draggedIndex != destinationIndex)
          {
            // swap tabpages only while the mouse cursor moves towards the destination header
            bool apply = true;
            // Example with headers on top: dragging page 3 over page 1 gives +1 from the index
            // comparison, so the swap needs the previous X to be greater than the current X,
            // meaning the cursor moved left. An unchanged position gives 0, which blocks the swap.
            if (HeaderLocation == TabHeaderLocation.Top)
            {
              if (Math.Sign(_previousPoint.X.CompareTo(e.X)) != Math.Sign(draggedIndex.CompareTo(destinationIndex)))
              {
                apply = false;
              }
            }
            if (HeaderLocation == TabHeaderLocation.Left)
            {
              if (Math.Sign(_previousPoint.Y.CompareTo(e.Y)) != Math.Sign(draggedIndex.CompareTo(destinationIndex)))
              {
                apply = false;
              }
            }
            if (HeaderLocation == TabHeaderLocation.Right)
            {
              if (Math.Sign(_previousPoint.Y.CompareTo(e.Y)) != Math.Sign(draggedIndex.CompareTo(destinationIndex)))
              {
                apply = false;
              }
            }
            if (HeaderLocation == TabHeaderLocation.Bottom)
            {
              if (Math.Sign(_previousPoint.X.CompareTo(e.X)) != Math.Sign(draggedIndex.CompareTo(destinationIndex)))
              {
                apply = false;
              }
            }
            if (apply)
            {
              var draggedTempTabPage = TabPages[draggedIndex];
              var destinationTempTabPage = TabPages[destinationIndex];
              // The two moves swap the pages. The dragged page goes to the destination index, then
              // the former destination page goes to the dragged page's old index.
              TabPages.Move(destinationIndex, draggedTempTabPage);
              TabPages.Move(draggedIndex, destinationTempTabPage);
              SelectedTabPage = draggedTempTabPage;
              if (TabPageMoved != null)
                TabPageMoved(this, new EventArgs());
            }
          }
          // Updated on every drag-over that carries a tab page, whether or not a swap happened, so
          // each direction check uses the latest position.
          _previousPoint = new Point(e.X, e.Y);
          }
        }
      else
      {
        // Outside any page header, nothing can be dropped.
        e.Effect = DragDropEffects.None;
      }
    }


    private void DraggableXtc_MouseDown(object sender, MouseEventArgs e)
    {
      CalcRectDragBox(e.X, e.Y);
      _previousPoint = new Point(e.X, e.Y);
      }


    private void DraggableXtc_MouseMove(object sender, MouseEventArgs e)
    {
      if (SelectedTabPage == null)
      {
        return;
      }
      if (e.Button == MouseButtons.Left && !_rectDragBoxFromMouseDown.Equals(Rectangle.Empty) & !_rectDragBoxFromMouseDown.Contains(e.X, e.Y))
      {
        _dragOffset = new Point(e.X, e.Y);

        Invalidate();
        // DoDragDrop blocks until the drag ends. The box is then recomputed around the point where
        // this drag started.
        DoDragDrop(SelectedTabPage, DragDropEffects.Move);
        CalcRectDragBox(e.X, e.Y);

        _dragOffset = Point.Empty;
        Invalidate();
      }
      }
  }
}
