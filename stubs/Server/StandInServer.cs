// Stands in for the game's web services (bundle CDN, coupon, server time, billing, ad service) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Answers by the path part of the URL only, whatever host the game named.
/// Used coupons are kept per server (per run); receipts marked paid are kept for the whole process (static).
/// </summary>
public class StandInServer
{
	static readonly string[] Bundles = { "prologue", "character", "dream_illust", "crash" };
	static readonly string[] CodeLists = { "cpm", "livecpm", "alert", "apps" };
	static readonly HashSet<string> paidReceipts = new HashSet<string>();

	readonly HttpListener listener;
	readonly HashSet<string> usedCoupons = new HashSet<string>();
	int lastUserId;

	public int Port { get; private set; }
	public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

	StandInServer(HttpListener listener, int port)
	{
		this.listener = listener;
		Port = port;
	}

	/// <summary>Starts listening on 127.0.0.1:port (0 = a free port) and answers on a background thread.</summary>
	public static StandInServer Start(int port)
	{
		for (int attempt = 0; ; attempt++)
		{
			int p = port;
			if (p == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				p = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + p + "/");
			try
			{
				l.Start();
			}
			catch (HttpListenerException) when (port == 0 && attempt < 5)
			{
				l.Close();
				continue;
			}
			StandInServer server = new StandInServer(l, p);
			Thread thread = new Thread(server.Loop);
			thread.IsBackground = true;
			thread.Start();
			return server;
		}
	}

	public void Stop()
	{
		listener.Close();
	}

	/// <summary>Test-only: from now on, PurchaseVerification of this receipt (form field "json") answers paid.</summary>
	public static void MarkReceiptPaid(string receipt)
	{
		lock (paidReceipts)
		{
			paidReceipts.Add(receipt);
		}
	}

	public static void Main(string[] args)
	{
		StandInServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.Out.WriteLine("server: listening on " + server.BaseUrl);
		Thread.Sleep(Timeout.Infinite); // until killed
	}

