// Stand-in of the game server's database: users, saves, summaries, scores, used coupons and receipts, kept in memory and saved as JSON (<dataDir>/state.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	public class ServerState
	{
		public int NextUserNumber { get; set; } = 100001;
		public int Season { get; set; } = 1;
		public string SeasonEnd { get; set; } = string.Empty;				// yyyyMMddHHmmss
		public Dictionary<string, UserRecord> Users { get; set; } = new Dictionary<string, UserRecord>();
		public List<string> UsedReceipts { get; set; } = new List<string>();

		public const int SeasonDays = 28;

		string path;

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

		public static ServerState Load(string dataDir)
		{
			string file = Path.Combine(dataDir, "state.json");
			ServerState state = null;
			if (File.Exists(file))
			{
				state = JsonSerializer.Deserialize<ServerState>(File.ReadAllText(file), Options);
			}
			if (state == null) state = new ServerState();
			state.path = file;
			return state;
		}

		public void Save()
		{
			string temp = path + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(this, Options));
			File.Move(temp, path, true);
		}

		// The season runs SeasonDays; once its end has passed, the next one starts.
		public void RenewSeason(DateTime now)
		{
			DateTime end;
			if (!DateTime.TryParseExact(SeasonEnd, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out end))
			{
				end = now.Date.AddDays(SeasonDays);
			}
			while (end <= now)
			{
				Season++;
				end = end.AddDays(SeasonDays);
			}
			SeasonEnd = end.ToString("yyyyMMddHHmmss");
		}
	}

	public class UserRecord
	{
		public string UserID { get; set; } = string.Empty;
		public string PlayerNameOrigin { get; set; } = string.Empty;			// what checkServer handed out
		public string PlayerName { get; set; } = string.Empty;				// the name the client last sent
		public string OsID { get; set; } = "-";								// game-service player id
		public string FaceID { get; set; } = "-";
		public string ImageURL { get; set; } = "-";							// with CV.ReplaceKey for '='
		public string Country { get; set; } = string.Empty;
		public string Created { get; set; } = string.Empty;
		public string LastLogin { get; set; } = string.Empty;
		public Dictionary<string, string> Login { get; set; } = new Dictionary<string, string>();
		public SaveRecord Save { get; set; }
		public Dictionary<string, string> Summary { get; set; }
		public Dictionary<string, string> Facebook { get; set; }
		public string Info { get; set; }									// UserPlayData JSON of the last postSeasonScore
		public Dictionary<string, ScoreRecord> SeasonScores { get; set; } = new Dictionary<string, ScoreRecord>();
		public ScoreRecord StarScore { get; set; }
		public Dictionary<string, ScoreRecord> HeadshotScores { get; set; } = new Dictionary<string, ScoreRecord>();	// by region; "10000" the total
		public List<string> UsedCoupons { get; set; } = new List<string>();
		public List<string> UsedCouponGroups { get; set; } = new List<string>();
		public int Suspect { get; set; }

		public string GetDisplayName()
		{
			if (!string.IsNullOrEmpty(PlayerName)) return PlayerName;
			return "Player_" + PlayerNameOrigin;
		}

		public string GetRankClass(string posted)
		{
			string value;
			if (Summary != null && Summary.TryGetValue("rankclass", out value)) return value;
			return string.IsNullOrEmpty(posted) ? "0" : posted;
		}
	}

	public class SaveRecord
	{
		public string Data { get; set; } = string.Empty;					// the client's PlayerPrefs "GameData", '=' as CV.ReplaceKey
		public string Count { get; set; } = "0";							// the level
		public string OsID { get; set; } = "-";
		public string Time { get; set; } = string.Empty;					// yyyyMMddHHmmss
	}

	public class ScoreRecord
	{
		public int Score { get; set; }
		public string CharacterType { get; set; } = "0";
		public string Tier { get; set; } = "0";
		public string Time { get; set; } = string.Empty;
	}
}
