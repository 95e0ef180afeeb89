/*
 * Logs a user on through Win32 calls and makes the current thread act as that user.
 * ImpersonateUser gets a logon token, duplicates it, wraps the copy in a WindowsIdentity and
 * starts impersonation. The caller receives the impersonation context and ends the impersonation
 * through it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Permissions;

namespace JalteDor
{
	/// <summary>
	/// Small subset of wrappers for Win32 Advapi32.dll
	/// </summary>
	internal class SecuUtil32
	{
		/// <summary>
		/// SetLastError lets the caller read the Win32 error code through Marshal.GetLastWin32Error
		/// after a failed call.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError=true)]
		public static extern bool LogonUser(String lpszUsername,
			String lpszDomain,
			String lpszPassword,
			int dwLogonType,
			int dwLogonProvider,
			ref IntPtr TokenHandle);

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		public extern static bool CloseHandle(IntPtr handle);

		[DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		public extern static bool DuplicateToken(
			IntPtr ExistingTokenHandle,
			int SECURITY_IMPERSONATION_LEVEL,
			ref IntPtr DuplicateTokenHandle);
	}

	public class NetworkSecurity
	{
		/// <summary>
		/// ImpersonateUser.
		/// </summary>
		static public WindowsImpersonationContext ImpersonateUser(string strDomain, string strLogin, 
			string strPwd, LogonType logonType, LogonProvider logonProvider)
		{
			try
			{			
				// Call LogonUser to get a token for the user
				IntPtr token	= IntPtr.Zero;
				IntPtr dupToken = IntPtr.Zero;
				// The logon type and provider enums are cast to int and passed through unchanged,
				// so their values must match the Win32 constants.
				bool loggedOn = SecuUtil32.LogonUser(
					strLogin,
					strDomain,
					strPwd,
					(int) logonType,
					(int) logonProvider,
					ref token);

				if (!loggedOn) 
				{
					// Read right after the failing call, before another call can overwrite the
					// last error.
					int error	= Marshal.GetLastWin32Error();		
					throw new ApplicationException(
						String.Format("LogonUser failed with error code : {0}", error), null);
				}

				//Impersonate
				bool succ	= SecuUtil32.DuplicateToken(token, 2, ref dupToken);
			
				if(!succ)
				{
					SecuUtil32.CloseHandle(token);
					throw new ApplicationException("Failed to duplicate token", null);
				}

				WindowsIdentity newId	= new WindowsIdentity(dupToken);
				WindowsImpersonationContext impersonatedUser = newId.Impersonate();
				SecuUtil32.CloseHandle(dupToken);
				SecuUtil32.CloseHandle(token);
				return impersonatedUser;
			}
			catch(Exception ex)
			{
				// Every failure, including the two thrown above, is rethrown with the same message
				// and the original exception as inner exception.
				throw new ApplicationException(ex.Message, ex);
			}
		}
	}
}
