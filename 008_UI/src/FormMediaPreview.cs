/*
 * Shows a media source as an image (a picture file, a web page rendered to a bitmap, or a
 * spreadsheet captured as a bitmap) and replays a transformation's filters up to the selected one,
 * so the window shows that step's intermediate result. Callers set MediaSource, DtoTransformation
 * and SelectedFilterIndex, then call one of the LoadAndRedraw methods. Each of these puts a base
 * image into pictureBox and ends in ApplyImageOperations, which bakes the earlier filters into the
 * bitmap and lays out the window for the selected one. Dragging the picture or resizing the window
 * updates the title through RefreshStatusInfo, and size or location changes call AutoApply. Window
 * geometry is restored from user settings in the constructor and saved on closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Helpers;
using BL;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using MediaServerConstants;

namespace UI
{
    public partial class FormMediaPreview : XtraForm
    {
        /// <summary>
        /// Transformation being previewed. When it is null, images are shown zoomed with no
        /// filters; the web page and spreadsheet loaders read its Sources and Filters, so they need
        /// it set.
        /// </summary>
        public DTO.Transformation DtoTransformation;
        /// <summary>
        /// Path or address of the media. The web page and spreadsheet loaders may replace it with a
        /// wildcard match and then with the result of GetUrlReference, and WebBrowser_Navigated
        /// overwrites it with the browser's current URL.
        /// </summary>
        public string MediaSource = string.Empty;
        /// <summary>
        /// Index into DtoTransformation.Filters of the filter being previewed; -1 shows the plain
        /// source. Filters before it are baked into the image, and the one at it decides the
        /// interactive layout.
        /// </summary>
        public int SelectedFilterIndex;
        public DateTime DateTimeNavCompleted;

        /// <summary>
        /// Mouse position inside pictureBox at the last left-button press; MouseMove offsets the
        /// picture by the difference from it.
        /// </summary>
        int _xMouseStart;
        int _yMouseStart;
        /// <summary>
        /// Registered as the form's context menu by the bar manager in Load, so it must be assigned
        /// before the form is shown.
        /// </summary>
        public PopupMenu DxPopupMenu;
        /// <summary>
        /// Optional callback raised when the picture size or location changes or the form is
        /// resized.
        /// </summary>
        public Action AutoApply;


        public FormMediaPreview()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the saved geometry replaces the designer's size
            // and position.
            Common.GeometryFromString(Properties.Settings.Default.GeometryFormPicturePreview, this);
        }

        private void FormMediaPreview_Load(object sender, EventArgs e)
        {
            // The prefix is added only when the title lacks it, so a caller-supplied prefixed
            // title is not doubled.
            if (!Text.StartsWith(Constants.ApplicationName))
            {
                Text = Constants.ApplicationName + " - " + Text;
            }
            barManager1.SetPopupContextMenu(this, DxPopupMenu);
        }

        private void FormPicturePreview_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cleared first so that any size or location event raised from here on no longer calls
            // the owner.
            AutoApply = null;
            Properties.Settings.Default.GeometryFormPicturePreview = Common.GeometryToString(this);
            Properties.Settings.Default.Save();
        }

        private void FormPicturePreview_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is enabled on the form, so Escape closes it even when a child control has
            // focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }

        }

        private void PictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons leave the previous start point unchanged.
            if (e.Button == MouseButtons.Left)
            {
                _xMouseStart = e.X;
                _yMouseStart = e.Y;
            }
        }

        private void PictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // The picture can only be dragged while the selected filter is Crop and the picture is
            // undocked, which is the layout ApplyImageOperations sets up for a selected Crop.
            if (
                e.Button == MouseButtons.Left
                && pictureBox.Dock == DockStyle.None
                && SelectedFilterIndex >= 0
                && SelectedFilterIndex < DtoTransformation.Filters.Count
                && DtoTransformation.Filters[SelectedFilterIndex].FilterDefNameAsEnum == DTO.Enums.FilterDefName.Crop
                )                                
            {
                // e.X is relative to the moving picture, so subtracting the press offset keeps the
                // grab point under the cursor. Example: pressed at X 50, mouse now at X 60, Left
                // goes from -100 to -90, and the reported crop X drops from 100 to 90.
                pictureBox.Left = pictureBox.Left + e.X - _xMouseStart;
                pictureBox.Top = pictureBox.Top + e.Y - _yMouseStart;
                // The new Left and Top also raise LocationChanged, which the designer wires to
                // PropertyChanged and so to AutoApply.
                RefreshStatusInfo();
            }
        }

        private void PictureBox1_SizeChanged(object sender, EventArgs e)
        {
            RefreshStatusInfo();
            if (AutoApply != null)
            {
                AutoApply();
            }
        }

        /// <summary>
        /// Builds the title-bar status from the selected filter, or from the media type when no
        /// filter is selected. Most sizes come from the form's ClientSize, because the Crop and
        /// Resize layouts make the client area the crop window or the target size. "no media"
        /// remains when nothing matches, for example an image type with no image loaded.
        /// </summary>
        private void RefreshStatusInfo()
        {
            string sizeInfo = "no media";
            if (DtoTransformation == null)
            {
                sizeInfo = "Size: " + ClientSize.Width + " x " + ClientSize.Height;
            }
            else
            {
                DTO.Filter f = null;
                if (SelectedFilterIndex >= 0) f = DtoTransformation.Filters[SelectedFilterIndex];

                if (f == null)
                {
                    if (DtoTransformation.TransformationDef.MediaType == DTO.Enums.MediaType.Image)
                    {
                        if (pictureBox.Image != null) sizeInfo = "Size: " + ClientSize.Width + " x " + ClientSize.Height;
                    }
                    else if (DtoTransformation.TransformationDef.MediaType == DTO.Enums.MediaType.WebPage)
                    {
                        if (webBrowser.Document != null)
                            sizeInfo = "Browsersize: " + webBrowser.ClientSize.Width + " x " + webBrowser.ClientSize.Height;
                    }
                    else if (DtoTransformation.TransformationDef.MediaType == DTO.Enums.MediaType.Excel)
                    {
                        sizeInfo = "Excel-sheet";
                    }
                }
                else if (f.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Border)
                {
                    // The bordered bitmap includes the thickness twice on each axis.
                    if (pictureBox.Image != null) sizeInfo = "Imagesize: " + pictureBox.Image.Width + " x " + pictureBox.Image.Height;
                }
                else if (f.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Browsersize)
                {
                    if (webBrowser.Document != null)
                        sizeInfo = "Browsersize: " + webBrowser.ClientSize.Width + " x " + webBrowser.ClientSize.Height;
                }
                else if (f.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Crop)
                {
                    // The crop rectangle is read back from the picture's negative offset. Example:
                    // Left -120, Top -30 and a 200 by 150 client area give "120, 30, 200, 150",
                    // the same CropX, CropY, Width and Height that ApplyImageOperations placed.
                    if (pictureBox.Image != null) sizeInfo = "Rectangle (x, y, w, h): " + -pictureBox.Left + ", " + -pictureBox.Top + ", " + ClientSize.Width + ", " + ClientSize.Height;
                }
                else if (f.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Resize)
                {
                    if (pictureBox.Image != null) sizeInfo = "Size: " + ClientSize.Width + " x " + ClientSize.Height;
                }
                else if (f.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Wait)
                {
                    sizeInfo = "Counting waittime";
                }
            }
            // Overwrites the whole title, including the prefix set in Load.
            Text = Constants.ApplicationName + " - preview. " + sizeInfo;
        }

        public void LoadAndRedrawImage()
        {
            // The early return for an empty source is inside the using block, so the wait cursor
            // is still restored.
            using (new Common.WaitCursor(this))
            {
                if (string.IsNullOrEmpty(MediaSource)) return;
                // The file is reloaded on every call, so filters are replayed on the original
                // image and not on an already filtered one.
                pictureBox.Image = JalteDor.ImageUtils.LoadImageFromFile(MediaSource);
                ApplyImageOperations();
            }
        }

        /// <summary>
        /// Earlier Crop and Resize filters change pictureBox.Image; a selected Crop or Resize only
        /// changes layout, so the user can drag the picture or size the window. Border and Rotate
        /// change the image whether or not they are selected. Filter types without a branch leave
        /// the image unchanged.
        /// </summary>
        private void ApplyImageOperations()
        {
            pictureBox.Visible = true;
            webBrowser.Visible = false;
             this.BackgroundImage = null;
            // With no transformation or no selected filter, the whole image is zoomed to fit a
            // docked picture in a fixed 1024 by 768 window.
            if (DtoTransformation == null || SelectedFilterIndex == -1)
            {
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                pictureBox.Dock = DockStyle.Fill;
                AutoSize = false;
                AutoSizeMode = AutoSizeMode.GrowOnly;
                Width = 1024;
                Height = 768;
                return;
            }

            // Default layout for replay: the form grows and shrinks to fit the picture at its
            // natural size at the origin; Crop and Resize override this.
            AutoScroll = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox.Dock = DockStyle.None;
            pictureBox.Location = new Point(0, 0);
            for (int f = 0; f <= SelectedFilterIndex; f++)
            {
                DTO.Filter df = DtoTransformation.Filters[f];
                if (df.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Border)
                {
                    // int.Parse throws on a thickness that is not a whole number.
                    int borderwidth = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.BorderThickness).PropertyValue);
                    Color bordercolor = BL.Common.GetColorFromNameOrHexValuestring(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.BorderColor).PropertyValue);
                    string borderValue = df.GetPropertyByEnum(DTO.Enums.PropertyDefName.BorderStyle).PropertyValue;
                    // A zero thickness or an empty color skips the drawing, but the layout step
                    // below still runs.
                    if (borderwidth > 0 && bordercolor != Color.Empty)
                    {
                        // The pen is centred on the rectangle outline, so insetting by half the
                        // thickness puts the stroke flush with the bitmap edge. Example: thickness
                        // 10 and a 200x100 image give a 220x120 bitmap and rectangle (5, 5, 210,
                        // 110), whose stroke covers x 0 to 10 and 210 to 220; the image is drawn
                        // at (10, 10).
                        Image bitmap = new Bitmap(pictureBox.Image.Width + borderwidth * 2, pictureBox.Image.Height + borderwidth * 2);
                        Graphics graphics = Graphics.FromImage(bitmap);
                        Pen pen = new Pen(bordercolor, borderwidth);
                        graphics.DrawRectangle(pen, new Rectangle(borderwidth / 2, borderwidth / 2, bitmap.Width - borderwidth, bitmap.Height - borderwidth));
                        graphics.DrawImage(pictureBox.Image, borderwidth, borderwidth);
                        pictureBox.Image = bitmap;
                    }
                    // The loop stops at SelectedFilterIndex, so this is true only when this filter
                    // is the selected one.
                    if (f >= SelectedFilterIndex)
                    {
                        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                        pictureBox.Location = new Point(0, 0);
                        AutoScroll = false;
                        pictureBox.ResetCursor();
                    }
                }
                else if (df.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Crop)
                {
                    // An earlier crop is cut into the image, so later filters work on the cropped
                    // result.
                    if (f < SelectedFilterIndex)
                    {
                        int recLeft = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropX).PropertyValue);
                        int recTop = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropY).PropertyValue);
                        int recWidth = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue);
                        int recHeight = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue);
                        Rectangle rectangle = new Rectangle(recLeft, recTop, recWidth, recHeight);
                        pictureBox.Image = JalteDor.ImageUtils.CutImage(pictureBox.Image, rectangle);
                    }
                    else
                    {
                        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                        pictureBox.Dock = DockStyle.None;
                        // The whole image is kept and shifted by the negative crop offset, so the
                        // client area acts as the crop window. Example: CropX 120, CropY 30 and
                        // 200x150 place the picture at (-120, -30) with a 200x150 client area.
                        pictureBox.Left = -int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropX).PropertyValue);
                        pictureBox.Top = -int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.CropY).PropertyValue);
                        ClientSize = new Size(int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue),
                            int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue));
                        pictureBox.Cursor = Cursors.SizeAll;
                        AutoScroll = false;
                        // AutoSize is switched off so the form keeps the crop size and does not
                        // grow to the full picture.
                        AutoSize = false;
                        AutoSizeMode = AutoSizeMode.GrowOnly;
                    }
                }
                else if (df.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Resize)
                {
                    if (f < SelectedFilterIndex)
                    {
                        int myWidth = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue);
                        int myHeight = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue);
                        // bool.Parse accepts only true or false in any letter case and throws on
                        // other text.
                        bool myKeepAspectRatio = bool.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.AspectRatioEnabled).PropertyValue);
                        pictureBox.Image = JalteDor.ImageUtils.ScaleImage(pictureBox.Image, myWidth, myHeight, myKeepAspectRatio);
                    }
                    else
                    {
                        int myWidth = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue);
                        int myHeight = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue);
                        // The image is stretched to fill the form at the target size, so resizing
                        // the window previews other sizes and RefreshStatusInfo reports the new
                        // ClientSize.
                        pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                        pictureBox.Dock = DockStyle.Fill;
                        pictureBox.ResetCursor();
                        ClientSize = new Size(myWidth, myHeight);
                        AutoSize = false;
                        AutoSizeMode = AutoSizeMode.GrowOnly;
                    }
                }
                else if (df.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Rotate)
                {
                    // Rotation is applied to the image whether or not this filter is the selected
                    // one.
                    int myRotationDegrees = int.Parse(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.RotateAngle).PropertyValue);
                    string myFlipType = df.GetPropertyByEnum(DTO.Enums.PropertyDefName.RotateResizeMode).PropertyValue;
                    Color myFillColor = BL.Common.GetColorFromNameOrHexValuestring(df.GetPropertyByEnum(DTO.Enums.PropertyDefName.RotateColor).PropertyValue);
                    pictureBox.Image = JalteDor.ImageUtils.RotateImage(pictureBox.Image, myRotationDegrees, myFlipType, myFillColor);
                    if (f >= SelectedFilterIndex)
                    {
                        pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                        pictureBox.Location = new Point(0, 0);
                        AutoScroll = false;
                        pictureBox.ResetCursor();
                    }
                }
            }
        }

        /// <summary>
        /// Renders the page to a bitmap with an HTML-to-image renderer, using the first source's
        /// timeout, authentication and proxy settings, then replays the filters on that bitmap.
        /// </summary>
        public void LoadAndRedrawWebPage()
        {
            using (new Common.WaitCursor(this))
            {
                if (string.IsNullOrEmpty(MediaSource)) return;

                // A .url source containing wildcards is resolved to the first matching file in its
                // directory, and no match throws. The pattern is the text after the directory and
                // its separator, so a source such as C:\links\*.url searches C:\links for *.url.
                if (MediaSource.ToLower().EndsWith(".url"))
                {
                    if (MediaSource.Contains("?") || MediaSource.Contains("*"))
                    {
                        string sourcepath = System.IO.Path.GetDirectoryName(MediaSource);
                        string sourcepattern = MediaSource.Substring(sourcepath.Length + 1);
                        var myfiles = System.IO.Directory.GetFiles(sourcepath, sourcepattern);
                        if (myfiles.Length < 1)
                        {
                            throw new ApplicationException("No matching sourcefile found");
                        }
                        else
                        {
                            MediaSource = myfiles[0];
                        }
                    }
                }


                // The result of GetUrlReference must be an absolute URI; a parse failure is
                // rethrown as ApplicationException with the original as inner exception.
                MediaSource = BL.Common.GetUrlReference(MediaSource);
                Uri uri;
                try
                {
                    uri = new Uri(MediaSource);
                }
                catch (UriFormatException e)
                {
                    throw new ApplicationException(e.Message, e);
                }


                // Only the first source is used, so an empty Sources list throws here.
                DTO.Source source = DtoTransformation.Sources[0];
                int timeOutSec = source.TimeoutSec;
                int fullPageLoadWaitTimeMilliSec = 0;
                int? myRenderMaxWidth = null;
                int? myRenderMaxHeight = null;
                // If several Wait or Browsersize filters exist, the last one's values are the ones
                // passed to the renderer.
                if (DtoTransformation.Filters != null)
                {
                    foreach (DTO.Filter filter in DtoTransformation.Filters)
                    {
                        // Each filter adds 5 to the timeout, and a Wait filter adds its
                        // wait time in milliseconds on top. For example, a 30 s source with a Wait filter
                        // of 2 s and one other filter gives 30 + 5 + 2000 + 5 = 2040. The
                        // renderer itself receives source.TimeoutSec, not this sum.
                        timeOutSec = timeOutSec + 5;
                        if (filter.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Wait)
                        {
                            // WaitTimeSec is converted to milliseconds for the renderer's wait
                            // after page load.
                            fullPageLoadWaitTimeMilliSec = int.Parse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.WaitTimeSec).PropertyValue) * 1000;
                            timeOutSec = timeOutSec + fullPageLoadWaitTimeMilliSec;
                        }
                        if (filter.FilterDefNameAsEnum == DTO.Enums.FilterDefName.Browsersize)
                        {
                            myRenderMaxWidth = int.Parse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Width).PropertyValue);
                            myRenderMaxHeight = int.Parse(filter.GetPropertyByEnum(DTO.Enums.PropertyDefName.Height).PropertyValue);
                        }
                    }
                }

                SyriVik.HtmlToImage.NpHtml2Image nphtml2image = new SyriVik.HtmlToImage.NpHtml2Image(
                  uri.OriginalString, null,
                  myRenderMaxWidth, myRenderMaxHeight,
                  fullPageLoadWaitTimeMilliSec, false, source.TimeoutSec
                  , source.AuthenticationEnabled, source.UserId, source.PassWord
                  , source.ProxyEnabled, source.ProxyAddress, source.ProxyPort, source.ProxyAuthenticationEnabled, source.ProxyUserName, source.ProxyPassword
                  );
                // The renderer's OnClosed handler is attached only while CreateImage runs, so a
                // close during rendering reaches it, and it is detached afterwards.
                Closed += nphtml2image.OnClosed;
                Image image = nphtml2image.CreateImage();
                // A null result keeps the previous picture.
                if (image != null)
                {
                    pictureBox.Image = image;
                }
                Closed -= nphtml2image.OnClosed;

                // The form can be closed while rendering, so the replay is skipped once it is
                // disposed.
                if (IsDisposed) return;

                // ApplyImageOperations has no branch for Wait or Browsersize, so these filters
                // only affect rendering.
                ApplyImageOperations();
            }
        }

        void FormPicturePreview_Resize(object sender, EventArgs e)
        {
            RefreshStatusInfo();
        }

        void PictureBox1_Resize(object sender, EventArgs e)
        {
            RefreshStatusInfo();
        }

        /// <summary>
        /// Later reloads use the navigated address because MediaSource is replaced with it, and the
        /// completion time is recorded.
        /// </summary>
        private void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Text = Constants.ApplicationName + " - preview. " + webBrowser.Url;
            MediaSource = webBrowser.Url.ToString();
            DateTimeNavCompleted = DateTime.Now;
        }

        /// <summary>
        /// Resolves the source the same way as LoadAndRedrawWebPage, then opens a modal spreadsheet
        /// browser and takes its bitmap as the picture.
        /// </summary>
        internal void LoadAndRedrawExcelSheet()
        {
            using (new Common.WaitCursor(this))
            {
                if (string.IsNullOrEmpty(MediaSource)) return;

                if (MediaSource.ToLower().EndsWith(".url"))
                {
                    if (MediaSource.Contains("?") || MediaSource.Contains("*"))
                    {
                        string sourcepath = System.IO.Path.GetDirectoryName(MediaSource);
                        string sourcepattern = MediaSource.Substring(sourcepath.Length + 1);
                        var myfiles = System.IO.Directory.GetFiles(sourcepath, sourcepattern);
                        if (myfiles.Length < 1)
                        {
                            throw new ApplicationException("No matching sourcefile found");
                        }
                        else
                        {
                            MediaSource = myfiles[0];
                        }
                    }
                }


                MediaSource = BL.Common.GetUrlReference(MediaSource);
                Uri uri;
                try
                {
                    uri = new Uri(MediaSource);
                }
                catch (UriFormatException e)
                {
                    throw new ApplicationException(e.Message, e);
                }

                // A spreadsheet is only rendered when the first filter is ExcelView. Otherwise
                // the current image is kept and no filters are replayed.
                if (DtoTransformation.Filters.Count == 0) return;
                if (DtoTransformation.Filters[0].FilterDefNameAsEnum != DTO.Enums.FilterDefName.ExcelView) return;

                using (BL.Transformations.FormXlsBrowser f = new BL.Transformations.FormXlsBrowser(DtoTransformation, MediaSource, ""))
                {
                    f.ShowDialog(this);
                    // BrowserBitmap is read after ShowDialog returns and before the dialog is
                    // disposed.
                    pictureBox.Image = f.BrowserBitmap;
                }
                // ExcelView at index 0 has no branch in ApplyImageOperations, so only the filters
                // after it change the captured image.
                ApplyImageOperations();
            }
        }

        /// <summary>
        /// Shared handler for the picture's LocationChanged and the form's SizeChanged; it only
        /// forwards to AutoApply when one is set.
        /// </summary>
        void PropertyChanged(object sender, EventArgs e)
        {
            if (AutoApply != null)
            {
                AutoApply();
            }
        }
    }
}
