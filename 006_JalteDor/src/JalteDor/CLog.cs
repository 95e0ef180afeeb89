using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

namespace JalteDor
{
	/// <summary>
	/// NewsPresenter logging utilities.
	/// </summary>
	public class CLog
	{
		private static string m_sSeparator =	"-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o--o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o-o";

		/// <summary>
		/// Initialize Trace logging.
		/// </summary>
		/// <param name="sSubdir">
		/// Subdir under the directory of the calling assembly. 
		/// If null, a log file is placed next to the assembly.
		/// (e.g. AppFactory.dll becomes AppFactory.log)
		/// </param>
		/// <param name="bTmpDir">
		/// If bTmpDir == true, the log file is written to the Local Temp folder.
		/// (e.g. ...\Temp\qtact.exe.log)
		/// </param>
		/// <param name="bAppDir">
		/// If bTmpDir == false and bAppDir == true, the log file is written to the LocalApplicationData folder,
		/// in a subfolder named after the company and the assembly.
		/// </param>
		/// <param name="bAppend">If true, the log file is appended. Otherwise new.</param>
		static public void InitLogging(string sSubdir, bool bTmpDir, bool bAppDir, bool bAppend)
		{
			string sLogPath;
			// The log name follows the assembly that calls this method, not this library's own
			// file.
			string sLocalAssembly = Assembly.GetCallingAssembly().Location;
			string sLogExt = ".log";

			// bTmpDir takes precedence over bAppDir, and sSubdir is used only when both are false.
			if (bTmpDir)
				sLogPath = Path.GetTempPath() + Path.GetFileName(sLocalAssembly) + sLogExt;
			else if (bAppDir)
			{
				// Gives LocalApplicationData\<CompanyName>\<assembly name without extension>. If
				// creating it fails, the error is ignored and the FileStream in the other overload
				// throws instead.
				string sDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.CompanyName), Path.GetFileNameWithoutExtension(sLocalAssembly));
				sLogPath = Path.Combine(sDir, Path.GetFileName(sLocalAssembly) + sLogExt);

				try
				{
					if (!Directory.Exists(sDir))
						Directory.CreateDirectory(sDir);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				if (sSubdir != null)
				{
					string sDir = Path.Combine(Path.GetDirectoryName(sLocalAssembly), sSubdir);
					// Unlike the LocalApplicationData branch, a failure to create this directory
					// propagates to the caller.
					if (!Directory.Exists(sDir))
						Directory.CreateDirectory(sDir);
					string sLocalFile = Path.GetFileName(sLocalAssembly);
					string sLogName = Path.ChangeExtension(sLocalFile, sLogExt);
					sLogPath = Path.Combine(sDir, sLogName);
				}
				else
				{
					// The extension is replaced here, e.g. AppFactory.dll gives AppFactory.log.
					sLogPath = Path.ChangeExtension(sLocalAssembly, sLogExt);
				}
			}

			InitLogging(sLogPath, bAppend);
		}

		/// <summary>
		/// Initialize Trace logging.
		/// </summary>
		/// <param name="sLogfile">Entire path to the logfile.</param>
		/// <param name="bAppend">If true, the logfile is appended. Otherwise new.</param>
		static public void InitLogging(string sLogfile, bool bAppend)
		{
			FileStream fs;

			// Append mode creates the file if it is absent, so no rotation is needed.
			if (bAppend)
			{
				// append to file
				fs = new FileStream(sLogfile, FileMode.Append);
			}
			else
			{
				// save old logs
				CUtils.MoveFiles(sLogfile, 3);

				// create new file
				fs = new FileStream(sLogfile, FileMode.Create);
			}

			// Create the new trace listener.
			TextWriterTraceListener myListener = new TextWriterTraceListener(fs);

			// Write the header
			WriteHeader(myListener);

			// Add it to the listener collection
			Trace.Listeners.Add(myListener);
		}

