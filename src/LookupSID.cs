/*
 * Resolves a textual SID to a "DOMAIN\name" account string by converting it to a binary SID, then
 * asking Windows to look that SID up on the local machine; failure at either step returns an empty
 * string.
 */
using System;
using System.Runtime.InteropServices;
namespace SIDUtilities
{
	public class LookupSID
	{
		[DllImport("advapi32.dll", EntryPoint = "ConvertStringSidToSidW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool ConvertStringSidToSidW([MarshalAs(UnmanagedType.VBByRefStr)] ref string StringSID, ref IntPtr SID);
		[DllImport("advapi32.dll", EntryPoint = "LookupAccountSidW", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool LookupAccountSidW([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSystemName, IntPtr SID, System.Text.StringBuilder Name, ref long cbName, System.Text.StringBuilder DomainName, ref long cbDomainName, ref int psUse);
		public static string GetName(string SID)
		{
			System.Text.StringBuilder Name = new System.Text.StringBuilder(255);
			System.Text.StringBuilder DomainName = new System.Text.StringBuilder(255);
			// Lengths are in characters, match the builders' capacities, and are updated by the
			// lookup.
			long cchname = 255;
			long cchDomain = 255;
			int peUse = 0;
			IntPtr SIDptr = IntPtr.Zero;
			if (ConvertStringSidToSidW(ref SID, ref SIDptr) == true)
			{
				// An empty system name resolves the SID locally.
				string LocalMachine = string.Empty;
				if (LookupAccountSidW(ref LocalMachine, SIDptr, Name, ref cchname, DomainName, ref cchDomain, ref peUse) == true)
				{
					// Freed on both lookup outcomes; conversion failure allocates nothing.
					Marshal.FreeHGlobal(SIDptr);
					return string.Format("{0}\\{1}", DomainName.ToString(), Name.ToString());
				}
				else
				{
					Marshal.FreeHGlobal(SIDptr);
					return "";
				}

			}
			else
			{
				return "";
			}
		}
	}
}
