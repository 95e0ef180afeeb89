using System;

namespace BL.Enums
{
	/// <summary>
	/// Flags lets log targets be combined; e.g. Database | WindowsEventLog is 6, and Off (0) means
	/// no target.
	/// </summary>
	[Flags]
	public enum LogMode : Int16
	{
		Off = 0,
		UserInterface = 1,
		Database = 2,
		WindowsEventLog = 4,
		FileLog = 8,
		// Without debugging: the lasting targets only; with debugging the log file too.
		NoDebug = Database | WindowsEventLog,
		Debug = NoDebug | FileLog
	}

	// ReSharper disable once InconsistentNaming
	public enum SeverityFlag : Int16
	{
		/// <summary>
		/// Each severity is a single bit, so severities can be combined into a mask although the
		/// enum is not marked Flags.
		/// </summary>
		DebugInfo = 1 << 0,
		// (ordinal of 1)
		Feedback = 1 << 1,
		// (ordinal of 2)
		Information = 1 << 2,
		// (ordinal of 4)
		Warning = 1 << 3,
		// (ordinal of 8)
		FatalOnTransformationLevel = 1 << 4,
		// (ordinal of 16)
		FatalOnJobLevel = 1 << 5,
		// (ordinal of 32)
		FatalOnApplicationLevel = 1 << 6,
		// (ordinal of 64)
		Error = 1 << 7,
		Ok = 1 << 8,
		ModelWarning = 1 << 9
	}
}
