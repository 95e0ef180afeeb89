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
    /// round, and the one that depends on a transformation's output right after that one ended
    /// well. Results go to the log of the given mode.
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
        /// waited for. With keepRunning false every transformation runs once (one that depends
        /// on another's output after it) and the method returns when none is left to run. Every
        /// JobChangePollingInterval seconds a changed JobChangeCount takes in the saved job changes:
        /// changed, disabled and deleted jobs leave once their running transformations ended,
        /// new and changed jobs join.
        /// </summary>
        public void LaunchScheduler(CancellationToken token, bool keepRunning)
        {
            _logWriter.WriteMessage(0, "Scheduler started", "", SeverityFlag.Information);
            try
            {
                List<DTO.Job> jobs = null;
                int jobChangeCount = -1;
                DateTime jobChangeCheck = DateTime.MinValue;
                while (!token.IsCancellationRequested)
                {
                    if (DateTime.Now >= jobChangeCheck)
                    {
                        int count = int.Parse(MainConfiguration.GetByKeyAsEnum(MainConfigKey.JobChangeCount).Value);
                        if (count != jobChangeCount)
                        {
                            jobChangeCount = count;
                            jobs = Job.GetAllEnabled(4);
                            _priorityItems.Where(i => !jobs.Exists(j => j.Id == i.Job.Id && j.ChangeCount == i.Job.ChangeCount)).ToList().ForEach(i => i.ToBeRemoved = true);
                        }
                        jobChangeCheck = DateTime.Now.AddSeconds(int.Parse(MainConfiguration.GetByKeyAsEnum(MainConfigKey.JobChangePollingInterval).Value));
                    }
                    foreach (DTO.Job job in jobs.Where(j => !_priorityItems.Exists(i => i.Job.Id == j.Id)))
                    {
                        Job.CalcExecLevels(job);
                        foreach (DTO.Transformation transformation in job.Transformations.OrderByDescending(t => t.ExecLevel).ThenBy(t => t.SequenceNumber))
                        {
                            transformation.StatusAsEnum = TfStatus.WaitingToStart;
                            // The transformation that another names (DependentTransformationId) reads its output: it waits for it.
                            DateTime? startTime = job.Transformations.Exists(t => t.DependentTransformationId == transformation.Id) ? (DateTime?)null : DateTime.Now;
                            _priorityItems.Add(new PriorityItem(job, transformation, startTime, false, false));
                        }
                    }
                    foreach (PriorityItem item in _priorityItems.Where(i => i.IsRunning && i.Task.IsCompleted).ToList())
                    {
                        EndItem(item, keepRunning);
                    }
                    foreach (PriorityItem item in _priorityItems.Where(i => !i.IsRunning && !i.ToBeRemoved && i.StartTime <= DateTime.Now)
                                 .OrderByDescending(i => i.Transformation.ExecLevel).ThenBy(i => i.StartTime).ToList())
                    {
                        StartItem(item);
                    }
                    foreach (PriorityItem item in _priorityItems.Where(i => i.ToBeRemoved && !i.IsRunning).ToList())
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
        /// quarter of an hour) and, when the transformation ended well, starts the one that reads
        /// its output (its DependentTransformationId); after a failure that one is not run.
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

            List<PriorityItem> dependants = _priorityItems.Where(i => i.Job == item.Job && i.Transformation.Id == transformation.DependentTransformationId).ToList();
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
