/*
 * Runs one transformation of a job on a background task and records its outcome in the
 * transformation's StatusAsEnum and StatusInfo, while progress is reported through the
 * OnResultready event. StartExecute marks the transformation Running, starts a task that calls
 * ExecuteTf, and waits up to a time estimated by Transformation.EstimateWaitTimeSec. ExecuteTf
 * picks the step class from the definition name and promotes an unchanged Running status to Ready.
 * On timeout the task is canceled through a token linked with the caller's, given up to 60 more
 * seconds, and an ApplicationException reaches the caller if it still runs. Canceled and failed
 * tasks map to Canceled or Error statuses, while exceptions classed as fatal end the process.
 */
using BL.Transformations;
using DTO.Enums;
using Cylerio.CommonLibrary.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BL
{
    public class TransformationProcessor
    {
        /// <summary>
        /// Report signature: transformation id, a short text, a longer detail that is often empty
        /// or an exception dump, and a severity.
        /// </summary>
        public delegate void Resultsender(
            int id, string shortInfo, string longInfo,
            Enums.SeverityFlag logFlags);
        public event Resultsender OnResultready;
        /// <summary>
        /// With no subscriber the report is dropped without error.
        /// </summary>
        private void WriteResult(int id, string shortInfo, string longInfo,
            Enums.SeverityFlag logFlags)
        {
            if (this.OnResultready != null)
            {
                OnResultready(id, shortInfo, longInfo, logFlags);
            }
        }

        /// <summary>
        /// Both are set only by the constructor. DtoTransformation is read and written by the
        /// background task as well as by StartExecute.
        /// </summary>
        private DTO.Job DtoJob { get; set; }
        private DTO.Transformation DtoTransformation { get; set; }

        public TransformationProcessor(
            DTO.Job job, DTO.Transformation transformation)
        {
            DtoJob = job;
            DtoTransformation = transformation;
        }

        /// <param name="callerToken">
        /// Token for the whole Transformation process from caller, e.g. JobExecutor.
        /// This method must be able to respond to cancellation while waiting
        /// for its result.
        /// Set DtoTransformation.StatusInfo to user-friendly info.
        /// </param>
        public void StartExecute(
            CancellationToken callerToken)
        {
            // If cancel requested, do not execute and do not throw error:
            if (callerToken.IsCancellationRequested)
            {
                DtoTransformation.StatusAsEnum = DTO.Enums.TfStatus.Canceled;
                DtoTransformation.StatusInfo = "Canceled before execution started.";
                return;
            }
            try
            {
                // myTaskTokenSource lets this method cancel the task on timeout, and the linked
                // source fires when either it or the caller's token fires. The step only ever sees
                // the linked token, and both sources are disposed when the waiting ends.
                using (CancellationTokenSource myTaskTokenSource = new CancellationTokenSource())
                {
                    using (CancellationTokenSource linkedTaskCts =
                        CancellationTokenSource.CreateLinkedTokenSource(
                            callerToken,
                            myTaskTokenSource.Token))
                    {
                        Task oTask;

                        // Set before the task starts so that ExecuteTf can tell afterwards whether
                        // the step changed the status itself.
                        DtoTransformation.StatusAsEnum = DTO.Enums.TfStatus.Running;
                        DtoTransformation.StatusInfo = "Running since "
                            + DateTime.Now.ToString("G");

                        WriteResult(DtoTransformation.Id,
                                    "Started: " + DtoTransformation.TransformationName,
                                    "",
                                    Enums.SeverityFlag.Information);

                        // If the linked token is already canceled, the task never runs and Wait
                        // throws an AggregateException holding an OperationCanceledException,
                        // handled below as Canceled.
                        oTask = Task.Factory.StartNew(
                            () =>
                            {
                                // The target is overwritten when there is no last run or no
                                // interval, or when LastExecuted plus the hour, minute and second
                                // of PollingInterval is not later than now. The date part of
                                // PollingInterval is ignored. Example: last run 10:00:00 and
                                // interval 00:15:00 give 10:15:00, which is true at 10:20 and
                                // false at 10:05.
                                bool overwriteTarget = DtoTransformation.LastExecuted == null ||
                                                        DtoTransformation.PollingInterval == null ||
                                                        ((DateTime)DtoTransformation.LastExecuted)
                                                            .Add(new TimeSpan(
                                                                ((DateTime)DtoTransformation.PollingInterval).Hour,
                                                                ((DateTime)DtoTransformation.PollingInterval).Minute,
                                                                ((DateTime)DtoTransformation.PollingInterval).Second))
                                                                .CompareTo(DateTime.Now) <= 0;
                                ExecuteTf(DtoJob, DtoTransformation, linkedTaskCts.Token, overwriteTarget);
                            },
                            linkedTaskCts.Token, TaskCreationOptions.LongRunning |
                            TaskCreationOptions.AttachedToParent, TaskScheduler.Default);

                        // Seconds to wait, where -1 means no limit.
                        int waitTime = Transformation.EstimateWaitTimeSec(DtoTransformation);

                        try
                        {
                            // -1 is kept because Task.Wait(-1) waits forever, and any other value
                            // becomes milliseconds, for example 30 becomes 30000.
                            int waittime = (waitTime == -1 ? waitTime : waitTime * 1000);

                            // True means the task finished. A faulted or canceled task makes Wait
                            // throw an AggregateException instead, which the catches below handle.
                            if (oTask.Wait(waittime))
                            {
                                // Ready is set only by ExecuteTf, and only when the step left the
                                // Running status alone.
                                if (DtoTransformation.StatusAsEnum == TfStatus.Ready)
                                {
                                    WriteResult(DtoTransformation.Id,
                                         "Ended: " + DtoTransformation.TransformationName,
                                         "",
                                         Enums.SeverityFlag.Information);
                                }
                                else
                                {
                                    // The issue is reported twice: once with StatusInfo as the
                                    // detail and once with StatusInfo as the short text.
                                    WriteResult(DtoTransformation.Id,
                                         "Ended with issues: " + DtoTransformation.TransformationName,
                                         DtoTransformation.StatusInfo,
                                         Enums.SeverityFlag.Information);
                                    WriteResult(DtoTransformation.Id,
                                        DtoTransformation.StatusInfo,
                                        "",
                                        Enums.SeverityFlag.Information);
                                }
                            }
                            else
                            {
                                // Recorded before canceling, so the status already reads TimedOut
                                // while the step is being stopped.
                                DtoTransformation.StatusAsEnum = TfStatus.TimedOut;
                                DtoTransformation.StatusInfo = "Timed out after " + waitTime.ToString() + " seconds.";

                                WriteResult(DtoTransformation.Id,
                                     "Timed out or canceled after " + waitTime.ToString() + " seconds: "
                                        + DtoTransformation.TransformationName,
                                     "",
                                     Enums.SeverityFlag.Warning);

                                // Try avoiding ObjectDisposedException:
                                try
                                {
                                    // Canceling fires the linked token the step holds. The step
                                    // stops only if it checks that token, because nothing here can
                                    // force it.
                                    myTaskTokenSource.Cancel();
                                }
                                catch (ObjectDisposedException) { }

                                // Grace period of 60000 ms. If the step reacts by throwing
                                // OperationCanceledException, this Wait throws an
                                // AggregateException, and the handler below records Canceled
                                // instead of TimedOut.
                                if (!oTask.Wait(60000))
                                {
                                    DtoTransformation.StatusAsEnum = TfStatus.Error;
                                    DtoTransformation.StatusInfo =
                                        "Timed out, but process could not be stopped. You should restart the application.";
                                    // None of the catches of this try or the outer one take an
                                    // ApplicationException thrown directly, so it leaves
                                    // StartExecute with the status already set to Error.
                                    throw new ApplicationException(
                                        "Transformation could not be stopped. To prevent unexpected results please restart the application.");
                                }
                                else
                                {
                                    DtoTransformation.StatusAsEnum = TfStatus.TimedOut;
                                    DtoTransformation.StatusInfo = "Timed out. Process canceled.";
                                }
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            DtoTransformation.StatusAsEnum = TfStatus.Canceled;
                            DtoTransformation.StatusInfo = "Execution canceled";
                        }
                        catch (OperationCanceledException)
                        {
                            DtoTransformation.StatusAsEnum = TfStatus.Canceled;
                            DtoTransformation.StatusInfo = "Transformation canceled";
                        }
                        catch (AggregateException aggregateException)
                        {
                            // Flatten unwraps nested AggregateExceptions, and Handle runs the
                            // lambda for each inner exception. Every path returns true or exits
                            // the process, so nothing is rethrown.
                            aggregateException.Flatten().Handle(e =>
                            {
                                if (e is OperationCanceledException)
                                {
                                    DtoTransformation.StatusAsEnum = TfStatus.Canceled;
                                    DtoTransformation.StatusInfo = "Operation canceled";
                                    return true;
                                }
                                if (e is ObjectDisposedException)
                                {
                                    DtoTransformation.StatusAsEnum = TfStatus.Canceled;
                                    DtoTransformation.StatusInfo = "Execution canceled";
                                    return true;
                                }
                                else if (!(e is ApplicationException) ||
                                            DtoTransformation.StatusAsEnum == TfStatus.FatalException)
                                {
                                    // Unknown or not handled ApplicationException:
                                    this.WriteResult(DtoTransformation.Id, e.Message, e.ToString(),
                                        Enums.SeverityFlag.FatalOnApplicationLevel);
                                    new LogWriter(Enums.LogMode.WindowsEventLog ).WriteMessage(
                                        DtoTransformation.Id, e.Message, e.ToString(),
                                        Enums.SeverityFlag.FatalOnApplicationLevel);
                                        Environment.Exit(0x10);
                                }
                                // So, now its a handled ApplicationException
                                DtoTransformation.StatusAsEnum = TfStatus.Error;
                                DtoTransformation.StatusInfo = e.Message;
                                this.WriteResult(DtoTransformation.Id, e.Message, e.ToString(),
                                    Enums.SeverityFlag.FatalOnTransformationLevel);
                                return true;
                            });
                        }
                        // The ApplicationException of a step that could not be stopped goes on to the caller.
                        catch (Exception e) when (!(e is ApplicationException))
                        {
                            // Catches exceptions raised inside this block but outside the task,
                            // such as from OnResultready subscribers.
                            DtoTransformation.StatusAsEnum = TfStatus.Error;
                            DtoTransformation.StatusInfo = e.Message;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                DtoTransformation.StatusAsEnum = TfStatus.Canceled;
                DtoTransformation.StatusInfo = "Execution canceled";
            }
        }
        /// <summary>
        /// Runs on the background task, so anything it throws reaches StartExecute wrapped in an
        /// AggregateException from Wait.
        /// </summary>
        private static void ExecuteTf(
            DTO.Job dtoJob, DTO.Transformation dtoTransformation,
            CancellationToken token, bool overwriteTarget)
        {
            Logger.LogInformation("Execute transformation " + dtoTransformation.TransformationName);

            // Each definition name maps to one step's Process, and SendData is the only one not
            // given overwriteTarget. An unlisted name throws MyFatalException, which ends the
            // process in the handler above unless it is an ApplicationException.
            switch (dtoTransformation.TransformationDef.TransformationDefNameAsEnum)
            {
                case TransformationDefName.ChnToChannel:
                    Chn2Channel.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.DatabaseToXml:
                    Database2Xml.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.DummyOperations:
                    DummyOperations.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.ExcelToPicture:
                    Excel2Picture.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.FacebookToXml:
                    Facebook2Xml.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.MultipleTextToSingleText:
                    // The last flag separates text (true) from XML files (false,
                    // MultipleXmlToSingleXml below), which both use the same class.
                    MultiText2Text.Process(dtoJob, dtoTransformation, token, overwriteTarget, true);
                    break;

                case TransformationDefName.FileCopy:
                    FileCopy.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.HtmlToPicture:
                    Webpage2Picture.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.PictureToPicture:
                    Picture2Picture.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.XmlToChn:
                    Xml2Chn.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.XmlToDatabase:
                    Xml2Database.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.XmlToXml:
                    Xml2Xml.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.TwitterToDatabase:
                    Twitter2Database.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.TwitterToXml:
                    Twitter2Xml.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.MultipleXmlToSingleXml:
                    MultiText2Text.Process(dtoJob, dtoTransformation, token, overwriteTarget, false);
                    break;

                case TransformationDefName.JsonToXml:
                    JsonToXml.Process(dtoJob, dtoTransformation, token, overwriteTarget);
                    break;

                case TransformationDefName.SendData:
                    SendData.Process(dtoJob, dtoTransformation, token);
                    break;

                default:
                    throw new MyFatalException();
            }
            // A step that set its own status, such as an error or a partial result, keeps it; only
            // an untouched Running status becomes Ready.
            if (dtoTransformation.StatusAsEnum == TfStatus.Running) // Not changed
            {
                dtoTransformation.StatusAsEnum = TfStatus.Ready;
                dtoTransformation.StatusInfo = "Executed successfully: " + DateTime.Now.ToLongTimeString();
            }
        }
    }
}
