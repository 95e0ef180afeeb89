using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace UI
{
    /// <summary>
    /// Lets the mouse wheel scroll an XtraScrollableControl also while the pointer is over one of
    /// its child controls (the job canvas is covered with picture boxes and labels). Shift+wheel
    /// scrolls sideways.
    /// </summary>
    public class DxScrollHelper
    {
        private readonly XtraScrollableControl _scrollableControl;

        public DxScrollHelper(XtraScrollableControl scrollableControl)
        {
            _scrollableControl = scrollableControl;
        }

        public void EnableScrollOnMouseWheel()
        {
            _scrollableControl.MouseWheel += ScrollableControl_MouseWheel;
            _scrollableControl.MouseEnter += ScrollableControl_MouseEnter;
            foreach (Control control in _scrollableControl.Controls)
                HookChild(control);
            // The canvas is rebuilt on every refresh, so children added later are hooked too.
            _scrollableControl.ControlAdded += (sender, e) => HookChild(e.Control);
            _scrollableControl.ControlRemoved += (sender, e) => UnhookChild(e.Control);
        }

        private void HookChild(Control control)
        {
            control.MouseWheel += ScrollableControl_MouseWheel;
            control.MouseEnter += ScrollableControl_MouseEnter;
        }

        private void UnhookChild(Control control)
        {
            control.MouseWheel -= ScrollableControl_MouseWheel;
            control.MouseEnter -= ScrollableControl_MouseEnter;
        }

        private void ScrollableControl_MouseEnter(object sender, EventArgs e)
        {
            // Wheel messages go to the focused control, so the canvas takes the focus unless an
            // editor on the form is being typed in.
            Form form = _scrollableControl.FindForm();
            if (form != null && form.ContainsFocus && !(form.ActiveControl is BaseEdit))
                _scrollableControl.Focus();
        }

        private void ScrollableControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (sender != _scrollableControl && e is HandledMouseEventArgs handled)
                handled.Handled = true;
            if (sender == _scrollableControl) return; // the control scrolls itself
            // AutoScrollPosition reads negative and is set positive.
            Point position = new Point(-_scrollableControl.AutoScrollPosition.X, -_scrollableControl.AutoScrollPosition.Y);
            if (Control.ModifierKeys == Keys.Shift)
                position.X = Math.Max(0, position.X - e.Delta);
            else
                position.Y = Math.Max(0, position.Y - e.Delta);
            _scrollableControl.AutoScrollPosition = position;
        }
    }
}
