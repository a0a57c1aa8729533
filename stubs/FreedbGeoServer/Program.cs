// Stand-in for the outside servers that the filters ask, which can't be had here: the FreeDB search
// page (www.freedb.org/freedb_search.php, read by FreeDbSearcher), a CDDB server (/~cddb/cddb.cgi
// "cddb read", read by the Freedb client stand-in) and the GeoNames findNearby service (read by
// JpegGeoPG). It answers from data files: data/cddb/<category>/<discid> hold xmcd CD entries,
// data/places.txt holds places (name, region, country, latitude, longitude; tab-separated).
// Usage: FreedbGeoServer [port [data folder]]; port 0 takes a free one. It listens on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace FreedbGeoServer
{
	public class Server
	{
		private readonly string mDataDir;
		private readonly TcpListener mListener;

		/// <summary>
		/// Starts answering on 127.0.0.1:Port (0: a free port) on a background thread; DataDir null
		/// takes the FreedbGeoServerData folder of the program's folder.
		/// </summary>
		public Server(int Port, string DataDir)
		{
			mDataDir = DataDir ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FreedbGeoServerData");
			mListener = new TcpListener(IPAddress.Loopback, Port);
			mListener.Start();
			Thread t = new Thread(run);
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>
		/// host:port, as the settings FreedbSiteAddress and FreedbSearchAddress take it.
		/// </summary>
		public string Address
		{
			get { return "127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port; }
		}

		public void Stop()
		{
			mListener.Stop();
		}

		public static void Main(string[] args)
		{
			Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8880, args.Length > 1 ? args[1] : null);
			Console.WriteLine("Listening on http://" + server.Address + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		private void run()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = mListener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { answer(client); });
			}
		}

		/// <summary>
		/// HTTP/1.0: reads the request line and headers, answers one GET and closes.
		/// </summary>
		private void answer(TcpClient pClient)
		{
			using (pClient)
			{
				NetworkStream stream = pClient.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
				string line;
				while (!string.IsNullOrEmpty(line = reader.ReadLine()))
				{
				}

				string target = request.Length > 1 ? request[1] : "/";
				int q = target.IndexOf('?');
				string path = q < 0 ? target : target.Substring(0, q);
				Dictionary<string, List<string>> query = parseQuery(q < 0 ? string.Empty : target.Substring(q + 1));

				string status = "200 OK", type = "text/plain", body;
				try
				{
					if (path.EndsWith("/freedb_search.php"))
					{
						type = "text/html";
						body = search(query);
					}
					else if (path.EndsWith("/cddb.cgi"))
						body = cddb(first(query, "cmd"));
					else if (path.EndsWith("/findNearby"))
					{
						type = "text/xml";
						body = findNearby(first(query, "lat"), first(query, "lng"));
					}
					else
					{
						status = "404 Not Found";
						body = "Not found";
					}
				}
				catch (Exception ex)
				{
					status = "500 Internal Server Error";
					type = "text/plain";
					body = ex.ToString();
				}

				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: " + type + "; charset=utf-8\r\nContent-Length: "
				                                      + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
		}

		private static Dictionary<string, List<string>> parseQuery(string pQuery)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string pair in pQuery.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				if (!res.ContainsKey(key))
					res[key] = new List<string>();
				res[key].Add(value);
			}
			return res;
		}

		private static string first(Dictionary<string, List<string>> pQuery, string pKey)
		{
			return pQuery.ContainsKey(pKey) ? pQuery[pKey][0] : string.Empty;
		}

		/// <summary>
		/// The entries' KEY=value lines, continued values joined.
		/// </summary>
		private static Dictionary<string, string> readEntry(string pFile)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(pFile, Encoding.UTF8))
			{
				int eq = line.IndexOf('=');
				if (line.StartsWith("#") || eq <= 0)
					continue;
				string key = line.Substring(0, eq);
				values[key] = (values.ContainsKey(key) ? values[key] : string.Empty) + line.Substring(eq + 1);
			}
			return values;
		}

		/// <summary>
		/// The search page: entries holding every word (ignoring case) in the asked fields
		/// (allfields=YES: all; fields=artist/album: DTITLE; fields=track: the track titles), one
		/// result row each, with the links that FreeDbSearcher reads the category and disc id from.
		/// </summary>
		private string search(Dictionary<string, List<string>> pQuery)
		{
			string[] words = first(pQuery, "words").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			bool all = first(pQuery, "allfields") == "YES";
			List<string> fields = pQuery.ContainsKey("fields") ? pQuery["fields"] : new List<string>();

			StringBuilder sb = new StringBuilder("<html><body><h1>freedb database search results</h1><table>\n");
			string cddbDir = Path.Combine(mDataDir, "cddb");
			foreach (string catDir in Directory.GetDirectories(cddbDir))
			{
				foreach (string file in Directory.GetFiles(catDir))
				{
					Dictionary<string, string> values = readEntry(file);
					StringBuilder text = new StringBuilder();
					foreach (KeyValuePair<string, string> kv in values)
						if (all || (kv.Key == "DTITLE" && (fields.Contains("artist") || fields.Contains("album")))
						    || (kv.Key.StartsWith("TTITLE") && fields.Contains("track")))
							text.Append(kv.Value).Append('\n');

					bool found = words.Length > 0;
					foreach (string w in words)
						found &= text.ToString().IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0;
					if (!found)
						continue;

					string cat = Path.GetFileName(catDir), id = Path.GetFileName(file);
					string link = "<a href=\"http://www.freedb.org/freedb/" + cat + "/" + id + "\">";
					string title;
					values.TryGetValue("DTITLE", out title);
					sb.Append("<tr><td><div>" + link + SecurityElement.Escape(title) + "</a><br/></div></td><td><div>"
					          + link + id + "</a><br/></div></td></tr>\n");
				}
			}
			return sb.Append("</table></body></html>\n").ToString();
		}

		/// <summary>
		/// "cddb read CATEGORY DISCID": 210 and the entry, or 401 when there is no such file.
		/// </summary>
		private string cddb(string pCmd)
		{
			string[] cmd = pCmd.Split(' ');
			if (cmd.Length != 4 || cmd[0] != "cddb" || cmd[1] != "read")
				return "500 Unrecognized command.\n";

			string file = Path.Combine(Path.Combine(Path.Combine(mDataDir, "cddb"), Path.GetFileName(cmd[2])), Path.GetFileName(cmd[3]));
			if (!File.Exists(file))
				return "401 " + cmd[2] + " " + cmd[3] + " No such CD entry in database.\n";
			return "210 " + cmd[2] + " " + cmd[3] + " CD database entry follows (until terminating `.')\n"
			       + File.ReadAllText(file, Encoding.UTF8).TrimEnd('\n') + "\n.\n";
		}

		/// <summary>
		/// The place of the list nearest to lat/lng (great-circle distance), in GeoNames' style=FULL
		/// XML; an empty list when the coordinates can't be read.
		/// </summary>
		private string findNearby(string pLat, string pLng)
		{
			StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>\n<geonames>\n");
			double lat, lng;
			if (double.TryParse(pLat, NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
			    && double.TryParse(pLng, NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
			{
				string[] best = null;
				double bestDist = double.MaxValue;
				foreach (string line in File.ReadAllLines(Path.Combine(mDataDir, "places.txt"), Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length < 5)
						continue;
					double d = distance(lat, lng, double.Parse(p[3], CultureInfo.InvariantCulture), double.Parse(p[4], CultureInfo.InvariantCulture));
					if (d < bestDist)
					{
						bestDist = d;
						best = p;
					}
				}
				if (best != null)
					sb.AppendFormat(CultureInfo.InvariantCulture,
						"<geoname>\n<name>{0}</name>\n<lat>{3}</lat>\n<lng>{4}</lng>\n<countryName>{2}</countryName>\n<adminName1>{1}</adminName1>\n<distance>{5:0.0000}</distance>\n</geoname>\n",
						SecurityElement.Escape(best[0]), SecurityElement.Escape(best[1]), SecurityElement.Escape(best[2]), best[3], best[4], bestDist);
			}
			return sb.Append("</geonames>\n").ToString();
		}

		/// <summary>
		/// Kilometres between two points (haversine).
		/// </summary>
		private static double distance(double pLat1, double pLng1, double pLat2, double pLng2)
		{
			double r = Math.PI / 180;
			double a = Math.Pow(Math.Sin((pLat2 - pLat1) * r / 2), 2)
			           + Math.Cos(pLat1 * r) * Math.Cos(pLat2 * r) * Math.Pow(Math.Sin((pLng2 - pLng1) * r / 2), 2);
			return 6371 * 2 * Math.Asin(Math.Sqrt(a));
		}
	}
}
