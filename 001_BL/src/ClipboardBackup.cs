using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Keeps a copy of the clipboard's content so that it can be put back after the clipboard was
    /// used for something else. Clipboard calls need an STA thread.
    /// </summary>
    public class ClipboardBackup
    {
        private DataObject _backup;

        /// <summary>
        /// Copies every format of the current clipboard content; an empty clipboard gives no copy.
        /// </summary>
        public void Backup()
        {
            _backup = null;
            var current = Clipboard.GetDataObject();
            if (current == null)
            {
                return;
            }
            _backup = new DataObject();
            foreach (var format in current.GetFormats(false))
            {
                // Some formats can be listed but not read; they are left out of the copy.
                try
                {
                    var data = current.GetData(format, false);
                    if (data != null)
                    {
                        _backup.SetData(format, false, data);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("ClipboardBackup::Backup: " + format + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Puts the copied content back, or empties the clipboard when there was none.
        /// </summary>
        public void Restore()
        {
            if (_backup == null || _backup.GetFormats().Length == 0)
            {
                Clipboard.Clear();
            }
            else
            {
                Clipboard.SetDataObject(_backup, true);
            }
        }
    }
}
