/*
 * Hosts a live Excel instance inside a Windows Forms control so a workbook can be shown and
 * captured as a picture. Init starts Excel through COM, switches the thread culture to en-US,
 * moves Excel's main window into this control and records the owning process. OpenFile calls Init
 * on first use and opens a workbook read-only. RangeToBitmap copies the current Excel selection
 * through the clipboard, and ScreenToBitmap copies the control's screen area. CloseExcel quits
 * Excel, kills the process if it is still running and resets the viewer so the next OpenFile
 * starts Excel again; it runs when the control's handle is destroyed. Init, OpenFile, CloseExcel
 * and the resize handler retry failed calls once per second, giving up after TimeOutSec retries.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Common;
using DTO.Enums;
using Excel = Microsoft.Office.Interop.Excel;
using Timer = System.Windows.Forms.Timer;

namespace BL.Transformations
{
    /// <summary>
    /// class to enable excel embedding
    /// </summary>
    public class ExcelViewer : Control
    {
        #region DLL import
        // Declare the SetParent API Function
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        //constants from spy++
        private const int SWP_FRAMECHANGED = 0x0020;
        /// <summary>
        /// SWP_DRAWFRAME carries the same bit as SWP_FRAMECHANGED, so passing it to SetWindowPos
        /// makes Windows recompute the frame after the style change in Init.
        /// </summary>
        private const int SWP_DRAWFRAME = 0x0020;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOZORDER = 0x0004;
        /// <summary>
        /// GWL_STYLE selects the window style value for GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GWL_STYLE = (-16);
        private const int WS_CAPTION = 0x00C00000;
        private const int WS_THICKFRAME = 0x00040000;
        private const int WS_SIZEBOX = 0x00040000;
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("User32", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        #endregion

        #region instance variables
        /// <summary>
        /// Counts retries rather than measuring time. Each failed attempt sleeps one second, so the
        /// default 5 allows six attempts and about five seconds of waiting before an
        /// ApplicationException.
        /// </summary>
        [Description("Timeout in seconds after which the viewer will stop retrying failed communication with Excel.")]
        public int TimeOutSec { get; set; } = 5;

        /// <summary>
        /// _application, _workbooks and _workbook are COM references released in CloseExcel.
        /// _process is the Excel process found from its window and is used to wait for it or kill
        /// it.
        /// </summary>
        private Excel.Application _application;
        private Process _process;
        private IntPtr _excelHandle;
        /// <summary>
        /// Set by Init and cleared by CloseExcel, so OpenFile starts a fresh Excel after each
        /// close.
        /// </summary>
        private bool _initialized;
        private Excel.Workbooks _workbooks;
        private Excel.Workbook _workbook;
        private readonly object _missing = Type.Missing;
        /// <summary>
        /// Holds the culture that was current before Init switched the thread to en-US.
        /// </summary>
        private CultureInfo _threadCulture;
        private const int SWP_NOACTIVATE = 0x0010;
        #endregion

        public Excel.Application Application
        {
            get { return _application; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public ExcelViewer()
        {
            // Keeps the embedded Excel window sized to the control whenever the control is
            // resized.
            Resize += ExcelViewer_Resize;
        }

        /// <summary>
        /// Each failure tears down a half-created Excel before the next attempt, so a retry never
        /// reuses an Application whose setup threw.
        /// </summary>
        private void Init()
        {
            var i = 0;
            for (; ; )
            {
                try
                {
                    _threadCulture = Thread.CurrentThread.CurrentCulture;
                    //the double comma format from local cultures is the enemy of export to csv
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(@"en-US");

                    //start Excel and get Application object.
                    _application = new Excel.Application();
                    //Excel starts hidden. Let's make it visible.
                    _application.WindowState = Excel.XlWindowState.xlNormal;
                    _application.Visible = true;

                    // Hwnd is the handle of Excel's main window, which is the window moved into
                    // this control.
                    _excelHandle = new IntPtr(_application.Hwnd);
                    // An Excel without a window of its own (Hwnd 0) is not embedded.
                    if (_excelHandle != IntPtr.Zero)
                    {
                        // Makes Excel's window a child of this control. Reading this.Handle
                        // creates the control's handle if it does not exist yet.
                        SetParent(_excelHandle, this.Handle);

                        var value = GetWindowLong(_excelHandle, GWL_STYLE);
                        // Each XOR flips a style bit rather than clearing it, so the result
                        // depends on the bits Excel's window already has; the caption bit, for
                        // example, is removed only if it was set.
                        value = (value ^ WS_CAPTION);
                        value = (value ^ WS_THICKFRAME);
                        value = (value ^ WS_SIZEBOX);
                        SetWindowLong(_excelHandle, GWL_STYLE, value);
                        // Places the window at the control's top-left corner and sizes it to the
                        // control's current Width and Height.
                        SetWindowPos(_excelHandle, new IntPtr(0), 0, 0, Width, Height, SWP_DRAWFRAME);

                        var pid = 0;

                        // The process id is taken from Excel's window, so
                        // CloseExcel can kill exactly this Excel instance if Quit does not end it.
                        GetWindowThreadProcessId(_excelHandle, out pid);

                        _process = Process.GetProcessById(pid);
                    }
                    _initialized = true;
                    break;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(@"ExcelViewer::Init:Exception: " + ex);
                    if (_application != null)
                    {
                        try
                        {
                            // Errors from Quit and release are ignored, because this step only
                            // discards the failed instance before the retry.
                            _application.Quit();
                            Marshal.ReleaseComObject(_application);
                        }
                        catch (Exception)
                        {
                        }
                        _application = null;
                        _excelHandle = IntPtr.Zero;
                    }

                    i++;
                    // With TimeOutSec = 5, failures one to five each sleep a second, and the sixth
                    // failure throws with the last exception's message.
                    if (i > TimeOutSec)
                    {
                        throw new ApplicationException("Unable to communicate with Excel. Message: " + ex.Message);
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// open a given file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="updateLinks"></param>
        /// <param name="refreshConnections"></param>
        public void OpenFile(string filename, bool updateLinks, bool refreshConnections)
        {
            // Excel is started on the first open and again after each CloseExcel.
            if (_initialized == false)
            {
                Init();
            }
            var i = 0;
            for (; ; )
            {
                try
                {
                    _workbooks = _application.Workbooks;
                    // The third argument opens the file read-only and the seventh ignores the
                    // read-only recommendation, so no prompt stops the automated open. updateLinks
                    // becomes the UpdateLinks argument.
                    _workbook = _workbooks.Open(
                        filename,
                        updateLinks,
                        true,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        true,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing);

                    //making active window visible (needed for version 2013 +)
                    var applicationVersion = new Version(_application.Version);
                    // When the opened workbook has no window, NewWindow gives it one, so the later
                    // ActiveWindow and selection calls in FormXlsBrowser have a window to act on.
                    if (applicationVersion.Major >= 15 && _application.Windows.Count == 0)
                    {
                        _workbook.NewWindow();
                    }

                    // RefreshAll runs only when requested, when the workbook has at least one
                    // connection and when its connections are not disabled.
                    if ((refreshConnections && _workbook.Connections.Count > 0) && !_workbook.ConnectionsDisabled)
                    {
                        _workbook.RefreshAll();
                    }
                    break;
                }
                catch (Exception ex)
                {
                    // A failed open is retried in full, including the Workbooks lookup, under the
                    // same TimeOutSec limit as Init.
                    System.Diagnostics.Trace.WriteLine(@"ExcelViewer::OpenFile:Exception: " + ex);
                    i++;
                    if (i > TimeOutSec)
                    {
                        throw new ApplicationException("Unable to communicate with Excel. Message: " + ex.Message);
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// close the prior started instance of excel
        /// </summary>
        /// <returns></returns>
        public void CloseExcel()
        {
            // The inner finally always clears the references, kills a still-running Excel and
            // resets _initialized, so even a failed close leaves the viewer ready for a new Init.
            // The outer retry loop only runs when that finally itself throws.
            var i = 0;
            for (; ; )
            {
                try
                {
                    try
                    {
                        // The cast to _Workbook selects the Close method, whose name Workbook also
                        // uses for an event. Passing false discards unsaved changes, such as
                        // refreshed connection data.
                        if (_workbook != null)
                        {
                            ((Excel._Workbook)_workbook).Close(false, _missing, _missing);
                            Marshal.ReleaseComObject(_workbook);
                            Marshal.ReleaseComObject(_workbooks);
                        }
                        if (_application != null)
                        {
                            _application.Quit();
                            Marshal.ReleaseComObject(_application);
                            // GC.Collect lets the remaining runtime wrappers be finalized so Excel
                            // can exit. WaitForExit then waits at most 5 seconds before the
                            // finally decides whether to kill the process.
                            GC.Collect();
                            _process.WaitForExit(5000);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(@"ExcelViewer::CloseExcel: Exception " + ex);
                        //this is the error when its closed by user - do nothing just nullify
                    }
                    finally
                    {
                        _workbook = null;
                        _workbooks = null;
                        _application = null;
                        // HasExited is checked so that only an Excel that survived Quit is killed.
                        if (_process != null && (_process.HasExited == false))
                        {
                            KillExcel();
                        }
                        _initialized = false;
                    }
                    break;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(@"ExcelViewer::CloseExcel: Exception " + ex);
                    i++;
                    if (i > TimeOutSec)
                    {
                        throw new ApplicationException("Unable to communicate with Excel. Message: " + ex.Message);
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// takes a snapshot of the control
        /// </summary>
        public Bitmap ScreenToBitmap()
        {
            // Captures whatever is on screen over the control, not Excel's own rendering, so the
            // owner form is raised first to keep other windows out of the picture.
            var bounds = this.RectangleToScreen(this.ClientRectangle);
            //create form to capture screen from, otherwise capture errormessage
            var ownerform = this.FindForm();
            if (ownerform != null)
            {
                ownerform.TopLevel = true;
                ownerform.TopMost = true;
                ownerform.BringToFront();
            }
            //make sure control isn't cropped by screensize
            bounds.Intersect(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea);
            // Bounds were cut to the primary screen's working area, so parts of the control
            // outside it are left out. A control wholly outside gives an empty size, which the
            // Bitmap constructor rejects.
            var screenshot = new Bitmap(bounds.Width, bounds.Height);
            using (var g = Graphics.FromImage(screenshot))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            return screenshot;
        }

        /// <summary>
        /// Returns a picture of Excel's current selection, or the PictureBox error image when
        /// copying throws or the clipboard holds no bitmap.
        /// </summary>
        public Bitmap RangeToBitmap()
        {
            Bitmap bitmap = new Bitmap(new PictureBox().ErrorImage);

            //first backup the current clipboard
            var bu = new ClipboardBackup();
            // The existing clipboard contents are saved before CopyPicture overwrites them and are
            // restored afterwards on both the success and the failure path.
            bu.Backup();
            try
            {
                // xlScreen with xlBitmap copies the selection as it appears on screen, in bitmap
                // form. The selection is whatever FormXlsBrowser.ApplyXlsFilters selected, and
                // clipboard access needs the STA thread that Do_Xls2Picture provides.
                Application.Selection.CopyPicture(Excel.XlPictureAppearance.xlScreen, Excel.XlCopyPictureFormat.xlBitmap);
                if (Clipboard.ContainsData(DataFormats.Bitmap))
                {
                    // Mono's clipboard does not hand back the Bitmap format; there the picture
                    // is read under its type name.
                    bitmap = (Clipboard.GetData(DataFormats.Bitmap) ?? Clipboard.GetData(typeof(Bitmap).FullName)) as Bitmap;
                }
            }
            catch (Exception)
            {
                //invalid range, return the errorimage
                bitmap = new Bitmap(new PictureBox().ErrorImage);
            }

            //restore the backup
            bu.Restore();
            return bitmap;
        }

        #region event handling


        private void KillExcel()
        {
            if (_process != null)
            {
                // Process.Kill ends Excel at once, without letting it clean up.
                _process.Kill();
            }
        }

        private void ExcelViewer_Resize(object sender, EventArgs e)
        {
            var i = 0;
            for (; ; )
            {
                try
                {
                    if (_excelHandle != IntPtr.Zero)
                    {
                        // SWP_NOACTIVATE resizes the embedded window without giving it focus. When
                        // no Excel window is recorded, the handler does nothing.
                        SetWindowPos(_excelHandle, new IntPtr(0), 0, 0, Width, Height, SWP_NOACTIVATE);
                    }
                    break;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(@"ExcelViewer::ExcelViewer_Resize: Exception " + ex);
                    i++;
                    if (i > TimeOutSec)
                    {
                        throw new ApplicationException("Unable to communicate with Excel. Message: " + ex.Message);
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>Raises the <see cref="Control.HandleDestroyed"/> event.</summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Excel is closed while its window is still a child of this control, before the base
            // handler raises HandleDestroyed.
            CloseExcel();
            base.OnHandleDestroyed(e);
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// components that need to be disposed
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// normal dispose routine
        /// </summary>
        /// <param name="disposing"></param>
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
            this.SuspendLayout();
            // 
            // ExcelViewer
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
