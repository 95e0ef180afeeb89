/*
 * Lets the docking manager suspend and resume redrawing of a control by calling the base class's
 * non-public SetRedraw through reflection, and only once the manager is initialized.
 */
#region Using Directives
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
#endregion Using Directives

namespace UI
{
  /// <summary>
  /// Custom DockManager in which redrawing is possible.
  /// </summary>
  internal class CustomDockManager : DockManager
  {
    #region Fields

    /// <summary>
    /// Looked up once per instance; the calls below pass the control and a flag, false to suspend
    /// and true to resume.
    /// </summary>
    private readonly MethodInfo _mi = typeof(DockManager).GetMethod("SetRedraw", BindingFlags.Instance | BindingFlags.NonPublic);

    #endregion Fields

    protected override void SuspendRedraw(Control control)
    {
      if (!IsInitialized)
      {
        return;
      }
      _mi.Invoke(this, new object[] { control, false });
      }


    protected override void ResumeRedraw(Control control)
    {
      if (control == null)
      {
        return;
      }
      if (!IsInitialized)
      {
        return;
      }
      _mi.Invoke(this, new object[] { control, true });

      if (control.IsHandleCreated)
      {
        control.Refresh();
      }
    }
  }
}
