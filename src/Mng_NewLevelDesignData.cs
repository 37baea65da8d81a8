/*
 * Saves and loads one stage's level design. SaveSheet turns the stageSheet field into a Hashtable
 * with short keys, JSON-encodes and encrypts it, then writes it to the LevelDesign sheet folder
 * and to a timestamped backup copy. GetStageSheet goes the other way: it reads a TextAsset from
 * the leveldesign asset bundle, decrypts it (or uses it as is if decryption throws) and rebuilds a
 * StageSheet, filling defaults for absent keys; LoadSheet swaps that result in.
 * GetAllSummaryMission reads one summary asset and adds each stage's counts into three per-episode
 * totals, and FixEnemyAppearance clamps or rerolls appearance indexes per enemy kind. ByteReader
 * is a separate line reader that parses key=value text into a dictionary.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;
using UnityEngine.UI;

/// <summary>
/// Component that owns the stage being edited and the static helpers that read level design and
/// summary assets.
/// </summary>
public class LevelDesignData : MonoBehaviour
{
    /// <summary>
    /// The sheet edited in the inspector. SaveSheet writes it and LoadSheet replaces it, and its
    /// EpisodeIndex and StageIndex pick the file name for both.
    /// </summary>
    public StageSheet stageSheet = new StageSheet();

    public LevelDesignData()
    {
    }

    /// <summary>
    /// Writes the same encrypted text twice, once to the sheet path and once to a backup path, so
    /// each save leaves a dated copy next to the current file.
    /// </summary>
    public void SaveSheet()
    {
        Hashtable hashtableSheet = new Hashtable();

        // These short keys must match the ones GetStageSheet reads. If a key is renamed here only,
        // that field loads as its default (0, false or -1).
        hashtableSheet["EI"] = stageSheet.EpisodeIndex;             //에피소드 인덱스
        hashtableSheet["SI"] = stageSheet.StageIndex;             //스테이지 인덱스
        hashtableSheet["SN"] = stageSheet.StageName;              //스테이지 이름
        hashtableSheet["GT"] = (int)stageSheet.playGoalType;       //목표
        hashtableSheet["PT"] = stageSheet.playTime;               //플레이타임
        hashtableSheet["ST"] = stageSheet.SilenceTime;            //참호탐색 미션
        hashtableSheet["SF"] = stageSheet.StartingFight;          //보스류만 플레이타임60
        hashtableSheet["MS"] = stageSheet.MyTeamSniperType;       //우리편 저격수 종류
        hashtableSheet["SO"] = stageSheet.SaveObjectType;       //보호하는 오브젝트 종류
        hashtableSheet["ELS"] = EnemyAbilitiesData.GetHashTableEnemyLevelSheet(stageSheet.ELS);

        // Each list is written only when it has entries. The loader treats a missing key as an
        // empty list, so both forms load to the same sheet.
        if (stageSheet.listMySoldierSheet.Count > 0)
        {
            ArrayList array = new ArrayList();
            for (int i = 0; i < stageSheet.listMySoldierSheet.Count; i++)
            {
                MyTeamSoldierSheet soldierSheet = stageSheet.listMySoldierSheet[i];

                Hashtable hashSoldier = new Hashtable();
                hashSoldier["T"] = (int)soldierSheet.myteamCategory;        //카테고리 종류
                hashSoldier["W"] = (int)soldierSheet.WeaponType;            //무기 종류 
                hashSoldier["M"] = soldierSheet.MaxCount;                   //맥스 인원
                hashSoldier["P"] = soldierSheet.Pause;                      //보이기 컨트롤
                hashSoldier["S"] = soldierSheet.SpawnIndex;                 //특별한 디자인용(우리편 스폰 위치)
                hashSoldier["G"] = soldierSheet.GroupIndex;                 //그룹묶기 인덱스
                hashSoldier["F"] = soldierSheet.FightIndex;                 //일반 스폰과는 추가로 전투개시 후 Ai 인덱스
                hashSoldier["H"] = soldierSheet.HideIndex;                  //숨기 웨이브 인덱스
                hashSoldier["C"] = soldierSheet.WaveCutIndex;               //컷신 인덱스
                // The delay is stored as text with at most one decimal, in invariant culture so
                // the separator is always a dot: 1.5 becomes "1.5", 2.0 becomes "2", and any
                // second decimal digit is rounded away. The loader parses it with the same
                // culture.
                hashSoldier["D"] = soldierSheet.DelayTimeSpawn.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);               //딜레이 

                array.Add(hashSoldier);
            }

            hashtableSheet["MT"] = array;
        }

        // Bomb objects and barrels are stored as plain arrays of their int values.
        if (stageSheet.listBombObject.Count > 0)
        {
            ArrayList array = new ArrayList();
            for (int i = 0; i < stageSheet.listBombObject.Count; i++)
            {
                array.Add(stageSheet.listBombObject[i]);
            }

            hashtableSheet["BO"] = array;
        }

        if (stageSheet.listBarrel.Count > 0)
        {
            ArrayList array = new ArrayList();
            for (int i = 0; i < stageSheet.listBarrel.Count; i++)
            {
                array.Add(stageSheet.listBarrel[i]);
            }

            hashtableSheet["BR"] = array;
        }

        // The bodyguard distances are saved only when at least one bodyguard exists. Without
        // bodyguards the loader leaves both distances at 0.
        if (stageSheet.listBodyGaurdSheet.Count > 0)
        {
            hashtableSheet["BDN"] = stageSheet.BodyGaurdDistanceMin;
            hashtableSheet["BDX"] = stageSheet.BodyGaurdDistanceMax;

            ArrayList array = new ArrayList();
            for (int i = 0; i < stageSheet.listBodyGaurdSheet.Count; i++)
            {
                BodyGaurdSheet bodyGaurdSheet = stageSheet.listBodyGaurdSheet[i];

                Hashtable hashItem = new Hashtable();
                hashItem["W"] = (int)bodyGaurdSheet.WeaponType;
                hashItem["A"] = bodyGaurdSheet.Appearance;

                array.Add(hashItem);
            }

            hashtableSheet["BG"] = array;
        }

        string allString = Procurios.Public.JSON.JsonEncode(hashtableSheet); //앞에 이렇게 만들어둔걸 Json으로 바꿈

        string encrtyString = Encryptor.GetEncryptString(allString, true); //위의 넣은거 암호화
        // For episode 1 and stage 3 the name is 0_1_3. GetStageSheet builds the same name, without
        // the .txt extension, to find the asset in the bundle.
        string fileName = "0_" + stageSheet.EpisodeIndex.ToString() + "_" + stageSheet.StageIndex.ToString();        //이 파일 이름 결정
        string filePath = EnemyAbilitiesData.GetDefaultPath() + "/Assets/8_Assetbundle/Sheet/LevelDesign/" + fileName + ".txt";  //파일 경로, 기본 폴더와 이름 붙임 + 하나 확장자 명을 .txt로 붙임
        EnemyAbilitiesData.writeStringToFile(encrtyString, filePath); //계산된 폴더와 파일명, string에 실제로 파일 생성/ 계산된 경로에 , 계산된 파일 이름으로 생성됨 (writeStringToFile로 생성)

        // The backup name puts a bracketed local timestamp, down to the second, in front of the
        // same file name, so separate saves get separate names. Two saves within one second would
        // produce the same name.
        string backup_FileName = "[" + DateTime.Now.ToString("yyyyMMddHHmmss") + "]_" + fileName;
        string backup_FilePath = EnemyAbilitiesData.GetDefaultPath() + "/Assets/BackUp/LevelDesign/" + backup_FileName + ".txt";
        EnemyAbilitiesData.writeStringToFile(encrtyString, backup_FilePath);

        Debug.Log("**** Complete Enemy Abilities Data ****");
    }

    /// <summary>
    /// The lookup uses the EpisodeIndex and StageIndex currently in stageSheet, so set those before
    /// calling.
    /// </summary>
    public void LoadSheet()
    {
        // This replaces the whole sheet, including any unsaved edits; if the file is missing or
        // fails to parse, GetStageSheet returns null and the current sheet is kept.
        StageSheet newSheet = GetStageSheet(stageSheet.EpisodeIndex, stageSheet.StageIndex);
        if (newSheet != null)
        {
            stageSheet = newSheet;
        }
    }

    //Assets/8_Assetbundle/Sheet/LevelDesign/
    public static StageSheet GetStageSheet(int episodeIndex, int stageIndex)
    {
        // This stays null, and is returned as null, when the decoded text is not a JSON object.
        StageSheet LoadStageSheet = null;

        string fileName = "0_" + episodeIndex.ToString() + "_" + stageIndex.ToString();

        string data = string.Empty;

        // data starts empty, so the asset bundle is always consulted. If the bundle manager or the
        // asset is absent, data stays empty.
        if (string.IsNullOrEmpty(data))
        {
            string bundleName = "leveldesign";
            string fileNameToLoad = fileName;

            if (Manager_AssetBundle.instance != null)
            {
                TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject(bundleName, fileNameToLoad, typeof(TextAsset));
                if (textAsset != null)
                {
                    data = textAsset.text;
                }
            }
        }

        string decodeData = string.Empty; //읽어온 텍스트가 이쪽에 들어감

        try
        {
            // If decryption throws, the raw text is parsed instead, so an unencrypted JSON asset
            // loads as well.
            decodeData = Encryptor.GetDecryptString(data, true); //암호화 해제해준다. 
        }
        catch
        {
            decodeData = data;
        }

        Hashtable hash = Procurios.Public.JSON.JsonDecode(decodeData) as Hashtable;//해석하기 쉬운 nested된 Hashtable 으로 바꿔줌 이게 되니까 foreach(KeyValuePair<string, object> kvp in hash)  KeyValue 이런거 가능함

        // Anything other than a JSON object at the root leaves the result null.
        if (hash != null)
        {
            LoadStageSheet = new StageSheet();

            // Convert turns a missing key (null) into 0 or false. So absent EI, SI, GT, PT, ST and
            // SF load as 0, 0, enum value 0, 0, false and false.
            LoadStageSheet.EpisodeIndex = Convert.ToInt32(hash["EI"]);
            LoadStageSheet.StageIndex = Convert.ToInt32(hash["SI"]);

            if (hash["SN"] != null)
            {
                LoadStageSheet.StageName = hash["SN"].ToString();
            }

            LoadStageSheet.playGoalType = (PlayGoalType)Convert.ToInt32(hash["GT"]);

            LoadStageSheet.playTime = (float)Convert.ToDouble(hash["PT"]);
            LoadStageSheet.SilenceTime = Convert.ToBoolean(hash["ST"]);
            LoadStageSheet.StartingFight = Convert.ToBoolean(hash["SF"]);

            // MS and SO get explicit defaults, -1 and 0, the same values as the StageSheet field
            // initialisers.
            if (hash["MS"] != null)
            {
                LoadStageSheet.MyTeamSniperType = Convert.ToInt32(hash["MS"]);
            }
            else
            {
                LoadStageSheet.MyTeamSniperType = -1;
            }

            if (hash["SO"] != null)
            {
                LoadStageSheet.SaveObjectType = Convert.ToInt32(hash["SO"]);
            }
            else
            {
                LoadStageSheet.SaveObjectType = 0;
            }

            // The enemy level comes from the episode and stage arguments, not from the EI and SI
            // stored inside the file.
            int enemyLevel = CVEnemiesAbilities.GetEnemyLevel(episodeIndex, stageIndex);
            LoadStageSheet.ELS = EnemyAbilitiesData.GetEnemyLevelSheet((Hashtable)hash["ELS"], enemyLevel);

            LoadStageSheet.listMySoldierSheet.Clear();
            // The explicit cast throws if MT holds anything but an array. Elements that are not
            // objects also throw, while null elements are skipped.
            if (hash["MT"] != null)
            {
                ArrayList arrayMySoldier = (ArrayList)hash["MT"];
                if (arrayMySoldier != null)
                {
                    if (arrayMySoldier.Count > 0)
                    {
                        for (int i = 0; i < arrayMySoldier.Count; i++)
                        {
                            Hashtable hashSoldier = (Hashtable)arrayMySoldier[i];
                            if (hashSoldier != null)
                            {
                                MyTeamSoldierSheet newSheet = new MyTeamSoldierSheet();

                                newSheet.myteamCategory = (MyTeamCategory)Convert.ToInt32(hashSoldier["T"]);
                                newSheet.WeaponType = (EnemyWeaponType)Convert.ToInt32(hashSoldier["W"]);
                                newSheet.MaxCount = Convert.ToInt32(hashSoldier["M"]);
                                newSheet.Pause = Convert.ToBoolean(hashSoldier["P"]);

                                // When absent, S, G, F and H default to -1 and C defaults to 0,
                                // matching MyTeamSoldierSheet's initialisers.
                                if (hashSoldier["S"] != null)
                                {
                                    newSheet.SpawnIndex = Convert.ToInt32(hashSoldier["S"]);
                                }
                                else
                                {
                                    newSheet.SpawnIndex = -1;
                                }

                                if (hashSoldier["G"] != null)
                                {
                                    newSheet.GroupIndex = Convert.ToInt32(hashSoldier["G"]);
                                }
                                else
                                {
                                    newSheet.GroupIndex = -1;
                                }

                                if (hashSoldier["F"] != null)
                                {
                                    newSheet.FightIndex = Convert.ToInt32(hashSoldier["F"]);
                                }
                                else
                                {
                                    newSheet.FightIndex = -1;
                                }

                                if (hashSoldier["H"] != null)
                                {
                                    newSheet.HideIndex = Convert.ToInt32(hashSoldier["H"]);
                                }
                                else
                                {
                                    newSheet.HideIndex = -1;
                                }

                                if (hashSoldier["C"] != null)
                                {
                                    newSheet.WaveCutIndex = Convert.ToInt32(hashSoldier["C"]);
                                }
                                else
                                {
                                    newSheet.WaveCutIndex = 0;
                                }

                                // D was saved as invariant-culture text and is parsed with the
                                // same culture. A missing D converts to 0.
                                newSheet.DelayTimeSpawn = (float)Convert.ToDouble(hashSoldier["D"], System.Globalization.CultureInfo.InvariantCulture);
                                LoadStageSheet.listMySoldierSheet.Add(newSheet);
                            }
                        }
                    }
                }
            }

            LoadStageSheet.listBombObject.Clear();
            if (hash["BO"] != null)
            {
                ArrayList array = (ArrayList)hash["BO"];
                if (array != null)
                {
                    if (array.Count > 0)
                    {
                        for (int i = 0; i < array.Count; i++)
                        {
                            // Each element goes through Convert.ToInt32, so a JSON number written
                            // as 2.0 still loads as 2.
                            int value = Convert.ToInt32(array[i]);

                            LoadStageSheet.listBombObject.Add(value);
                        }
                    }
                }
            }

            LoadStageSheet.listBarrel.Clear();
            if (hash["BR"] != null)
            {
                ArrayList array = (ArrayList)hash["BR"];
                if (array != null)
                {
                    if (array.Count > 0)
                    {
                        for (int i = 0; i < array.Count; i++)
                        {
                            int value = Convert.ToInt32(array[i]);

                            LoadStageSheet.listBarrel.Add(value);
                        }
                    }
                }
            }

            LoadStageSheet.listBodyGaurdSheet.Clear();
            // The distances are read only when a BG array exists, mirroring SaveSheet.
            if (hash["BG"] != null)
            {
                if (hash["BDN"] != null)
                {
                    LoadStageSheet.BodyGaurdDistanceMin = (float)Convert.ToDouble(hash["BDN"]);
                }
                if (hash["BDX"] != null)
                {
                    LoadStageSheet.BodyGaurdDistanceMax = (float)Convert.ToDouble(hash["BDX"]);
                }

                ArrayList array = (ArrayList)hash["BG"];
                if (array != null)
                {
                    if (array.Count > 0)
                    {
                        for (int i = 0; i < array.Count; i++)
                        {
                            Hashtable hashItem = (Hashtable)array[i];

                            if (hashItem != null)
                            {
                                BodyGaurdSheet newSheet = new BodyGaurdSheet();

                                newSheet.WeaponType = (EnemyWeaponType)Convert.ToInt32(hashItem["W"]);
                                // Appearance is loaded with no range check.
                                // StageSheet.FixEnemyAppearance is what applies the per-weapon
                                // limits.
                                newSheet.Appearance = Convert.ToInt32(hashItem["A"]);

                                LoadStageSheet.listBodyGaurdSheet.Add(newSheet);
                            }
                        }
                    }
                }

            }
        }

        return LoadStageSheet;
    }

    public static SummeryMission GetAllSummaryMission()
    {
        // This object is returned even when nothing loads, with both of its lists empty.
        SummeryMission Mission = new SummeryMission();

        string data = string.Empty;

        // Uses the same bundle path as GetStageSheet, but with the fixed asset name SummeryStages.
        if (string.IsNullOrEmpty(data))
        {
            string bundleName = "leveldesign";
            string fileNameToLoad = "SummeryStages";

            if (Manager_AssetBundle.instance != null)
            {
                TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject(bundleName, fileNameToLoad, typeof(TextAsset));
                if (textAsset != null)
                {
                    data = textAsset.text;
                }
            }
        }

        string decodeData = string.Empty;

        try
        {
            // As in GetStageSheet, a decryption failure falls back to parsing the raw text.
            decodeData = Encryptor.GetDecryptString(data, true);
        }
        catch
        {
            decodeData = data;
        }

        Hashtable jsonRoot = Procurios.Public.JSON.JsonDecode(decodeData) as Hashtable;

        // The summary is expected to be an object whose SS array holds one entry per stage.
        if (jsonRoot != null && jsonRoot["SS"] != null)
        {
            ArrayList array = (ArrayList)jsonRoot["SS"];
            
            if (array != null)
            {
                if (array.Count > 0)
                {
                    // Exactly three episode totals, for episodes 0, 1 and 2, are created, and only
                    // when SS has at least one entry.
                    for (int k = 0; k < 3; k++)
                    {
                        SummeryEpisode SE = new SummeryEpisode(k);
                        Mission.listSummaryEpisode.Add(SE);
                    }

                    for (int i = 0; i < array.Count; i++)
                    {
                        // A non-object element makes this cast throw; a null element is skipped.
                        Hashtable obj = (Hashtable)array[i];

                        if (obj != null)
                        {
                            SummeryStage d2;
                            {
                                d2 = new SummeryStage();
                                d2.Episode = Convert.ToInt32(obj["E"]);   //에피소드
                                d2.Stage = Convert.ToInt32(obj["S"]);     //스테이지
                                d2.goalType = (PlayGoalType)Convert.ToInt32(obj["G"]);     //플레이 방식
                                d2.PlayTime = (float)Convert.ToDouble(obj["P"]);      //플레이 타임

                                // Every count uses Convert, so a missing key counts as 0.
                                d2.EnemyCount = Convert.ToInt32(obj["C"]); //적 수
                                d2.MinShotCount = Convert.ToInt32(obj["M"]);       //최소 샷수
                                d2.MinPlayTime = (float)Convert.ToDouble(obj["MT"]);     //최소 플레이타임
                                d2.MyTeamSniperType = Convert.ToInt32(obj["MS"]);     //우리편 저격수 종류
                                d2.summaryEnemyCount.EnemiesNormal_Pistol = Convert.ToInt32(obj["EP"]);     //싱글일반_권총 
                                d2.summaryEnemyCount.EnemiesNormal_Lamington = Convert.ToInt32(obj["EL"]);     //싱글일반_램핑턴 
                                d2.summaryEnemyCount.EnemiesNormal_MP40 = Convert.ToInt32(obj["EM"]);     //싱글일반_MP40
                                d2.summaryEnemyCount.EnemiesNormal_AK47 = Convert.ToInt32(obj["EA"]);     //싱글일반_AK-47
                                d2.summaryEnemyCount.EnemiesNormal_Sniper = Convert.ToInt32(obj["ES"]);     //싱글일반_스나이퍼 
                                d2.summaryEnemyCount.EnemiesNormal_Bazooka = Convert.ToInt32(obj["EB"]);     //싱글일반_바주카
                                d2.summaryEnemyCount.EnemiesNormal_Gatling = Convert.ToInt32(obj["EG"]);     //싱글일반_개틀링
                                d2.summaryEnemyCount.EnemiesBomber = Convert.ToInt32(obj["EBB"]);     //자폭병
                                d2.summaryEnemyCount.EnemiesResearcher = Convert.ToInt32(obj["ER"]);     //사이언티스트
                                d2.summaryEnemyCount.EnemiesBombObject = Convert.ToInt32(obj["EBO"]);     //오브젝트
                                d2.summaryEnemyCount.EnemiesMiddleBoss = Convert.ToInt32(obj["EMB"]);     //미들보스
                                d2.summaryEnemyCount.EnemiesBoss = Convert.ToInt32(obj["EFB"]);     //보스
                                d2.summaryEnemyCount.MyTeamSoldier = Convert.ToInt32(obj["MTS"]);     //우리편_병사
                                d2.summaryEnemyCount.MyTeamLeader = Convert.ToInt32(obj["MTL"]);     //우리편_리더
                                d2.summaryEnemyCount.SaveObject = Convert.ToInt32(obj["SO"]);     //오브젝트
                                // Every stage goes into the stage list, even when its episode has
                                // no total below.
                                Mission.listSummaryStage.Add(d2);

                                // A stage in episode 1 adds its counts into listSummaryEpisode[1].
                                // A stage with episode 3 or -1 is listed but not totalled.
                                if (d2.Episode >= 0 && d2.Episode < Mission.listSummaryEpisode.Count)
                                {
                                    // SummeryEpisode is a class, so the struct field held in it is
                                    // updated in place through the list element.
                                    Mission.listSummaryEpisode[d2.Episode].summaryEnemyCount.AddSummaryEnemyCount(d2.summaryEnemyCount);
                                }
                            }
                        }
                    }
                }
            }
        }

        return Mission;
    }

    /// <summary>
    /// Brings Appearance into the range of models for the enemy kind. A value at or above the limit
    /// becomes -1, and any negative value is replaced by a random index below the limit. For a Colt
    /// normal, 20 becomes -1 and then a random 0 to 13, while 5 stays 5. With int arguments
    /// Random.Range excludes the maximum, so weapons with a limit of 1 always end at 0.
    /// </summary>
    public static void FixEnemyAppearance(EnemyCategory enemyCategory, EnemyWeaponType WeaponType, ref int Appearance)
    {
        switch (enemyCategory)
        {
            case EnemyCategory.Normal:
                {
                    // Normal enemies with weapon types not listed here keep Appearance unchanged,
                    // as do categories other than Normal, MiddleBoss and Boss.
                    switch (WeaponType)
                    {
                        case EnemyWeaponType.Colt:
                            if (Appearance >= 14)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 14);
                            }
                            break;
                        case EnemyWeaponType.Lamington:
                            if (Appearance >= 6)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 6);
                            }
                            break;
                        case EnemyWeaponType.MP40:
                            if (Appearance >= 3)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 3);
                            }
                            break;
                        case EnemyWeaponType.AK47:
                            if (Appearance >= 3)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 3);
                            }
                            break;
                        case EnemyWeaponType.M24SWS:
                            if (Appearance >= 1)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 1);
                            }
                            break;
                        case EnemyWeaponType.Bazooka0:
                            if (Appearance >= 1)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 1);
                            }
                            break;
                        case EnemyWeaponType.Gatling0:
                            if (Appearance >= 1)
                            {
                                Appearance = -1;
                            }

                            if (Appearance < 0)
                            {
                                Appearance = UnityEngine.Random.Range(0, 1);
                            }
                            break;
                    }
                }
                break;
            case EnemyCategory.MiddleBoss:
                if (Appearance >= 3)
                {
                    Appearance = -1;
                }

                if (Appearance < 0)
                {
                    Appearance = UnityEngine.Random.Range(0, 3);
                }

                // From episode index 1 on, middle boss appearances are shifted up by 100, so 2
                // becomes 102. A second call sees 102 as out of range, rerolls it and adds 100
                // again.
                if (Mng_Scenes.instance != null && Mng_Scenes.instance.playData.EpisodeIndex.get() >= 1)
                {
                    Appearance = Appearance + 100;
                }
                break;
            case EnemyCategory.Boss:
                // A boss's appearance is replaced by the current episode index whenever that index
                // is below 1000. Without the scene manager the given value stays.
                if (Mng_Scenes.instance != null)
                {
                    if (Mng_Scenes.instance.playData.EpisodeIndex.get() < 1000)
                    {
                        Appearance = Mng_Scenes.instance.playData.EpisodeIndex.get();
                    }
                }
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Serializable so Unity can show and keep the design in the inspector. Its field defaults are the
/// same values GetStageSheet uses for absent keys.
/// </summary>
[System.Serializable]
public class StageSheet
{
    public int EpisodeIndex;
    public int StageIndex;
    public string StageName;
    public PlayGoalType playGoalType;
    public float playTime;
    public bool SilenceTime = false;
    public bool StartingFight = false;
    public int MyTeamSniperType = -1;
    public int SaveObjectType = 0;
    /// <summary>
    /// These are written and read only together with the bodyguard list, and stay 0 otherwise.
    /// </summary>
    public float BodyGaurdDistanceMin = 0;
    public float BodyGaurdDistanceMax = 0;

    public EnemyLevelSheet ELS = new EnemyLevelSheet();
    public List<MyTeamSoldierSheet> listMySoldierSheet = new List<MyTeamSoldierSheet>();
    public List<int> listBombObject = new List<int>();
    public List<int> listBarrel = new List<int>();
    public List<BodyGaurdSheet> listBodyGaurdSheet = new List<BodyGaurdSheet>();

    public StageSheet()
    {
    }

    /// <summary>
    /// Counts the ELS enemies by category, and Normal enemies also by weapon. Normal enemies with
    /// other weapons, and other categories, add nothing. For example, two Colt normals, one boss
    /// and a SaveObject goal give Pistol 2, Boss 1 and SaveObject 1.
    /// </summary>
    public SummaryEnemyCount GetSummaryEnemyCount()
    {
        SummaryEnemyCount summaryEnemyCount;
        summaryEnemyCount = new SummaryEnemyCount();

        for (int i = 0; i < ELS.listEnemies.Count; i++)
        {
            if (ELS.listEnemies[i].enemyCategory == EnemyCategory.Normal)
            {
                switch (ELS.listEnemies[i].WeaponType)
                {
                    
                    case EnemyWeaponType.Colt:
                        summaryEnemyCount.EnemiesNormal_Pistol++;
                        break;
                    case EnemyWeaponType.Lamington:
                        summaryEnemyCount.EnemiesNormal_Lamington++;
                        break;
                    case EnemyWeaponType.MP40:
                        summaryEnemyCount.EnemiesNormal_MP40++;
                        break;
                    case EnemyWeaponType.AK47:
                        summaryEnemyCount.EnemiesNormal_AK47++;
                        break;
                    case EnemyWeaponType.M24SWS:
                        summaryEnemyCount.EnemiesNormal_Sniper++;
                        break;
                    case EnemyWeaponType.Bazooka0:
                        summaryEnemyCount.EnemiesNormal_Bazooka++;
                        break;
                    case EnemyWeaponType.Gatling0:
                        summaryEnemyCount.EnemiesNormal_Gatling++;
                        break;
                }
            }
            else if (ELS.listEnemies[i].enemyCategory == EnemyCategory.Bomber)
            {
                summaryEnemyCount.EnemiesBomber++;
            }
            else if (ELS.listEnemies[i].enemyCategory == EnemyCategory.Researcher)
            {
                summaryEnemyCount.EnemiesResearcher++;
            }
            else if (ELS.listEnemies[i].enemyCategory == EnemyCategory.MiddleBoss)
            {
                summaryEnemyCount.EnemiesMiddleBoss++;
            }
            else if (ELS.listEnemies[i].enemyCategory == EnemyCategory.Boss)
            {
                summaryEnemyCount.EnemiesBoss++;
            }
        }

        // A BombObject or SaveObject goal always counts as exactly one object.
        if (playGoalType == PlayGoalType.BombObject)
        {
            summaryEnemyCount.EnemiesBombObject = 1;
        }

        if (playGoalType == PlayGoalType.SaveObject)
        {
            summaryEnemyCount.SaveObject = 1;
        }

        // Each team entry counts once whatever its MaxCount, and categories other than Soldier and
        // TeamLeader are ignored.
        if (listMySoldierSheet.Count > 0)
        {
            for (int i = 0; i < listMySoldierSheet.Count; i++)
            {
                if (listMySoldierSheet[i].myteamCategory == MyTeamCategory.Soldier)
                {
                    summaryEnemyCount.MyTeamSoldier++;
                }
                else if (listMySoldierSheet[i].myteamCategory == MyTeamCategory.TeamLeader)
                {
                    summaryEnemyCount.MyTeamLeader++;
                }
            }
        }

        return summaryEnemyCount;
    }

    /// <summary>
    /// Applies the static appearance fix to every enemy in ELS and to each bodyguard. Bodyguards
    /// are treated as Normal enemies, so their weapon's limits apply. Each call can reroll
    /// out-of-range values, including middle boss values already shifted past 100 by an earlier
    /// call.
    /// </summary>
    public void FixEnemyAppearance()
    {
        for (int i = 0; i < ELS.listEnemies.Count; i++)
        {
            LevelDesignData.FixEnemyAppearance(ELS.listEnemies[i].enemyCategory, ELS.listEnemies[i].WeaponType, ref ELS.listEnemies[i].Appearance);
        }

        for (int i = 0; i < listBodyGaurdSheet.Count; i++)
        {
            LevelDesignData.FixEnemyAppearance(EnemyCategory.Normal, listBodyGaurdSheet[i].WeaponType, ref listBodyGaurdSheet[i].Appearance);
        }
    }
}

/// <summary>
/// One friendly unit entry. Its defaults (-1 for the index fields, 0 for WaveCutIndex) are also
/// what the loader uses when keys are absent.
/// </summary>
[System.Serializable]
public class MyTeamSoldierSheet
{
    public MyTeamCategory myteamCategory;
    public EnemyWeaponType WeaponType;
    public int MaxCount;
    public bool Pause = false;
    public int SpawnIndex = -1;
    public int GroupIndex = -1;
    public int FightIndex = -1;
    public int HideIndex = -1;
    public int WaveCutIndex = 0;
    public float DelayTimeSpawn = 0;

    public MyTeamSoldierSheet()
    {
    }
}


/// <summary>
/// Result of GetAllSummaryMission: the per-episode totals and every stage row read from the
/// summary.
/// </summary>
public class SummeryMission
{
    public List<SummeryEpisode> listSummaryEpisode = new List<SummeryEpisode>();
    public List<SummeryStage> listSummaryStage = new List<SummeryStage>();
    
    public SummeryMission()
    {
    }
}

/// <summary>
/// Running totals for one episode, starting from all-zero counts and added to by each stage of that
/// episode.
/// </summary>
public class SummeryEpisode
{
    public int Episode;

    public SummaryEnemyCount summaryEnemyCount;

    public SummeryEpisode(int TmpEpisode)
    {
        Episode = TmpEpisode;
        summaryEnemyCount = new SummaryEnemyCount();
    }
}

/// <summary>
/// A value type, so assigning it copies every count. AddSummaryEnemyCount changes only the variable
/// or field it is called on, never the copy that was passed in.
/// </summary>
public struct SummaryEnemyCount
{
    public int EnemiesNormal_Pistol;
    public int EnemiesNormal_Lamington;
    public int EnemiesNormal_MP40;
    public int EnemiesNormal_AK47;
    public int EnemiesNormal_Sniper;
    public int EnemiesNormal_Bazooka;
    public int EnemiesNormal_Gatling;
    public int EnemiesBomber;
    public int EnemiesResearcher;
    public int EnemiesBombObject;
    public int EnemiesMiddleBoss;
    public int EnemiesBoss;
    public int MyTeamSoldier;
    public int MyTeamLeader;
    public int SaveObject;

    public void AddSummaryEnemyCount(SummaryEnemyCount summaryEnemyCount)
    {
        EnemiesNormal_Pistol += summaryEnemyCount.EnemiesNormal_Pistol;
        EnemiesNormal_Lamington += summaryEnemyCount.EnemiesNormal_Lamington;
        EnemiesNormal_MP40 += summaryEnemyCount.EnemiesNormal_MP40;
        EnemiesNormal_AK47 += summaryEnemyCount.EnemiesNormal_AK47;
        EnemiesNormal_Sniper += summaryEnemyCount.EnemiesNormal_Sniper;
        EnemiesNormal_Bazooka += summaryEnemyCount.EnemiesNormal_Bazooka;
        EnemiesNormal_Gatling += summaryEnemyCount.EnemiesNormal_Gatling;
        EnemiesBomber += summaryEnemyCount.EnemiesBomber;
        EnemiesResearcher += summaryEnemyCount.EnemiesResearcher;
        EnemiesBombObject += summaryEnemyCount.EnemiesBombObject;
        EnemiesMiddleBoss += summaryEnemyCount.EnemiesMiddleBoss;
        EnemiesBoss += summaryEnemyCount.EnemiesBoss;
        MyTeamSoldier += summaryEnemyCount.MyTeamSoldier;
        MyTeamLeader += summaryEnemyCount.MyTeamLeader;
        SaveObject += summaryEnemyCount.SaveObject;
    }
}

/// <summary>
/// Reads a byte buffer line by line as UTF-8. The cursor mOffset is shared by canRead, ReadLine and
/// ReadDictionary.
/// </summary>
public class ByteReader
{
    byte[] mBuffer;
    int mOffset = 0;

    public ByteReader(byte[] bytes)
    {
        mBuffer = bytes;
    }

    public ByteReader(TextAsset asset)
    {
        mBuffer = asset.bytes;
    }

    /// <summary>
    /// False for a null buffer or once the cursor has reached the end.
    /// </summary>
    public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

    static string ReadLine(byte[] buffer, int start, int count)
    {
        return System.Text.Encoding.UTF8.GetString(buffer, start, count);
    }

    /// <summary>
    /// Skips every leading byte below 32, which covers line breaks, blank lines and leading tabs,
    /// then reads up to the next \n or \r. For the bytes "\n\nx=1\r\ny" it returns "x=1", then "y",
    /// then null. It also returns null, with the cursor at the end, when only control bytes remain.
    /// </summary>
    public string ReadLine()
    {
        int max = mBuffer.Length;

        while (mOffset < max && mBuffer[mOffset] < 32) mOffset++;

        int end = mOffset;

        if (end < max)
        {
            for (; end < max; ++end)
            {
                int ch = mBuffer[end];
                if (ch == '\n' || ch == '\r') break;
            }

            string line = ReadLine(mBuffer, mOffset, end - mOffset);
            // The cursor stops on the line break itself, and the next call skips it as a leading
            // control byte.
            mOffset = end;
            return line;
        }

        mOffset = max;
        return null;
    }

    /// <summary>
    /// Builds a dictionary from key=value lines and skips lines that start with //.
    /// </summary>
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        char[] separator = new char[] { '=' };

        while (canRead)
        {
            string line = ReadLine();
            if (line == null) break;
            if (line.StartsWith("//")) continue;

            // Splits only at the first '=', so "a=b=c" gives key a and value "b=c". Because of
            // RemoveEmptyEntries, a line such as "=x" or "key=" yields one part and is dropped.
            string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

            if (split.Length == 2)
            {
                string key = split[0].Trim();
                // A literal backslash followed by n in the value becomes a real newline. If a key
                // repeats, the last value wins.
                string val = split[1].Trim().Replace("\\n", "\n");
                dict[key] = val;
            }
        }
        return dict;
    }
}
