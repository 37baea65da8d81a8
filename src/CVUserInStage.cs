/*
 * Keeps a list of UserInStage records in PlayerPrefs under one key, stored as JSON that is
 * encrypted and Base64-encoded. Every read decodes the whole store, and every write re-encodes the
 * whole list. Save, SaveAll and Remove therefore each load all records, change the list in memory
 * and write it back in full.
 */
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;
using UnityEngine;

public class CVUserInStage : MonoBehaviour
{	public static int GetCountOfUserInStage(int EpisodeIndex) {
		List<UserInStage> List = CVUserInStage.GetAllUserInStages();
		int v = 0;
		for(int i = 0; i < List.Count; i++) {
			if(List[i].episode == EpisodeIndex) {
				v++;
			}
		}
		return v;
	}
	public static List<UserInStage> GetUserInStages(int EpisodeIndex) {
		List<UserInStage> List = CVUserInStage.GetAllUserInStages();
		List<UserInStage> ReturnList = new List<UserInStage>();
		for(int i = 0; i < List.Count; i++) {
			if(List[i].episode == EpisodeIndex) {
				ReturnList.Add(List[i]);
			}
		}
		return ReturnList;
	}
	/// <summary>
	/// Records use short keys: U, P, F, O, C, E, S, CH and CGR. A missing C becomes "-". Any
	/// exception while parsing, such as a missing U, P, F or O key, empties the list, so one bad
	/// record loses them all.
	/// </summary>
	public static List<UserInStage> GetAllUserInStages() {
		List<UserInStage> ListUserInStage = new List<UserInStage>();
		try {
			string s = CVUserInStage.GetJSON();
			if(!string.IsNullOrEmpty(s)) {
				Hashtable Ht_Result = JSON.JsonDecode(s) as Hashtable;
				if(Ht_Result != null) {
					ArrayList JsonUserInStage = (ArrayList)Ht_Result["UserInStage"];
					if(JsonUserInStage != null) {
						for(int i = 0; i < JsonUserInStage.Count; i++) {
							Hashtable Ht_UserInStage = (Hashtable)JsonUserInStage[i];
							if(Ht_UserInStage != null) {
								UserInStage US = new UserInStage();
								US.userID = Ht_UserInStage["U"].ToString();
								US.playerName = Ht_UserInStage["P"].ToString();
								US.faceID = Ht_UserInStage["F"].ToString();
								US.osID = Ht_UserInStage["O"].ToString();
								if(Ht_UserInStage["C"] != null) {
									US.country = Ht_UserInStage["C"].ToString();
								} else {
									US.country = "-";
								}
								US.episode = System.Convert.ToInt32(Ht_UserInStage["E"]);
								US.stage = System.Convert.ToInt32(Ht_UserInStage["S"]);
								US.characterIndex = System.Convert.ToInt32(Ht_UserInStage["CH"]);
								US.CanGetReward.set(System.Convert.ToInt32(Ht_UserInStage["CGR"]));
								ListUserInStage.Add(US);
							}
						}
					}
				}
			}
		} catch {
			ListUserInStage.Clear();
		}
		return ListUserInStage;
	}

	/// <summary>
	/// A record is identified by its episode and userID. The first match is replaced; otherwise the
	/// record is appended.
	/// </summary>
	public static void Save(UserInStage US) {
		bool IsNew = true;
		List<UserInStage> ListUserInStage = CVUserInStage.GetAllUserInStages();
		if(ListUserInStage.Count > 0) {
			for(int i = 0; i < ListUserInStage.Count; i++) {
				if(US.episode == ListUserInStage[i].episode && US.userID == ListUserInStage[i].userID) {
					IsNew = false;
					ListUserInStage[i] = US;
					break;
				}
			}
		}
		if(IsNew) {
			ListUserInStage.Add(US);
		}
		SaveAll(ListUserInStage);
	}
	/// <summary>
	/// An empty list writes nothing, so the stored data stays as it was. Remove calls RemoveAll for
	/// that case.
	/// </summary>
	public static void SaveAll(List<UserInStage> listUS) {
		if(listUS.Count > 0) {
			Hashtable Ht_Parent = new Hashtable();
			ArrayList List = new ArrayList();
			for(int i = 0; i < listUS.Count; i++) {
				UserInStage US = listUS[i];
				Hashtable Ht = new Hashtable();
				Ht["U"] = US.userID;
				Ht["P"] = US.playerName;
				Ht["F"] = US.faceID;
				Ht["O"] = US.osID;
				Ht["C"] = US.country;
				Ht["E"] = US.episode;
				Ht["S"] = US.stage;
				Ht["CH"] = US.characterIndex;
				Ht["CGR"] = US.CanGetReward.get();
				List.Add(Ht);
			}
			Ht_Parent["UserInStage"] = List;
			CVUserInStage.Modify(Ht_Parent);
		}
	}
	/// <summary>
	/// Removes one match per scan and rescans until none are left, so index shifts after RemoveAt
	/// never skip an entry.
	/// </summary>
	public static void Remove(int EpisodeIndex) {
		List<UserInStage> ListUS = CVUserInStage.GetAllUserInStages();
		while(true) {
			bool Out = true;
			for(int i = 0; i < ListUS.Count; i++) {
				if(EpisodeIndex == ListUS[i].episode) {
					Out = false;
					ListUS.RemoveAt(i);
					break;
				}
			}
			if(Out)
				break;
		}
		if(ListUS.Count > 0) {
			CVUserInStage.SaveAll(ListUS);
		} else {
			CVUserInStage.RemoveAll();
		}
	}
	public static void RemoveAll() {
		PlayerPrefs.SetString("UserInStage", string.Empty);
	}

	//--------------------------------------------------
	// Json 저장 & 로드
	//--------------------------------------------------
	public static void Modify(Hashtable Ht_Parent) {
		// 리스트 -> Json
		string s = JSON.JsonEncode(Ht_Parent);
		string s2 = GameData.GetEncrytString(s);
		string s3 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s2));
		PlayerPrefs.SetString("UserInStage", s3);
	}
	/// <summary>
	/// Any decoding failure yields an empty string, which GetAllUserInStages treats as no records.
	/// </summary>
	public static string GetJSON() {
		string JSON = string.Empty;
		try {
			string s = PlayerPrefs.GetString("UserInStage", string.Empty);
			byte[] bytes = System.Convert.FromBase64String(s);
			string s2 = System.Text.Encoding.UTF8.GetString(bytes);

			JSON = Mng_Encryption.instance.GetDecodeData(s2);
		} catch {
			JSON = string.Empty;
		}
		return JSON;
	}
}
/// <summary>
/// Each field maps to one short JSON key in the store.
/// </summary>
public class UserInStage
{
	public string	userID;
	public string	playerName;
	public string	faceID;
	public string	osID;
	public string	country;
	public int		episode;
	public int		stage;
	public int		characterIndex;
	public SInt		CanGetReward;

	public UserInStage() {
	}
}
