// Stand-in for the game's backend, the shop's coupon API and the mail API: one small web server on 127.0.0.1, kept in
// memory, or with its users, players and coupons in a JSON file that the start names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Backend
{
	public class User
	{
		public string Fbid { get; set; }
		public string Fname { get; set; }
		public string Lname { get; set; }
		public string Email { get; set; }
		public string Gender { get; set; }
		public int Points { get; set; }
		public bool Active { get; set; } = true;
	}

	public class Mail
	{
		public string To;
		public Dictionary<string, string> Content = new Dictionary<string, string>();	// template_content: name -> content
	}

	public class BackendServer
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly object gate = new object();
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, (bool active, double multiplier)> games = new Dictionary<string, (bool, double)>();

		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		public readonly Dictionary<string, JsonObject> Players = new Dictionary<string, JsonObject>();
		public readonly List<string> Coupons = new List<string>();
		public readonly List<Mail> Mails = new List<Mail>();
		public string BaseUrl { get; private set; }
		string dataFile;

		public static BackendServer Start(int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			BackendServer server = new BackendServer();
			server.BaseUrl = "http://127.0.0.1:" + port;
			server.listener.Prefixes.Add(server.BaseUrl + "/");
			server.listener.Start();
			_ = server.Loop();
			return server;
		}

		public void Stop()
		{
			listener.Close();
		}

		// Keeps the records in the file from now on, reading what it holds; null keeps them in memory only.
		public void UseFile(string path)
		{
			lock (gate)
			{
				dataFile = path;
				if (path == null) return;
				JsonNode data = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
				Users.Clear();
				Players.Clear();
				Coupons.Clear();
				if (data == null) return;
				foreach (KeyValuePair<string, User> u in data["users"].Deserialize<Dictionary<string, User>>(options)) Users[u.Key] = u.Value;
				foreach (KeyValuePair<string, JsonObject> p in data["players"].Deserialize<Dictionary<string, JsonObject>>(options)) Players[p.Key] = p.Value;
				Coupons.AddRange(data["coupons"].Deserialize<List<string>>(options));
			}
		}

		void Save()
		{
			if (dataFile != null)
				File.WriteAllText(dataFile, JsonSerializer.Serialize(new { users = Users, players = Players, coupons = Coupons }, options));
		}

		public void SetGame(string id, bool active, double multiplier)
		{
			lock (gate) games[id] = (active, multiplier);
		}

		public void SetUserActive(string fbid, bool active)
		{
			lock (gate)
			{
				User u;
				if (!Users.TryGetValue(fbid, out u))
					Users[fbid] = u = new User { Fbid = fbid };
				u.Active = active;
			}
		}

		async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				// A connection lost before its request was read ends only that request; Stop ends the loop.
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { continue; }
				int code = 200;
				string text;
				try
				{
					string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
					lock (gate)
					{
						text = JsonSerializer.Serialize(Answer(ctx.Request, body.Length > 0 ? JsonNode.Parse(body) : null, ref code), options);
						if (ctx.Request.HttpMethod != "GET") Save();
					}
				}
				catch (Exception e)
				{
					code = 500;
					text = JsonSerializer.Serialize(new { message = e.Message });
				}
				byte[] data = Encoding.UTF8.GetBytes(text);
				try
				{
					ctx.Response.StatusCode = code;
					ctx.Response.ContentType = "application/json";
					ctx.Response.ContentLength64 = data.Length;
					ctx.Response.OutputStream.Write(data);
					ctx.Response.Close();
				}
				catch (Exception) { }	// the client has gone
			}
		}

		static string Str(JsonNode n, string key)
		{
			return n?[key]?.ToString();
		}

		static void Profile(User u, JsonNode json)
		{
			u.Fname = Str(json, "fname") ?? u.Fname;
			u.Lname = Str(json, "lname") ?? u.Lname;
			u.Email = Str(json, "email") ?? u.Email;
			u.Gender = Str(json, "gender") ?? u.Gender;
		}

		object Answer(HttpListenerRequest req, JsonNode json, ref int code)
		{
			string path = req.Url.AbsolutePath.Trim('/');
			string[] p = path.Split('/');
			bool get = req.HttpMethod == "GET";
			User u;
			if (get && p.Length == 4 && path.StartsWith("api/v1/games/"))
			{
				(bool active, double multiplier) g;
				if (!games.TryGetValue(p[3], out g))
					g = (true, 1);
				return new { message = "Game found", data = new[] { new { id = p[3], is_active = g.active, multiplier = g.multiplier } } };
			}
			if (get && path == "api/v1/users")
				return new { message = "Users found", data = Users.Values };
			if (get && p.Length == 4 && path.StartsWith("api/v1/users/"))
			{
				if (!Users.TryGetValue(p[3], out u))
					return new { message = "User not found" };
				return new { message = "User found", data = new[] { u } };
			}
			if (!get && path == "api/v1/users/save")
			{
				string id = Str(json, "fbid");
				if (!Users.TryGetValue(id, out u))
					Users[id] = u = new User { Fbid = id };
				Profile(u, json);
				return new { message = "User saved", data = u };
			}
			if (!get && p.Length == 5 && path.StartsWith("api/v1/users/") && p[4] == "update")
			{
				if (!Users.TryGetValue(p[3], out u) || !u.Active)
					return new { message = "Player not found." };
				Profile(u, json);
				int points = int.Parse(Str(json, "points") ?? "0");
				u.Points += Str(json, "points_status") == "minus" ? -points : points;
				return new { message = "User updated", data = u };
			}
			if (get && path == "api/v1/players")
			{
				JsonObject player;
				if (!Players.TryGetValue(req.QueryString["fb_id"] ?? "", out player))
					return new { error_message = "Player not found" };
				return new { message = "Player found", data = player };
			}
			if (!get && path == "api/v1/players/create")
			{
				Players[Str(json, "fb_id")] = json.AsObject();
				return new { message = "Player created", data = json };
			}
			if (!get && path == "api/v2/coupons.json")
			{
				string c = Str(json, "code");
				if (Coupons.Contains(c))
				{
					code = 409;
					return new[] { new { status = 409, message = "The coupon was not created because of a conflict.", details = new { conflict_reason = "A coupon with the code '" + c + "' already exists." } } };
				}
				Coupons.Add(c);
				json["id"] = Coupons.Count;
				return json;
			}
			if (path == "api/1.0/messages/send-template.json")
			{
				JsonArray to = json["message"]["to"].AsArray();
				foreach (JsonNode r in to)
				{
					if (!Str(r, "email").Contains('@'))
					{
						code = 500;
						return new { status = "error", code = -2, name = "ValidationError", message = "An email address must contain a single @" };
					}
				}
				List<object> sent = new List<object>();
				foreach (JsonNode r in to)
				{
					Mail m = new Mail { To = Str(r, "email") };
					foreach (JsonNode v in json["template_content"].AsArray())
						m.Content[Str(v, "name")] = Str(v, "content");
					Mails.Add(m);
					sent.Add(new { email = m.To, status = "sent" });
				}
				return sent;
			}
			if (get)
				return new { message = "OK" };
			code = 404;
			return new { message = "Not found" };
		}
	}
}
