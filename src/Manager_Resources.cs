/*
 * Works out asset bundle and prefab names for player gear, boxes, bosses, enemy and allied AI
 * models, animations and UI textures, and fetches the matching objects. The Get methods build a
 * bundle name and a prefab name from a type number and ask the shared pool for an instance. When
 * the pool returns nothing, they report the bundle name through their ref argument instead of
 * returning an object. The SetAssetbundleData methods only fill ref strings, which callers pass on
 * to SetTexture, GetAudioClip or their own loading code. One instance is reached through the
 * static property, which finds or creates it while playing and keeps it across scene loads.
 */
using UnityEngine;

public class Manager_Resources : MonoBehaviour
{
    /// <summary>
    /// Backing field for the instance property. It is cleared in OnApplicationQuit.
    /// </summary>
    private static Manager_Resources s_Instance = null;
    public static Manager_Resources instance
    {
        get
        {
            // The lookup only runs in play mode; outside it, the getter returns whatever is
            // stored, which may be null. A scene search comes first so an existing manager is
            // reused, and a new GameObject is made to host one only when none is found.
            if (Application.isPlaying == true && s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Resources)) as Manager_Resources;
                if (s_Instance == null)
                {
                    GameObject Temp = new GameObject("Manager_Resources");
                    s_Instance = Temp.AddComponent(typeof(Manager_Resources)) as Manager_Resources;
                }
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        // Keeps this object, and with it the stored instance, alive across scene loads, so the
        // getter does not have to search again after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationQuit()
    {
        // Drops the static reference when the application quits.
        s_Instance = null;
    }

    /// <summary>
    /// Fetches a pooled player character for a type number. On success it calls Init and returns
    /// the CharacterAnimation, and DownloadAssetBundleName stays empty. On a miss it returns null
    /// and sets DownloadAssetBundleName to the bundle name, so the caller can tell which bundle was
    /// not available. The bundle name uses a lowercase prefix and the prefab name a capitalised
    /// one, each combined with the number: type 3 gives playercharacter_ with 3 and
    /// PlayerCharacter_ with 3.
    /// </summary>
    public CharacterAnimation GetPlayerCharacter(int TmpCharacterType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        // Cleared first so that a value left over from an earlier call never reads as a missing
        // bundle.
        DownloadAssetBundleName = string.Empty;
        string AssetbundleName = Mng_Text.CombineString(new string[] { "playercharacter_", TmpCharacterType.ToString() });
        string PrefabName = Mng_Text.CombineString(new string[] { "PlayerCharacter_", TmpCharacterType.ToString() });
        CharacterAnimation TmpCharAnim = null;
        // Requested under the Players pool list. A null result is what leads to the ref name being
        // set below.
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.Players, AssetbundleName,
                                                           PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
        {
            TmpCharAnim = go.GetComponent<CharacterAnimation>();
            TmpCharAnim.Init();
        }
        else
            DownloadAssetBundleName = AssetbundleName;

        return TmpCharAnim;
    }

    /// <summary>
    /// Uses the same naming and ref convention as GetPlayerCharacter, for weapons. The PlayerWeapon
    /// component is returned without any Init call.
    /// </summary>
    public PlayerWeapon GetPlayerWeapon(int TmpWeaponType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        DownloadAssetBundleName = string.Empty;
        string AssetbundleName = Mng_Text.CombineString(new string[] { "playerweapon_", TmpWeaponType.ToString() });
        string PrefabName = Mng_Text.CombineString(new string[] { "PlayerWeapon_", TmpWeaponType.ToString() });
        PlayerWeapon TmpPlayerWeapon = null;
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.Players, AssetbundleName,
                                                           PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
            TmpPlayerWeapon = go.GetComponent<PlayerWeapon>();
        else
            DownloadAssetBundleName = AssetbundleName;

        return TmpPlayerWeapon;
    }

    /// <summary>
    /// Same convention for armor, with playerarmor_ and PlayerArmor_ prefixes. Only the generic
    /// PoolingObject component is returned.
    /// </summary>
    public PoolingObject GetPlayerArmor(int TmpArmorType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        DownloadAssetBundleName = string.Empty;
        string AssetbundleName = Mng_Text.CombineString(new string[] { "playerarmor_", TmpArmorType.ToString() });
        string PrefabName = Mng_Text.CombineString(new string[] { "PlayerArmor_", TmpArmorType.ToString() });
        PoolingObject TmpPlayerObject = null;
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.Players, AssetbundleName,
                                                           PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
            TmpPlayerObject = go.GetComponent<PoolingObject>();
        else
            DownloadAssetBundleName = AssetbundleName;

        return TmpPlayerObject;
    }

    /// <summary>
    /// Same convention for bullets, with playerbullet_ and PlayerBullet_ prefixes, again returning
    /// the PoolingObject component.
    /// </summary>
    public PoolingObject GetPlayerBullet(int TmpBulletType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        DownloadAssetBundleName = string.Empty;
        string AssetbundleName = Mng_Text.CombineString(new string[] { "playerbullet_", TmpBulletType.ToString() });
        string PrefabName = Mng_Text.CombineString(new string[] { "PlayerBullet_", TmpBulletType.ToString() });
        PoolingObject TmpPlayerObject = null;
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.Players, AssetbundleName,
                                                           PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
            TmpPlayerObject = go.GetComponent<PoolingObject>();
        else
            DownloadAssetBundleName = AssetbundleName;

        return TmpPlayerObject;
    }

    /// <summary>
    /// All boxes share one bundle named box, and only the prefab name carries the type number: type
    /// 2 gives Box_ with 2. A miss therefore always reports box.
    /// </summary>
    public RandomBox GetBox(int TmpBoxType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        DownloadAssetBundleName = string.Empty;
        string AssetbundleName = "box";
        string PrefabName = Mng_Text.CombineString(new string[] { "Box_", TmpBoxType.ToString() });
        RandomBox TmpBox = null;
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.Players, AssetbundleName, 
                                                           PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
            TmpBox = go.GetComponent<RandomBox>();
        else
            DownloadAssetBundleName = AssetbundleName;

        return TmpBox;
    }

    /// <summary>
    /// Boss names come from SetAssetbundleData_AIFBX_Boss, and the model prefab is requested under
    /// the AIs pool list rather than Players. DownloadAssetBundleName is not cleared at the start
    /// and is written only on a miss.
    /// </summary>
    public AIAnimation GetBoss(int TmpBossType, Vector3 SpawnPos, Quaternion SpawnRot, ref string DownloadAssetBundleName)
    {
        string AssetbundleName = string.Empty;
        string AIFBX_PrefabName = string.Empty;
        string RagdollPrefabName = string.Empty;
        SetAssetbundleData_AIFBX_Boss(TmpBossType, ref AssetbundleName, ref AIFBX_PrefabName, ref RagdollPrefabName);
        AIAnimation AIAnim = null;
        GameObject go = Mng_Pooling.instance.GetGameObject(PoolingListType.AIs, AssetbundleName,
                                                           AIFBX_PrefabName, SpawnPos, SpawnRot, false, true, false);
        if (go != null)
            AIAnim = go.GetComponent<AIAnimation>();
        else
            DownloadAssetBundleName = AssetbundleName;

        return AIAnim;
    }

    /// <summary>
    /// Maps an enemy category and weapon type to the bundle and prefab name of the weapon model.
    /// Normal enemies and middle bosses choose by weapon, all from the aiweapon bundle. Bombers and
    /// researchers carry fixed items from the special bundle. Bosses ignore the weapon type and use
    /// OptionValue as the boss number: OptionValue 4 yields boss_ with 4 and EnemyBossWeapon_ with
    /// 4, and the default of -1 yields names ending in -1.
    /// </summary>
    public void SetAssetbundleData_AIWeaponFBX(EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, ref string assetbundleName, ref string fileName, int OptionValue = -1)
    {
        // Reset so that a category or weapon with no case leaves an empty bundle name. fileName is
        // not reset and keeps the caller's value in that case.
        assetbundleName = string.Empty;
        switch (enemyCategory)
        {
            case EnemyCategory.Normal:
            case EnemyCategory.MiddleBoss:
                switch (enemyWeaponType)
                { 
                    case EnemyWeaponType.Colt:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_Colt";
                        break;
                    case EnemyWeaponType.Lamington:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_Lamington";
                        break;
                    case EnemyWeaponType.AK47:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_AK47";
                        break;
                    case EnemyWeaponType.MP40:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_MP40";
                        break;
                    case EnemyWeaponType.M24SWS:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_M24SWS";
                        break;
                    case EnemyWeaponType.Bazooka0:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_Bazooka0";
                        break;
                    case EnemyWeaponType.Gatling0:
                        assetbundleName = "aiweapon";
                        fileName = "EnemyWeapon_Gatling0";
                        break;
                }
                break;
            case EnemyCategory.Bomber:
                assetbundleName = "special";
                fileName = "EnemyWeapon_Bomb";
                break;
            case EnemyCategory.Researcher:
                assetbundleName = "special";
                fileName = "EnemyWeapon_BriefCase";
                break;
            case EnemyCategory.Boss:
                assetbundleName = Mng_Text.CombineString(new string[] { "boss_", OptionValue.ToString() });
                fileName = Mng_Text.CombineString(new string[] { "EnemyBossWeapon_", OptionValue.ToString() });
                break;
        }
    }

    /// <summary>
    /// Maps an enemy to its animation bundle and prefab. Bombers and researchers share one set in
    /// the special bundle. Bosses get an empty bundle name, which callers can test for.
    /// </summary>
    public void SetAssetbundleData_AIAnimation(EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = string.Empty;
        switch (enemyCategory)
        { 
            case EnemyCategory.Normal:
            case EnemyCategory.MiddleBoss:
                switch (enemyWeaponType)
                {
                    case EnemyWeaponType.Colt:
                        assetbundleName = "aianim_pistol";
                        fileName = "EnemyNormalAnimation_Pistol";
                        break;
                    // Lamington and AK47 fall through to the same shotgun animation set.
                    case EnemyWeaponType.Lamington:
                    case EnemyWeaponType.AK47:
                        assetbundleName = "aianim_shotgun";
                        fileName = "EnemyNormalAnimation_ShotGun";
                        break;
                    case EnemyWeaponType.MP40:
                        assetbundleName = "aianim_rifle";
                        fileName = "EnemyNormalAnimation_Rifle";
                        break;
                    case EnemyWeaponType.M24SWS:
                        assetbundleName = "aianim_sniper";
                        fileName = "EnemyNormalAnimation_Sniper";
                        break;
                    case EnemyWeaponType.Bazooka0:
                        assetbundleName = "aianim_bazooka";
                        fileName = "EnemyNormalAnimation_Bazooka";
                        break;
                    case EnemyWeaponType.Gatling0:
                        assetbundleName = "aianim_gatling";
                        fileName = "EnemyNormalAnimation_Gatling";
                        break;
                }
                break;
            case EnemyCategory.Researcher:
            case EnemyCategory.Bomber:
                assetbundleName = "special";
                fileName = "EnemyNormalAnimation_BomberResearcher";
                break;
            // Bosses have no animation entry here, so assetbundleName stays empty from the reset
            // above.
            case EnemyCategory.Boss:
                break;
        }
    }

    /// <summary>
    /// Team leaders always use the myteam_leader bundle but have clips only for Colt and MP40. With
    /// any other weapon, fileName stays as it was passed in.
    /// </summary>
    public void SetAssetbundleData_AIAnimationMyTeam(MyTeamCategory myteamCategory, EnemyWeaponType enemyWeaponType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = string.Empty;
        switch (myteamCategory)
        {
            case MyTeamCategory.TeamLeader:
                assetbundleName = "myteam_leader";
                switch (enemyWeaponType)
                { 
                    case EnemyWeaponType.Colt:
                        fileName = "EnemyNormalAnimation_TeamLeader_Pistol";
                        break;
                    case EnemyWeaponType.MP40:
                        fileName = "EnemyNormalAnimation_TeamLeader_Rifle";
                        break;
                }
                break;
            case MyTeamCategory.Soldier:
                // Soldiers reuse the Normal enemy mapping, so a soldier with an AK47 gets the
                // shotgun set, and any change to that mapping applies to soldiers too.
                SetAssetbundleData_AIAnimation(EnemyCategory.Normal, enemyWeaponType, ref assetbundleName, ref fileName);
                break;
        }
    }

    /// <summary>
    /// Fills the bundle, model prefab and ragdoll prefab names for a non-boss enemy. Normal enemies
    /// choose by weapon, and MP40 and AK47 switch to Armed variants in later episodes. Every branch
    /// appends appearanceType to both prefab names: a Normal Colt enemy with appearance 2 gets
    /// EnemiesNormal_Pistol_ with 2. Unlike the other mappers, assetbundleName is not reset first,
    /// so an unmatched category or weapon keeps the caller's value.
    /// </summary>
    public void SetAssetbundleData_AIFBX_Enemy(int EpisodeIndex, int StageIndex, EnemyCategory enemyCategory, EnemyWeaponType enemyWeaponType, int appearanceType, ref string assetbundleName, ref string fileName, ref string ragdollFileName)
    {
        switch (enemyCategory)
        { 
            case EnemyCategory.Normal:
                switch (enemyWeaponType)
                {
                    case EnemyWeaponType.Colt:
                        assetbundleName = "pistol";
                        fileName = "EnemiesNormal_Pistol_";
                        ragdollFileName = "EnemiesNormalRagdoll_Pistol_";
                        break;
                    case EnemyWeaponType.Lamington:
                        assetbundleName = "lamington";
                        fileName = "EnemiesNormal_Lamington_";
                        ragdollFileName = "EnemiesNormalRagdoll_Lamington_";
                        break;
                    case EnemyWeaponType.MP40:
                        assetbundleName = "mp40";
                        // EpisodeIndex 0 uses the plain MP40 model; 1 and above use the Armed
                        // model.
                        if (EpisodeIndex < 1)
                        {
                            fileName = "EnemiesNormal_MP40_";
                            ragdollFileName = "EnemiesNormalRagdoll_MP40_";
                        }
                        else 
                        {
                            fileName = "EnemiesNormal_MP40_Armed_";
                            ragdollFileName = "EnemiesNormalRagdoll_MP40_Armed_";
                        }
                        break;
                    case EnemyWeaponType.AK47:
                        assetbundleName = "army";
                        // The AK47 switches one episode later: episodes 0 and 1 use the plain
                        // model, 2 and above the Armed one.
                        if (EpisodeIndex < 2)
                        {
                            fileName = "EnemiesNormal_AK47_";
                            ragdollFileName = "EnemiesNormalRagdoll_AK47_";
                        }
                        else 
                        {
                            fileName = "EnemiesNormal_AK47_Armed_";
                            ragdollFileName = "EnemiesNormalRagdoll_AK47_Armed_";
                        }
                        break;
                    case EnemyWeaponType.M24SWS:
                        assetbundleName = "sniper";
                        fileName = "EnemiesNormal_Sniper_";
                        ragdollFileName = "EnemiesNormalRagdoll_Sniper_";
                        break;
                    case EnemyWeaponType.Bazooka0:
                        assetbundleName = "bazooka";
                        fileName = "EnemiesNormal_Bazooka_";
                        ragdollFileName = "EnemiesNormalRagdoll_Bazooka_";
                        break;
                    case EnemyWeaponType.Gatling0:
                        assetbundleName = "gatling";
                        fileName = "EnemiesNormal_Gatling_";
                        ragdollFileName = "EnemiesNormalRagdoll_Gatling_";
                        break;
                }
                // The suffix is applied after the weapon switch, so it covers every weapon case.
                // The ragdoll suffix is skipped when that name is null or empty.
                fileName = Mng_Text.CombineString(new string[] { fileName, appearanceType.ToString() });
                if (string.IsNullOrEmpty(ragdollFileName) == false)
                    ragdollFileName = Mng_Text.CombineString(new string[] { ragdollFileName, appearanceType.ToString() });
                break;
            case EnemyCategory.MiddleBoss:
                assetbundleName = "middleboss";
                fileName = "AIFBX_Enemy_MiddleBoss_";
                ragdollFileName = "RagDoll_Enemy_MiddleBoss_";
                fileName = Mng_Text.CombineString(new string[] { fileName, appearanceType.ToString() });
                if (string.IsNullOrEmpty(ragdollFileName) == false)
                    ragdollFileName = Mng_Text.CombineString(new string[] { ragdollFileName, appearanceType.ToString() });
                break;
            case EnemyCategory.Bomber:
                // Bombers have a single look, so any appearance value passed in is replaced with
                // 0.
                appearanceType = 0;
                assetbundleName = "special";
                fileName = "AIFBX_Enemy_Bomber_";
                ragdollFileName = "RagDoll_Enemy_Bomber_";
                fileName = Mng_Text.CombineString(new string[] { fileName, appearanceType.ToString() });
                if (string.IsNullOrEmpty(ragdollFileName) == false)
                    ragdollFileName = Mng_Text.CombineString(new string[] { ragdollFileName, appearanceType.ToString() });
                break;
            case EnemyCategory.Researcher:
                // Researchers likewise always use appearance 0.
                appearanceType = 0;
                assetbundleName = "special";
                fileName = "AIFBX_Enemy_Researcher_";
                ragdollFileName = "RagDoll_Enemy_Researcher_";
                fileName = Mng_Text.CombineString(new string[] { fileName, appearanceType.ToString() });
                if (string.IsNullOrEmpty(ragdollFileName) == false)
                    ragdollFileName = Mng_Text.CombineString(new string[] { ragdollFileName, appearanceType.ToString() });
                break;
        }
    }

    /// <summary>
    /// All three names are derived from the boss number without any lookup, so any number produces
    /// names: 1 gives boss_, AIFBX_Enemy_Boss_ and RagDoll_Enemy_Boss_, each with 1.
    /// </summary>
    public void SetAssetbundleData_AIFBX_Boss(int appearanceType, ref string assetbundleName, ref string fileName, ref string ragdollFileName)
    {
        assetbundleName = Mng_Text.CombineString(new string[] { "boss_", appearanceType.ToString() });
        fileName = Mng_Text.CombineString(new string[] { "AIFBX_Enemy_Boss_", appearanceType.ToString() });
        ragdollFileName = Mng_Text.CombineString(new string[] { "RagDoll_Enemy_Boss_", appearanceType.ToString() });
    }

    /// <summary>
    /// For allied units, the leader has one fixed model and ignores the weapon. Soldiers pick model
    /// 0 for a Colt and model 1 for every other weapon, so an MP40 gives AIFBX_MyTeam_Soldier_ with
    /// 1.
    /// </summary>
    public void SetAssetbundleData_AIFBX_MyTeam(MyTeamCategory myteamCategory, EnemyWeaponType enemyWeaponType, ref string assetbundleName, ref string fileName, ref string ragdollFileName)
    {
        assetbundleName = string.Empty;
        switch (myteamCategory)
        {
            case MyTeamCategory.TeamLeader:
                assetbundleName = "myteam_leader";
                fileName = "AIFBX_MyTeam_Leader";
                ragdollFileName = "RagDoll_MyTeam_Leader";
                break;
            case MyTeamCategory.Soldier:
                assetbundleName = "myteam_soldier";
                int appearanceType = 0;
                switch (enemyWeaponType)
                { 
                    case EnemyWeaponType.Colt:
                        appearanceType = 0;
                        break;
                    default:
                        appearanceType = 1;
                        break;
                }
                fileName = Mng_Text.CombineString(new string[] { "AIFBX_MyTeam_Soldier_", appearanceType.ToString() });
                ragdollFileName = Mng_Text.CombineString(new string[] { "RagDoll_MyTeam_Soldier_", appearanceType.ToString() });
                break;
        }
    }

    /// <summary>
    /// The player, weapon, armor, bullet and box texture methods all use the texture_equipment
    /// bundle. Each names the file by category, an underscore and the type: weapon 5 gives
    /// PlayerWeapon, _ and 5.
    /// </summary>
    public void SetAssetbundleData_Texture_Character(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "PlayerCharacter", "_", TmpType.ToString() });
    }

    public void SetAssetbundleData_Texture_CharacterSmall(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "PlayerCharacterSmall", "_", TmpType.ToString() });
    }

    public void SetAssetbundleData_Texture_Weapon(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "PlayerWeapon", "_", TmpType.ToString() });
    }

    public void SetAssetbundleData_Texture_Armor(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "PlayerArmor", "_", TmpType.ToString() });
    }

    public void SetAssetbundleData_Texture_Bullet(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "PlayerBullet", "_", TmpType.ToString() });
    }

    /// <summary>
    /// Rune icons have their own bundle and are named only by type and class numbers: type 3 with
    /// class 2 gives 3, _ and 2.
    /// </summary>
    public void SetAssetbundleData_Texture_Rune(int TmpType, int TmpClass, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_runes";
        fileName = Mng_Text.CombineString(new string[] { TmpType.ToString(), "_", TmpClass.ToString() });
    }

    /// <summary>
    /// Weapon part icons follow the same type and class naming in a separate bundle.
    /// </summary>
    public void SetAssetbundleData_Texture_WeaponPart(int TmpType, int TmpClass, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_weaponparts";
        fileName = Mng_Text.CombineString(new string[] { TmpType.ToString(), "_", TmpClass.ToString() });
    }

    public void SetAssetbundleData_Texture_Box(int TmpType, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_equipment";
        fileName = Mng_Text.CombineString(new string[] { "Box", "_", TmpType.ToString() });
    }

    /// <summary>
    /// Map previews are named by episode and map: episode 1 with map 4 gives MiniBG_, 1, _ and 4.
    /// </summary>
    public void SetAssetbundleData_MiniBG(int EpisodeIndex, int MapIndex, ref string assetbundleName, ref string fileName)
    {
        assetbundleName = "texture_default";
        fileName = Mng_Text.CombineString(new string[] { "MiniBG_", EpisodeIndex.ToString(), "_", MapIndex.ToString() });
    }

    /// <summary>
    /// Loads a texture from a bundle into a PackedSprite. It does nothing for an empty bundle name,
    /// a null image or a missing asset bundle manager.
    /// </summary>
    public void SetTexture(PackedSprite PS_Image, string assetbundleName, string fileName)
    {
        if (string.IsNullOrEmpty(assetbundleName) == true)
            return;

        if (PS_Image == null)
            return;

        if (Manager_AssetBundle.instance != null)
        {
            Texture2D tex2d = null;
            // A null result goes to the else branch, which hides the image instead of showing
            // stale content.
            tex2d = (Texture2D)Manager_AssetBundle.instance.GetObject(assetbundleName, fileName, typeof(Texture2D));
            if (tex2d != null)
            {
                if (PS_Image.gameObject.activeInHierarchy == false)
                    PS_Image.gameObject.SetActive(true);

                // The UVs span the full 0 to 1 range, so the whole loaded texture is shown rather
                // than a sub-rect.
                PS_Image.SetUVs(new Rect(0.0f, 0.0f, 1.0f, 1.0f));
                PS_Image.SetTexture(tex2d);
            }
            else
                PS_Image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns a clip from the named bundle, which is audio_default unless another is given. It
    /// yields null for an empty bundle name or when no asset bundle manager exists.
    /// </summary>
    public AudioClip GetAudioClip(string fileName, string assetbundleName = "audio_default")
    {
        AudioClip tmpClip = null;

        if (tmpClip == null && string.IsNullOrEmpty(assetbundleName) == false && Manager_AssetBundle.instance != null)
            tmpClip = (AudioClip)Manager_AssetBundle.instance.GetObject(assetbundleName, fileName, typeof(AudioClip));

        return tmpClip;
    }

    /// <summary>
    /// Sprite version for UI Images. A failed lookup or a null image leaves the current sprite
    /// untouched instead of hiding the object, unlike the PackedSprite overload. The bundle is
    /// queried even when S_Image is null.
    /// </summary>
    public void SetTexture(UnityEngine.UI.Image S_Image, string assetbundleName, string fileName)
    {
        if (string.IsNullOrEmpty(assetbundleName) == true)
            return;

        if (Manager_AssetBundle.instance != null)
        {
            UnityEngine.Sprite sprite = (UnityEngine.Sprite)Manager_AssetBundle.instance.GetObject(assetbundleName, fileName, typeof(UnityEngine.Sprite));
            if (sprite != null && S_Image != null)
                S_Image.sprite = sprite;
        }
    }
}
