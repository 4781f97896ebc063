// Stands in for the game's ranking server (the CGI that SimpleRanking talks to): a small loopback
// HTTP server that keeps the scores it is sent, per board, and answers from them. Started by the
// player or a test on 127.0.0.1 and the port given; SimpleRanking finds it through RANKING_URL.
// The "ddd" check field is encrypted and hashed with the key, IV and salt it is given, the same way
// the game's MyWork.ango/hash do (Rijndael-256/CBC/zero padding + Base64, salted SHA-256 hex).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public class RankingServer
{
	class Row
	{
		public string userid, name, upday;
		public int upnum, basescore, score, f, lv, kill, time, replay;
		public long order;
	}

	readonly int port;
	readonly string key, iv, salt;
	HttpListener listener;
	readonly object lk = new object();
	readonly Dictionary<string, string[]> users = new Dictionary<string, string[]>();	// userid -> pass, name
	readonly Dictionary<int, List<Row>> boards = new Dictionary<int, List<Row>>();
	readonly Dictionary<string, string> resultDay = new Dictionary<string, string>();	// userid -> day paid
	long order;

	public RankingServer(int port, string key, string iv, string salt)
	{
		this.port = port;
		this.key = key;
		this.iv = iv;
		this.salt = salt;
	}

	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); }
			catch (Exception) { return; }
			string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, object> reply;
			try { lock (lk) reply = answer(c.Request.Url.AbsolutePath.Trim('/'), HttpUtility.ParseQueryString(body)); }
			catch (Exception) { reply = null; }
			byte[] b = Encoding.UTF8.GetBytes(reply == null ? "" : JsonSerializer.Serialize(reply));
			c.Response.StatusCode = reply == null ? 403 : 200;
			c.Response.ContentType = "application/json; charset=utf-8";
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	Dictionary<string, object> answer(string cmd, NameValueCollection q)
	{
		if (cmd == "regist")
		{
			string id = Guid.NewGuid().ToString("N").Substring(0, 12);
			string pass = Guid.NewGuid().ToString("N");
			users[id] = new[] { pass, q["name"] };
			return new Dictionary<string, object> { { "userid", id }, { "pass", pass } };
		}
		if (q["userid"] == null || !users.TryGetValue(q["userid"], out string[] u) || u[0] != q["pass"])
			return null;
		switch (cmd)
		{
			case "add":
				{
					List<Row> board = getBoard(int.Parse(q["board"]));
					Row r = board.Find(x => x.userid == q["userid"]);
					if (r == null)
						board.Add(r = new Row { userid = q["userid"] });
					int score = int.Parse(q["score"]);
					r.name = u[1];
					r.upday = DateTime.Now.ToString("yyyyMMdd");
					r.upnum++;
					r.basescore = score;
					if (score > r.score)
					{
						r.score = score;
						r.f = int.Parse(q["f"]); r.lv = int.Parse(q["lv"]); r.kill = int.Parse(q["kill"]);
						r.time = int.Parse(q["time"]); r.replay = int.Parse(q["replay"]);
						r.order = order++;
					}
					int rank = sorted(board).IndexOf(r) + 1;
					string d = r.userid + "\t" + rank + "\t" + board.Count + "\t" + r.score + "\t";
					return new Dictionary<string, object> {
						{ "rank", rank }, { "num", board.Count },
						{ "ddd", ango(d + hash(d, salt), key, iv) } };
				}
			case "get":
				{
					List<Row> board = getBoard(int.Parse(q["board"]));
					int from = Math.Max(1, int.Parse(q["from"]));
					int to = int.Parse(q["to"]);
					var rows = sorted(board).Skip(from - 1).Take(Math.Max(0, to - from + 1))
						.Select(x => string.Join("\t", x.name, x.userid, x.upday, x.upnum, x.basescore,
							x.score, x.f, x.lv, x.kill, x.time, x.replay));
					return new Dictionary<string, object> { { "top", string.Join("\n", rows) }, { "num", board.Count } };
				}
			case "result":
				{
					// 0 = the day's rank reward is open (and now taken), 1 = not entered or already taken today
					string today = DateTime.Now.ToString("yyyyMMdd");
					int ok = 1;
					if (boards.Values.Any(b => b.Exists(x => x.userid == q["userid"]))
						&& (!resultDay.TryGetValue(q["userid"], out string day) || day != today))
					{
						resultDay[q["userid"]] = today;
						ok = 0;
					}
					return new Dictionary<string, object> { { "rankresultok", ok } };
				}
		}
		return null;
	}

	List<Row> getBoard(int i)
	{
		if (!boards.ContainsKey(i))
			boards[i] = new List<Row>();
		return boards[i];
	}

	static List<Row> sorted(List<Row> board)
	{
		return board.OrderByDescending(x => x.score).ThenBy(x => x.order).ToList();
	}

	static string hash(string text, string salt)
	{
		byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(text + salt));
		return Convert.ToHexString(h).ToLowerInvariant();
	}

	static string ango(string text, string key, string iv)
	{
		var c = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new ZeroBytePadding());
		c.Init(true, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(key)), Encoding.UTF8.GetBytes(iv)));
		return Convert.ToBase64String(c.DoFinal(Encoding.UTF8.GetBytes(text)));
	}
}
