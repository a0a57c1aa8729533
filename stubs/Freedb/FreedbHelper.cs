// Stand-in for the Freedb client library (FreedbHelper, CDEntry, Track), which is not part of this
// source. It reads CD entries from a CDDB server over HTTP (cmd=cddb+read, protocol level 6, UTF-8)
// and parses the xmcd entry the server sends.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Text;

namespace Freedb
{
	public class Track
	{
		private readonly string mTitle;

		internal Track(string pTitle)
		{
			mTitle = pTitle;
		}

		public string Title
		{
			get { return mTitle; }
		}
	}

	/// <summary>
	/// One disc as the CDDB entry gives it.
	/// </summary>
	public class CDEntry
	{
		internal CDEntry()
		{
			Tracks = new List<Track>();
		}

		public string Artist { get; internal set; }
		public string Title { get; internal set; }
		public string Year { get; internal set; }
		public string Genre { get; internal set; }
		public string Discid { get; internal set; }
		public List<Track> Tracks { get; private set; }
	}

	public class FreedbHelper
	{
		/// <summary>
		/// The CDDB server (host or host:port) to use in place of the one the code names with
		/// SetDefaultSiteAddress; taken from the app setting "FreedbSiteAddress". Null (the default)
		/// keeps the code's server.
		/// </summary>
		public static string SiteAddress = ConfigurationManager.AppSettings["FreedbSiteAddress"];

		private const string CGI_PATH = "/~cddb/cddb.cgi";
		private string mDefaultSiteAddress = string.Empty;

		public string ClientName { get; set; }
		public string UserName { get; set; }
		public string Version { get; set; }
		public string Hostname { get; set; }

		public void SetDefaultSiteAddress(string pAddress)
		{
			mDefaultSiteAddress = pAddress;
		}

		/// <summary>
		/// Reads one entry. Returns the server's result code ("210" when the entry follows); the entry
		/// is null for any other code. Network errors are thrown.
		/// </summary>
		public string Read(string pCategory, string pDiscId, out CDEntry pEntry)
		{
			string site = string.IsNullOrEmpty(SiteAddress) ? mDefaultSiteAddress : SiteAddress;
			string url = "http://" + site + CGI_PATH
			             + "?cmd=cddb+read+" + Uri.EscapeDataString(pCategory) + "+" + Uri.EscapeDataString(pDiscId)
			             + "&hello=" + Uri.EscapeDataString(UserName ?? string.Empty)
			             + "+" + Uri.EscapeDataString(Hostname ?? string.Empty)
			             + "+" + Uri.EscapeDataString(ClientName ?? string.Empty)
			             + "+" + Uri.EscapeDataString(Version ?? string.Empty)
			             + "&proto=6";

			string reply;
			using (WebClient wc = new WebClient())
			{
				reply = Encoding.UTF8.GetString(wc.DownloadData(url));
			}

			string[] lines = reply.Replace("\r", string.Empty).Split('\n');
			string code = lines[0].Length >= 3 ? lines[0].Substring(0, 3) : lines[0];
			pEntry = code == "210" ? parseEntry(lines, pCategory) : null;
			return code;
		}

		/// <summary>
		/// xmcd: "#" comment lines, then KEY=value lines up to a line holding ".". A key that repeats
		/// continues its value; \n, \t and \\ are escapes.
		/// </summary>
		private static CDEntry parseEntry(string[] pLines, string pCategory)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			int trackCount = 0;
			for (int i = 1; i < pLines.Length; i++)
			{
				string line = pLines[i];
				if (line == ".")
					break;
				if (line.StartsWith("#"))
					continue;
				int eq = line.IndexOf('=');
				if (eq <= 0)
					continue;
				string key = line.Substring(0, eq).Trim();
				string value = unescape(line.Substring(eq + 1));
				string old;
				values[key] = values.TryGetValue(key, out old) ? old + value : value;

				int track;
				if (key.StartsWith("TTITLE") && int.TryParse(key.Substring(6), NumberStyles.None, CultureInfo.InvariantCulture, out track))
					trackCount = Math.Max(trackCount, track + 1);
			}

			CDEntry entry = new CDEntry();
			// "Artist / Title"; a title without the separator is both.
			string dtitle = get(values, "DTITLE");
			int sep = dtitle.IndexOf(" / ", StringComparison.Ordinal);
			entry.Artist = sep < 0 ? dtitle : dtitle.Substring(0, sep).Trim();
			entry.Title = sep < 0 ? dtitle : dtitle.Substring(sep + 3).Trim();
			entry.Year = get(values, "DYEAR").Trim();
			// Entries older than DGENRE have only their category.
			entry.Genre = get(values, "DGENRE").Trim();
			if (entry.Genre.Length == 0)
				entry.Genre = pCategory;
			entry.Discid = get(values, "DISCID").Trim();
			for (int t = 0; t < trackCount; t++)
				entry.Tracks.Add(new Track(get(values, "TTITLE" + t)));
			return entry;
		}

		private static string get(Dictionary<string, string> pValues, string pKey)
		{
			string value;
			return pValues.TryGetValue(pKey, out value) ? value : string.Empty;
		}

		private static string unescape(string pValue)
		{
			StringBuilder sb = new StringBuilder(pValue.Length);
			for (int i = 0; i < pValue.Length; i++)
			{
				char c = pValue[i];
				if (c == '\\' && i + 1 < pValue.Length)
				{
					char n = pValue[++i];
					sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
