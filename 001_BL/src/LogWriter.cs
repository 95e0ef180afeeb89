/*
 * Sends log messages to any of four sinks chosen by the LogMode flags given at construction: the
 * Windows event log, the database, OnMessage subscribers and the shared file logger. WriteMessage
 * tests each flag in that order, so one message can reach several sinks. Database entries go to
 * ResultLog when the transformation id is positive and to EventLog otherwise. Database failures
 * fall back to the Windows event log, and any other failure is reported there as a job-level fatal
 * message.
 */
using System;
using System.Diagnostics;
using BL.Enums;
using MediaServerConstants;
using Cylerio.CommonLibrary;
using Cylerio.CommonLibrary.Extensions;
using Cylerio.CommonLibrary.Logging;

namespace BL
{
    public class LogWriter
    {
        /// <summary>
        /// Signature for OnMessage subscribers; they receive the same four values that were passed
        /// to WriteMessage.
        /// </summary>
        public delegate void UiWriteHandler(int transformationId, string info, string data, SeverityFlag severity);

        private readonly LogMode _logMode;

        public LogMode LogMode
        {
            get { return _logMode; }
        }

        /// <summary>
        /// Raised once per message when LogMode includes UserInterface; with no subscribers, that
        /// sink drops the message.
        /// </summary>
        public event UiWriteHandler OnMessage;

        public LogWriter(LogMode logmode)
        {
            _logMode = logmode;
        }

        /// <summary>
        /// A blank info skips the event log and database sinks but still reaches the UI and file
        /// sinks.
        /// </summary>
        public void WriteMessage(int transformationId, string info, string data = "", SeverityFlag severity = SeverityFlag.Information)
        {
            try
            {
                if (LogMode.HasFlag(LogMode.WindowsEventLog))
                    if (!info.IsNullOrBlanc())
                        Write2WindowsEventLog(info, data, severity);

                if (LogMode.HasFlag(LogMode.Database))
                {
                    try
                    {
                        if (!info.IsNullOrBlanc()) Write2Database(transformationId, info, data, severity);
                    }
                    catch (Exception)
                    {
                        // Any exception that escapes Write2Database sends the message to the
                        // Windows event log instead, so a database outage does not lose it.
                        Write2WindowsEventLog(info, data, severity);
                    }
                }

                if (LogMode.HasFlag(LogMode.UserInterface)) Write2UserInterface(transformationId, info, data, severity);

                // Data is appended on a new line only when it differs from info. For example, the
                // defaults with info "x" and data "x" log "Information: x".
                if (LogMode.HasFlag(LogMode.FileLog)) Logger.LogInformation(severity + ": " + info + (info == data ? "" : Environment.NewLine + data));
            }
            catch (Exception e)
            {
                // An exception from any sink lands here and skips the sinks after it for this
                // message.
                Write2WindowsEventLog("Unable to write message", e.ToString(), SeverityFlag.FatalOnJobLevel);
            }
        }

        private void Write2UserInterface(int transformationId, string info, string data, SeverityFlag severity)
        {
            // Subscribers run synchronously on the caller's thread, so a throwing handler reaches
            // the outer catch in WriteMessage.
            if (OnMessage != null)
                OnMessage(transformationId, info, data, severity);
        }

        private void Write2Database(int transformationId, string info, string data, SeverityFlag severity)
        {
            DateTime dateTime = DateTime.Now;

            // No logging of feedback because it uses no time and generates a lot of junk!
            if (severity == SeverityFlag.Feedback)
                return;

            // Debug messages are also kept out of the database, though they can still reach the
            // other sinks.
            if (severity.Equals(SeverityFlag.DebugInfo))
            {
                return;
            }

            try
            {
                // ResultLog entries store no data text; only EventLog entries keep data.
                if (transformationId > 0)
                {
                    ResultLog.Insert(new DTO.ResultLog
                    {
                        Id = -1,
                        TransformationId = transformationId,
                        DateTime = dateTime,
                        Info = info,
                        Severity = (short) severity
                    });
                }
                else
                {
                    EventLog.Insert(new DTO.EventLog
                    {
                        Id = -1,
                        DateTime = dateTime,
                        Info = info,
                        Data = data,
                        Severity = (short) severity
                    });
                }
            }
            catch (Exception sqlex)
            {
                // Data is rebuilt before info is overwritten, so it still holds the original info
                // and data when they are appended after the exception text and separator.
                data = @"Error writing to Resultlog or Eventlog. Normal processing will continue, but logdata will be incomplete." +
                       Environment.NewLine +
                       Common.ExceptionToString(sqlex) +
                       Environment.NewLine +
                       "==================" +
                       Environment.NewLine +
                       "Original message:" +
                       Environment.NewLine +
                       info +
                       Environment.NewLine +
                       data;
                info = sqlex.Message;
                // The failure is escalated to application-level fatal, which maps to an Error
                // entry.
                Write2WindowsEventLog(info, data, SeverityFlag.FatalOnApplicationLevel);
            }
        }

        private static void Write2WindowsEventLog(string info, string data, SeverityFlag severity)
        {
            // Data is appended on a new line only when it differs from info.
            string text = info + (info.Equals(data) ? "" : Environment.NewLine + data);
            EventLogEntryType eventLogEntryType;

            // Fatal at application level and Error map to Error; warnings and job or transformation fatals
            // map to Warning; everything else maps to Information.
            if (severity.Equals(SeverityFlag.FatalOnApplicationLevel) || severity.Equals(SeverityFlag.Error))
                eventLogEntryType = EventLogEntryType.Error;
            else if (severity.Equals(SeverityFlag.Warning) ||
                     severity.Equals(SeverityFlag.FatalOnJobLevel) ||
                     severity.Equals(SeverityFlag.FatalOnTransformationLevel))
                eventLogEntryType = EventLogEntryType.Warning;
            else
                eventLogEntryType = EventLogEntryType.Information;

            try
            {
                // Only a SecurityException is swallowed here; any other exception propagates to
                // the caller.
                System.Diagnostics.EventLog.WriteEntry(Constants.EventlogSource, text, eventLogEntryType);
            }
            catch (System.Security.SecurityException)
            {
            }
        }
    }
}
