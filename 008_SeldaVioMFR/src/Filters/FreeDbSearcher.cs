/*
 * Searches the freedb site for CDs by keywords and returns their full disc entries. Each public
 * search method joins a field-selection query onto the search URL and then adds the encoded words.
 * SearchInternal downloads the HTML results page once and scrapes eight-character disc ids from
 * it. For each distinct id it looks up the category in the same page and then calls
 * FreedbHelper.Read. Ids without a category in the page, and reads that do not return CODE_210
 * with an entry, are skipped, so the array can be shorter than the id list or empty.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Freedb;
using System.Web;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SeldaVio.MFR.Filters
{
	public class FreeDbSearcher
	{
		//class="td"><div class="cell-line"><a href="http://freedb.org/freedb/ca07c406">ca07c406</a><br></div></td>
		//			   <td class="td"  valign="top"><div class="cell-line">Queen          </div></td>
		//			   <td class="td"  valign="top"><div class="cell-line">A Night At The Opera</div></td>
		//			   <td class="td"  valign="top"><div class="cell-line">Emi Gold Archive Collection</div></td>
		//

		private const string CONTENT_START = "1>freedb database search results</";
		//http://www.freedb.org/freedb/blues/900a7a0a

		private const string QUERY_URL = "http://www.freedb.org/freedb_search.php?";
		/// <summary>
		/// The three query fragments differ only in which fields are searched, and each ends with
		/// "words=" so the encoded words can follow directly.
		/// </summary>
		private const string FULL_TEXT_SEARCH = "allfields=YES&allcats=YES&grouping=none&words=";
		private const string ARTIST_ALBUM_SEARCH = "allfields=NO&fields=album&fields=artist&allcats=YES&grouping=none&words=";
		private const string TRACK_SEARCH = "allfields=NO&fields=track&allcats=YES&grouping=none&words=";

		public CDEntry[] SearchFullText(string[] Words)
		{
			string query = QUERY_URL + FULL_TEXT_SEARCH + FixWords(Words);
			return SearchInternal(query);
		}

		public CDEntry[] SearchArtistAlbum(string[] Words)
		{
			string query = QUERY_URL + ARTIST_ALBUM_SEARCH + FixWords(Words);
			return SearchInternal(query);
		}

		public CDEntry[] SearchTracks(string[] Words)
		{
			string query = QUERY_URL + TRACK_SEARCH + FixWords(Words);
			return SearchInternal(query);
		}

		/// <summary>
		/// URL-encodes each word and puts a '+' after it. For example, {"night opera", "queen"}
		/// gives "night+opera+queen+", because UrlEncode turns a space into '+'. An empty array
		/// gives an empty string.
		/// </summary>
		private string FixWords(string[] Words)
		{
			StringBuilder Ret = new StringBuilder();
			foreach (string W in Words)
			{
				Ret.Append(HttpUtility.UrlEncode(W));
				Ret.Append("+");
			}
			return Ret.ToString();
		}

		private CDEntry[] SearchInternal(string query)
		{
			WebClient wc = new WebClient();

			byte[] arrContent = wc.DownloadData(query);
			string sPage = Encoding.UTF7.GetString(arrContent);

			// An id is eight letters or digits that come right before the closing tags of a result
			// cell's link text.
			Regex regex = new Regex(">(?<id>[a-zA-Z0-9]{8})</a><br></div></td>");
			MatchCollection MC = regex.Matches(sPage);

			// Distinct makes sure a disc listed more than once on the page is read only once.
			IEnumerable<string> idList = MC.Cast<Match>().Select<Match, string>(match => match.Groups["id"].Value).Distinct();

			FreedbHelper fh = new FreedbHelper();
			fh.ClientName = "MFR";
			fh.UserName = "MFR_User";
			// Reports the version of the running assembly to FreedbHelper.
			fh.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			fh.Hostname = "unknown";

			fh.SetDefaultSiteAddress("us.freedb.org");

			List<CDEntry> Ret = new List<CDEntry>();

			foreach (string id in idList)
			{
				string sMatch;
				// Finds the first "freedb/<lowercase category>/<id>" link in the page, which gives
				// the category that Read needs for this id.
				sMatch = "freedb/(?<cat>[a-z]+)/" + id;
				regex = new Regex(sMatch);

				Match m = regex.Match(sPage);
				if (!m.Success) continue;
				string cat = m.Groups["cat"].Value;

				CDEntry foundEntry = new CDEntry();
				// The out parameter replaces the CDEntry created just above.
				string result = fh.Read(cat, id, out foundEntry);
				if (result != FreedbHelper.ResponseCodes.CODE_210 || foundEntry == null) continue;
				Ret.Add(foundEntry);
			}

			return Ret.ToArray();
		}
	}
}
