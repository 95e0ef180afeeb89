namespace JalteDor
{
	/// <summary>
	/// Logon type passed as its number to LogonUser (NetworkSecurity.ImpersonateUser).
	/// No caller names a member yet.
	/// </summary>
	public enum LogonType
	{
	}

	/// <summary>
	/// Logon provider passed as its number to LogonUser (NetworkSecurity.ImpersonateUser).
	/// No caller names a member yet.
	/// </summary>
	public enum LogonProvider
	{
	}
}
