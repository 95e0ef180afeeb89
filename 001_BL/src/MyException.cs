/*
 * Defines an exception hierarchy whose abstract base records, in DebugInfo, the name and line of
 * the method that captured it. MyLocalException and MyFatalException only forward their
 * constructors. The fatal one also offers HandleFatal, which logs the error and then ends the
 * process.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BL.Enums;

namespace BL
{
    public abstract class MyException : ApplicationException
    {
        public String DebugInfo { get; private set; }

        protected MyException(String message)
            : base(message)
        {
            this.DebugInfo = GetCurrentMethod();
        }

        protected MyException(String message, Exception inner)
            : base(message, inner)
        {
            this.DebugInfo = GetCurrentMethod();
        }

        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so frame 1 is its caller; the
        /// result has the form "Name (line)".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetCurrentMethod()
        {
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(1);

            return sf.GetMethod().Name + " (" + sf.GetFileLineNumber().ToString() + ")";
        }
    }


    #region MyLocalException

    public class MyLocalException : MyException
    {
        public MyLocalException(String message)
            : base(message)
        { }

        public MyLocalException(String message, Exception inner)
            : base(message, inner)
        { }
    }

    #endregion

    #region MyFatalException

    public class MyFatalException : MyException
    {
        public MyFatalException()
            : base("An unexpected error occurred. The application has to shut down.")
        { }

        public MyFatalException(String message)
            : base(message)
        { }

        public MyFatalException(String message, Exception inner)
            : base(message, inner)
        { }

        public static void HandleFatal(MyFatalException ae, LogWriter logWriter)
        {
            try
            {
                // Log messagen
                logWriter.WriteMessage(0, ae.Message + Environment.NewLine + "Debug info:" + Environment.NewLine + ae.DebugInfo,
                    ae.ToString(), SeverityFlag.FatalOnApplicationLevel);
            }
            catch (Exception) { }

            // Exit code 16 is used whether or not logging succeeded, because any logging failure
            // is swallowed above.
            Environment.Exit(16);
        }
    }

    #endregion

}
