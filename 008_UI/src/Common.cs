/*
 * Static WinForms helpers shared across the UI: dialogs for picking folders, files and colors,
 * replacing data bindings, checking for Windows administrator rights and restarting through UAC,
 * and saving and restoring window, splitter and dock-panel geometry as strings. Each geometry pair
 * is symmetric: the ToString method writes the text that the matching FromString method parses,
 * and every restore is skipped while Shift is held. The color picker keeps custom colors in a
 * static field that all calls share. Two nested classes attach behavior to a control: one cancels
 * expand and collapse on quick repeated clicks in a TreeView, the other shows a wait cursor for
 * the span of a using block.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using BL;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;
using Microsoft.Win32;
using MediaServerConstants;

namespace UI
{
    public static class Common
    {
        /// <summary>
        /// Custom colors from the last confirmed color dialog, handed to the next one so they
        /// survive between calls for the life of the process; null until the first confirmed pick.
        /// </summary>
        private static int[] _customColors;

        public static string DirectoryPicker(string defaultDirectory,bool showNewFolderButton)
        {
            // Stays null when the dialog is cancelled, so callers must treat null as no choice.
            string outputValue = null;

            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = "Select a folder";
                folderBrowserDialog.SelectedPath = defaultDirectory;
                folderBrowserDialog.ShowNewFolderButton = showNewFolderButton;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    outputValue = folderBrowserDialog.SelectedPath;
                }
            }
            return outputValue;
        }

        /// <summary>
        ///   Add a binding to a control and replace any existing binding on the same propertyName
        /// </summary>
        /// <param name = "control"></param>
        /// <param name = "propertyName"></param>
        /// <param name = "dataSource"></param>
        /// <param name = "dataMember"></param>
        public static void AddReplaceBinding(Control control, String propertyName, Object dataSource, String dataMember)
        {
            // The source is updated as soon as the bound property changes, and an empty string
            // serves as the null value.
            AddReplaceBinding(control, propertyName, dataSource, dataMember, DataSourceUpdateMode.OnPropertyChanged, String.Empty);
        }

        /// <summary>
        ///   Add a binding to a control and replace any existing binding on the same propertyName
        /// </summary>
        /// <param name = "control"></param>
        /// <param name = "propertyName"></param>
        /// <param name = "dataSource"></param>
        /// <param name = "dataMember"></param>
        /// <param name = "dataSourceUpdateMode"></param>
        /// <param name = "nullValue"></param>
        public static void AddReplaceBinding(Control control, String propertyName, Object dataSource, String dataMember, DataSourceUpdateMode dataSourceUpdateMode, Object nullValue)
        {
            // Walking backwards keeps the indices of unvisited bindings valid after RemoveAt;
            // every binding on propertyName is removed, not only the first.
            for (Int32 iBindingIdx = control.DataBindings.Count - 1; iBindingIdx >= 0; iBindingIdx--)
            {
                if (control.DataBindings[iBindingIdx].PropertyName == propertyName)
                {
                    control.DataBindings.RemoveAt(iBindingIdx);
                }
            }

            // A null dataSource only clears the old bindings, which makes this call a way to
            // unbind a property.
            if (dataSource != null)
            {
                // The true argument turns formatting on, so values are converted between the
                // source type and the type of the control property.
                Binding binding = new Binding(
                    propertyName,
                    dataSource,
                    dataMember, true, dataSourceUpdateMode, nullValue);

                control.DataBindings.Add(binding);
            }
        }

        public static void RefreshListBox(ListBox listBox)
        {
            // List boxes filled any other way are left alone.
            BindingSource bindingSource = listBox.DataSource as BindingSource;
            if (bindingSource == null)
            {
                return;
            }
            // Passing false re-reads the items only; the list's schema is treated as unchanged.
            bindingSource.ResetBindings(false);
        }

        /// <summary>
        ///   Determines whether the application needs to elevate.
        /// </summary>
        /// <returns>true if not running as an administrator; otherwise false.</returns>
        public static bool NeedsToElevate()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            // This should never occur, but we check anyway
            if (identity == null)
            {
                throw new ApplicationException("Unable to get your Windows identity");
            }

            // Check to see if we are in the Administrator role
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(identity);
            if (windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                // We are, so no need to do anything
                return false;
            }
            else
            {
                // We are not, so we need to re-run as an administrator
                return true;
            }
        }

        /// <summary>
        ///   Puts the application in elevated mode if needed.
        /// </summary>
        /// <param name = "commandParameters"></param>
        public static bool Elevated(string commandParameters)
        {
            // Returns true only when the process already has administrator rights, so callers
            // continue only on true.
            if (NeedsToElevate())
            {
                // Restarting elevated needs Windows' UAC; elsewhere the program can only say so.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    XtraMessageBox.Show(@"This needs administrator rights, and the program can't restart itself elevated here." + Environment.NewLine + @"Start it again as administrator (root).",
                        Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // If the elevated copy starts, this instance exits; false is returned either way,
                // because this process still lacks the rights.
                if (RunCommandElevated(Application.ExecutablePath, commandParameters))
                {
                    Application.Exit();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        ///   Determines whether there are write permissions for the specified file/directory path.
        /// </summary>
        /// <param name = "filePath">filepath of file/directory whose permissions are to be determined</param>
        /// <returns></returns>
        public static Boolean HasWritePermissions(string filePath)
        {
            try
            {
                // An existing file counts as writable if it opens for read and write; the handle
                // is closed at once and the content is not touched.
                if (File.Exists(filePath))
                {
                    using (File.Open(filePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                    }
                    return true;
                }
                if (Directory.Exists(filePath))
                {
                    // For a directory, a randomly named file with a one-byte buffer is created and
                    // deleted on close, so the test leaves nothing behind.
                    using (File.Create(Path.Combine(filePath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    {
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as access denied, is only traced and falls through to false; a
                // path that is neither an existing file nor an existing directory also yields
                // false.
                Trace.WriteLine(ex.Message);
            }
            return false;
        }

        public static bool RunCommandElevated(string fileName, string args)
        {
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            ProcessStartInfo psi = new ProcessStartInfo();
            // An administrator gets the plain "open" verb; anyone else gets "runas", which makes
            // Windows show the UAC prompt.
            if (pricipal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                psi.Verb = "open"; // run as
            }
            else
            {
                psi.Verb = "runas"; // Belongs to VISTA or Windows7 and  onlly opens a dialog to get elevated rights.			
            }

            psi.FileName = fileName;
            psi.Arguments = args;
            try
            {
                // Process.Start raises Win32Exception when the UAC prompt is refused, and that
                // case ends in false; other exceptions are not caught here.
                Process.Start(psi);
                return true;
            }
            catch (Win32Exception)
            {
            }
            return false;
        }

        public static void GeometryFromString(String thisWindowGeometry, Form formIn)
        {
            // Holding Shift while the form loads skips the restore and leaves the form's own
            // geometry.
            if (Control.ModifierKeys == Keys.Shift)
            {
                return;
            }

            // If the geometry string is empty we have nothing to restore,
            // so we just return without doing anything.
            if (String.IsNullOrEmpty(thisWindowGeometry))
            {
                return;
            }

            // Otherwise we split the string into its parts.
            String[] thisWindowGeometryParts = thisWindowGeometry.Split('|');
            // The text comes from GeometryToString as "X|Y|Width|Height|WindowState", e.g.
            // "100|50|800|600|Normal"; fewer than five parts throws IndexOutOfRangeException, and
            // a non-numeric part throws FormatException from Int32.Parse.
            String windowSTate = thisWindowGeometryParts[4];


            if (windowSTate == "Normal")
            {
                Point windowLocation = new Point(Int32.Parse(thisWindowGeometryParts[0]),
                                                 Int32.Parse(thisWindowGeometryParts[1]));
                Size windowSize = new Size(Int32.Parse(thisWindowGeometryParts[2]),
                                           Int32.Parse(thisWindowGeometryParts[3]));
                // Both helpers return true when the saved geometry fits the primary screen's
                // working area. With a 1920x1040 working area and "100|50|800|600|Normal",
                // 100+800=900 ≤ 1920 and 50+600=650 ≤ 1040, so both location and size are
                // restored.
                Boolean geometryIsLocationBizarre = GeometryIsBizarreLocation(windowLocation, windowSize);
                Boolean geometryIsSizeBizarre = GeometryIsBizarreSize(windowSize);

                if (geometryIsLocationBizarre && geometryIsSizeBizarre)
                {
                    formIn.Location = windowLocation;
                    // If the Form is not sizable, setting its Size will result in an exception.
                    if (formIn.FormBorderStyle == FormBorderStyle.Sizable ||
                        formIn.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    {
                        formIn.Size = windowSize;
                    }

                    // Manual start position keeps Windows from overriding the assigned Location
                    // when the form is shown.
                    formIn.StartPosition = FormStartPosition.Manual;
                    //We set the WindowState to Normal at the end. It seems if it's changed after
                    //the MainForm is set visible it can be put anywhere, but if it's changed before
                    //it also gets stored correctly.
                    formIn.WindowState = FormWindowState.Normal;
                }
                else
                {
                    // When the window would reach past the screen but its size fits, only the size
                    // is restored and the form keeps its default position; a size larger than the
                    // working area is ignored entirely.
                    if (geometryIsSizeBizarre &&
                        (formIn.FormBorderStyle == FormBorderStyle.Sizable ||
                         formIn.FormBorderStyle == FormBorderStyle.SizableToolWindow))
                    {
                        formIn.Size = windowSize;
                    }
                } 
            }
            else
            {
                // Any other state, such as Minimized, restores nothing, so a form is never
                // reopened minimized.
                if (windowSTate == "Maximized")
                {
                    // A fixed normal-state location is set before maximizing; the saved X, Y,
                    // width and height are not used in this case.
                    formIn.Location = new Point(100, 100);
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// True when a window of this size placed at loc lies wholly inside the primary working
        /// area, measured from its origin; any negative coordinate makes it false.
        /// </summary>
        private static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            return ((loc.X >= 0) && (loc.Y >= 0) &&
                    (loc.X + size.Width <= Screen.PrimaryScreen.WorkingArea.Width) &&
                    (loc.Y + size.Height <= Screen.PrimaryScreen.WorkingArea.Height));
        }

        /// <summary>
        /// True when the size fits both the width and the height of the primary working area,
        /// whatever the position.
        /// </summary>
        private static bool GeometryIsBizarreSize(Size size)
        {
            return ((size.Height <= Screen.PrimaryScreen.WorkingArea.Height) &&
                    (size.Width <= Screen.PrimaryScreen.WorkingArea.Width));
        }

        public static String GeometryToString(Form form)
        {
            // The window state is written by its enum name, such as "Normal" or "Maximized", which
            // are the strings GeometryFromString compares against.
            return form.Location.X + "|" + form.Location.Y + "|" + form.Size.Width + "|" + form.Size.Height + "|" +
                   form.WindowState;
        }

        internal static void SetSplitterGeometryFromString(String geometry, SplitContainerControl splitter)
        {
            if (Control.ModifierKeys == Keys.Shift)
            {
                return;
            }

            Int32 splitterPosition;
            // Text that is not an integer, including null or empty, leaves the splitter where it
            // is.
            if (!Int32.TryParse(geometry, out splitterPosition))
            {
                return;
            }
            splitter.SplitterPosition = splitterPosition;
        }

        internal static String SplitterGeometryToString(SplitContainerControl splitter)
        {
            return splitter.SplitterPosition.ToString();
        }

        internal static void SetDockpanelGeometryFromString(String geometry, DockPanel dockPanel)
        {
            if (Control.ModifierKeys == Keys.Shift)
            {
                return;
            }
            
            Int32 size = 0;
            if (!Int32.TryParse(geometry, out size))
            {
                return;
            }

            // Left and right docks store the width; every other docking style stores the height,
            // matching DockpanelGeometryToString.
            if (dockPanel.Dock == DockingStyle.Left || dockPanel.Dock == DockingStyle.Right)
            {
                dockPanel.Width = size;
            }
            else
            {
                dockPanel.Height = size;
            }
        }

        internal static String DockpanelGeometryToString(DockPanel dockPanel)
        {
            if (dockPanel.Dock == DockingStyle.Left || dockPanel.Dock == DockingStyle.Right)
            {
                return dockPanel.Width.ToString();
            }

            return dockPanel.Height.ToString();
        }

        internal static void MoveControls(Control controlFrom, Control controlTo)
        {
            // Going backwards means removal never shifts an unvisited index; the children
            // therefore arrive in controlTo in reverse order.
            for (Int32 i = controlFrom.Controls.Count - 1; i >= 0; i--)
            {
                Control control = controlFrom.Controls[i];
                controlFrom.Controls.Remove(control);
                controlTo.Controls.Add(control);
            }
        }

        internal static String ColorPicker(Form owner, String oldColorString)
        {
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.FullOpen = true;
            colorDialog.CustomColors = _customColors;
            colorDialog.FullOpen = false;
            // The dialog opens on the color named by oldColorString.
            Color color = BL.Common.GetColorFromNameOrHexValuestring(oldColorString);
            colorDialog.Color = color;
            // Cancel returns the input unchanged and keeps the earlier custom colors.
            if (colorDialog.ShowDialog(owner) == DialogResult.Cancel)
            {
                return oldColorString;
            }
            _customColors = colorDialog.CustomColors;
            // Color.Name gives a known color name such as "Red", or for other colors the ARGB
            // value as eight hex digits.
            return colorDialog.Color.Name;
        }

        internal static String FilePicker(Control owner, String currentFile, String title)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                String containingFolder = "";
                String filename = "";
                // For a path that BL.Common rejects, the dialog opens with no initial folder and
                // no file name.
                if (BL.Common.IsValidPath(currentFile, ""))
                {
                    containingFolder = Path.GetDirectoryName(currentFile);
                    filename = Path.GetFileName(currentFile);
                }

                // CheckFileExists makes the dialog refuse names of files that do not exist, and
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                openFileDialog.CheckFileExists = true;
                openFileDialog.InitialDirectory = containingFolder;
                openFileDialog.Multiselect = false;
                openFileDialog.ShowReadOnly = false;
                openFileDialog.Title = title;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.FileName = filename;
                // The dialog result is not checked; the FileName property is returned as it stands
                // when the dialog closes.
                openFileDialog.ShowDialog(owner);
                return openFileDialog.FileName;
            }
        }

        internal static void SetAllowCustomizationMenu(Control control, Boolean enabled)
        {
            // The method recurses through every descendant, so LayoutControls nested inside panels
            // or tabs are reached too.
            if (control as LayoutControl != null)
            {
                ((LayoutControl) control).AllowCustomizationMenu = enabled;
            }
            foreach (Control subControl in control.Controls)
            {
                SetAllowCustomizationMenu(subControl, enabled);
            }
        }

        internal static void ToggleSplitter(SplitContainerControl splitterItem, Int32 optimalSize)
        {
            // With optimalSize 200 the position cycles: 0 becomes 200, 200 becomes 0, and any
            // other value, such as 150, becomes 200.
            Int32 minimumSize = 0;
            if (splitterItem.SplitterPosition == minimumSize)
            {
                splitterItem.SplitterPosition = optimalSize;
            }
            else if (splitterItem.SplitterPosition == optimalSize)
            {
                splitterItem.SplitterPosition = minimumSize;
            }
            else
            {
                splitterItem.SplitterPosition = optimalSize;
            }
        }

        internal static Int32 CalcBestWidth(TreeList treeList, TreeListColumn treeListColumn)
        {
            TreeListOperationColumnBestWidth operation = new TreeListOperationColumnBestWidth(treeList, treeListColumn);
            // Graphics are attached before the pass over the nodes and released in finally, so
            // they are released even if the operation throws.
            treeList.ViewInfo.GInfo.AddGraphics(null);
            try
            {
                treeList.NodesIterator.DoOperation(operation);
            }
            finally
            {
                treeList.ViewInfo.GInfo.ReleaseGraphics();
            }
            // BestWidth is read only after the operation has visited the nodes.
            return operation.BestWidth;
        }

        internal static Form FormOpenOrActivate(Type formType)
        {
            // Only the exact runtime type matches, so a subclass of formType does not count; the
            // first match is activated and returned.
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType() == formType)
                {
                    form.Activate();
                    return form;
                }
            }

            // Otherwise a new instance is created by full type name through its parameterless
            // constructor and shown modelessly; the result is null when the created object is not
            // a Form.
            Form newForm = formType.Assembly.CreateInstance(formType.ToString()) as Form;
            if (newForm != null)
            {
                newForm.Show();
            }
            return newForm;
        }

        internal static void PathOpener(String path)
        {
            try
            {
                // Text without a colon that becomes a valid URL once prefixed is opened as an http
                // address; anything else must already be a valid path or URL.
                if (path.Contains(":") == false && BL.Common.IsValidUrl("http://" + path))
                {
                    path = "http://" + path;
                }
                else
                {
                    if (!BL.Common.IsValidPath(path, "") && !BL.Common.IsValidUrl(path))
                    {
                        throw new ApplicationException("This is not a valid path or url");
                    }
                }
                // Process.Start hands the path or URL to the shell, which opens it with the
                // associated program.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                // Every failure, including the validation above, reaches the user as a warning box
                // instead of an exception.
                XtraMessageBox.Show(ex.Message, Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        internal static Int32 GetMaxLengthNeeded(String text, Font font)
        {
            Int32 maxLength = 0;
            // A throwaway control supplies the Graphics used for measuring; both are disposed
            // after use.
            using (Control control = new Control())
            {
                using (Graphics graphics = control.CreateGraphics())
                {
                    // The result is the pixel width of the widest space-separated word; for "ab
                    // cdef" that is the width of "cdef", and empty text gives 0.
                    foreach (String s in text.Split(' '))
                    {
                        maxLength = Math.Max(graphics.MeasureString(s, font).ToSize().Width, maxLength);
                    }
                }
            }
            return maxLength;
        }

        internal static void SetButtonEditVisibility(ButtonEdit buttonEdit, bool autoLink, bool addressValid)
        {
            // Buttons are matched by Tag: "Explore" is hidden when autoLink is on, "Show" and
            // "Test" are visible only for a valid address, and other tags are left untouched.
            foreach (EditorButton button in buttonEdit.Properties.Buttons)
            {
                // A button without a Tag ends the whole method, so buttons after it keep their
                // current visibility.
                if (button == null || button.Tag == null)
                {
                    return;
                }

                if (button.Tag.Equals("Explore"))
                {
                    button.Visible = !autoLink;
                }
                else if (button.Tag.Equals("Show"))
                {
                    button.Visible = addressValid;
                }
                else if (button.Tag.Equals("Test"))
                {
                    button.Visible = addressValid;
                }
            }
        }

        #region Nested type: TreeDblClickPrevent

        /// <summary>
        /// Attached to a TreeView, it cancels an expand or collapse that follows a mouse down
        /// within the system double-click time, so a double click does not toggle nodes.
        /// </summary>
        public class TreeDblClickPrevent
        {
            private TreeView m_tv;
            /// <summary>
            /// Ticks of the last mouse down; reset to 0 after an allowed expand or collapse, so the
            /// next click starts a new pair.
            /// </summary>
            private long m_FirstMouseDownTime;
            private bool blnDoubleClick;

            public TreeDblClickPrevent(TreeView tv)
            {
                m_tv = tv;
                tv.BeforeExpand += tv_BeforeExpand;
                tv.MouseDown += tv_MouseDown;
                tv.BeforeCollapse += tv_BeforeCollapse;
            }

            private void tv_BeforeExpand(object sender, TreeViewCancelEventArgs e)
            {
                // Cancels only when the action is Expand and the latest mouse down was the second
                // of a quick pair.
                if (blnDoubleClick && e.Action == TreeViewAction.Expand)
                {
                    e.Cancel = true;
                }
                else
                {
                    m_FirstMouseDownTime = 0;
                }
            }

            private void tv_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
            {
                if (blnDoubleClick && e.Action == TreeViewAction.Collapse)
                {
                    e.Cancel = true;
                }
                else
                {
                    m_FirstMouseDownTime = 0;
                }
            }

            private void tv_MouseDown(object sender, MouseEventArgs e)
            {
                // DoubleClickTime is in milliseconds and one tick is 100 ns, so ×10000 converts
                // between them; with 500 ms the window is 5,000,000 ticks. After a reset to 0 the
                // difference is huge, so the next click counts as single.
                if (DateTime.Now.Ticks - m_FirstMouseDownTime <= SystemInformation.DoubleClickTime*10000L)
                {
                    blnDoubleClick = true;
                }
                else
                {
                    blnDoubleClick = false;
                }
                m_FirstMouseDownTime = DateTime.Now.Ticks;
            }
        }

        #endregion

        #region Nested type: WaitCursor

        /// <summary>
        /// Meant for a using block: the constructor sets the wait cursor on the control and
        /// globally, and Dispose puts both earlier values back.
        /// </summary>
        public class WaitCursor : IDisposable
        {
            private readonly bool _useWaitCursorOld;
            private readonly Control _control;
            private readonly Cursor _oldCursor;

            public WaitCursor(Control control)
            {
                _control = control;
                _oldCursor = Cursor.Current;
                _useWaitCursorOld = control.UseWaitCursor;
                control.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;
            }

            public void Dispose()
            {
                _control.UseWaitCursor = _useWaitCursorOld;
                Cursor.Current = _oldCursor;
            }
        }

        #endregion
    }
}
