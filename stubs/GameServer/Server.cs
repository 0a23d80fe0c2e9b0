// Stand-in for the game server: HTTP on 127.0.0.1, the posted form, the {code, message, result} envelope and the method table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal class ApiError : Exception
{
	public readonly int Code;
	public ApiError(int code, string message) : base(message) { Code = code; }
}

internal class Req
{
	public string Method;
	public Dictionary<string, string> Form;
	public Member M;
	public int Code = 200;
	public int FormCode = 400;
	public bool Tutorial => Method.EndsWith(".tutorial");

	public string Str(string key)
	{
		if (!Form.TryGetValue(key, out var v)) throw new ApiError(FormCode, "Form field \"" + key + "\" is missing.");
		return v;
	}

	public string Opt(string key, string def = null) => Form.TryGetValue(key, out var v) ? v : def;

	public int Int(string key) => ToInt(key, Str(key));

	public int OptInt(string key, int def) => Form.ContainsKey(key) ? Int(key) : def;

	// "[1, 2, 3]" or "1,2,3"
	public List<int> Ints(string key) =>
		Str(key).Trim('[', ']', ' ').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => ToInt(key, s.Trim())).ToList();

	int ToInt(string key, string s)
	{
		if (!int.TryParse(s, out var n)) throw new ApiError(FormCode, "Form field \"" + key + "\" is not a number.");
		return n;
	}
}

public partial class GameServer
{
	const string Prefix = "/api/10000/";
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Func<Req, JToken>> methods = new Dictionary<string, Func<Req, JToken>>();
	readonly object gate = new object();
	Thread thread;

	public int Port { get; }
	public IEnumerable<string> MethodNames => methods.Keys;

	public GameServer(int port, string dataPath = null)
	{
		Port = port;
		LoadData(dataPath);
		AddDataMethods();
		AddMemberMethods();
		AddItemMethods();
		AddStageMethods();
		AddProgressMethods();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		thread = new Thread(Loop) { IsBackground = true, Name = "GameServer:" + Port };
		thread.Start();
	}

	public void Stop()
	{
		if (!listener.IsListening) return;
		listener.Stop();
		listener.Close();
		thread?.Join(2000);
	}

	void Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (Exception) { break; }
			try { Handle(ctx); }
			catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); }
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		var path = ctx.Request.Url.AbsolutePath;
		// An asset bundle (GET /asset_bundle/<name>): the client's engine stand-in makes blank assets of it, so it is empty.
		var bytes = path.StartsWith("/asset_bundle/") ? new byte[0]
			: Encoding.UTF8.GetBytes(Answer(path, new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd()).ToString(Formatting.None));
		ctx.Response.StatusCode = 200;
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	// The envelope for one call: path "/api/10000/<methodName>", body the urlencoded form.
	public JObject Answer(string path, string body)
	{
		var req = new Req { Method = path.StartsWith(Prefix) ? path.Substring(Prefix.Length) : path, Form = ParseForm(body) };
		JToken result = null;
		string message = "OK";
		try
		{
			if (!methods.TryGetValue(req.Method, out var handler)) throw new ApiError(404, "Unknown method \"" + req.Method + "\".");
			lock (gate) result = handler(req);
		}
		catch (ApiError e) { req.Code = e.Code; message = e.Message; result = null; }
		catch (Exception e) { req.Code = 500; message = e.Message; result = null; }
		return new JObject { ["code"] = req.Code, ["message"] = message, ["result"] = result };
	}

	static Dictionary<string, string> ParseForm(string body)
	{
		var form = new Dictionary<string, string>();
		foreach (var pair in (body ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			var key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return form;
	}

	// A method open to anyone (login, time, master data).
	void Add(string name, Func<Req, JToken> handler) => methods[name] = handler;

	// A member method: memberID + authToken must name a signed-in member.
	void AddM(string name, Func<Req, JToken> handler, bool withTutorial = false)
	{
		methods[name] = r => { r.M = Auth(r); return Progress(r, handler(r)); };
		if (withTutorial) methods[name + ".tutorial"] = methods[name];
	}

	Member Auth(Req r)
	{
		var id = r.Int("memberID");
		var token = r.Str("authToken");
		if (!members.TryGetValue(id, out var m) || m.Token != token) throw new ApiError(401, "Invalid auth token.");
		RegenEnergy(m);
		ResetDaily(m);
		return m;
	}
}
