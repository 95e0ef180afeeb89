using System.Diagnostics;
using System.Text.RegularExpressions;

namespace JalteDor
{
	/// <summary>
	/// Summary description for XsltExtensions.
	/// </summary>
	public class XsltExtensions
	{
		/// <summary>
		/// Find and return string with regex (into the context of a XSLT).
		/// </summary>
		public static string ApplyRegex(string sIn, string sRegex)
		{
			System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(sRegex, RegexOptions.IgnoreCase);
			System.Text.RegularExpressions.GroupCollection groups = rx.Match(sIn).Groups;
			// The group count comes from the pattern, so a failed match still reaches here with
			// group 1 empty and returns "". A pattern without a group returns "".
			if (groups.Count >= 2)
				return groups[1].Value;

			// if no match, return nothing
			return "";
		}

		public static string StripHtmlFromString(string sOriginal)
		{
			return CUtils.StripHtmlFromString(sOriginal, true);
		}

		public static string StripHtmlFromStringNoNewLines(string sOriginal)
		{
			return CUtils.StripHtmlFromString(sOriginal, false);
		}

		public static string GetImageFromEmbeddedHtml(string sIn)
		{
			// At least one character is needed between the closing quote and '>'. `<img
			// src="a.jpg"/>` matches, but `<img src="a.jpg">` does not.
			return XsltExtensions.ApplyRegex(sIn, @"<img[^>]+src=""([^""]+)""[^>]+>");
		}

		public static string GetImageFromEmbeddedHtmlWithoutParameters(string sIn)
		{
			try
			{
				// There is no trailing requirement, so `<img src="a.jpg">` matches here.
				string sUrl = XsltExtensions.ApplyRegex(sIn, @"<img[^>]+src=""([^\""]+)");
				if (!string.IsNullOrEmpty(sUrl))
				{
					// Newspilot passes CacheID as query with the file name. Thus we have to check if the last URL segment is storags a filename!
					System.Uri uri = new System.Uri(sUrl);
					string lastSegment = uri.Segments[uri.Segments.Length - 1];
					if (lastSegment.Split('.').Length > 1) // segment contains . so we assume it contains a filename
					{
						// No Image in HTML-Tag, so we need just the URL
						if (uri.Query.Length == 0)
							return sUrl;
						return sUrl.Remove(sUrl.IndexOf(uri.Query));	// url without query parameters (?....)
					}
				}
			}
			catch (System.Exception e)
			{
				Trace.WriteLine("XsltExtensions::GetImageFromEmbeddedHtmlWithoutParameters: Exception "+e);
			}

			return "";
		}
	}
}
