/*
 * Holds two helpers that turn a spreadsheet into a picture. NativeMethods.GetImage asks a COM
 * object to draw itself, through the IViewObject interface, onto a device context taken from a
 * destination image. Do_Xls2Picture fetches the source through LocalCache and runs FormXlsBrowser
 * in its own message loop on a separate STA thread. It waits for that thread with a timeout and
 * rethrows any worker error on the calling thread. It then saves the source record when timestamp
 * checking applies.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BL.Transformations
{
    public static class NativeMethods
    {
        /// <summary>
        /// destination must be an image that Graphics.FromImage accepts. The whole image is filled
        /// with backgroundColor and used as the drawing bounds.
        /// </summary>
        public static void GetImage(object obj, System.Drawing.Image destination, Color backgroundColor)
        {
            using (var bsGraphics = System.Drawing.Graphics.FromImage(destination))
            {
                var hdc = IntPtr.Zero;
                var r = new RECT { Left = 0, Top = 0, Right = destination.Width, Bottom = destination.Height };

                //anders blijft het beeld leeg en lijkt het alsof er niets woordt geconverteerd.
                bsGraphics.Clear(backgroundColor);

                try
                {
                    // The HDC stays locked until ReleaseHdc, which the finally guarantees even
                    // when Draw throws. An obj without IViewObject leaves v null, so the call
                    // throws.
                    hdc = bsGraphics.GetHdc();
                    var v = (obj as IViewObject);
                    // Aspect 1 is DVASPECT_CONTENT and lindex -1 asks for the whole object. The
                    // zero pointers give no target device or continue callback, so the object
                    // draws straight into r on hdc.
                    v.Draw(
                           (uint)1, -1, IntPtr.Zero,
                           IntPtr.Zero,
                           IntPtr.Zero,
                           hdc, ref r, IntPtr.Zero, IntPtr.Zero, 0);
                }
                finally
                {
                    if (hdc != IntPtr.Zero)
                    {
                        bsGraphics.ReleaseHdc(hdc);
                    }
                }
            }
        }

        /// <summary>
        /// Matches the Win32 RECT layout of four 32-bit integers, passed by reference to Draw.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// The GUID is that of the standard OLE IViewObject. Declaring only Draw works because Draw
        /// is the first method after IUnknown's.
        /// </summary>
        [ComImport]
        [Guid("0000010D-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IViewObject
        {
            void Draw(
                  [MarshalAs(UnmanagedType.U4)] uint dwAspect,
                  int lindex, IntPtr pvAspect,
                  [In] IntPtr ptd, IntPtr hdcTargetDev,
                  IntPtr hdcDraw,
                  [MarshalAs(UnmanagedType.Struct)] ref RECT
                  lprcBounds,
                  [In] IntPtr lprcWBounds, IntPtr pfnContinue,
                  [MarshalAs(UnmanagedType.U4)] uint dwContinue);
        }
    }

    class Do_Xls2Picture
    {
        private readonly DTO.Transformation _dtoTransformation;
        private readonly System.Threading.CancellationToken _token;

        public Do_Xls2Picture(DTO.Transformation dtoTransformation, System.Threading.CancellationToken token)
        {
            _dtoTransformation = dtoTransformation;
            _token = token;
        }

        /// <summary>
        /// Always returns an empty string; failures reach the caller as exceptions from
        /// DoXls2Picture.
        /// </summary>
        internal string Start(DTO.Source accessSource, int id, string source, string target)
        {
            bool checkTimestamp = false;
            if (Transformation.IgnoreCheckSourceTimestamp == false)
            {
                checkTimestamp = _dtoTransformation.CheckSourceTimestamp;
            }
            DoXls2Picture(accessSource, id, source, target, checkTimestamp);
            return "";
        }

        private void DoXls2Picture(DTO.Source accessSource, int id, string source, string target, bool checkSourceTimestamp)
        {
            string localSource;

            System.Exception threadException;
            _token.ThrowIfCancellationRequested();
            // The LocalCache is disposed only after the worker has finished or timed out, so its
            // cached file stays available while Excel reads it.
            using (var localCache = new LocalCache(source, id, accessSource, _token, checkSourceTimestamp))
            {
                localSource = localCache.CachedFileName;
                threadException = null;
                // An exception cannot cross threads, so the worker stores it for the caller to
                // rethrow after Join.
                var workerThread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        GetImageFromXls(localSource, target);
                    }
                    catch (Exception ex)
                    {
                        threadException = ex;
                    }
                });

                _token.ThrowIfCancellationRequested();
                // STA is needed for the Windows Forms message loop, the clipboard and the Excel
                // COM objects used in FormXlsBrowser. It must be set before Start.
                workerThread.SetApartmentState(System.Threading.ApartmentState.STA);
                workerThread.Start();
                //let the browser do its thing
                var timeOutSec = Math.Max(30, accessSource.TimeoutSec);
                if (workerThread.Join(TimeSpan.FromSeconds(timeOutSec)) == false)
                {
                    // Interrupt only takes effect when the worker blocks in a wait, sleep or join.
                    // A further 30 seconds then decides which of the two timeout messages is
                    // thrown.
                    workerThread.Interrupt();

                    if (workerThread.Join(TimeSpan.FromSeconds(30)) == true)
                    {
                        throw new ApplicationException("time out occurred getting image of xls: " + localSource + Environment.NewLine + "Action ended normally.");
                    }

                    throw new ApplicationException("time out occurred getting image of xls: " + localSource + Environment.NewLine + "Unable to end normally. If this keeps happening please inform your system administrator. It's recommended to restart the service.");
                }
                // A cancellation raised on the worker is not rethrown, so the method continues as
                // if the worker had succeeded.
                if (threadException != null && !(threadException is OperationCanceledException))
                {
                    throw threadException;
                }
                // Runs only after the worker ends without a rethrown error and only for
                // non-temporary sources, persisting accessSource through DAL.Source.Save.
                if (checkSourceTimestamp && accessSource.IsTemporary == false)
                {
                    using (var dbContext = DAL.DataBaseSupport.CreateDbContext())
                    {
                        DAL.Source.Save(accessSource, dbContext);
                    }
                }
            }
        }

        private void GetImageFromXls(string xlsSource, string destinationFilename)
        {
            // Run blocks until FormXlsBrowser closes itself. The form only logs its errors, so the
            // existence check below is what turns a failure into an exception.
            System.Windows.Forms.Application.Run(new FormXlsBrowser(_dtoTransformation, xlsSource, destinationFilename));
            if (System.IO.File.Exists(destinationFilename) == false)
            {
                throw new ApplicationException("Unable to create file: [" + destinationFilename + "] from: [" + xlsSource + "]");
            }
        }
    }
}
