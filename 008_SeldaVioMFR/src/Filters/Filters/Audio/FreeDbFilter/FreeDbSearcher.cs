/*
 * Runs a keyword search on the FreeDB web search page and turns the hits into full CD entries. The
 * query URL picks all fields, artist and album, or tracks, and appends the URL-encoded words.
 * SearchInternal downloads the result HTML, scrapes distinct eight-character disc ids and the
 * category in each id's "freedb/<cat>/<id>" path, and reads every disc through FreedbHelper. Ids
 * with no category path, and reads that give no entry, are left out, so the result may be empty.
 * Download errors are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Freedb;

namespace SeldaVio.MFR.Filters.Filters.Audio.FreeDbFilter
{
    public class FreeDbSearcher
    {
        private const string CONTENT_START = "1>freedb database search results</";
        /// <summary>
        /// The search page's host; the app setting "FreedbSearchAddress" sets another one.
        /// </summary>
        public static string SearchAddress = ConfigurationManager.AppSettings["FreedbSearchAddress"] ?? "www.freedb.org";
        private static string QUERY_URL { get { return "http://" + SearchAddress + "/freedb_search.php?"; } }
        private const string FULL_TEXT_SEARCH =
            "allfields=YES&allcats=YES&grouping=none&words=";
        private const string ARTIST_ALBUM_SEARCH =
            "allfields=NO&fields=album&fields=artist&allcats=YES&grouping=none&words=";
        private const string TRACK_SEARCH =
            "allfields=NO&fields=track&allcats=YES&grouping=none&words=";

        public FreeDbSearcher()
        { }

        public CDEntry[] SearchFullText(string[] Words)
        {
            string q = QUERY_URL + FULL_TEXT_SEARCH + FixWords(Words);
            return SearchInternal(q);
        }
        public CDEntry[] SearchArtistAlbum(string[] Words)
        {
            string q = QUERY_URL + ARTIST_ALBUM_SEARCH + FixWords(Words);
            return SearchInternal(q);
        }
        public CDEntry[] SearchTracks(string[] Words)
        {
            string q = QUERY_URL + TRACK_SEARCH + FixWords(Words);
            return SearchInternal(q);
        }

        /// <summary>
        /// Each word is URL-encoded and followed by '+', which is a space in a query string.
        /// ["ABBEY","ROAD"] gives "ABBEY+ROAD+", and an empty array gives "".
        /// </summary>
        private string FixWords(string[] Words)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string w in Words)
            {
                sb.Append(HttpUtility.UrlEncode(w));
                sb.Append("+");
            }

            return sb.ToString();
        }

        private CDEntry[] SearchInternal(string query)
        {
            WebClient wc = new WebClient();

            // Download web page
            byte[] buf = wc.DownloadData(query);

            string cont = Encoding.UTF7.GetString(buf);
            // Captures exactly eight letters or digits that end a link and are followed by this
            // exact closing markup.
            var getAllIDs = new Regex(@">(?<id>[a-zA-Z0-9]{8})</a><br/></div></td>");

            var uniqueIds = (from Match match in getAllIDs.Matches(cont)
                             select match.Groups["id"].Value).Distinct();


            var fhelper = new FreedbHelper();
            fhelper.ClientName = "MFR";
            fhelper.UserName = "MFR_User";
            fhelper.Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            fhelper.Hostname = "unknown";
            // Disc details are read from this host whatever SearchAddress is set to.
            fhelper.SetDefaultSiteAddress("us.freedb.org");

            var cds = new List<CDEntry>();

            foreach (string cd_id in uniqueIds)
            {
                // The category is the run of lowercase letters right before the id in a path; an
                // id without such a path is skipped.
                var findFileNameRegex = new Regex(@"freedb/(?<cat>[a-z]+)/" + cd_id);
                var m = findFileNameRegex.Match(cont);
                if (!m.Success)
                    continue;
                string category = m.Groups["cat"].Value;
                // Query CD info
                CDEntry ce;
                fhelper.Read(category, cd_id, out ce);
                if (ce != null)
                    cds.Add(ce);
            }

            return cds.ToArray();
        }
    }
}
