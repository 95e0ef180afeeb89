/*
 * A TextBox that selects all its text on Ctrl+A, through its own KeyDown handler checking the key
 * name "A".
 */
using System.Windows.Forms;

namespace UI
{
    internal class NpTextBox : TextBox
    {
        public NpTextBox()
        {
            KeyDown += new KeyEventHandler(NpTextBox_KeyDown);
        }

        private void NpTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if ("A" == e.KeyCode.ToString()) this.SelectAll();
            }
        }
    }
}
