using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DTO;

namespace UI
{
    /// <summary>
    /// What the helpers, managers and group controls call back on the main window.
    /// </summary>
    public interface IFormMain : IWin32Window
    {
        JobCc CurrentJobCc { get; }
        Job CurrentJob { get; }
        Source CurrentSource { get; }
        Type CurrentFocusedType { get; }
        Control PopupControl { get; }

        void DataToScreen(Job job, Transformation transformation, Source source, DTO.Filter filter, Type focusedType, RefreshType refreshType);
        void JobCanvasRefresh(Job job, Transformation transformation, Source source, DTO.Filter filter, Type focusedType, RefreshType refreshType);
        void TfToTree(Job job, Transformation transformation, RefreshType refreshType);
        void TfStatusDisplayAll(Job job);
        void TreelistSetPopupMenu(TreeListNode node);
        void DeleteNodeFromTree(Job job);
        void RefreshCanvas();
        void ResultsAppend(string result, bool alert = true);
        void ResultsAppendLine(string result, bool alert = true);
        void ShowPopup();
        void PreviewAutoRefresh();
        void JobDelete(bool warn);
        void SourceDelete(bool askBeforeDelete);
        void FilterDelete(bool warn);
    }

    /// <summary>
    /// What DataToScreen rebuilds. A level flag refreshes that level only; the *AndChildren forms
    /// include every level below it. NoneOrAuto lets DataToScreen decide from what changed.
    /// </summary>
    [Flags]
    public enum RefreshType
    {
        NoneOrAuto = 0,
        JobCc = 1,
        Jobs = 2,
        Job = 4,
        Tfs = 8,
        Tf = 16,
        Sources = 32,
        Source = 64,
        Filters = 128,
        Filter = 256,
        FiltersAndChildren = Filters | Filter,
        SourcesAndChildren = Sources | Source,
        TfAndChildren = Tf | SourcesAndChildren | FiltersAndChildren,
        TfsAndChildren = Tfs | TfAndChildren,
        JobAndChildren = Job | TfsAndChildren,
        JobsAndChildren = Jobs | JobAndChildren,
        JobCcAndChildren = JobCc | JobsAndChildren
    }
}
