/*
 * Holds the scheduling state of one job and transformation pair: an optional start time, running
 * and removal flags, the Task doing the work and a cancellation source the item owns. Job and
 * Transformation are fixed at construction, and the other fields are set by the code that
 * schedules the item. Dispose releases only the cancellation source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BL.Enums;
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary;

namespace BL
{
    internal class PriorityItem : IDisposable
    {
        internal readonly DTO.Job Job;
        internal readonly DTO.Transformation Transformation;
        internal readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        internal DateTime? StartTime;

        internal bool IsRunning;
        internal bool ToBeRemoved;
        internal Task Task;

        internal PriorityItem(DTO.Job job, DTO.Transformation transformation, DateTime? startTime, bool isRunning, bool toBeRemoved)
        {
            Job = job;
            Transformation = transformation;
            StartTime = startTime;
            IsRunning = isRunning;
            ToBeRemoved = toBeRemoved;
        }

        public void Dispose()
        {
            if (CancellationTokenSource != null)
                CancellationTokenSource.Dispose();
        }
    }
}