		/// <summary>
		/// Unlike WriteHeader, this writes to every registered listener, and only when the switch
		/// is at Verbose level.
		/// </summary>
		static public void TraceHeader(TraceSwitch tsLog)
		{
			string sSeparator = "---------------------------------------------------------";
			if (tsLog.TraceVerbose)
			{
				Trace.WriteLine(sSeparator);
				Trace.WriteLine("Date                : "+CUtils.MyToString(DateTime.Now));
				Trace.WriteLine("OSVersion           : "+Environment.OSVersion);
				Trace.WriteLine("MachineName         : "+Environment.MachineName);
				Trace.WriteLine("UserName            : "+Environment.UserName);
				Trace.WriteLine("UserDomainName      : "+Environment.UserDomainName);
				Trace.WriteLine("CLR Version         : "+Environment.Version);
				Trace.WriteLine(sSeparator);
			}
		}

		static public void WriteHeader(TextWriterTraceListener listener)
		{
			string sSeparator = "---------------------------------------------------------";
			listener.WriteLine(sSeparator);
			listener.WriteLine("Date                : "+CUtils.MyToString(DateTime.Now));
			listener.WriteLine("OSVersion           : "+Environment.OSVersion);
			listener.WriteLine("MachineName         : "+Environment.MachineName);
			listener.WriteLine("UserName            : "+Environment.UserName);
			listener.WriteLine("UserDomainName      : "+Environment.UserDomainName);
			listener.WriteLine("CLR Version         : "+Environment.Version);
			listener.WriteLine(sSeparator);
			// When this is reached through InitLogging, the calling assembly is this library
			// itself.
			Assembly ass = Assembly.GetCallingAssembly();
			listener.WriteLine("Assembly            : "+ass.FullName);
			listener.WriteLine("Location            : "+ass.Location);
			Version ver = ass.GetName().Version;
			listener.WriteLine(string.Format("Version             : {0}", ver.ToString()));
			listener.WriteLine("CurrentDirectory    : "+Environment.CurrentDirectory);
			listener.WriteLine("TempPath            : "+Path.GetTempPath());
			Process proc = Process.GetCurrentProcess();
			listener.WriteLine(string.Format("Priority            : {0} ({1})", proc.PriorityClass.ToString(), proc.BasePriority.ToString()));
			listener.WriteLine("LocalApplicationData: "+Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
			listener.WriteLine("ApplicationData     : "+Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			listener.WriteLine(sSeparator);
			listener.Flush();

		}

		static public string GetTimestamp()
		{
			// Gives time of day plus the thread hash code right-aligned in 4 characters, e.g.
			// "14:03:07:512   12".
			return string.Format( "{0,8} {1,4}", DateTime.Now.ToString("HH:mm:ss:fff"), Thread.CurrentThread.GetHashCode() );
		}

		static public string DescribeException(Exception e)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(m_sSeparator);
			sb.AppendLine(CLog.GetTimestamp());
			sb.AppendLine(e.GetType().ToString());
			sb.AppendLine(e.ToString());
			if (e.HelpLink != null)
				sb.AppendLine("More info at: "+e.HelpLink);
			sb.AppendLine(m_sSeparator);
			return sb.ToString();
		}

		/// <summary>
		/// This is a one-line form without a stack trace, for exceptions the caller anticipates.
		/// </summary>
		static public string DescribeExpectedException(Exception e)
		{
			return "* "+e.GetType().ToString()+": "+e.Message;
		}

		[Obsolete]
		static public void HandleException(string s, Exception e)
		{
			CLog.HandleException(s, e, false);
		}

		[Obsolete]
		static public void HandleException(string s, Exception e, bool bExpected)
		{
			Trace.WriteLine(s);
			CLog.HandleException(e, bExpected);
		}

		[Obsolete]
		static public void HandleException(Exception e)
		{
			CLog.HandleException(e, false);
		}

		/// <summary>
		/// bExpected selects the short one-line form instead of the full block between separators.
		/// </summary>
		[Obsolete]
		static public void HandleException(Exception e, bool bExpected)
		{
			if (bExpected)
				Trace.WriteLine(CLog.DescribeExpectedException(e));
			else
				Trace.WriteLine(CLog.DescribeException(e));
		}
	}
}
