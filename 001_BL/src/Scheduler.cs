using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BL.Enums;
using DTO.Enums;

namespace BL
{
    /// <summary>
    /// Runs the transformations of the enabled jobs: each one when its polling interval comes
    /// round, and each one that depends on another right after that one ended well. Results go
    /// to the log of the given mode.
    /// </summary>
    public class Scheduler
    {
        private readonly LogWriter _logWriter;
        private readonly List<PriorityItem> _priorityItems = new List<PriorityItem>();

        public Scheduler(LogMode logMode)
        {
            _logWriter = new LogWriter(logMode);
        }

        /// <summary>
        /// Loads the enabled jobs and runs their transformations by execution level until the
        /// token is cancelled; a cancel also cancels the running transformations, which are
        /// waited for. With keepRunning false every transformation runs once (those that depend
        /// on another after it) and the method returns when none is left to run.
        /// </summary>
        public void LaunchScheduler(CancellationToken token, bool keepRunning)
        {
            _logWriter.WriteMessage(0, "Scheduler started", "", SeverityFlag.Information);
            try
            {
                foreach (DTO.Job job in Job.GetAllEnabled(4))
                {
                    Job.CalcExecLevels(job);
                    foreach (DTO.Transformation transformation in job.Transformations.OrderBy(t => t.ExecLevel).ThenBy(t => t.SequenceNumber))
                    {
                        transformation.StatusAsEnum = TfStatus.WaitingToStart;
                        // A transformation that depends on another waits for it.
                        DateTime? startTime = transformation.DependentTransformationId.GetValueOrDefault(0) == 0 ? DateTime.Now : (DateTime?)null;
                        _priorityItems.Add(new PriorityItem(job, transformation, startTime, false, false));
                    }
                }

                while (!token.IsCancellationRequested)
                {
                    foreach (PriorityItem item in _priorityItems.Where(i => i.IsRunning && i.Task.IsCompleted).ToList())
                    {
                        EndItem(item, keepRunning);
                    }
                    foreach (PriorityItem item in _priorityItems.Where(i => !i.IsRunning && i.StartTime <= DateTime.Now)
                                 .OrderBy(i => i.Transformation.ExecLevel).ThenBy(i => i.StartTime).ToList())
                    {
                        StartItem(item);
                    }
                    foreach (PriorityItem item in _priorityItems.Where(i => i.ToBeRemoved).ToList())
                    {
                        _priorityItems.Remove(item);
                        item.Dispose();
                    }
                    if (!keepRunning && _priorityItems.All(i => !i.IsRunning && i.StartTime == null))
                    {
                        break;
                    }
                    token.WaitHandle.WaitOne(200);
                }
            }
            finally
            {
                foreach (PriorityItem item in _priorityItems.Where(i => i.IsRunning))
                {
                    item.CancellationTokenSource.Cancel();
                }
                foreach (PriorityItem item in _priorityItems.Where(i => i.IsRunning))
                {
                    try
                    {
                        item.Task.Wait();
                    }
                    catch (AggregateException) { }
                    item.Transformation.LastExecuted = DateTime.Now;
                }
                foreach (PriorityItem item in _priorityItems)
                {
                    item.Dispose();
                }
                _priorityItems.Clear();
                _logWriter.WriteMessage(0, "Scheduler stopped", "", SeverityFlag.Information);
            }
        }

        /// <summary>
        /// The status of the job's transformations in this scheduler, one line each (name: status
        /// info); empty when the job is not scheduled. Answers IJobGetStatusInfo (MSS hosts it).
        /// </summary>
        public string JobGetStatusInfo(int jobId)
        {
            return string.Join(Environment.NewLine, _priorityItems.ToArray().Where(i => i != null && i.Job.Id == jobId)
                .Select(i => i.Transformation.TransformationName + ": " + i.Transformation.Status + " " + i.Transformation.StatusInfo));
        }

        /// <summary>Runs the item's transformation on a task of its own.</summary>
        private void StartItem(PriorityItem item)
        {
            item.IsRunning = true;
            item.StartTime = null;
            item.Task = new TfTask(() =>
            {
                var transformationProcessor = new TransformationProcessor(item.Job, item.Transformation);
                transformationProcessor.OnResultready += _logWriter.WriteMessage;
                transformationProcessor.StartExecute(item.CancellationTokenSource.Token);
            }, TaskCreationOptions.LongRunning) { Transformation = item.Transformation };
            item.Task.Start();
        }

        /// <summary>
        /// Plans the next run by the polling interval (its time of day, e.g. 00:15:00 for every
        /// quarter of an hour) and, when the transformation ended well, starts those that depend
        /// on it; after a failure they are not run.
        /// </summary>
        private void EndItem(PriorityItem item, bool keepRunning)
        {
            DTO.Transformation transformation = item.Transformation;
            item.IsRunning = false;
            transformation.LastExecuted = DateTime.Now;
            if (keepRunning && transformation.PollingInterval != null)
            {
                DateTime interval = (DateTime)transformation.PollingInterval;
                TimeSpan timeSpan = new TimeSpan(interval.Hour, interval.Minute, interval.Second);
                if (timeSpan > TimeSpan.Zero)
                {
                    item.StartTime = ((DateTime)transformation.LastExecuted).Add(timeSpan);
                }
            }

            List<PriorityItem> dependants = _priorityItems.Where(i => i.Job == item.Job && i.Transformation.DependentTransformationId == transformation.Id).ToList();
            if (transformation.StatusAsEnum == TfStatus.Ready)
            {
                dependants.ForEach(i => i.StartTime = DateTime.Now);
            }
            else if (dependants.Count > 0)
            {
                _logWriter.WriteMessage(transformation.Id,
                    "Not started after " + transformation.TransformationName + " (" + transformation.StatusAsEnum + "): " + string.Join(", ", dependants.Select(i => i.Transformation.TransformationName)),
                    transformation.StatusInfo, SeverityFlag.Warning);
            }
        }
    }
}
