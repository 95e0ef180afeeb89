using System.Drawing;

namespace UI.Properties
{
    /// <summary>
    /// The program's own pictures. The image files are not in the sources, so each one is a blank
    /// placeholder of the size its callers draw it at.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Cylerio
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap Actions_edit_clear_list
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap Refresh
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap group_16x16
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap group_32x32
        {
            get { return new Bitmap(32, 32); }
        }
    }
}
