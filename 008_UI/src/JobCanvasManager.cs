/*
 * Builds and maintains a diagram of a job's transformations on a scrollable canvas. For each
 * transformation it places a 32x32 icon, a centred name label and a 16x16 status badge, and it
 * draws three thin panels as an elbow connector from each dependent transformation to its parent.
 * JobCanvasRefresh either rebuilds everything (RefreshType.Tfs) or redoes one transformation's
 * label and connector (RefreshType.Tf); the lists _pictureBoxes, _panelControls and _labels track
 * the created controls so ClearCanvas can detach handlers and dispose them. Dropping an icon on
 * another icon relinks it to a new parent, while dropping it on the canvas reorders siblings
 * through SequenceNumber; both changes go back through IFormMain.DataToScreen. Canvas Paint events
 * restart a 100 ms timer whose tick draws highlight frames, the dotted root line and overlay
 * icons, so InitJobCanvas and InitTimerJobCanvasPaint must both run before the canvas is fully
 * live.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BL;
using static UI.Common;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using UI.Extensions;
using DTO;
using DTO.Enums;
using MediaServerConstants;
using Job = DTO.Job;
using Transformation = DTO.Transformation;
using Source = DTO.Source;
using Filter = DTO.Filter;

namespace UI
{
    /// <summary>
    /// Keeps no job data of its own: it reads the current job, transformation, source and filter
    /// from the static DataManager and holds only the controls it created, plus the one
    /// transformation whose PropertyChanged it is subscribed to.
    /// </summary>
    internal class JobCanvasManager
    {
        /// <summary>
        /// Debounce timer for the overlay drawing. It is created disabled; JobCanvas_Paint stops
        /// and restarts it on every paint, and JobCanvasPaint stops it again, so each tick fires
        /// once, 100 ms after the last paint. Its Tick handler is only attached by
        /// InitTimerJobCanvasPaint.
        /// </summary>
        private readonly Timer _timerJobCanvasPaint = new Timer {Interval = 100, Enabled = false};
        private readonly XtraScrollableControl _xtraScrollableControlJobCanvas;
        private readonly ImageCollection _imageCollectionJobDiagram;
        private readonly ImageCollection _imageCollection16X16Color;
        private readonly RibbonControl _ribbonControl;
        private readonly PopupMenu _popupMenuTf;
        private readonly PopupMenu _popupMenuTfLink;
        /// <summary>
        /// Connector panels take the manual or auto colour from the link's AutoLink flag, and all
        /// panels of a hovered link switch to the highlight colour.
        /// </summary>
        private readonly Color _connectorColorManual = Color.DarkGray;
        private readonly Color _connectorColorAuto = Color.Cyan;
        private readonly Color _connectorColorHighLighted = Color.Red;
        private readonly IFormMain _iFormMain;
        /// <summary>
        /// These three lists hold only the icons, connector panels and name labels. Status badges
        /// and the empty-job hint are not listed; they are found by scanning the canvas Controls
        /// instead.
        /// </summary>
        private readonly List<PictureBox> _pictureBoxes;
        private readonly List<PanelControl> _panelControls;
        private readonly List<Label> _labels;
        /// <summary>
        /// The transformation last subscribed to, kept so its PropertyChanged handler can be
        /// removed when the selection moves on.
        /// </summary>
        private Transformation _oldTransformation;

        public JobCanvasManager(XtraScrollableControl xtraScrollableControlJobCanvas, IFormMain iFormMain, ImageCollection imageCollectionJobDiagram, 
            RibbonControl ribbonControl, PopupMenu popupMenuTf, PopupMenu popupMenuTfLink, ImageCollection imageCollection16X16Color)
        {
            _xtraScrollableControlJobCanvas = xtraScrollableControlJobCanvas;
            _imageCollection16X16Color = imageCollection16X16Color;
            _popupMenuTfLink = popupMenuTfLink;
            _popupMenuTf = popupMenuTf;
            _ribbonControl = ribbonControl;
            _imageCollectionJobDiagram = imageCollectionJobDiagram;
            _iFormMain = iFormMain;
            _pictureBoxes = new List<PictureBox>();
            _panelControls = new List<PanelControl>();
            _labels =  new List<Label>();

            // Follows selection changes so that the PropertyChanged subscription always sits on
            // the current transformation.
            DataManager.TransformationChanged += DataManager_TransformationChanged;
        }

        /// <summary>
        /// Set events based on CurrentTransformation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataManager_TransformationChanged(object sender, EventArgs e)
        {
            // Unsubscribing before subscribing means at most one transformation feeds
            // CurrentTransformation_PropertyChanged at a time. Reselecting the same transformation
            // detaches and reattaches it, so it still ends up with one handler, not two.
            if (_oldTransformation != null)
            {
                _oldTransformation.PropertyChanged -= CurrentTransformation_PropertyChanged;
            }
            if (DataManager.CurrentTransformation != null)
            {
                DataManager.CurrentTransformation.PropertyChanged += CurrentTransformation_PropertyChanged;
            }
            _oldTransformation = DataManager.CurrentTransformation;
        }

        private void CurrentTransformation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of parent alters the shape of the tree, so only that property triggers
            // a full Tfs rebuild of the canvas. Other property changes cause no redraw here.
            if (e.PropertyName == "DependentTransformationId")
            {
                JobCanvasRefresh(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, RefreshType.Tfs);
            }
        }

        public void InitJobCanvas()
        {
            // The Paint handler draws nothing itself; it only restarts the debounce timer, and
            // JobCanvasPaint does the drawing.
            _xtraScrollableControlJobCanvas.Paint += JobCanvas_Paint;

            _xtraScrollableControlJobCanvas.AllowDrop = true;
            // Accepts only a Transformation payload, as a Move. Any other data leaves Effect at
            // None, so the canvas refuses the drop.
            _xtraScrollableControlJobCanvas.DragEnter += delegate(object sender, DragEventArgs e)
            {
                Transformation tfDragging = e.Data.GetData(typeof(Transformation)) as Transformation;
                if (tfDragging != null)
                {
                    e.Effect = DragDropEffects.Move;
                }
            };

            //2021.01.08 add DrapDrop event to change the order of transformation
            _xtraScrollableControlJobCanvas.DragDrop += delegate(object sender, DragEventArgs e)
            {
                // A drop with no current job breaks the canvas's basic assumption and is raised as
                // MyFatalException.
                if(DataManager.CurrentJob == null)
                {
                    throw new MyFatalException();
                }
                Transformation tfDropped = e.Data.GetData(typeof(Transformation)) as Transformation;
                // Only the selected transformation can be reordered. PictureBoxMouseDown selects
                // the transformation before it starts DoDragDrop, so an ordinary drag meets this
                // condition.
                if (tfDropped == null || tfDropped.Equals(DataManager.CurrentTransformation) == false)
                {
                    return;//Only change order for selected transformation
                }

                // Top of the dragged transformation's icon, in canvas client coordinates. The next
                // line converts the drop's screen Y into the same space; only its Y is used.
                int dropYTransfomration = _pictureBoxes.First(p => p.Tag.Equals(tfDropped)).Top;
                int Y = _xtraScrollableControlJobCanvas.PointToClient(new Point(0, e.Y)).Y;

                // The drop counts as "same row" when Y lies from 15 px above the icon top to 47 px
                // below it. Example: with the icon top at 100, any Y from 85 to 147 is in range.
                bool withInRangeOfTransformation = dropYTransfomration - Y < 16 
                    && Y - dropYTransfomration < 48;

                RefreshType refreshType = RefreshType.Tfs;
                if (withInRangeOfTransformation)
                {
                    // Siblings are all transformations with the same parent id, with null read as
                    // 0 for roots. The array always contains tfDropped itself, so index 0 exists.
                    // The scan below walks the siblings in list order and stops at the first one
                    // whose left edge is at or right of the drop point.
                    var sameLevelTfs = DataManager.CurrentJob.Transformations.FindAll(t => t.DependentTransformationId.GetValueOrDefault(0) == tfDropped.DependentTransformationId.GetValueOrDefault(0)).ToArray();
                    // Starting 5 below the first sibling puts a drop left of every sibling in
                    // first place. Each sibling passed raises the value to that sibling's number
                    // plus 5, which lands between neighbours. Example: siblings 10, 20 and 30 at X
                    // 0, 100 and 200, dropped at X 150: the value becomes 15, then 25, the scan
                    // stops at 30, and the result is 25.
                    int sequenceNumber = sameLevelTfs[0].SequenceNumber - 5;

                    foreach (var tf in sameLevelTfs)
                    {
                        // DiagramPosX is a content coordinate. Adding AutoScrollPosition.X, which
                        // is zero or negative, maps it into the visible client area used by the
                        // converted drop point.
                        int diagramPosX = tf.DiagramPosX + _xtraScrollableControlJobCanvas.AutoScrollPosition.X;
                        var point = _xtraScrollableControlJobCanvas.PointToClient(new Point(e.X, e.Y));
                        if (diagramPosX >= point.X)
                        {
                            break;
                        }
                        sequenceNumber = tf.SequenceNumber + 5;
                    }

                    // A drop next to the transformation's own slot changes nothing. Example: with
                    // its own number 20 and neighbours 10 and 30, dropping just left of itself
                    // gives 15 and just right gives 25; both differ by exactly 5, so the number
                    // stays 20.
                    if (Math.Abs(sequenceNumber - tfDropped.SequenceNumber) > 5)
                    {
                        tfDropped.SequenceNumber = sequenceNumber;
                    }
                }
                else
                {
                    // Outside its own row, only a child can move: dropping it on the root row
                    // detaches it and makes it a root. A root dropped elsewhere is ignored.
                    if(tfDropped.DependentTransformationId.GetValueOrDefault(0) == 0)
                    {
                        return;//No dependent transformation, just return
                    }

                    //not intersect the source transformation
                    var yTopTransformation = _pictureBoxes.First(p => p.Tag is Transformation && (p.Tag as Transformation).ExecLevel == 0).Top; //2021.03.15
                    if (yTopTransformation - Y >= 16 || Y - yTopTransformation >= 48)
                    {
                        return;
                    }

                    // After detaching, the refresh also carries the Tf flag, and the order among
                    // roots is recomputed with the same left-to-right scan as the same-row branch.
                    BL.Transformation.Disconnect(DataManager.CurrentJob, tfDropped);

                    refreshType |= RefreshType.Tf;
                    // tfDropped is left out so that its own old position cannot stop the scan.
                    var sameLevelTfs = DataManager.CurrentJob.Transformations.FindAll(t => t.DependentTransformationId.GetValueOrDefault(0) == 0 && !t.Equals(tfDropped)).ToArray();
                    int sequenceNumber = sameLevelTfs[0].SequenceNumber - 5;

                    foreach (var tf in sameLevelTfs)
                    {
                        int diagramPosX = tf.DiagramPosX + _xtraScrollableControlJobCanvas.AutoScrollPosition.X;
                        var point = _xtraScrollableControlJobCanvas.PointToClient(new Point(e.X, e.Y));
                        if (diagramPosX >= point.X)
                        {
                            break;
                        }
                        sequenceNumber = tf.SequenceNumber + 5;
                    }

                    // Unlike the same-row branch, there is no 5-point threshold here: the parent
                    // has changed, so the new number is always written.
                    tfDropped.SequenceNumber = sequenceNumber;
                }

                // Hands the changed state to the form with Tfs, plus Tf when the transformation
                // was detached, so the canvas is redrawn with the new order or parent.
                _iFormMain.DataToScreen(DataManager.CurrentJob, DataManager.CurrentTransformation, DataManager.CurrentSource, DataManager.CurrentFilter, DataManager.CurrentFocusedType, refreshType);
            };
        }

        /// <summary>
        /// Does nothing unless refreshType holds Tfs or Tf. When both are set, Tfs wins: it
        /// rebuilds everything and returns before the Tf branch. Tf alone redoes only the given
        /// transformation's label and connector. SuspendLayout and ResumeLayout sit in try/finally,
        /// so the early returns still resume layout.
        /// </summary>
        public void JobCanvasRefresh(Job job, Transformation transformation, Source source, Filter filter, Type focusedType, RefreshType refreshType)
        {
            try
            {
                _xtraScrollableControlJobCanvas.SuspendLayout();

                using (new WaitCursor(_xtraScrollableControlJobCanvas))
                {
                    if (!refreshType.HasFlag(RefreshType.Tfs) && !refreshType.HasFlag(RefreshType.Tf))
                    {
                        return;
                    }

                    // A null job, or a null CurrentJobCc in DataManager, leaves the canvas empty.
                    if (DataManager.CurrentJobCc == null || job == null)
                    {
                        ClearCanvas();
                        return;
                    }

                    if (refreshType.HasFlag(RefreshType.Tfs))
                    {
                        ClearCanvas();
                        // An empty job shows a hint label that fills the canvas. The label is not
                        // in any tracked list; ClearCanvas removes it with its LabelControl scan.
                        if (job.Transformations.Count == 0)
                        {
                            _xtraScrollableControlJobCanvas.Controls.Add(new LabelControl { Text = " (use your right mouse-button to add transformations) ", Dock = DockStyle.Fill, Font = new Font("Microsoft Sans Serif", 10, FontStyle.Italic) });
                        }
                        else
                        {
                            #region Add transformation graphic to canvas
                            //Job.CalcDiagramPositions must be called after each tf insert or to tf-sequence is changing
                            BL.Job.CalcDiagramPositions(job);
                            // Every control created below carries the transformation, or its icon,
                            // in Tag. Later lookups match controls to transformations by comparing
                            // Tag with Equals.
                            foreach (Transformation tf in job.Transformations)
                            {
                                //--------------------------------------------------------------
                                //Canvas Tf Picture
                                Image image = _imageCollectionJobDiagram.Images[tf.TransformationDefName];
                                // The icon sits 4 px right of and 10 px below the diagram
                                // position. AutoScrollPosition is added because child locations
                                // are client coordinates while the canvas may be scrolled. The
                                // image is looked up by the TransformationDefName key.
                                PictureBox pictureBox = new PictureBox
                                {
                                    Tag = tf,
                                    Image = image,
                                    Top = tf.DiagramPosY + 10 + _xtraScrollableControlJobCanvas.AutoScrollPosition.Y,
                                    Left = tf.DiagramPosX + 4 + _xtraScrollableControlJobCanvas.AutoScrollPosition.X,
                                    Height = 32,
                                    Width = 32,
                                    SizeMode = PictureBoxSizeMode.CenterImage,
                                    AllowDrop = true
                                };
                                _xtraScrollableControlJobCanvas.Controls.Add(pictureBox);
                                _pictureBoxes.Add(pictureBox);

                                pictureBox.MouseDown += PictureBoxMouseDown;
                                pictureBox.DragEnter += PictureBoxDragEnter;
                                pictureBox.DragDrop += PictureBoxDragDrop;
                                _ribbonControl.Manager.SetPopupContextMenu(pictureBox, _popupMenuTf);

                                //--------------------------------------------------------------
                                //Canvas Tf Label
                                string labelContent = tf.TransformationName;
                                // Names longer than 25 characters are cut to 23 characters plus
                                // "...", so 26 characters in all; a 30-character name keeps its
                                // first 23 characters.
                                if (labelContent.Length > 25)
                                {
                                    labelContent = labelContent.Substring(0, 23) + "...";
                                }
                                Label label = new Label
                                {
                                    Text = labelContent,
                                    Tag = tf,
                                    AutoSize = true,
                                    BorderStyle = BorderStyle.None
                                };
                                //set label top direct
                                _xtraScrollableControlJobCanvas.Controls.Add(label);
                                _labels.Add(label);

                                // Places the label 4 px below the 32 px icon, that is DiagramPosY
                                // + 46 plus the scroll offset. Width is used as the height because
                                // the icon is square.
                                label.Top = tf.DiagramPosY + 10 + _xtraScrollableControlJobCanvas.AutoScrollPosition.Y + pictureBox.Width + 4;

                                //set label left after we know the width
                                using (Graphics gr = _xtraScrollableControlJobCanvas.CreateGraphics())
                                {
                                    int labelContentWidth = gr.MeasureString(label.Text, label.Font).ToSize().Width; //2021.03.29
                                    // Icon left + 16 is the icon's centre, and half the measured
                                    // text width is subtracted to centre the label under it.
                                    // Example: DiagramPosX 100, no scroll and text 60 px wide give
                                    // 100 + 4 + 16 - 30 = 90.
                                    label.Left = tf.DiagramPosX + 4 + _xtraScrollableControlJobCanvas.AutoScrollPosition.X + 16 - (labelContentWidth) / 2;
                                }

                                label.BackColor = Color.Transparent;
                                label.MouseDown += LabelMouseDown;
                                _ribbonControl.Manager.SetPopupContextMenu(label, _popupMenuTf);

                                //--------------------------------------------------------------
                                //Canvas Transformation Status Picture;
                                //Use direct cordinate-values becauce of painting-state with best performance is not available  
                                //Also the position and image can be overwritten after we know this is the current transformation
                                PictureBox pictureBoxStatus = new PictureBox
                                {
                                    Left = pictureBox.Left - 21,
                                    Top = pictureBox.Top - 10,
                                    Width = 16,
                                    Height = 16,
                                    Tag = pictureBox
                                };
                                _xtraScrollableControlJobCanvas.Controls.Add(pictureBoxStatus);
                            }
                            #endregion Add transformation graphic to canvas

                            #region Add transformation connection graphic to canvas
                            // The lock serialises this enumeration with other code that locks the
                            // same job instance. Only transformations with a nonzero parent id get
                            // a connector.
                            lock (job)
                            {
                                //Horizontal Connections
                                 foreach (Transformation tf in job.Transformations.Where(t => t.DependentTransformationId.GetValueOrDefault(0) != 0))
                                {
                                    TfAddConnectionControls(job, tf);
                                }
                            }
                            #endregion Add transformation connection graphic to canvas

                            // The badges are created empty; this asks the form to set every status
                            // image now that all badges exist.
                            _iFormMain.TfStatusDisplayAll(job);
                        }
                        return;
                    }

                    // Needs a non-null transformation that already has a label on the canvas;
                    // First throws InvalidOperationException when no label has that Tag.
                    if (refreshType.HasFlag(RefreshType.Tf))
                    {
                        //Refresh the label Text; used more often refresh after insert if it is possible
                        string labelContent = transformation.TransformationName;
                        if (labelContent.Length > 25)
                        {
                            labelContent = labelContent.Substring(0, 23) + "...";
                        }
                        Label label = _xtraScrollableControlJobCanvas.Controls.OfType<Label>().Where(l=>l.Tag.Equals(transformation)).First();
                        label.Text = labelContent;

                        using (Graphics gr = _xtraScrollableControlJobCanvas.CreateGraphics())
                        {
                            int labelContentWidth = gr.MeasureString(label.Text, label.Font).ToSize().Width; //2021.03.29
                            // Uses the same centring formula as the full rebuild, so a renamed
                            // label stays centred under its icon.
                            label.Left = transformation.DiagramPosX + 4 + 16 + _xtraScrollableControlJobCanvas.AutoScrollPosition.X - (labelContentWidth) / 2;
                        }

                        //Remove horizontal noodles
                        var panelControlList = _xtraScrollableControlJobCanvas.Controls.OfType<PanelControl>()     //2021.03.17 add convert to list
                                                    .Where(p => p.Tag.Equals(transformation))
                                                    .ToList();
                        // Takes item 0 each time until the snapshot is empty. Each panel loses its
                        // hover handlers and popup menu, leaves the canvas and the tracked list,
                        // and is disposed.
                        while(panelControlList.Count() > 0)     //2021.03.17 because panelControlList change during the while loop, need while loop condition refresh for every while loop
                        {
                            panelControlList[0].MouseEnter -= PanelControlMouseEnter;
                            panelControlList[0].MouseLeave -= PanelControlMouseLeave;
                            _ribbonControl.Manager.SetPopupContextMenu(panelControlList[0], null);
                            _xtraScrollableControlJobCanvas.Controls.Remove(panelControlList[0]);
                            panelControlList[0].Dispose();
                            _panelControls.Remove(panelControlList[0]);
                            panelControlList.RemoveAt(0);
                        }
                        //Rebuild horizontal noodles
                            TfAddConnectionControls(job, transformation);
                    }
                }
            }
            finally
            {
                _xtraScrollableControlJobCanvas.ResumeLayout();
            }
        }

        /// <summary>
        /// Finds the icon by Tag, then the badge whose Tag is that icon, and returns silently if
        /// either is missing, for example for a transformation not on the canvas. It then maps the
        /// status to an image name. An unmapped status throws MyFatalException inside the try, so
        /// it ends up only as a Trace line.
        /// </summary>
        public void TfStatusDisplay(Transformation transformation)
        {
            if (transformation == null)
            {
                return;
            }
            try
            {
                string imageName;
                PictureBox pbTf = _pictureBoxes.FirstOrDefault(p => p.Tag.Equals(transformation));
                if (pbTf == null)
                {
                    return;
                }
                PictureBox pbTfStatus = _xtraScrollableControlJobCanvas.Controls.OfType<PictureBox>().FirstOrDefault(p => p.Tag.Equals(pbTf));

                if (pbTfStatus == null)
                {
                    return;
                }

                bool deepCopy = false;

                if (transformation.StatusAsEnum.Equals(TfStatus.Idle))
                {
                    imageName = "empty_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.WaitingToStart))
                {
                    imageName = "started_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Error))
                {
                    imageName = "problem_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Ready))
                {
                    imageName = "ready_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.TimedOut))
                {
                    imageName = "timeout_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Running))
                {
                    imageName = "working_16x16.gif";
                    // Running is the only status with an animated GIF, and only that image goes
                    // through the DeepCopy extension instead of Clone.
                    deepCopy = true;
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Repaired))
                {
                    imageName = "repaired_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Canceled))
                {
                    imageName = "Canceled_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Invalid))
                {
                    imageName = "Invalid_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Unknown))
                {
                    imageName = "Unknown_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.Skipped))
                {
                    imageName = "skipped_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.ReadyWithIssues))
                {
                    imageName = "ready_with_issues_16x16.png";
                }
                else if (transformation.StatusAsEnum.Equals(TfStatus.FatalException))
                {
                    imageName = "fatal_exception_16x16.png";
                }
                else
                {
                    throw new MyFatalException();
                }

                // The image swap runs in the lambda passed to UiThreadBeginInvoke. The lookups and
                // the choice of image name above run on the calling thread.
                pbTfStatus.UiThreadBeginInvoke(() =>
                {
                    Image image;
                    Image imageTmp = _imageCollection16X16Color.Images[imageName];
                    if (deepCopy)
                    {
                        image = imageTmp.DeepCopy();
                    }
                    else
                    {
                        image = (Image)imageTmp.Clone();
                    }
                    // Each badge owns a copy rather than the shared collection image, so disposing
                    // the previous badge image does not touch the ImageCollection. The Tag records
                    // which image the badge shows.
                    image.Tag = imageName;
                    if(pbTfStatus.Image != null)
                    {
                        pbTfStatus.Image.Dispose();
                    }
                    pbTfStatus.Image = image;
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Call this once: each call attaches another Tick handler, and each handler paints once
        /// per tick.
        /// </summary>
        public void InitTimerJobCanvasPaint()
        {
            _timerJobCanvasPaint.Tick += delegate
            {
                JobCanvasPaint();
            };
        }

        /// <summary>
        /// Detaches handlers and popup-menu registrations before disposing each control, then
        /// empties the lists. Disposing a WinForms child control also removes it from its parent's
        /// Controls, and the final Controls.Clear drops anything left.
        /// </summary>
        private void ClearCanvas()
        {
            foreach (PanelControl pc in _panelControls)
            {
                pc.MouseEnter -= PanelControlMouseEnter;
                pc.MouseLeave -= PanelControlMouseLeave;
                _ribbonControl.Manager.SetPopupContextMenu(pc, null);
                pc.Dispose();
            }
            _panelControls.Clear();

            foreach (PictureBox pb in _pictureBoxes)
            {
                _ribbonControl.Manager.SetPopupContextMenu(pb, null);
                pb.DragEnter -= PictureBoxDragEnter;
                pb.DragDrop -= PictureBoxDragDrop;
                pb.MouseDown -= PictureBoxMouseDown;
                pb.Dispose();
            }
            _pictureBoxes.Clear();

            foreach (Label lb in _labels)
            {
                lb.MouseDown -= LabelMouseDown;
                _ribbonControl.Manager.SetPopupContextMenu(lb, null);
                lb.Dispose();
            }
            _labels.Clear();
            // The status badges and the empty-job hint label are not held in the three tracked
            // lists, so they are disposed here before Controls.Clear.
            foreach (PictureBox pbStatus in _xtraScrollableControlJobCanvas.Controls.OfType<PictureBox>().Where(p => p.Tag is PictureBox).ToList())
            {
                pbStatus.Image?.Dispose();
                pbStatus.Dispose();
            }
            foreach (LabelControl lc in _xtraScrollableControlJobCanvas.Controls.OfType<LabelControl>().ToList())
            {
                lc.Dispose();
            }
            _xtraScrollableControlJobCanvas.Controls.Clear();
        }

        /// <summary>
        /// Relinks the dragged transformation to the icon it was dropped on, as its new parent,
        /// when TfCanLink allows it: first disconnect the old parent, then connect the new one. An
        /// ApplicationException is shown as a warning, but the refresh still runs, so the canvas
        /// shows whatever state the two calls left, with the dragged transformation selected.
        /// </summary>
        private void PictureBoxDragDrop(object sender, DragEventArgs e)
        {
            Transformation tfDragging = e.Data.GetData(typeof (Transformation)) as Transformation;
            if (tfDragging == null)
            {
                return;
            }
            Transformation tfTarget = ((PictureBox) sender).Tag as Transformation;
            if (BL.Job.TfCanLink(DataManager.CurrentJob, tfDragging, tfTarget, false))
            {
                try
                {
                    BL.Transformation.Disconnect(DataManager.CurrentJob, tfDragging);
                    BL.Transformation.Connect(tfDragging, tfTarget);
                }
                catch (ApplicationException ex)
                {
                    XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                _iFormMain.DataToScreen(DataManager.CurrentJob, tfDragging, DataManager.CurrentSource, DataManager.CurrentFilter, typeof(Transformation), RefreshType.TfsAndChildren);
            }
        }

        /// <summary>
        /// Over its own icon, the cursor shows Move; over a target that TfCanLink accepts, it shows
        /// Link; otherwise Effect stays None. A drag without a Transformation payload still reaches
        /// TfCanLink with a null tfDragging.
        /// </summary>
        private void PictureBoxDragEnter(object sender, DragEventArgs e)
        {
            Transformation tfDragging = e.Data.GetData(typeof (Transformation)) as Transformation;
            Transformation tfTarget = ((PictureBox) sender).Tag as Transformation;
            if (tfDragging != null && tfDragging.Equals(tfTarget))
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (BL.Job.TfCanLink(DataManager.CurrentJob, tfDragging, tfTarget, false))
            {
                e.Effect = DragDropEffects.Link;
            }
        }

        /// <summary>
        /// Every mouse button selects the transformation first. The left button then starts the
        /// drag with the transformation as payload, and DoDragDrop blocks until the drop ends. The
        /// right button's context menu comes from SetPopupContextMenu.
        /// </summary>
        private void PictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            Transformation tf = ((PictureBox) sender).Tag as Transformation;
            _iFormMain.DataToScreen(DataManager.CurrentJob, tf, DataManager.CurrentSource, DataManager.CurrentFilter,
                typeof(Transformation), RefreshType.NoneOrAuto);
            if (e.Button == MouseButtons.Left)
            {
                _xtraScrollableControlJobCanvas.DoDragDrop(tf, DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        /// <summary>
        /// Clicking the label selects the transformation like clicking its icon, but it passes null
        /// for source and filter instead of keeping the current ones, and it starts no drag.
        /// </summary>
        private void LabelMouseDown(object sender, MouseEventArgs e)
        {
            Label imageLabel = (Label)sender;
            Transformation tf = imageLabel.Tag as Transformation;
            _iFormMain.DataToScreen(DataManager.CurrentJob, tf, null, null,
                typeof(Transformation), RefreshType.NoneOrAuto);
        }

        /// <summary>
        /// Restores every panel of the link to its AutoLink colour and sends it back. The panel
        /// that equals the form's PopupControl is skipped, so it keeps the highlight colour.
        /// </summary>
        private void PanelControlMouseLeave(object sender, EventArgs e)
        {
            PanelControl panelControl = sender as PanelControl;
            if (panelControl != null)
            {
                Transformation transformation = panelControl.Tag as Transformation;
                if (transformation != null)
                {
                    foreach (PanelControl pc in _panelControls.Where(p => p.Tag.Equals(transformation)))
                    {
                        if (_iFormMain.PopupControl != pc)
                        {
                            pc.BackColor = transformation.AutoLink ? _connectorColorAuto : _connectorColorManual;
                            pc.SendToBack();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All panels tagged with the same transformation turn red and come to the front, so the
        /// whole elbow highlights as one piece, whichever segment the mouse entered.
        /// </summary>
        private void PanelControlMouseEnter(object sender, EventArgs e)
        {
            PanelControl sendPanel = sender as PanelControl;
            if (sendPanel != null)
            {
                foreach (PanelControl panels in _panelControls.Where(p => p.Tag.Equals(sendPanel.Tag)))
                {
                    panels.BackColor = _connectorColorHighLighted;
                    panels.BringToFront();
                }
            }
        }

        /// <summary>
        /// Returns without drawing when the parent id matches no transformation in the job. X + 20
        /// is the icon centre (4 px offset plus half of 32), and Y + 10 for the parent is its icon
        /// top. The elbow is pc1, which runs 18 px down from tl to m; pc2, the horizontal at that
        /// height; and pc3, which runs from mp to the parent's Y with a height of tlp.Y - mp.Y.
        /// </summary>
        private void TfAddConnectionControls(Job job, Transformation transformation)
        {
            Transformation tfParent = job.Transformations.Find(t => t.Id == transformation.DependentTransformationId.GetValueOrDefault(0));
            if (tfParent == null)
            {
                return;
            }

            Point tl = new Point(transformation.DiagramPosX + 20 + _xtraScrollableControlJobCanvas.AutoScrollPosition.X, 
                transformation.DiagramPosY + 59 + _xtraScrollableControlJobCanvas.AutoScrollPosition.Y); //TL = TopLeft
            Point tlp = new Point(tfParent.DiagramPosX + 20 + _xtraScrollableControlJobCanvas.AutoScrollPosition.X, 
                tfParent.DiagramPosY + 42 - 32 + _xtraScrollableControlJobCanvas.AutoScrollPosition.Y); //TLP = TopLeftParent

            Point m = new Point(tl.X, tl.Y + 18);  // m = middle
            Point mp = new Point(tlp.X, tl.Y + 18);

            // "|" Create and draw PanelControl
            PanelControl pc1 = TfConnectorPartCreate(transformation);
            _xtraScrollableControlJobCanvas.Controls.Add(pc1);
            pc1.Location = tl;
            pc1.Size = new Size(3, m.Y - tl.Y);

            // "-" Create and draw PanelControl
            PanelControl pc2 = TfConnectorPartCreate(transformation);
            _xtraScrollableControlJobCanvas.Controls.Add(pc2);
            // The bar reaches over the parent's vertical, so a parent straight above or below gets a
            // 3 px square: Mono keeps a panel's default 200 x 100 size when it is first sized 0 wide.
            if (m.X <= mp.X) // "-" Draw left to right
            {
                // Left to right, the bar starts at m and is 3 px wider than the gap, so it ends on
                // the right edge of pc3. Example: m.X 120 and mp.X 220 give width 103, spanning
                // 120 to 222.
                pc2.Location = m;
                pc2.Size = new Size(mp.X - m.X + 3, 3);
            }
            else // "-" Draw right to left
            {
                // Right to left, the bar starts just past pc3 and ends at m.X. Example: mp.X 20
                // and m.X 120 give left 23 and width 100, spanning 23 to 122, which covers pc1's
                // 120 to 122.
                pc2.Top = mp.Y;
                pc2.Left = mp.X + 3;
                pc2.Size = new Size(m.X - mp.X, 3);
            }

            // "|" Create and draw PanelControl
            PanelControl pc3 = TfConnectorPartCreate(transformation);
            _xtraScrollableControlJobCanvas.Controls.Add(pc3);
            pc3.Location = mp;
            pc3.Size = new Size(3, tlp.Y - mp.Y);

            // Event Create
            TfConnectorPartEventsAdd(new[] {pc1, pc2, pc3}, transformation);
        }

        /// <summary>
        /// Creates a panel with its colour, popup menu and tracked-list entry. The caller must add
        /// it to the canvas and set its bounds.
        /// </summary>
        private PanelControl TfConnectorPartCreate(Transformation tf)
        {
             PanelControl pc = new PanelControl
                {
                    Tag = tf,
                    BackColor = tf.AutoLink ? _connectorColorAuto : _connectorColorManual,
                    BorderStyle = BorderStyles.NoBorder
                };
            _ribbonControl.Manager.SetPopupContextMenu(pc, _popupMenuTfLink);
            _panelControls.Add(pc);
            return pc;
        }

        /// <summary>
        /// The Tag filter passes all three panels built by TfAddConnectionControls, since each is
        /// tagged with the same transformation.
        /// </summary>
        private void TfConnectorPartEventsAdd(IList<PanelControl> panelControls, Transformation transformation)
        {
            foreach (PanelControl pc in panelControls.Where(p => p.Tag.Equals(transformation)))
            {
                pc.MouseEnter += PanelControlMouseEnter;
                pc.MouseLeave += PanelControlMouseLeave;
            }
        }

        /// <summary>
        /// Scrolls the current icon, then its label, into view, so the label below the icon ends up
        /// visible too. Refresh forces a repaint, and the repaint restarts the overlay timer.
        /// </summary>
        public void JobCanvasScrollTfIntoView()
        {
            if (DataManager.CurrentTransformation == null)
            {
                return;
            }

            Control c = _pictureBoxes.FirstOrDefault(p => p.Tag != null && p.Tag.Equals(DataManager.CurrentTransformation));
            if (c != null)
            {
                _xtraScrollableControlJobCanvas.ScrollControlIntoView(c);
            }

            c = _xtraScrollableControlJobCanvas.Controls.OfType<Label>().FirstOrDefault(p => p.Tag != null && p.Tag.Equals(DataManager.CurrentTransformation));
            if (c != null)
            {
                _xtraScrollableControlJobCanvas.ScrollControlIntoView(c);
            }

            _xtraScrollableControlJobCanvas.Refresh();
        }

        /// <summary>
        /// Draws straight onto the canvas through CreateGraphics instead of inside a Paint event,
        /// so the next canvas paint erases these marks. That is why every Paint restarts the timer
        /// to redraw them 100 ms later. Clear wipes the previous overlay first, and the timer stops
        /// here so each tick paints once.
        /// </summary>
        private void JobCanvasPaint()
        {
            _timerJobCanvasPaint.Stop();

            using (Graphics gr = _xtraScrollableControlJobCanvas.CreateGraphics())
            {
                gr.Clear(_xtraScrollableControlJobCanvas.BackColor);

                //Draw line above root-transformations
                PictureBox pictureBox = _pictureBoxes.FirstOrDefault(p => p.Tag is Transformation && (p.Tag as Transformation).ExecLevel == 0); //2021.03.15
                if (pictureBox != null)
                {
                    int lineTop = pictureBox.Top - 16;
                    using (Pen p = new Pen(Color.DarkKhaki, 2))
                    {
                        p.DashStyle = DashStyle.Dot;
                        gr.DrawLine(p, 0, lineTop, _xtraScrollableControlJobCanvas.Width, lineTop);
                    }
                }

                foreach (PictureBox pb in _pictureBoxes)
                {
                    Transformation transformation = pb.Tag as Transformation;
                    if (transformation != null)
                    {
                        //Own logic for the currentTransformation
                        if (transformation == DataManager.CurrentTransformation)
                        {
                            Color color = Color.Khaki;
                            pb.BackColor = color;
                            int b = 3;
                            using (Pen p = new Pen(color, b))
                            {
                                gr.DrawRectangle(p, pb.Left - b + 1, pb.Top - b + 1, pb.Width + b, pb.Height + b);
                            }
                        }
                        else
                        {
                            pb.BackColor = _xtraScrollableControlJobCanvas.BackColor;
                        }

                        // A transformation with any Esi source gets a dashed black frame 3 px
                        // outside its icon.
                        if (transformation.Sources.Exists(s => s.Esi))
                        {
                            using (Pen bl = new Pen(Color.Black))
                            {
                                bl.DashStyle = DashStyle.Dash;
                                gr.DrawRectangle(bl, pb.Left - 3, pb.Top - 3, pb.Width + 6, pb.Height + 6);
                            }
                        }

                        // A source path that does not start with "http" in any letter case, which
                        // also excludes "https", and contains * or ? marks the transformation with
                        // the "Multiple" icon.
                        if (transformation.Sources.Exists(s => s.SourcePath != null && !s.SourcePath.ToLower().StartsWith("http") && (s.SourcePath.Contains("*") || s.SourcePath.Contains("?"))))
                        {
                            gr.DrawImage(_imageCollectionJobDiagram.Images["Multiple"], pb.Left + 11, pb.Top - 10, 32, 32);
                        }

                        // The time of day of 2000-01-01 is midnight, so any nonzero time of day
                        // shows the Timer icon. A null PollingInterval makes the lifted comparison
                        // false, so no icon is drawn.
                        if (transformation.PollingInterval?.TimeOfDay.CompareTo(new DateTime(2000, 1, 1).TimeOfDay) > 0)
                        {
                            gr.DrawImage(_imageCollectionJobDiagram.Images["Timer"], pb.Left + 32, pb.Top + 22, 12, 12);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A burst of paints only keeps pushing the timer back, so the overlay is drawn once, 100
        /// ms after the last paint.
        /// </summary>
        private void JobCanvas_Paint(object sender, PaintEventArgs e)
        {
            _timerJobCanvasPaint.Stop();
            _timerJobCanvasPaint.Start();
        }
    }
}
