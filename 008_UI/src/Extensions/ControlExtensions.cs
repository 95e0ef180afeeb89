/*
 * Runs a delegate on the thread that owns the control, marshalling it with BeginInvoke (returns at
 * once) or Invoke (waits) when called from another thread.
 */
using System;
using System.Windows.Forms;

namespace UI.Extensions
{
    internal static class ControlExtensions
    {
        public static void UiThreadBeginInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke((Delegate)code);
                return;
            }
            // On the owning thread the delegate runs directly and synchronously, in both methods.
            code();
        }

        public static void UiThreadInvoke(this Control control, Action code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke((Delegate)code);
                return;
            }
            code();
        }
    }

}
