using System;
using System.Threading;
using DTO.Enums;

namespace BL.Filters
{
    /// <summary>
    /// The filters of the dummy operations: pause, or raise an error on purpose to test how a job
    /// behaves when a step fails.
    /// </summary>
    public static class DummyFilters
    {
        /// <summary>Runs the filters in their order; cancellation ends a pause at once.</summary>
        internal static void ApplyFilters(DTO.Transformation dtoTransformation, CancellationToken token)
        {
            foreach (DTO.Filter filter in dtoTransformation.Filters)
            {
                token.ThrowIfCancellationRequested();
                switch (filter.FilterDefNameAsEnum)
                {
                    case FilterDefName.Wait:
                    case FilterDefName.JustWait:
                        JustWait(int.Parse(filter.GetPropertyByEnum(PropertyDefName.WaitTimeSec).PropertyValue), token);
                        break;
                    case FilterDefName.ThrowException:
                        ThrowException(filter.GetPropertyByEnum(PropertyDefName.Message).PropertyValue);
                        break;
                    default:
                        throw new ApplicationException("unsupported Filter: [" + filter.FilterDefName + "]");
                }
            }
        }

        /// <summary>Waits the given number of seconds, or until the token is cancelled.</summary>
        internal static void JustWait(int waitTimeSec, CancellationToken token)
        {
            token.WaitHandle.WaitOne(TimeSpan.FromSeconds(waitTimeSec));
            token.ThrowIfCancellationRequested();
        }

        /// <summary>Throws an ApplicationException with the given message.</summary>
        internal static void ThrowException(string message)
        {
            throw new ApplicationException(message);
        }
    }
}
