// Stand-in for the game's server: checks clients and accounts from a data file, gives out random
// tokens (access tokens expire after a lifetime given at the start, or set later), answers the child list, revokes
// a user's tokens at logout and keeps the session records it is sent, printing each on one line.
// Under /api/v1/, POST, url-encoded: userToken, refreshToken, implicitToken, childList, logout,
// score. Any GET answers 200.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
	public class Child { public string name { get; set; } public string child_id { get; set; } }

	public class Account
	{
		public string username { get; set; }
		public string password { get; set; }
		public string member_id { get; set; }
		public List<Child> children { get; set; }
	}

	public class Client { public string client_id { get; set; } public string client_secret { get; set; } }

	public class Data { public List<Client> clients { get; set; } public List<Account> accounts { get; set; } }

	public class GameServer
	{
		readonly Data data;
		readonly int port;
		public TimeSpan lifetime;
		readonly TextWriter log;
		WebApplication app;
		readonly Dictionary<string, KeyValuePair<Account, DateTime>> accessTokens = new Dictionary<string, KeyValuePair<Account, DateTime>>();
		readonly Dictionary<string, Account> refreshTokens = new Dictionary<string, Account>();
		readonly HashSet<string> appTokens = new HashSet<string>();
		/// <summary>The records received, one "member_id field=value&amp;..." line each.</summary>
		public readonly List<string> scores = new List<string>();

		public GameServer(string dataFile, int port, TimeSpan lifetime, TextWriter log)
		{
			data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile));
			this.port = port;
			this.lifetime = lifetime;
			this.log = TextWriter.Synchronized(log);
		}

		public string Address { get { return "http://127.0.0.1:" + port + "/"; } }

		/// <summary>Listens until Stop; what it gave out is kept across a stop and a new start.</summary>
		public void Start()
		{
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			builder.WebHost.UseUrls(Address);
			builder.Logging.ClearProviders();
			app = builder.Build();
			app.Run(context =>
			{
				string body = "ok";
				int status = 200;
				if (context.Request.Method == "POST")
					lock (this)
						status = Answer(context.Request, out body);
				context.Response.StatusCode = status;
				context.Response.ContentType = body.StartsWith("{") || body.StartsWith("[") ? "application/json" : "text/plain";
				return context.Response.WriteAsync(body);
			});
			app.StartAsync().Wait();
		}

		public void Stop() { app.StopAsync().Wait(); }

		/// <summary>Blocks until the program is told to end (Ctrl+C, SIGTERM), then stops.</summary>
		public void WaitForShutdown() { app.WaitForShutdown(); }

		static string NewToken() { return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(); }

		static Dictionary<string, string> Form(HttpRequest request)
		{
			string text = new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync().Result;
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			return form;
		}

		static string Field(Dictionary<string, string> form, string name)
		{
			string value;
			return form.TryGetValue(name, out value) ? value : "";
		}

		bool KnownClient(Dictionary<string, string> form)
		{
			return data.clients.Any(c => c.client_id == Field(form, "client_id") && c.client_secret == Field(form, "client_secret"));
		}

		static string Bearer(HttpRequest request)
		{
			string header = request.Headers.Authorization.ToString();
			return header.StartsWith("Bearer ") ? header.Substring(7) : "";
		}

		/// <summary>The account of a known access token younger than the lifetime, else null.</summary>
		Account User(string token)
		{
			KeyValuePair<Account, DateTime> entry;
			return accessTokens.TryGetValue(token, out entry) && DateTime.UtcNow - entry.Value < lifetime ? entry.Key : null;
		}

		string GiveAccessToken(Account account)
		{
			string token = NewToken();
			accessTokens[token] = new KeyValuePair<Account, DateTime>(account, DateTime.UtcNow);
			return token;
		}

		int Answer(HttpRequest request, out string body)
		{
			Dictionary<string, string> form = Form(request);
			string grant = Field(form, "grant_type");
			Account user = User(Bearer(request));
			body = "{\"error\":\"unauthorized\"}";
			switch (request.Path.Value)
			{
				case "/api/v1/userToken":
					if (grant != "password" || Field(form, "username") == "" || Field(form, "password") == "")
					{
						body = "{\"error\":\"invalid_request\"}";
						return 400;
					}
					Account account = data.accounts.FirstOrDefault(a => a.username == Field(form, "username") && a.password == Field(form, "password"));
					if (!KnownClient(form) || account == null)
						return 401;
					string refresh = NewToken();
					refreshTokens[refresh] = account;
					body = JsonSerializer.Serialize(new Dictionary<string, string> { { "access_token", GiveAccessToken(account) }, { "refresh_token", refresh }, { "member_id", account.member_id } });
					return 200;
				case "/api/v1/refreshToken":
					Account owner;
					if (grant != "refresh_token" || !KnownClient(form) || !refreshTokens.TryGetValue(Field(form, "refresh_token"), out owner))
						return 401;
					body = JsonSerializer.Serialize(new Dictionary<string, string> { { "access_token", GiveAccessToken(owner) } });
					return 200;
				case "/api/v1/implicitToken":
					if (grant != "client_credentials" || !KnownClient(form))
						return 401;
					string app = NewToken();
					appTokens.Add(app);
					body = JsonSerializer.Serialize(new Dictionary<string, string> { { "access_token", app } });
					return 200;
				case "/api/v1/childList":
					if (user == null)
						return 401;
					body = JsonSerializer.Serialize(user.children);
					return 200;
				case "/api/v1/logout":
					string[] tokens = Bearer(request).Split('/');
					if (!appTokens.Contains(tokens[0]))
						return 401;
					KeyValuePair<Account, DateTime> revoked;
					if (tokens.Length > 1 && accessTokens.TryGetValue(tokens[1], out revoked))
						foreach (string token in accessTokens.Keys.Concat(refreshTokens.Keys).ToList())
							if (accessTokens.ContainsKey(token) && accessTokens[token].Key == revoked.Key || refreshTokens.ContainsKey(token) && refreshTokens[token] == revoked.Key)
							{
								accessTokens.Remove(token);
								refreshTokens.Remove(token);
							}
					body = "{}";
					return 200;
				case "/api/v1/score":
					if (user == null)
						return 401;
					string record = user.member_id + " " + string.Join("&", form.Select(f => f.Key + "=" + f.Value));
					scores.Add(record);
					log.WriteLine("score " + record);
					body = "{}";
					return 200;
				default:
					body = "{\"error\":\"not_found\"}";
					return 404;
			}
		}
	}

	public static class Program
	{
		/// <summary>Arguments: port (5080), access token lifetime in seconds (3600), data file (accounts.json beside the program).</summary>
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			double seconds = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 3600;
			string file = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "accounts.json");
			GameServer server = new GameServer(file, port, TimeSpan.FromSeconds(seconds), Console.Out);
			server.Start();
			Console.WriteLine("listening on " + server.Address);
			server.WaitForShutdown();
		}
	}
}
