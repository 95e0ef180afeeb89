/*
 * Runs the filter work for one transformation on a background task and waits for it within a time
 * budget. The filter class is chosen first by transformation kind and then by media type. The
 * caller's token and a local timeout source are linked, so either one can stop the filters, and a
 * timed-out task gets up to a minute more to stop. Results go into StatusAsEnum and StatusInfo on
 * the transformation, while the return value is only the target path. Exceptions from the task are
 * sorted into canceled, timed out or error outcomes.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using DTO;
using DTO.Enums;
using static BL.Common;
using static BL.Transformation;

namespace BL.Filters
{
	public static class Main
	{
		internal static string ApplyFiltersToRealSource(DTO.Transformation dtoTransformation, DTO.Source accessSource, RealSource realSource, CancellationToken token)
		{
			// A cancellation that arrives before any work starts marks the transformation canceled
			// and returns an empty path without starting a task.
			if (token.IsCancellationRequested)
			{
				dtoTransformation.StatusAsEnum = TfStatus.Canceled;
				dtoTransformation.StatusInfo = "Transformation canceled";
				return "";
			}
			// targetPath stays "" unless the task finishes inside the wait. task is declared
			// outside the try so that the outer ObjectDisposedException handler can check its
			// state.
			string targetPath = "";
			Task<string> task = null;
			try
			{
				// Only this method cancels cts, and only on timeout, so
				// cts.IsCancellationRequested later tells a timeout apart from cancellation by the
				// caller.
				using (var cts = new CancellationTokenSource())
					// ReSharper disable once AccessToDisposedClosure
				using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(token, cts.Token))
				{
					task = Task.Factory.StartNew(
						() => {
							string targetpath;
							// SendData transformations ignore the media type and give a null
							// target path.
							if (dtoTransformation.TransformationDef.TransformationDefNameAsEnum == TransformationDefName.SendData)
							{
								SendDataFilters.ApplyFilters(dtoTransformation, accessSource, realSource, linkedCts.Token);
								targetpath = null;
							}
							else
							{
								switch (dtoTransformation.TransformationDef.MediaType)
								{
									case MediaType.Image:
										targetpath = MediaFilters.ApplyFilters(dtoTransformation, accessSource, realSource, linkedCts.Token);
										break;
									case MediaType.WebPage:
										targetpath = WebpageFilters.ApplyFilters(dtoTransformation, accessSource, realSource, linkedCts.Token);
										break;
									case MediaType.DataBase:
                                        targetpath = DatabaseFilters.ApplyFilters(dtoTransformation, accessSource, linkedCts.Token);
                                        break;
									case MediaType.Facebook:
										targetpath = FacebookFilters.ApplyFilters(dtoTransformation, accessSource, linkedCts.Token);
										break;
									case MediaType.General:
									case MediaType.Text:
										targetpath = TextFilters.ApplyFilters(dtoTransformation, accessSource, realSource, linkedCts.Token);
										break;
									case MediaType.Excel:
										targetpath = ExcelFilters.ApplyFilters(dtoTransformation, accessSource, realSource, linkedCts.Token);
										break;
                                    case MediaType.Dummy:
                                        // Dummy filters return nothing, so the target path becomes
                                        // an empty string.
                                        DummyFilters.ApplyFilters(dtoTransformation, linkedCts.Token);
										targetpath = "";
										break;
									case MediaType.Twitter:
										targetpath = TwitterFilters.ApplyFilters(dtoTransformation, accessSource, linkedCts.Token);
										break;
									default:
										dtoTransformation.StatusAsEnum = TfStatus.Error;
										dtoTransformation.StatusInfo = $"Unknown media-type: {dtoTransformation.TransformationDef.MediaType.ToString()}";
										// This exception reaches the Wait call as an
										// AggregateException, whose handler below clears
										// StatusInfo and appends the exception text.
										throw new ApplicationException(dtoTransformation.StatusInfo);
								}
							}
							return targetpath;
						},
						linkedCts.Token, TaskCreationOptions.AttachedToParent | TaskCreationOptions.LongRunning, TaskScheduler.Default);
					try
					{
						// The estimate is in seconds, so 30 becomes 30000 ms.
						int waitTimeMs = EstimateWaitTimeSec(dtoTransformation) * 1000;
						// Wait returns true on normal completion; a faulted or canceled task makes
						// Wait throw an AggregateException instead.
						if (task.Wait(waitTimeMs))
						{
							targetPath = task.Result;
						}
						else
						{
							// When the caller has already canceled, the linked token is canceled
							// too, so there is no need to cancel the timeout source.
							if (!token.IsCancellationRequested)
							{
								cts.Cancel();
							}
							// This 60 second grace period lets the filters notice the linked
							// token. A task that ends by cancellation here throws from Wait, so
							// the lines after this check run only when the task completed
							// normally, and its result is discarded.
							if (!task.Wait(60 * 1000))
							{
								dtoTransformation.StatusAsEnum = TfStatus.Error;
								dtoTransformation.StatusInfo = $"Unable to stop running filter process";
								throw new ApplicationException(dtoTransformation.StatusInfo);
							}
							// Cancellation by the caller takes priority over the timeout.
							if (token.IsCancellationRequested)
							{
								dtoTransformation.StatusAsEnum = TfStatus.Canceled;
								dtoTransformation.StatusInfo = "Transformation canceled";
								return "";
							}
							dtoTransformation.StatusAsEnum = TfStatus.TimedOut;
							// The timeout message is appended to the existing StatusInfo, and
							// targetPath stays "".
							dtoTransformation.StatusInfo += $"Timeout applying filter(s){Environment.NewLine}";
						}
					}
					catch (ObjectDisposedException ex)
					{
						// A disposed object is fatal only while the task is still running;
						// otherwise it is ignored and targetPath is returned as it stands.
						if (task != null && task.Status == TaskStatus.Running)
						{
							dtoTransformation.StatusAsEnum = TfStatus.Error;
							dtoTransformation.StatusInfo = "A task could not be completed";
							throw new MyFatalException(dtoTransformation.StatusInfo, ex);
						}
					}
					catch (OperationCanceledException)
					{
						dtoTransformation.StatusAsEnum = TfStatus.Canceled;
						dtoTransformation.StatusInfo = "Filter operations canceled";
					}
					catch (AggregateException aex)
					{
						// The previous text is saved so that a timeout message can extend it,
						// while every other outcome starts from empty text.
						string statusInfoBefore = dtoTransformation.StatusInfo;
						dtoTransformation.StatusInfo = "";
						// Flatten unwraps nested AggregateExceptions from attached child tasks.
						// Every branch returns true, so Handle never rethrows, and the last
						// exception handled sets the final status, while error texts accumulate.
						aex.Flatten().Handle(ex =>
						{
							if (ex is OperationCanceledException)
							{
								// An OperationCanceledException with neither token canceled leaves
								// the status unchanged and StatusInfo empty.
								if (token.IsCancellationRequested)
								{
									dtoTransformation.StatusAsEnum = TfStatus.Canceled;
									dtoTransformation.StatusInfo = "Transformation canceled";
								}
								else if (cts.IsCancellationRequested)
								{
									dtoTransformation.StatusAsEnum = TfStatus.TimedOut;
									dtoTransformation.StatusInfo = statusInfoBefore + $"Timeout applying filter(s){Environment.NewLine}";
								}
								return true;
							}
							if (ex is ObjectDisposedException)
							{
								return true;
							}
							// This exception is only traced, and the status is left untouched.
							if (ex is SyriVik.FileNotModifiedException)
							{
								System.Diagnostics.Trace.WriteLine(ex.Message);
								return true;
							}
							dtoTransformation.StatusAsEnum = TfStatus.Error;
							dtoTransformation.StatusInfo += ExceptionToString(ex);
							return true;
						});
					}
				}
			}
			catch (ObjectDisposedException ex)
			{
				// This covers disposal of the two token sources at the end of the using blocks.
				if (task != null && task.Status == TaskStatus.Running)
				{
					dtoTransformation.StatusAsEnum = TfStatus.Error;
					dtoTransformation.StatusInfo = "A task could not be completed.";
					throw new MyFatalException(dtoTransformation.StatusInfo, ex);
				}
			}
			// The result is the task's path, "" after a timeout, cancellation or error, or null
			// for SendData.
			return targetPath;
		}
	}
}