	void Loop()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(context));
		}
	}

	void Handle(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		try
		{
			string path = context.Request.Url.AbsolutePath;
			Console.Out.WriteLine("server: " + context.Request.HttpMethod + " " + path);
			int status = 200;
			string type = "application/json; charset=utf-8";
			byte[] body = Answer(path, ReadForm(context.Request), ref status, ref type);
			response.StatusCode = status;
			response.ContentType = type;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
		catch (Exception e)
		{
			Console.Out.WriteLine("server: error " + e.Message);
			try
			{
				response.StatusCode = 500;
			}
			catch (Exception)
			{
			}
		}
		finally
		{
			try
			{
				response.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	byte[] Answer(string path, Dictionary<string, string> form, ref int status, ref string type)
	{
		string last = path.Substring(path.LastIndexOf('/') + 1);
		int android = path.LastIndexOf("/Android/", StringComparison.Ordinal);
		if (android >= 0 && android + 9 + last.Length == path.Length)
		{
			type = "text/plain; charset=utf-8";
			if (Array.IndexOf(Bundles, last) >= 0)
			{
				return File.ReadAllBytes(DataFile("bundles", last + ".txt"));
			}
			status = 404;
			return Encoding.UTF8.GetBytes("no such bundle");
		}
		if (path.EndsWith(".png", StringComparison.Ordinal))
		{
			type = "image/png";
			return new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.ARGB32, false).EncodeToPNG(); // a blank PNG
		}
		if (path.Contains("/becomeAD/standin/codes/") && Array.IndexOf(CodeLists, last) >= 0)
		{
			return File.ReadAllBytes(DataFile("codes", last + ".json"));
		}
		switch (last)
		{
			case "excuteGenerateUser.ctv":
				return Json(new { code = "Y", desc = "standin" + Interlocked.Increment(ref lastUserId) });
			case "excuteChkCoupon.ctv":
			case "excuteUseCoupon.ctv":
			case "excuteUseCouponConf.ctv":
				return Json(Coupon(last, Get(form, "couponNum")));
			case "GetServerTimeToDate":
				return Json(new { Item = new[] { new { servertime = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) } } });
			case "ProductList":
				return File.ReadAllBytes(DataFile("ProductList.json"));
			case "PurchaseVerification":
				bool paid;
				lock (paidReceipts)
				{
					paid = paidReceipts.Contains(Get(form, "json"));
				}
				return Json(new { Item = new[] { new { msgcode = paid ? "10000" : "40000", msg = paid ? "paid" : "not paid" } } });
			case "excuteGetADList.ctv":
				return Json(new { data = AdList(Get(form, "code"), Get(form, "type")) });
		}
		status = 404;
		type = "text/plain; charset=utf-8";
		return Encoding.UTF8.GetBytes("not found");
	}

	/// <summary>Check: NUC for a listed unused code, UC used, NC unknown. Use: Y marks it used. Confirm: Y once used.</summary>
	object Coupon(string service, string number)
	{
		string code = number.Replace("-", string.Empty).ToUpperInvariant();
		bool listed = false;
		foreach (string line in File.ReadAllLines(DataFile("coupons.txt")))
		{
			listed |= line.Trim().Length > 0 && line.Replace("-", string.Empty).Trim().ToUpperInvariant() == code;
		}
		lock (usedCoupons)
		{
			bool used = usedCoupons.Contains(code);
			if (service == "excuteChkCoupon.ctv")
			{
				string answer = !listed ? "NC" : used ? "UC" : "NUC";
				return new { code = answer, desc = answer == "NUC" ? "usable coupon" : answer == "UC" ? "coupon already used" : "no such coupon" };
			}
			if (service == "excuteUseCoupon.ctv")
			{
				bool ok = listed && usedCoupons.Add(code);
				return new { code = ok ? "Y" : "N", desc = ok ? "coupon used" : "coupon not usable" };
			}
			return new { code = used ? "Y" : "N", desc = used ? "coupon confirmed" : "coupon not used" };
		}
	}

	/// <summary>One entry per posted code ("A" or "A,B,C,"). Alert entries carry one image path as a string, the rest a list of two.</summary>
	List<object> AdList(string codes, string type)
	{
		List<object> list = new List<object>();
		foreach (string code in codes.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string id = code.Trim().ToLowerInvariant();
			string package = "com.example.ad." + id;
			string img = BaseUrl + "/becomeAD/standin/img/" + id + "_";
			object images = type == "AlertCPM" ? (object)(img + "0.png") : new[] { new { Path = img + "0.png" }, new { Path = img + "1.png" } };
			list.Add(new { code = code.Trim(), package = package, urlSchemes = "ad" + id + "://", img = images, url = "https://store.example/details?id=" + package, name = "Ad " + code.Trim(), content = "Stand-in ad " + code.Trim() });
		}
		return list;
	}

	static byte[] Json(object value)
	{
		return JsonSerializer.SerializeToUtf8Bytes(value);
	}

	static string Get(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : string.Empty;
	}

	static string DataFile(params string[] parts)
	{
		string[] all = new string[parts.Length + 2];
		all[0] = Path.GetDirectoryName(typeof(StandInServer).Assembly.Location);
		all[1] = "data";
		parts.CopyTo(all, 2);
		return Path.Combine(all);
	}

	/// <summary>Fields of the query and of the posted form (urlencoded or multipart).</summary>
	static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		AddPairs(form, request.Url.Query.TrimStart('?'));
		if (!request.HasEntityBody)
		{
			return form;
		}
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}
		string contentType = request.ContentType ?? string.Empty;
		int b = contentType.IndexOf("boundary=", StringComparison.Ordinal);
		if (!contentType.StartsWith("multipart/", StringComparison.Ordinal) || b < 0)
		{
			AddPairs(form, body);
			return form;
		}
		string boundary = "--" + contentType.Substring(b + 9).Split(';')[0].Trim('"', ' ');
		foreach (string part in body.Split(boundary))
		{
			int name = part.IndexOf("name=", StringComparison.Ordinal);
			int start = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			if (name < 0 || start < 0)
			{
				continue;
			}
			string key = part.Substring(name + 5, start - name - 5).Split(';', '\r')[0].Trim('"');
			string value = part.Substring(start + 4);
			form[key] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
		}
		return form;
	}

	static void AddPairs(Dictionary<string, string> form, string pairs)
	{
		foreach (string pair in pairs.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
	}
}
