/*
 * Holds the UI's current selection as static, process-wide state: job, transformation, job cc,
 * source, filter and focused type. Only CurrentJob and CurrentTransformation notify, raising their
 * event on every set with the new value as sender, even when it is unchanged or null; the other
 * fields change silently.
 */
using System;
using DTO;

namespace UI
{

    public static class DataManager
    {
        public static event EventHandler TransformationChanged;
        public static event EventHandler JobChanged;

        private static Job _currentJob;
        private static Transformation _currentTransformation;
        public static Boolean ObserveChanges;
        public static JobCc CurrentJobCc;
        public static Source CurrentSource;
        public static Filter CurrentFilter;
        public static Type CurrentFocusedType;

        public static Job CurrentJob
        {
            get
            {
                return _currentJob;
            }
            set
            {
                _currentJob = value;
                if (JobChanged != null)
                {
                    // Handlers run synchronously inside the setter, so they already see the new
                    // value.
                    JobChanged(_currentJob, EventArgs.Empty);
                }
            }
        }

        public static Transformation CurrentTransformation
        {
            get
            {
                return _currentTransformation;
            }
            set
            {
                _currentTransformation = value;
                if (TransformationChanged != null)
                {
                    TransformationChanged(_currentTransformation, EventArgs.Empty);
                }
            }
        }
    }
}
