// Stand-in of the game server's request handlers: one answer for each request key of GameServerManager, from the server's own state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class RequestHandlers
	{
		readonly ServerState state;
		readonly string dataDir;
		readonly string bundlesDir;
		readonly Random random = new Random();

		const string TimeFormat = "yyyyMMddHHmmss";
		const int RankListSize = 100;
		const int UserInStageCount = 10;

		static readonly JsonSerializerOptions ReplyOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public RequestHandlers(ServerState state, string dataDir, string bundlesDir)
		{
			this.state = state;
			this.dataDir = dataDir;
			this.bundlesDir = bundlesDir;
		}

		// The reply text for one `pak` value; status is the HTTP status (400 when the pak can't be read).
		public string Handle(string pak, out int status)
		{
			Hashtable fields = string.IsNullOrEmpty(pak) ? null : Mng_Encryption.instance.GetDecodeDataSet(pak);
			if (fields == null || fields["key"] == null)
			{
				status = 400;
				Console.WriteLine("[GameServer] unreadable request (no valid pak)");
				return "{\"error\":\"bad pak\"}";
			}

			string key = fields["key"].ToString();
			JsonObject reply;
			lock (state)
			{
				state.RenewSeason(DateTime.Now);
				reply = Dispatch(key, new Fields(fields));
				state.Save();
			}
			if (!reply.ContainsKey("fix")) reply["fix"] = 0;

			status = 200;
			string text = reply.ToJsonString(ReplyOptions);
			Console.WriteLine("[GameServer] " + key + " -> " + (text.Length > 300 ? text.Substring(0, 300) + "..." : text));
			return text;
		}

		JsonObject Dispatch(string key, Fields f)
		{
			switch (key)
			{
			case "checkServer":				return CheckServer(f);
			case "loadUserInfo":			return LoadUserInfo(f);
			case "match":					return Match(f);
			case "assetbundlelistversion":	return AssetBundleListVersion();
			case "postSeasonScore":			return PostSeasonScore(f);
			case "seasonRank":				return SeasonRank(f, false);
			case "seasonRankForLocal":		return SeasonRank(f, true);
			case "postStarScore":			return PostStarScore(f);
			case "starRank":				return StarRank();
			case "postHeadshotScore":		return PostHeadshotScore(f);
			case "headshotRank":			return HeadshotRank(f);
			case "GetUserInStage":			return GetUserInStage(f);
			case "checkCoupon":				return CheckCoupon(f);
			case "reportSuspect":			return ReportSuspect(f);
			case "saveSummary":				return SaveSummary(f);
			case "saveUserData":			return SaveUserData(f);
			case "loadDataOSID":			return LoadDataOSID(f);
			case "loadUserData":			return LoadUserData(f);
			case "checkreceipt":			return CheckReceipt(f);
			case "reportAD":				return Record(key, f);
			case "checkPlayerName":			return CheckPlayerName(f);
			case "savefacebookinfo":		return SaveFacebookInfo(f);
			}
			// Log_* (the log name is the key) and log_playstage.
			if (key.StartsWith("Log_", StringComparison.Ordinal) || key == "log_playstage") return Record(key, f);

			Record("unknown:" + key, f);
			return Result(0);
		}

		#region users

		JsonObject CheckServer(Fields f)
		{
			string userID = f["userID"];
			bool newUser = string.IsNullOrEmpty(userID) || userID == "noid";
			UserRecord user;
			if (newUser)
			{
				user = new UserRecord();
				user.UserID = (state.NextUserNumber++).ToString();
				user.PlayerNameOrigin = user.UserID;
				user.Created = Now();
				state.Users[user.UserID] = user;
			}
			else
			{
				user = EnsureUser(userID);
			}

			string playerName = f["playerName"];
			if (!string.IsNullOrEmpty(playerName) && playerName != "noplayername") user.PlayerName = playerName;
			if (IsValue(f["osID"])) user.OsID = f["osID"];
			foreach (string name in new[] { "os", "market", "publisherType", "ver", "language", "deviceModel" })
			{
				if (f.Has(name)) user.Login[name] = f[name];
			}
			user.LastLogin = Now();

			JsonObject reply = new JsonObject();
			reply["newUser"] = newUser ? 1 : 0;
			reply["userID"] = user.UserID;
			reply["playerName"] = user.PlayerNameOrigin;
			reply["curDate"] = Now();
			reply["season"] = state.Season;
			reply["endDate"] = state.SeasonEnd;
			reply["GettingRate_Gold"] = 0;
			reply["GettingRate_Exp"] = 0;
			reply["GettingRate_ExpRankClass"] = 0;
			reply["GettingRate_WeaponParts"] = 0;
			reply["CashBonusRate"] = 0;
			reply["eventJson"] = ReadEvents();
			reply["isBlackList"] = 0;
			reply["blacklist_kick"] = 0;
			reply["IntervalTime_Save"] = 5;
			reply["IntervalTime_Summary"] = 5;
			reply["IntervalTime_Leaderboard_League"] = 5;
			reply["IntervalTime_Leaderboard_RankEpisode"] = 10;
			reply["IntervalTime_Leaderboard_StarCount"] = 10;
			reply["DontSendPlayStageLog"] = 0;
			reply["VideoAdOrder_UnityAds"] = 1;
			reply["VideoAdOrder_AdColony"] = 2;
			reply["VideoAdOrder_AppLovin"] = 3;
			return reply;
		}

		JsonObject LoadUserInfo(Fields f)
		{
			UserRecord user = FindUser(f["userID"]);
			JsonNode info = user != null ? ParseInfo(user.Info) : null;
			JsonObject reply = Result(1);
			if (info == null)
			{
				reply["info"] = "nodata";
				return reply;
			}
			reply["userID"] = user.UserID;
			reply["playerName"] = user.GetDisplayName();
			reply["info"] = info;
			return reply;
		}

		JsonObject CheckPlayerName(Fields f)
		{
			string name = f["playerName"];
			bool taken = state.Users.Values.Any(u => u.UserID != f["userID"]
				&& (string.Equals(u.PlayerName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(u.PlayerNameOrigin, name, StringComparison.OrdinalIgnoreCase)));
			return Result(taken || string.IsNullOrEmpty(name) ? 0 : 1);
		}

		JsonObject SaveFacebookInfo(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user != null)
			{
				user.Facebook = f.ToDictionary();
				if (IsValue(f["fb_ID"])) user.FaceID = f["fb_ID"];
			}
			return Result(1);
		}

		JsonObject ReportSuspect(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user != null) user.Suspect = 1;
			return Record("reportSuspect", f);
		}

		#endregion

		#region saves

		JsonObject SaveSummary(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user == null) return Result(0);
			UpdateIdentity(user, f);
			user.Summary = f.ToDictionary();
			return Result(1);
		}

		JsonObject SaveUserData(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user == null) return Result(0);
			if (IsValue(f["osID"])) user.OsID = f["osID"];
			user.Save = new SaveRecord { Data = f["data"], Count = IsValue(f["count"]) ? f["count"] : "0", OsID = IsValue(f["osID"]) ? f["osID"] : "-", Time = Now() };
			return Result(1);
		}

		// The saves bound to this OS account, other than the caller's own.
		JsonObject LoadDataOSID(Fields f)
		{
			string osID = f["osID"];
			JsonArray list = new JsonArray();
			if (IsValue(osID))
			{
				foreach (UserRecord user in state.Users.Values.Where(u => u.Save != null && u.UserID != f["userID"] && (u.Save.OsID == osID || u.OsID == osID)).OrderByDescending(u => u.Save.Time, StringComparer.Ordinal))
				{
					list.Add(new JsonObject { ["userID"] = user.UserID, ["count"] = ToInt(user.Save.Count), ["time"] = user.Save.Time });
				}
			}
			JsonObject reply = new JsonObject();
			reply["result"] = list.Count > 0 ? "1" : "0";
			if (list.Count > 0) reply["userDataJson"] = list;
			return reply;
		}

		// tableType 0 (the saves) and 1 (support's copies) both read the one save store here.
		JsonObject LoadUserData(Fields f)
		{
			UserRecord user = FindUser(f["userID"]);
			if (user == null || user.Save == null)
			{
				string osID = f["osID"];
				user = IsValue(osID) ? state.Users.Values.Where(u => u.Save != null && (u.Save.OsID == osID || u.OsID == osID)).OrderByDescending(u => u.Save.Time, StringComparer.Ordinal).FirstOrDefault() : null;
			}
			JsonObject reply = new JsonObject();
			if (user == null || user.Save == null || string.IsNullOrEmpty(user.Save.Data))
			{
				reply["result"] = "0";
				return reply;
			}
			reply["result"] = "1";
			reply["userID"] = user.UserID;
			reply["data"] = user.Save.Data;
			return reply;
		}

		#endregion

		#region scores and ranks

		JsonObject PostSeasonScore(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user == null) return Result(0);
			UpdateIdentity(user, f);
			int season = ToInt(f["season"]);
			if (season < 0) season = state.Season;
			user.SeasonScores[season.ToString()] = NewScore(f["score"], f);
			if (ParseInfo(f["info"]) != null) user.Info = f["info"];
			JsonObject reply = Result(1);
			reply["resetJson"] = 1;
			reply["season"] = season;
			return reply;
		}

		JsonObject PostStarScore(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user == null) return Result(0);
			UpdateIdentity(user, f);
			user.StarScore = NewScore(f["score"], f);
			JsonObject reply = Result(1);
			reply["resetJson"] = 1;
			return reply;
		}

		JsonObject PostHeadshotScore(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			if (user == null) return Result(0);
			UpdateIdentity(user, f);
			user.HeadshotScores[ToInt(f["region"]).ToString()] = NewScore(f["score"], f);
			user.HeadshotScores["10000"] = NewScore(f["totalScore"], f);
			JsonObject reply = Result(1);
			reply["resetJson"] = 3;
			return reply;
		}

		// season -1 is the current one; seasonRankForLocal keeps the caller's country only.
		JsonObject SeasonRank(Fields f, bool local)
		{
			int season = ToInt(f["season"]);
			if (season < 0 || !IsValue(f["season"])) season = state.Season;
			string country = f["country"];
			string key = season.ToString();
			List<KeyValuePair<UserRecord, ScoreRecord>> rows = state.Users.Values
				.Where(u => u.SeasonScores.ContainsKey(key) && (!local || u.Country == country))
				.Select(u => new KeyValuePair<UserRecord, ScoreRecord>(u, u.SeasonScores[key])).ToList();
			return Board(rows, season);
		}

		JsonObject StarRank()
		{
			return Board(state.Users.Values.Where(u => u.StarScore != null)
				.Select(u => new KeyValuePair<UserRecord, ScoreRecord>(u, u.StarScore)).ToList(), state.Season);
		}

		// region 10000 is the total over the episodes.
		JsonObject HeadshotRank(Fields f)
		{
			string key = ToInt(f["region"]).ToString();
			return Board(state.Users.Values.Where(u => u.HeadshotScores.ContainsKey(key))
				.Select(u => new KeyValuePair<UserRecord, ScoreRecord>(u, u.HeadshotScores[key])).ToList(), state.Season);
		}

		// The leaderboard reply: the top rows by score, and ten cut lines, the scores at 10%, 20%, ... 100%
		// of the ranked users.
		JsonObject Board(List<KeyValuePair<UserRecord, ScoreRecord>> rows, int season)
		{
			rows = rows.OrderByDescending(r => r.Value.Score).ThenBy(r => r.Value.Time, StringComparer.Ordinal).ToList();

			JsonArray cutLines = new JsonArray();
			if (rows.Count > 0)
			{
				for (int r = 0; r < 10; r++)
				{
					int index = (int)Math.Ceiling((r + 1) * rows.Count / 10.0) - 1;
					cutLines.Add(new JsonObject { ["cutLine"] = rows[Math.Max(0, index)].Value.Score });
				}
			}

			JsonArray rankList = new JsonArray();
			foreach (KeyValuePair<UserRecord, ScoreRecord> row in rows.Take(RankListSize))
			{
				UserRecord u = row.Key;
				rankList.Add(new JsonObject
				{
					["userID"] = u.UserID,
					["playerName"] = u.GetDisplayName(),
					["faceID"] = u.FaceID,
					["osID"] = u.ImageURL,
					["country"] = u.Country,
					["characterType"] = ToInt(row.Value.CharacterType),
					["tier"] = ToInt(u.GetRankClass(row.Value.Tier)),
					["score"] = row.Value.Score,
				});
			}

			JsonObject reply = Result(1);
			reply["season"] = season;
			reply["endDate"] = GetSeasonEnd(season);
			reply["userAmount"] = rows.Count;
			reply["rankCutLine"] = cutLines;
			reply["rankList"] = rankList;
			return reply;
		}

		// Other players that uploaded a summary, nearest to the asked episode first.
		JsonObject GetUserInStage(Fields f)
		{
			int episode = ToInt(f["episodeIndex"]);
			JsonArray list = new JsonArray();
			foreach (UserRecord u in state.Users.Values.Where(u => u.Summary != null && u.UserID != f["userID"])
				.OrderBy(u => Math.Abs(ToInt(Get(u.Summary, "episode")) - episode)).ThenBy(u => random.Next()).Take(UserInStageCount))
			{
				list.Add(new JsonObject
				{
					["userID"] = u.UserID,
					["playerName"] = u.GetDisplayName(),
					["faceID"] = u.FaceID,
					["country"] = u.Country,
					["episode"] = ToInt(Get(u.Summary, "episode")),
					["stage"] = ToInt(Get(u.Summary, "stage")),
				});
			}
			JsonObject reply = Result(1);
			reply["episodeUserList"] = list;
			return reply;
		}

		// A stored player other than the caller, of the nearest rank class; else the caller's own
		// recorded data as a bot; else no opponent, and the client makes the bot from its own data.
		JsonObject Match(Fields f)
		{
			int rankClass = ToInt(f["rankclass"]);
			UserRecord opponent = state.Users.Values.Where(u => u.UserID != f["userID"] && ParseInfo(u.Info) != null)
				.OrderBy(u => Math.Abs(ToInt(u.GetRankClass("0")) - rankClass)).ThenBy(u => random.Next()).FirstOrDefault();

			JsonObject reply = Result(0);
			bool bot = false;
			if (opponent == null)
			{
				opponent = FindUser(f["userID"]);
				if (opponent != null && ParseInfo(opponent.Info) == null) opponent = null;
				bot = opponent != null;
			}
			if (opponent != null)
			{
				reply["result"] = 1;
				reply["userID"] = bot ? "Bot" : opponent.UserID;
				reply["playerName"] = opponent.GetDisplayName();
				reply["info"] = ParseInfo(opponent.Info);
			}
			reply["easyRate"] = 0;
			reply["easyTime"] = 0;
			reply["easyHitRate"] = 0;
			reply["BeBotUserInfo"] = bot ? 1 : 0;
			reply["BeBotUserAbilities"] = bot ? 1 : 0;
			reply["SetRankClassToMine"] = 0;
			return reply;
		}

		#endregion

		#region coupons, receipts, bundles, logs

		// result 1 with the gifts; 2 no such code; 3 this user used it; 4 this user used another code of
		// its group.
		JsonObject CheckCoupon(Fields f)
		{
			UserRecord user = EnsureUser(f["userID"]);
			string code = (f["couponCode"] ?? string.Empty).Trim();
			Coupon coupon = ReadCoupons().FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));
			JsonObject reply;
			if (user == null || coupon == null) reply = Result(2);
			else if (user.UsedCoupons.Contains(coupon.Code)) reply = Result(3);
			else if (coupon.Group != null && user.UsedCouponGroups.Contains(coupon.Group)) reply = Result(4);
			else
			{
				user.UsedCoupons.Add(coupon.Code);
				if (coupon.Group != null) user.UsedCouponGroups.Add(coupon.Group);
				reply = Result(1);
				JsonArray gifts = new JsonArray();
				foreach (KeyValuePair<int, string> gift in coupon.Gifts)
				{
					int count;
					gifts.Add(new JsonObject { ["T"] = gift.Key, ["C"] = int.TryParse(gift.Value, out count) ? JsonValue.Create(count) : JsonValue.Create(gift.Value) });
				}
				reply["couponData"] = gifts;
			}
			Record("checkCoupon", f, reply["result"].ToString());
			return reply;
		}

		class Coupon
		{
			public string Code;
			public List<KeyValuePair<int, string>> Gifts = new List<KeyValuePair<int, string>>();
			public string Group;
		}

		// <dataDir>/coupons.txt if there is one, else the coupons.txt beside the program.
		List<Coupon> ReadCoupons()
		{
			string file = Path.Combine(dataDir, "coupons.txt");
			if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "coupons.txt");
			List<Coupon> coupons = new List<Coupon>();
			if (!File.Exists(file)) return coupons;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 2) continue;
				Coupon coupon = new Coupon { Code = parts[0], Group = parts.Length > 2 ? parts[2] : null };
				foreach (string gift in parts[1].Split(','))
				{
					string[] tc = gift.Split(':');
					int type;
					if (tc.Length == 2 && int.TryParse(tc[0], out type)) coupon.Gifts.Add(new KeyValuePair<int, string>(type, tc[1]));
				}
				coupons.Add(coupon);
			}
			return coupons;
		}

		// The login events of <dataDir>/events.txt, one a line: `CODE START END GIFTS` (START and END yyyyMMddHHmmss, GIFTS
		// as in coupons.txt). All are sent; the client keeps those whose window holds the server time. No file, no events.
		JsonArray ReadEvents()
		{
			JsonArray events = new JsonArray();
			string file = Path.Combine(dataDir, "events.txt");
			if (!File.Exists(file)) return events;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 4) continue;
				JsonArray gifts = new JsonArray();
				foreach (string gift in parts[3].Split(','))
				{
					string[] tc = gift.Split(':');
					int type, count;
					if (tc.Length == 2 && int.TryParse(tc[0], out type) && int.TryParse(tc[1], out count)) gifts.Add(new JsonObject { ["T"] = type, ["C"] = count });
				}
				events.Add(new JsonObject { ["eventCode"] = parts[0], ["eventStart"] = parts[1], ["eventEnd"] = parts[2], ["eventData"] = gifts });
			}
			return events;
		}

		// A purchase is granted only for a receipt listed in <dataDir>/paid_receipts.txt (one a line,
		// `RECEIPT [productID]`), which only a test writes, and only once. There is no such file by
		// default, so every receipt is refused.
		JsonObject CheckReceipt(Fields f)
		{
			string receipt = f["receipt"];
			string productID = f["productID"];
			bool paid = false;
			string file = Path.Combine(dataDir, "paid_receipts.txt");
			if (IsValue(receipt) && File.Exists(file) && !state.UsedReceipts.Contains(receipt))
			{
				foreach (string raw in File.ReadAllLines(file))
				{
					string[] parts = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 0 || parts[0] != receipt) continue;
					if (parts.Length > 1 && parts[1] != productID) continue;
					paid = true;
					break;
				}
			}
			if (paid) state.UsedReceipts.Add(receipt);
			JsonObject reply = Result(paid ? 1 : 0);
			Record("checkreceipt", f, paid ? "paid" : "refused");
			return reply;
		}

		// <bundlesDir>/version.txt, or 1.
		JsonObject AssetBundleListVersion()
		{
			int version = 1;
			string file = Path.Combine(bundlesDir, "version.txt");
			if (File.Exists(file))
			{
				int value;
				if (int.TryParse(File.ReadAllText(file).Trim(), out value)) version = value;
			}
			JsonObject reply = Result(1);
			reply["AssetBundleListVersion"] = version;
			return reply;
		}

		// Appended as one JSON line to <dataDir>/log.txt and printed.
		JsonObject Record(string key, Fields f, string outcome = null)
		{
			JsonObject entry = new JsonObject();
			entry["time"] = Now();
			entry["key"] = key;
			JsonObject values = new JsonObject();
			foreach (KeyValuePair<string, string> pair in f.ToDictionary()) values[pair.Key] = pair.Value;
			entry["fields"] = values;
			if (outcome != null) entry["outcome"] = outcome;
			string line = entry.ToJsonString(ReplyOptions);
			File.AppendAllText(Path.Combine(dataDir, "log.txt"), line + "\n");
			Console.WriteLine("[GameServer] LOG " + line);
			return Result(1);
		}

		#endregion

		#region helpers

		UserRecord FindUser(string userID)
		{
			UserRecord user;
			if (IsValue(userID) && state.Users.TryGetValue(userID, out user)) return user;
			return null;
		}

		// A user the client already holds an id for is known from then on, even if this server did not
		// hand the id out (for example after its data folder was emptied).
		UserRecord EnsureUser(string userID)
		{
			if (!IsValue(userID) || userID == "noid") return null;
			UserRecord user = FindUser(userID);
			if (user == null)
			{
				user = new UserRecord { UserID = userID, PlayerNameOrigin = userID, Created = Now() };
				state.Users[userID] = user;
			}
			return user;
		}

		void UpdateIdentity(UserRecord user, Fields f)
		{
			if (!string.IsNullOrEmpty(f["playerName"]) && f["playerName"] != "noplayername") user.PlayerName = f["playerName"];
			if (f.Has("faceID")) user.FaceID = f["faceID"];
			if (f.Has("osID")) user.ImageURL = f["osID"];		// these requests send the image URL as osID
			if (f.Has("country")) user.Country = f["country"];
		}

		ScoreRecord NewScore(string score, Fields f)
		{
			return new ScoreRecord { Score = ToInt(score), CharacterType = f["characterType"] ?? "0", Tier = f["tier"] ?? "0", Time = Now() };
		}

		string GetSeasonEnd(int season)
		{
			DateTime end = DateTime.ParseExact(state.SeasonEnd, TimeFormat, null);
			return end.AddDays(-ServerState.SeasonDays * (state.Season - season)).ToString(TimeFormat);
		}

		static JsonNode ParseInfo(string info)
		{
			if (string.IsNullOrEmpty(info)) return null;
			try
			{
				JsonNode node = JsonNode.Parse(info);
				return node is JsonObject ? node : null;
			}
			catch
			{
				return null;
			}
		}

		static JsonObject Result(int result)
		{
			return new JsonObject { ["result"] = result };
		}

		static string Now()
		{
			return DateTime.Now.ToString(TimeFormat);
		}

		static bool IsValue(string value)
		{
			return !string.IsNullOrEmpty(value) && value != "-";
		}

		static int ToInt(string value)
		{
			double number;
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return (int)number;
			return 0;
		}

		static string Get(Dictionary<string, string> values, string key)
		{
			string value;
			return values != null && values.TryGetValue(key, out value) ? value : null;
		}

		// The decoded request fields, all strings; a missing one reads as null.
		class Fields
		{
			readonly Hashtable values;
			public Fields(Hashtable values) { this.values = values; }
			public string this[string name] { get { return values[name] != null ? values[name].ToString() : null; } }
			public bool Has(string name) { return values[name] != null; }
			public Dictionary<string, string> ToDictionary()
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				foreach (DictionaryEntry entry in values)
				{
					if ((string)entry.Key == "key") continue;
					result[entry.Key.ToString()] = entry.Value != null ? entry.Value.ToString() : string.Empty;
				}
				return result;
			}
		}

		#endregion
	}
}
