// Stand-in for the game's backend server (BirdCage): the endpoints and the data they keep in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace BirdCageServer
{
	class Backend
	{
		class User
		{
			public string Id, Name, Email, Password, DeviceId, FbId, Token;
		}

		readonly object m_Lock = new object();
		readonly List<User> m_Users = new List<User>();
		// Records as sent back, with "game_id" and (except stats and news) "user_id".
		readonly List<JsonObject> m_Contents = new List<JsonObject>();
		readonly List<JsonObject> m_Currencies = new List<JsonObject>();
		readonly List<JsonObject> m_Scores = new List<JsonObject>();
		readonly List<JsonObject> m_Stats = new List<JsonObject>();
		readonly List<JsonObject> m_Logs = new List<JsonObject>();
		readonly List<JsonObject> m_Progress = new List<JsonObject>();
		readonly List<JsonObject> m_News = new List<JsonObject>();
		int m_NextId;

		public Backend()
		{
			// News with an empty game_id is for every game.
			m_News.Add(new JsonObject { ["game_id"] = "", ["language"] = "en", ["feed_title"] = "Welcome", ["feed_body_copy"] = "New levels are on the map.", ["feed_description"] = "Game news", ["feed_release_date"] = "2014-01-01" });
			m_News.Add(new JsonObject { ["game_id"] = "", ["language"] = "fr", ["feed_title"] = "Bienvenue", ["feed_body_copy"] = "De nouveaux niveaux sont sur la carte.", ["feed_description"] = "Nouvelles du jeu", ["feed_release_date"] = "2014-01-01" });
		}

		public JsonObject Handle(string endpoint, JsonObject p)
		{
			lock (m_Lock)
			{
				if (endpoint == "newsfeed") return NewsFeed(p);
				string game = Str(p, "game_id");
				if (string.IsNullOrEmpty(game)) return Fail(400, "game_id is required");
				switch (endpoint)
				{
					case "signup": return SignUp(p);
					case "login": return Login(p);
					case "rapidlogin": return RapidLogin(p);
					case "passwordreset": return ByEmail(p, "password reset e-mail sent");
					case "resendverification": return ByEmail(p, "verification e-mail sent");
					case "getgamestats": return Ok("game stats", m_Stats.Where(s => Str(s, "game_id") == game));
					case "pushgamestats": return PushGameStat(game, p);
				}
				User user = m_Users.FirstOrDefault(u => u.Token != null && u.Id == Str(p, "user_id") && u.Token == Str(p, "token"));
				if (user == null) return Fail(401, "invalid credentials");
				Func<JsonObject, bool> mine = r => Str(r, "game_id") == game && Str(r, "user_id") == user.Id;
				switch (endpoint)
				{
					case "logout":
						user.Token = null;
						return Ok("logged out", UserJson(user));
					case "getcontent": return Ok("content", m_Contents.Where(mine));
					case "pushcontent":
						string text = Str(p, "content");
						if (text == null || Int(p, "value") == null) return Fail(400, "content and value are required");
						JsonObject content = Upsert(m_Contents, r => mine(r) && Str(r, "content") == text, game, user, "content_id");
						content["content"] = text;
						content["value"] = Int(p, "value");
						return Ok("content pushed");
					case "deletecontent":
						if (Str(p, "content_id") == null) return Fail(400, "content_id is required");
						return m_Contents.RemoveAll(r => mine(r) && Str(r, "content_id") == Str(p, "content_id")) > 0 ? Ok("content deleted") : Fail(404, "no such content");
					case "getcurrency": return Ok("currency", m_Currencies.Where(mine));
					case "pushcurrency":
						if (Int(p, "value") == null) return Fail(400, "value is required");
						JsonObject currency = Upsert(m_Currencies, mine, game, user, "currency_id");
						currency["value"] = Int(p, "value");
						return Ok("currency pushed", currency);
					case "getscores": return GetScores(game, p);
					case "pushscore":
						if (Int(p, "value") == null) return Fail(400, "value is required");
						string key = Str(p, "key") ?? "";
						JsonObject score = Upsert(m_Scores, r => mine(r) && Str(r, "key") == key, game, user, null);
						score["key"] = key;
						score["value"] = Int(p, "value");
						score["metadata"] = Str(p, "metadata");
						score["timestamp"] = Now();
						return Ok("score pushed");
					case "getprogress":
						JsonObject progress = m_Progress.FirstOrDefault(mine);
						return progress == null ? Fail(404, "no progress") : Ok("progress", progress);
					case "pushprogress":
						if (Str(p, "progress") == null) return Fail(400, "progress is required");
						JsonObject pr = Upsert(m_Progress, mine, game, user, null);
						pr["progress"] = Str(p, "progress");
						pr["timestamp"] = Now();
						return Ok("progress pushed");
					case "getgenericlog":
						return Ok("logs", m_Logs.Where(l => Str(l, "user_id") == user.Id));
					case "pushgenericlog":
						if (Str(p, "log_string") == null) return Fail(400, "log_string is required");
						m_Logs.Add(new JsonObject { ["user_id"] = user.Id, ["user_game"] = game, ["log_string"] = Str(p, "log_string"), ["tag"] = Str(p, "tag"), ["time"] = Now() });
						return Ok("log pushed");
				}
				return Fail(404, "unknown endpoint " + endpoint);
			}
		}

		JsonObject SignUp(JsonObject p)
		{
			string name = Str(p, "user_name"), email = Str(p, "email"), password = Str(p, "password");
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
				return Fail(400, "user_name, email and password are required");
			if (m_Users.Any(u => u.Name == name || u.Email == email)) return Fail(409, "user already exists");
			m_Users.Add(new User { Id = NextId("user"), Name = name, Email = email, Password = password });
			return Ok("signed up");
		}

		JsonObject Login(JsonObject p)
		{
			string name = Str(p, "user_name"), email = Str(p, "email"), password = Str(p, "password");
			if ((name == null && email == null) || password == null) return Fail(400, "user_name or email, and password are required");
			User user = m_Users.FirstOrDefault(u => (name != null ? u.Name == name : u.Email == email) && u.Password == password);
			if (user == null) return Fail(401, "wrong user name or password");
			return LoggedIn(user, p);
		}

		// Logs in by device id, making the account on the device's first login.
		JsonObject RapidLogin(JsonObject p)
		{
			string device = Str(p, "device_id");
			if (string.IsNullOrEmpty(device)) return Fail(400, "device_id is required");
			User user = m_Users.FirstOrDefault(u => u.DeviceId == device);
			if (user == null) m_Users.Add(user = new User { Id = NextId("user"), DeviceId = device });
			return LoggedIn(user, p);
		}

		// A user keeps one token until logout, so logins made at the same time share it.
		JsonObject LoggedIn(User user, JsonObject p)
		{
			if (Str(p, "fb_id") != null) user.FbId = Str(p, "fb_id");
			user.Token ??= Guid.NewGuid().ToString("N");
			return Ok("logged in", UserJson(user));
		}

		JsonObject ByEmail(JsonObject p, string message)
		{
			string email = Str(p, "email");
			if (string.IsNullOrEmpty(email)) return Fail(400, "email is required");
			User user = m_Users.FirstOrDefault(u => u.Email == email);
			if (user == null) return Fail(404, "no user with this email");
			return Ok(message, UserJson(user));
		}

		// Without stat_counter the stat counts one more.
		JsonObject PushGameStat(string game, JsonObject p)
		{
			string name = Str(p, "stat_name");
			if (string.IsNullOrEmpty(name)) return Fail(400, "stat_name is required");
			JsonObject stat = m_Stats.FirstOrDefault(s => Str(s, "game_id") == game && Str(s, "stat_name") == name);
			if (stat == null)
				m_Stats.Add(stat = new JsonObject { ["stat_id"] = NextId("stat"), ["game_id"] = game, ["stat_name"] = name, ["stat_description"] = "", ["stat_counter"] = 0 });
			stat["stat_counter"] = Int(stat, "stat_counter") + (Int(p, "stat_counter") ?? 1);
			return Ok("game stat pushed");
		}

		JsonObject GetScores(string game, JsonObject p)
		{
			List<string> ids = Strs(p, "user_ids"), fbIds = Strs(p, "fb_ids");
			string key = Str(p, "key");
			var scores = m_Scores.Where(s => Str(s, "game_id") == game).Select(s =>
			{
				User u = m_Users.First(x => x.Id == Str(s, "user_id"));
				var entry = (JsonObject)s.DeepClone();
				entry["fb_id"] = u.FbId;
				entry["user_name"] = u.Name;
				return (entry, u);
			})
			.Where(e => ids.Count + fbIds.Count == 0 || ids.Contains(e.u.Id) || fbIds.Contains(e.u.FbId))
			.Where(e => key == null || Str(e.entry, "key") == key)
			.Select(e => e.entry);
			scores = Int(p, "highest_first") == 1 ? scores.OrderByDescending(s => Int(s, "value")) : scores.OrderBy(s => Int(s, "value"));
			return Ok("scores", scores.ToList());
		}

		// Empty ids and languages filter nothing.
		JsonObject NewsFeed(JsonObject p)
		{
			List<string> games = Strs(p, "game_id").Where(s => s != "").ToList();
			List<string> languages = Strs(p, "language").Where(s => s != "").ToList();
			return Ok("news", m_News.Where(n => (games.Count == 0 || Str(n, "game_id") == "" || games.Contains(Str(n, "game_id")))
				&& (languages.Count == 0 || languages.Contains(Str(n, "language")))));
		}

		// The user's record of this kind in this game, made (with a new id under idKey) when missing.
		JsonObject Upsert(List<JsonObject> records, Func<JsonObject, bool> match, string game, User user, string idKey)
		{
			JsonObject record = records.FirstOrDefault(match);
			if (record != null) return record;
			record = new JsonObject();
			if (idKey != null) record[idKey] = NextId(idKey.Replace("_id", ""));
			record["game_id"] = game;
			record["user_id"] = user.Id;
			records.Add(record);
			return record;
		}

		static JsonObject UserJson(User u) => new JsonObject
		{
			["user_id"] = u.Id, ["user_name"] = u.Name, ["email"] = u.Email, ["fb_id"] = u.FbId, ["user_game_session_token"] = u.Token
		};

		string NextId(string kind) => kind + "-" + (++m_NextId);

		static string Now() => DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

		static JsonObject Ok(string message, params JsonObject[] data) => Ok(message, (IEnumerable<JsonObject>)data);

		static JsonObject Ok(string message, IEnumerable<JsonObject> data) => new JsonObject
		{
			["result_code"] = 200, ["message"] = message, ["data"] = new JsonArray(data.Select(d => (JsonNode)d.DeepClone()).ToArray())
		};

		static JsonObject Fail(int code, string message) => new JsonObject { ["result_code"] = code, ["message"] = message, ["data"] = new JsonArray() };

		// A field as text: a string as is, a number as its digits; null when missing, null or an array.
		static string Str(JsonObject o, string key)
		{
			if (!o.TryGetPropertyValue(key, out JsonNode v) || v is not JsonValue value) return null;
			return value.TryGetValue(out string s) ? s : value.ToJsonString();
		}

		static int? Int(JsonObject o, string key) => int.TryParse(Str(o, key), out int i) ? i : null;

		// A string or an array of strings as a list.
		static List<string> Strs(JsonObject o, string key)
		{
			if (o.TryGetPropertyValue(key, out JsonNode v) && v is JsonArray array)
				return array.Where(e => e is JsonValue).Select(e => e.AsValue().TryGetValue(out string s) ? s : e.ToJsonString()).ToList();
			string one = Str(o, key);
			return one == null ? new List<string>() : new List<string> { one };
		}
	}
}
