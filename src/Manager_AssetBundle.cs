/*
 * Downloads, caches and loads the game's Unity asset bundles from a server whose root comes from
 * AManager settings or an environment variable. A bundle-list bundle is fetched first through
 * DownloadAssetBundleList. Its text is decrypted and parsed into entries giving each bundle's
 * directory, version and size, and cache checks, lookups and downloads all go through those
 * entries, so most methods do little until the list is filled. Downloads run as coroutines that
 * report progress through shared AssetBundleDownLoading objects, which move from a downloading
 * list to an error list on failure. Packages built per episode, stage or training download their
 * bundles one after another. Opened bundles are kept in listLoadedAssetBundle for reuse until
 * unloaded, except that names on a fixed ignore list are never unloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;

public class Manager_AssetBundle : MonoBehaviour {

	/// <summary>
	/// Seconds to wait before a retry after a failed download, used by every retry loop here; Awake
	/// sets it to 7 when it is zero or negative.
	/// </summary>
	public float ReDownloadTime;

	public bool OnShowDebugList;

	/// <summary>
	/// Parsed bundle list. Only InitAssetBundleList fills it, and once it is non-empty
	/// DownloadAssetBundleList stops fetching.
	/// </summary>
	public List<AssetBundleListData> listAssetBundleListDatas = new List<AssetBundleListData>();
	/// <summary>
	/// Downloads in progress. An entry is added before its coroutine starts and removed when the
	/// request ends, on success or failure, so a name here means a request is still running.
	/// </summary>
	public List<AssetBundleDownLoading> listAssetBundleDownLoading = new List<AssetBundleDownLoading>();
	/// <summary>
	/// Failed downloads stamped with their failure time. DownloadAndCache clears a name from here
	/// before trying it again, and package downloads read this list to tell failure from success.
	/// </summary>
	public List<AssetBundleDownLoading> listAssetBundleDownLoadingErrors = new List<AssetBundleDownLoading>();

	/// <summary>
	/// Packages currently downloading, matched by ID so the same package is not started twice.
	/// </summary>
	public List<AssetBundlePackageForDownload> listABP = new List<AssetBundlePackageForDownload>();

	/// <summary>
	/// Record of a bundle opened for asset loading; later lookups match it by url and version, not
	/// by name.
	/// </summary>
	[System.Serializable]
	public class AssetBundleRef
	{
		public AssetBundle assetBundle;
		public string AssetBundleName;
		public int version;
		public string url;
		public AssetBundleRef(AssetBundle TmpAssetBundle, string TmpAssetBundleName, string strUrlIn, int intVersionIn){
			assetBundle = TmpAssetBundle;
			AssetBundleName = TmpAssetBundleName;
			url = strUrlIn;
			version = intVersionIn;
		}
	}
	/// <summary>
	/// Bundles held open for asset loading; the getters add to this list and the unload methods
	/// remove from it.
	/// </summary>
	public List<AssetBundleRef> listLoadedAssetBundle = new List<AssetBundleRef>();

	private static Manager_AssetBundle s_Instance = null;
	/// <summary>
	/// Outside play mode this only returns what is already set. In play mode it finds an existing
	/// component in the scene or creates a new GameObject carrying one.
	/// </summary>
	public static Manager_AssetBundle instance
	{
		get {
			if(!Application.isPlaying)
				return s_Instance;

			if (s_Instance == null) {
				// search
				s_Instance = FindObjectOfType(typeof(Manager_AssetBundle)) as Manager_AssetBundle;

				// create
				if (s_Instance == null) {
					var go = new GameObject("Manager_AssetBundle");
					s_Instance = go.AddComponent(typeof(Manager_AssetBundle)) as Manager_AssetBundle;
				}

			}
			return s_Instance;
		}
	}
	void Awake () {
		// Keeps the manager, its lists and its running coroutines alive across scene loads.
		DontDestroyOnLoad (gameObject);
		if (ReDownloadTime <= 0)
			ReDownloadTime = 7;
	}
	void OnApplicationQuit(){
		s_Instance = null;
	}
	/// <summary>
	/// Builds the server root in this order: a base chosen from AManager's server setting (the
	/// default when there is no AManager), replaced entirely by the ASSETBUNDLE_URL environment
	/// variable if it is set, then AManager's special folder name plus a slash, then the platform
	/// folder. For example, with folder name ev on Android, the result is the base followed by ev/
	/// and Android/.
	/// </summary>
	private string GetServerURL()
	{
		AssetBundleServer assetBundleServer = AssetBundleServer.Test_Cafe24;
		if(AManager.instance != null)
			assetBundleServer = AManager.instance.assetbundleServer;
		
		bool OnUseTestServerAddress = false;

		string ServerURL = string.Empty;
		switch(assetBundleServer){
		case AssetBundleServer.Amazon_CloudFront:
			ServerURL = "https://cdn.assets.example/";
			break;
		case AssetBundleServer.Amazon_S3:
			ServerURL = "https://s3.ap-northeast-2.amazonaws.com/sample-bucket/";
			break;
		case AssetBundleServer.Test_Cafe24:
			ServerURL = "http://testserver.example/assetbundle/";
			break;
		}
		string TmpURL = System.Environment.GetEnvironmentVariable("ASSETBUNDLE_URL");		// setting: the CDN stand-in root on 127.0.0.1
		// A non-empty variable overrides the enum choice completely; the special folder and the
		// platform folder are still appended after it.
		if (!string.IsNullOrEmpty (TmpURL)) ServerURL = TmpURL;
		// The flag is set to false just above, so this branch runs whenever AManager has a
		// non-empty special folder name.
		if (!OnUseTestServerAddress) {
			if (AManager.instance != null && !string.IsNullOrEmpty (AManager.instance.SpecialAssetBundleFolderName)) {
				ServerURL = Mng_Text.CombineString (ServerURL, AManager.instance.SpecialAssetBundleFolderName , "/");
			}
		}
		
		string strPlatformFolder = string.Empty;
		// Editor builds use the StandaloneOSXIntel folder; a platform with no case leaves the
		// folder empty, so the root ends at the server path.
		switch(AManager.instance.assetbundlePlatform){
		case AssetBundlePlatform.Editor:
			strPlatformFolder = "StandaloneOSXIntel/";
			break;
		case AssetBundlePlatform.Android:
			strPlatformFolder = "Android/";
			break;
		case AssetBundlePlatform.IOS:
			strPlatformFolder = "IOS/";
			break;
		}
		ServerURL = Mng_Text.CombineString(ServerURL, strPlatformFolder);
		
		return ServerURL;
	}

	/// <summary>
	/// Joins the server root, DirectoryName and the bundle name in that order with
	/// Mng_Text.CombineString; the bundle list itself passes an empty directory name.
	/// </summary>
	public string GetFullURL(string DirectoryName, string AssetBundleName)
	{
		string strFullURL = Mng_Text.CombineString(GetServerURL(), DirectoryName , AssetBundleName);
		return strFullURL;
	}

	/// <summary>
	/// Asks Unity's cache whether the listed version is stored under this bundle's full URL. A name
	/// missing from the bundle list gives false, so every call returns false before the list is
	/// loaded.
	/// </summary>
	public bool IsVersionCached(string AssetBundleName)
	{
		bool OnIsVersionCached = false;

		AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
		if (TmpAssetBundleListData != null) {
			string URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
			OnIsVersionCached = Caching.IsVersionCached (URL, TmpAssetBundleListData.Version ());
		}
		return OnIsVersionCached;
	}

	/// <summary>
	/// Fetches the bundle list only once: after a successful parse the Count guard makes later
	/// calls do nothing. The version comes from AManager. If Unity's cache already holds that
	/// version, the list is read at once; otherwise a coroutine downloads it first.
	/// </summary>
	public void DownloadAssetBundleList()
	{
		if (listAssetBundleListDatas.Count > 0)
			return;

		string DirectoryName = string.Empty;
		string AssetBundleName = "assetbundlelist";
		string URL = GetFullURL(DirectoryName, AssetBundleName);
		int Version = AManager.instance.AssetBundleListVersion.get ();

		if(Caching.IsVersionCached (URL, Version)){
			InitAssetBundleList (URL, Version);
		}else{
			StartCoroutine(DownloadAndCacheAssetBundleListInCoroutine (URL, AssetBundleName, Version));
		}
	}

	/// <summary>
	/// Waits for the cache, downloads the list bundle into it, then releases the downloaded bundle
	/// before InitAssetBundleList reopens it from the cache to read the text.
	/// </summary>
	private IEnumerator DownloadAndCacheAssetBundleListInCoroutine(string URL, string AssetBundleName, int Version)
	{
		// Wait for the Caching system to be ready
		while (!Caching.ready){
			yield return null;
		}
		
		using(WWW www = WWW.LoadFromCacheOrDownload(URL, Version))
		{
			// Wait for download to complete
			while(!www.isDone){
				yield return null;
			}
			if (www.error == null) {
				// Unloading first keeps the same bundle from being open twice when
				// InitAssetBundleList reopens it, which Unity refuses.
				UnloadAssetBundle(www.assetBundle, URL, Version);

				InitAssetBundleList (URL, Version);
				www.Dispose();
			}else{
				// On failure, waits until the network is reachable or ReDownloadTime seconds of
				// frame time pass, then starts over through DownloadAssetBundleList. If the
				// network is already reachable, the wait ends on its first pass and the retry
				// starts at once.
				www.Dispose ();

				// 재시도 코드

				float TmpDeltaTime = 0;
				while (true) {
					TmpDeltaTime += Time.deltaTime;
					if (Application.internetReachability != NetworkReachability.NotReachable)
						break;
					if (TmpDeltaTime >= ReDownloadTime) {
						break;
					}
					yield return new WaitForFixedUpdate ();
				}
				DebugMan.Log ("다운로드 재시도 시작 : " + URL);
				this.DownloadAssetBundleList ();
			}
		}
	}

	/// <summary>
	/// Opens the list bundle, reusing an open one with the same url and version or else opening it
	/// from the cache. It then reads the AssetBundleList text asset, unloads the bundle and parses
	/// the text. The list is replaced only when the text asset was found, so a failed read leaves
	/// it empty and a later DownloadAssetBundleList call tries again.
	/// </summary>
	private void InitAssetBundleList(string url, int Version)
	{
		TextAsset tmpAssetBundleList = null;

		AssetBundle assetBundle = GetLoadedAssetBundle(url, Version);
		if(assetBundle == null){
			using (WWW www = WWW.LoadFromCacheOrDownload(url, Version)){
				assetBundle = www.assetBundle;
				www.Dispose();
			}
		}
		if (assetBundle != null) {
			tmpAssetBundleList = (TextAsset)assetBundle.LoadAsset("AssetBundleList", typeof(TextAsset));
			UnloadAssetBundle(assetBundle, url, Version);

		}
		if (tmpAssetBundleList != null) {
			listAssetBundleListDatas.Clear ();
			listAssetBundleListDatas = GetlistAssetBundleListDatas (tmpAssetBundleList.text);
		}
	}

	/// <summary>
	/// Decrypts the text with Encryptor and parses it as JSON. Each item of the ABLDs array is one
	/// bundle: A is the name, D the directory, VA and VI the versions, S the size, E non-zero for
	/// essential, and C, T and F are optional. Any exception is swallowed, so bad input gives an
	/// empty list, or the items parsed before the failing one.
	/// </summary>
	public static List<AssetBundleListData> GetlistAssetBundleListDatas(string encryptdata)
	{
		List<AssetBundleListData> listAssetBundleListDatas = new List<AssetBundleListData>();

		try{
			string decryptdata = Encryptor.GetDecryptString (encryptdata, true); //복호화

			Hashtable TotalData = JSON.JsonDecode(decryptdata) as Hashtable;
			if (TotalData != null && TotalData ["ABLDs"] != null) {
				ArrayList listData = (ArrayList)TotalData ["ABLDs"];
				if (listData != null && listData.Count > 0) {
					for (int i = 0; i < listData.Count; ++i) {
						Hashtable itemData = (Hashtable)listData [i];
						AssetBundleListData assetBundleListData = new AssetBundleListData ();
						// A missing A or D key throws on ToString and ends parsing at this item
						// through the catch below.
						assetBundleListData.AssetBundleName = itemData ["A"].ToString();
						assetBundleListData.DirectoryName = itemData ["D"].ToString();
						// Convert.ToInt32 and ToInt64 turn a missing (null) value into 0, so
						// absent VA, VI, S or E keys read as zero instead of failing.
						assetBundleListData.VerAOS = System.Convert.ToInt32 (itemData ["VA"]);
						assetBundleListData.VerIOS = System.Convert.ToInt32 (itemData ["VI"]);
						assetBundleListData.Size = System.Convert.ToInt64 (itemData ["S"]);

						if(System.Convert.ToInt32 (itemData ["E"]) == 0) {
							assetBundleListData.Essential = false;
						}else {
							assetBundleListData.Essential = true;
						}
						if (itemData ["C"] != null) {
							assetBundleListData.Category = (AssetBundleCategory)System.Convert.ToInt32 (itemData ["C"]);
						}
						if (itemData ["T"] != null) {
							assetBundleListData.TimeConfirm = itemData ["T"].ToString();
						}
						if (itemData ["F"] != null) {
							assetBundleListData.FileCount = System.Convert.ToInt32(itemData ["F"]);
						}
						listAssetBundleListDatas.Add (assetBundleListData);
					}
				}
			}
		}catch{}
		
		return listAssetBundleListDatas;
	}

	/// <summary>
	/// Linear, case-sensitive search for an exact name that returns the first match, or null when
	/// the list is empty or lacks the name.
	/// </summary>
	public AssetBundleListData GetAssetBundleListData(string AssetBundleName)
	{
		AssetBundleListData TmpAssetBundleListData = null;
		if (listAssetBundleListDatas.Count > 0) {
			for (int i = 0; i < listAssetBundleListDatas.Count; ++i) {
				if (System.String.Equals (listAssetBundleListDatas [i].AssetBundleName, AssetBundleName)) {
					TmpAssetBundleListData = listAssetBundleListDatas [i];
					break;
				}
			}
		}
		return TmpAssetBundleListData;
	}

	/// <summary>
	/// Index of the first running download with this name, or -1 if none.
	/// </summary>
	public int GetIndexOfDownloadingList(string AssetBundleName){
		int Index = -1;
		if (listAssetBundleDownLoading.Count > 0) {
			for (int i = 0; i < listAssetBundleDownLoading.Count; ++i) {
				if (System.String.Equals (AssetBundleName, listAssetBundleDownLoading [i].AssetBundleName)) {
					Index = i;
					break;
				}
			}
		}
		return Index;
	}

	/// <summary>
	/// The same search over the error list; -1 means the name has no recorded failure.
	/// </summary>
	public int GetIndexOfDownloadingErrorList(string AssetBundleName){
		int Index = -1;
		if (listAssetBundleDownLoadingErrors.Count > 0) {
			for (int i = 0; i < listAssetBundleDownLoadingErrors.Count; ++i) {
				if (System.String.Equals (AssetBundleName, listAssetBundleDownLoadingErrors [i].AssetBundleName)) {
					Index = i;
					break;
				}
			}
		}
		return Index;
	}

	/// <summary>
	/// Starts one bundle download only if all of these hold: it is not already running, the listed
	/// version is not cached, Unity's cache has at least 10 MiB free (10 × 1024 × 1024 = 10,485,760
	/// bytes), and the name is in the bundle list. Each refusal only logs and returns.
	/// </summary>
	private void DownloadAndCache(string AssetBundleName)
	{
		#region 다운로드 시작하기전 예외 처리
		if (GetIndexOfDownloadingList(AssetBundleName) >= 0) {
			DebugMan.Log ("다운로드 안함 : 이미 다운로드중. " + AssetBundleName, "red");
			return;
		}
		if (IsVersionCached (AssetBundleName)) {
			DebugMan.Log ("다운로드 안함 : 이미 다운로드 완료하여 캐시에 저장되어 있음. " + AssetBundleName, "red");
			return;
		}
		int has10M = 10 * 1024 * 1024;
		if (Caching.spaceFree < has10M) {
			DebugMan.Log ("다운로드 안함 : 저장공간부족. " + AssetBundleName, "red");
			return;
		}
		// Removes every earlier error entry for this name, rescanning after each removal so
		// shifted indexes are not skipped; this is what lets a failed bundle be downloaded again.
		while (true) {
			bool OnEscape = true;
			for (int i = 0; i < listAssetBundleDownLoadingErrors.Count; i++) {
				if (System.String.Equals (AssetBundleName, listAssetBundleDownLoadingErrors [i].AssetBundleName)) {
					OnEscape = false;
					listAssetBundleDownLoadingErrors.RemoveAt (i);
					break;
				}
			}
			if (OnEscape)
				break;
		}
		#endregion
		AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
		if (TmpAssetBundleListData != null) {
			// The entry joins the downloading list before the coroutine starts, so a second call
			// in the same frame is refused by the first check.
			AssetBundleDownLoading ABDL = new AssetBundleDownLoading();
			ABDL.AssetBundleName = AssetBundleName;
			ABDL.URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
			ABDL.Version = TmpAssetBundleListData.Version ();
			ABDL.TotalFileSize = TmpAssetBundleListData.Size;
			ABDL.Progress = 0;
			listAssetBundleDownLoading.Add (ABDL);
			StartCoroutine (DownloadAndCacheInCoroutine (ABDL));
		} else {
			DebugMan.Log ("다운로드 안함 : 에셋번들리스트에 존재하지 않음." + AssetBundleName, "red");
		}
	}

	/// <summary>
	/// Waits for Unity's cache, then downloads the bundle into it. Progress is copied into ABDL
	/// every frame, so anything holding the same object, such as a package, sees it change.
	/// </summary>
	private IEnumerator DownloadAndCacheInCoroutine(AssetBundleDownLoading ABDL, bool AutoRedownload = false)
	{
		DebugMan.Log (" > 에셋번들 다운로드 시작 : " + ABDL.AssetBundleName + ", Version : " + ABDL.Version + ", TotalFileSize : " + ABDL.TotalFileSize);
		// Wait for the Caching system to be ready
		while (!Caching.ready){
			yield return null;
		}
		
		using(WWW www = WWW.LoadFromCacheOrDownload(ABDL.URL, ABDL.Version))
		{
			// Wait for download to complete
			while(!www.isDone){
				ABDL.Progress = www.progress;
				yield return null;
			}
			// The entry leaves the running list before the error check, so the name is removed on
			// success and on failure alike.
			int TmpIndex = GetIndexOfDownloadingList (ABDL.AssetBundleName);
			if (TmpIndex >= 0) {
				listAssetBundleDownLoading.RemoveAt(TmpIndex);
			}
			if (www.error == null) {
				DebugMan.Log (" >> 에셋번들 다운로드 성공 : " + ABDL.URL + ", Version : " + ABDL.Version + ", TotalFileSize : " + ABDL.TotalFileSize);
				ABDL.Progress = 1;
				// Here the bundle is only wanted in the cache, so it is unloaded at once; the
				// getters reopen it later.
				UnloadAssetBundle(www.assetBundle, ABDL.URL, ABDL.Version);
				www.Dispose();
			}
			else {
				DebugMan.Log (" >> 에셋번들 다운로드 오류 : " + ABDL.URL + ", Version : " + ABDL.Version + ", TotalFileSize : " + ABDL.TotalFileSize);
				DebugMan.Log (" >> 에셋번들 다운로드 오류 : " + www.error);
				www.Dispose();
				// The failure time lets RedownloadInCoroutine hold the retry until ReDownloadTime
				// seconds have passed.
				ABDL.TimeFailDownload = Time.time;
				listAssetBundleDownLoadingErrors.Add(ABDL);
				// Starting the loop only on the first error keeps a single redownload loop
				// running; that loop picks up later errors itself.
				if (AutoRedownload && listAssetBundleDownLoadingErrors.Count == 1) {
					StartCoroutine (RedownloadInCoroutine ());
				}
			}
		}
	}

	/// <summary>
	/// While the error list is non-empty, each fixed update restarts every entry that failed at
	/// least ReDownloadTime seconds ago and drops it from the list, rescanning after each removal.
	/// For example, with ReDownloadTime 7, an entry that failed at time 10 is retried on the first
	/// pass at or after 17. The coroutine ends when the error list is empty.
	/// </summary>
	private IEnumerator RedownloadInCoroutine()
	{
		while (true) {
			if (listAssetBundleDownLoadingErrors.Count > 0) {
				while (true) {
					bool OnEscape = true;
					for (int i = 0; i < listAssetBundleDownLoadingErrors.Count; i++) {
						if (Time.time - listAssetBundleDownLoadingErrors [i].TimeFailDownload >= ReDownloadTime) {
							OnEscape = false;
							StartCoroutine (DownloadAndCacheInCoroutine (listAssetBundleDownLoadingErrors [i]));
							listAssetBundleDownLoadingErrors.RemoveAt (i);
							break;
						}
					}
					if (OnEscape)
						break;
				}
				yield return new WaitForFixedUpdate();
			} else
				break;
		}
	}

	/// <summary>
	/// Finds an open bundle by exact url and version. The name is not compared, so the same bundle
	/// at another version does not match. Returns null when none is open.
	/// </summary>
	public AssetBundle GetLoadedAssetBundle(string url, int version){
		AssetBundle TmpAssetBundle = null;
		if (listLoadedAssetBundle != null) {
			for (int i = 0; i < listLoadedAssetBundle.Count; i++) {
				if (listLoadedAssetBundle [i] != null) {
					if (System.String.Equals (url, listLoadedAssetBundle [i].url) && version == listLoadedAssetBundle [i].version) {
						TmpAssetBundle = listLoadedAssetBundle [i].assetBundle;
						break;
					}
				}
			}
		}
		return TmpAssetBundle; 
	}

	/// <summary>
	/// Bundles with these names are skipped by both unload methods and stay loaded.
	/// </summary>
	public string[] GetIgnoreList()
	{
		string[] strIgnoreList = {"audio_default", "scene_default", "prefab_ui_messagebox_other", "prefab_ui_tutorial"};
		return strIgnoreList;
	}

	/// <summary>
	/// Unloads a bundle and removes every listLoadedAssetBundle entry with the same url and
	/// version, unloading each of those too. If the bundle's own name is on the ignore list,
	/// nothing happens. Unload(false) frees the bundle but keeps objects already loaded from it
	/// alive.
	/// </summary>
	public void UnloadAssetBundle(AssetBundle assetBundle, string url, int version){
		if (assetBundle == null)
			return;
		string[] strIgnoreList = GetIgnoreList ();
		if (strIgnoreList != null) {
			for (int i = 0; i < strIgnoreList.Length; i++) {
				if (System.String.Equals (strIgnoreList [i], assetBundle.name)) {
					return;
				}
			}
		}
		if (listLoadedAssetBundle != null) {
			// Rescans after each removal so all matching entries go, even duplicates.
			while (true) {
				bool OnEscape = true;
				for (int i = 0; i < listLoadedAssetBundle.Count; i++) {
					if (listLoadedAssetBundle [i] != null) {
						if (System.String.Equals (url, listLoadedAssetBundle [i].url) && version == listLoadedAssetBundle [i].version) {
							listLoadedAssetBundle [i].assetBundle.Unload (false);
							listLoadedAssetBundle [i].assetBundle = null;
							listLoadedAssetBundle.RemoveAt (i);
							OnEscape = false;
							break;
						}
					}
				}
				if (OnEscape)
					break;
			}
		}
		assetBundle.Unload (false);
	}

	/// <summary>
	/// Works in two passes. The first unloads every entry not on the ignore list, checked by its
	/// stored AssetBundleName, and nulls its bundle. The second removes all entries that are null
	/// or hold a null bundle. Ignored bundles keep their reference and stay in the list.
	/// </summary>
	public void UnLoadAllLoadedAssetBundle()
	{
		if (listLoadedAssetBundle != null) {
			string[] strIgnoreList = GetIgnoreList ();
			for (int j = 0; j < listLoadedAssetBundle.Count; j++) {
				if (listLoadedAssetBundle [j] != null) {
					bool OnIgnore = false;
					for (int i = 0; i < strIgnoreList.Length; i++) {
						if (listLoadedAssetBundle [j].AssetBundleName.Equals (strIgnoreList [i])) {
							OnIgnore = true;
							break;
						}
					}
					if (!OnIgnore) {
						listLoadedAssetBundle [j].assetBundle.Unload (false);
						listLoadedAssetBundle [j].assetBundle = null;
					}
				}
			}
			while (true) {
				bool OnEscape = true;
				for (int i = 0; i < listLoadedAssetBundle.Count; i++) {
					bool OnRemove = false;
					if (listLoadedAssetBundle [i] == null)
						OnRemove = true;
					else if (listLoadedAssetBundle [i].assetBundle == null)
						OnRemove = true;
					if (OnRemove) {
						OnEscape = false;
						listLoadedAssetBundle.RemoveAt (i);
						break;
					}
				}
				if (OnEscape)
					break;
			}
		}
	}

	/// <summary>
	/// Loads an asset from a bundle only if its listed version is cached. The bundle is taken from
	/// listLoadedAssetBundle or opened from the cache and added there, so it stays open for later
	/// calls. If that gives nothing, GameObjects fall back to Resources under AssetBundle/ and
	/// AudioClips under Audio/ with the same file name; other types return null.
	/// </summary>
	public Object GetObject(string AssetBundleName, string fileName, System.Type objType){
		Object obj = null;
		if (IsVersionCached (AssetBundleName)) {
			AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
			if (TmpAssetBundleListData != null) {
				string URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
				AssetBundle assetBundle = GetLoadedAssetBundle(URL, TmpAssetBundleListData.Version ());
				if (assetBundle == null) {
					using (WWW www = WWW.LoadFromCacheOrDownload (URL, TmpAssetBundleListData.Version ())) {
						assetBundle = www.assetBundle;
						www.Dispose ();
						// Registered with the listed name, url and version, so
						// GetLoadedAssetBundle finds it next time and UnLoadAllLoadedAssetBundle
						// can release it.
						listLoadedAssetBundle.Add (new AssetBundleRef (assetBundle, TmpAssetBundleListData.AssetBundleName, URL, TmpAssetBundleListData.Version ()));
					}
				}
				if (assetBundle != null) {
					obj = assetBundle.LoadAsset (fileName, objType);
				}
			}
		}
		if (obj == null) {
			string strResourcesDirectoryName = string.Empty;
			if (objType == typeof(GameObject)) {
				strResourcesDirectoryName = "AssetBundle/"; // GameObject는 GetGameObject로만 호출
			} else if (objType == typeof(AudioClip)) {
				strResourcesDirectoryName = "Audio/";
			} 
			if (!string.IsNullOrEmpty (strResourcesDirectoryName)) {
				obj = Resources.Load (Mng_Text.CombineString(strResourcesDirectoryName, fileName), objType);
			}
			DebugMan.Log ("Error >> GetObject 에셋번들이 또는 파일이 존재하지 않음! assetbundle name : " + AssetBundleName + ", filename : " + fileName, "magenta");
		}
		return obj;
	}

	/// <summary>
	/// Same bundle lookup as GetObject, but typed to GameObject and with no Resources fallback. A
	/// bundle that is not cached, not listed or lacks the file gives null. The prefab itself is
	/// returned, not an instance.
	/// </summary>
	public GameObject GetGameObject(string AssetBundleName, string fileName){
		GameObject TmpGameObject = null;
		if(IsVersionCached (AssetBundleName)){
			AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
			if (TmpAssetBundleListData != null) {
				string URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
				AssetBundle assetBundle = GetLoadedAssetBundle (URL, TmpAssetBundleListData.Version ());
				if (assetBundle == null) {
					using (WWW www = WWW.LoadFromCacheOrDownload (URL, TmpAssetBundleListData.Version ())) {
						assetBundle = www.assetBundle;
						www.Dispose ();
						listLoadedAssetBundle.Add (new AssetBundleRef (assetBundle, TmpAssetBundleListData.AssetBundleName, URL, TmpAssetBundleListData.Version ()));
					}
				}
				if (assetBundle != null) {
					TmpGameObject = (GameObject)assetBundle.LoadAsset (fileName, typeof(GameObject));
				}
			}
		}
		if (TmpGameObject == null) {
			DebugMan.Log ("Error >> GetGameObject 에셋번들이 또는 파일이 존재하지 않음! assetbundle name" + AssetBundleName + ", filename : " + fileName, "magenta");
		} 
		return TmpGameObject;
	}

	/// <summary>
	/// Loads a prefab the way GetGameObject does, falls back to Resources under AssetBundle/ plus
	/// fileName, then returns a new instance at SpawnPos and SpawnRot.
	/// </summary>
	public GameObject GetGameObjectWithInstantiate(string AssetBundleName, string fileName, Vector3 SpawnPos, Quaternion SpawnRot){
		GameObject TmpGameObject = null;
		if (IsVersionCached (AssetBundleName) && TmpGameObject == null) {
			AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
			if (TmpAssetBundleListData != null) {
				string URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
				AssetBundle assetBundle = GetLoadedAssetBundle (URL, TmpAssetBundleListData.Version ());
				if (assetBundle == null) {
					using (WWW www = WWW.LoadFromCacheOrDownload (URL, TmpAssetBundleListData.Version ())) {
						assetBundle = www.assetBundle;
						www.Dispose ();
						listLoadedAssetBundle.Add (new AssetBundleRef (assetBundle, TmpAssetBundleListData.AssetBundleName, URL, TmpAssetBundleListData.Version ()));
					}
				}
				if (assetBundle != null) {
					TmpGameObject = (GameObject)assetBundle.LoadAsset (fileName, typeof(GameObject));
				}
			}
		} 
		if (TmpGameObject == null) {
			DebugMan.Log ("Error >> GetGameObjectWithInstantiate 에셋번들이 또는 파일이 존재하지 않음! assetbundle name" + AssetBundleName + ", filename : " + fileName, "magenta");
			TmpGameObject = (GameObject)Resources.Load("AssetBundle/" + fileName, typeof(GameObject));
		}
		if(TmpGameObject != null)
			TmpGameObject = (GameObject)MonoBehaviour.Instantiate (TmpGameObject, SpawnPos, SpawnRot);
		return TmpGameObject;
	}

	/// <summary>
	/// 특정 AssetBundle만 로드 테스트
	///	      특정 스테이지 또는 특정 에피소드를 수행하면서, 캐릭터에 따라서 개별 다운로드를 처리해야하므로 어떻게 UnLoadAssetBundle와 잘 동작할지 테스트. 
	/// </summary>
	public void LoadAssetBundle(string AssetBundleName)
	{
		// Opens the listed bundle and keeps it in listLoadedAssetBundle without loading any asset.
		// It does not check the cache first as the getters do, and a name missing from the bundle
		// list does nothing.
		AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (AssetBundleName);
		if (TmpAssetBundleListData != null) {
			string URL = GetFullURL (TmpAssetBundleListData.DirectoryName, AssetBundleName);
			AssetBundle assetBundle = GetLoadedAssetBundle (URL, TmpAssetBundleListData.Version ());
			if (assetBundle == null) {
				using (WWW www = WWW.LoadFromCacheOrDownload (URL, TmpAssetBundleListData.Version ())) {
					assetBundle = www.assetBundle;
					www.Dispose ();
					listLoadedAssetBundle.Add (new AssetBundleRef (assetBundle, TmpAssetBundleListData.AssetBundleName, URL, TmpAssetBundleListData.Version ()));
				}
			}
		}
	}

	/// <summary>
	/// Removes every package entry whose bundle is already cached at its listed version, rescanning
	/// after each removal, so only bundles still to download remain.
	/// </summary>
	public void RemoveAlreadyDownloadedInAssetBundlePackage(AssetBundlePackageForDownload ABP){
		while (true) {
			bool OnEscape = true;
			for (int i = 0; i < ABP.listAssetBundlesDownload.Count; ++i) {
				if (IsVersionCached (ABP.listAssetBundlesDownload [i].AssetBundleName)) {
					OnEscape = false;
					ABP.listAssetBundlesDownload.RemoveAt (i);
					break;
				}
			}
			if (OnEscape)
				break;
		}
	}

	/// <summary>
	/// Copies each entry's size from the bundle list; names missing from the list keep their
	/// previous size.
	/// </summary>
	public void SetSizeAssetBundlePackage(AssetBundlePackageForDownload ABP){
		for (int i = 0; i < ABP.listAssetBundlesDownload.Count; ++i) {
			AssetBundleListData TmpAssetBundleListData = GetAssetBundleListData (ABP.listAssetBundlesDownload [i].AssetBundleName);
			if (TmpAssetBundleListData != null) {
				ABP.listAssetBundlesDownload [i].TotalFileSize = TmpAssetBundleListData.Size;
			}
		}
	}

	/// <summary>
	/// Returns -1 when no running package has this ID.
	/// </summary>
	public int GetIndexABPInList(string TmpID){
		int TmpIndex = -1;
		for (int i = 0; i < listABP.Count; ++i) {
			if(System.String.Equals(TmpID, listABP [i].ID)){
				TmpIndex = i;
				break;
			}
		}
		return TmpIndex;
	}

	public void DownloadABP(AssetBundlePackageForDownload ABP){
		StartCoroutine (DownloadABPInCoroutine (ABP));
	}

	/// <summary>
	/// Downloads a package's bundles one at a time. A package whose ID is already running is
	/// ignored. Otherwise cached bundles are removed and sizes filled, and if any bundles remain,
	/// the package stays in listABP until it finishes. For each bundle the download starts if
	/// needed, then the coroutine polls every fixed update until the name leaves the downloading
	/// list; it moves on only when that bundle's progress reaches 1.
	/// </summary>
	public IEnumerator DownloadABPInCoroutine(AssetBundlePackageForDownload ABP){
		if (GetIndexABPInList (ABP.ID) < 0) {
			RemoveAlreadyDownloadedInAssetBundlePackage (ABP);
			SetSizeAssetBundlePackage (ABP);
			if (ABP.listAssetBundlesDownload.Count > 0) {
				listABP.Add (ABP);
				ABP.DownloadingIndex = 0;
				ABP.DownloadError = false;
				while (true) {
					string AssetBundleName = ABP.listAssetBundlesDownload [ABP.DownloadingIndex].AssetBundleName;
					if (!IsVersionCached(AssetBundleName)) {
						if (GetIndexOfDownloadingList (AssetBundleName) < 0)
							DownloadAndCache (AssetBundleName);
						for(int i = 0; i < listAssetBundleDownLoading.Count; ++i){
							if (System.String.Equals (AssetBundleName, listAssetBundleDownLoading [i].AssetBundleName)) {
								// Swaps in the shared object from the downloading list, so this
								// entry's Progress moves as the download coroutine writes it.
								ABP.listAssetBundlesDownload [ABP.DownloadingIndex] = listAssetBundleDownLoading[i];
								break;
							}
						}
					}
					while (true) {
						int TmpIndex = GetIndexOfDownloadingList (AssetBundleName);
						// Leaving the running list means the request ended; the error list then
						// tells failure from success.
						if (TmpIndex < 0) {
							TmpIndex = GetIndexOfDownloadingErrorList (AssetBundleName);
							if(TmpIndex < 0){
								ABP.listAssetBundlesDownload [ABP.DownloadingIndex].Progress = 1;
							}else{
								ABP.listAssetBundlesDownload [ABP.DownloadingIndex].Progress = 0;
								// Without automatic retry, the package sets DownloadError and
								// pauses until other code clears the flag, then tries the same
								// bundle again.
								if (!ABP.OnAutoRetryInDownloadError) {
									ABP.DownloadError = true;
									while (true) {
										if (!ABP.DownloadError)
											break;
										yield return new WaitForFixedUpdate ();
									}
								}else{
									// 재시도 코드
									float TmpDeltaTime = 0;
									// Automatic retry waits until the network is reachable or
									// ReDownloadTime seconds of frame time pass, then loops back
									// so DownloadAndCache clears the error entry and restarts the
									// bundle.
									while (true) {
										TmpDeltaTime += Time.deltaTime;
										if (Application.internetReachability != NetworkReachability.NotReachable)
											break;
										if (TmpDeltaTime >= ReDownloadTime) {
											break;
										}
										yield return new WaitForFixedUpdate ();
									}
									DebugMan.Log ("다운로드 재시도 시작 : " + AssetBundleName);
								}
							}
							
							break;
						}
						yield return new WaitForFixedUpdate ();
					}
					// A failed bundle has Progress 0 here, so the index stays put and the outer
					// loop retries it. With 3 bundles, the loop ends once index 2 completes and
					// the index reaches 3.
					if (ABP.listAssetBundlesDownload [ABP.DownloadingIndex].Progress >= 1) {
						ABP.DownloadingIndex += 1;
						if (ABP.DownloadingIndex >= ABP.listAssetBundlesDownload.Count)
							break;
					}
				}
				// Empties the package's list and removes every listABP entry with this ID,
				// rescanning after each removal, so the same ID can be downloaded again later.
				ABP.listAssetBundlesDownload.Clear ();
				while (true) {
					bool OnEscape = true;
					for (int i = 0; i < listABP.Count; ++i) {
						if(System.String.Equals(ABP.ID, listABP [i].ID)){
							OnEscape = false;
							listABP.RemoveAt (i);
							break;
						}
					}
					if (OnEscape)
						break;
				}
			}
		}
	}

	/// <summary>
	/// Builds an episode package whose ID is Episode plus the number. It takes enemy and team
	/// bundles from the summary counts when the episode is above 0, and always the map bundle:
	/// episode 3 gives ID Episode3 and map_3. Cached bundles are removed and sizes filled before it
	/// is returned.
	/// </summary>
	public AssetBundlePackageForDownload GetAssetBundlePackageForDownloadByEpisode(SummeryEpisode summaryEpisode)
	{
		AssetBundlePackageForDownload TmpAssetBundlePackageForDownload = new AssetBundlePackageForDownload ("Episode" + summaryEpisode.Episode, true, false);
		if (summaryEpisode.Episode > 0) {
			SetEnemiesInAssetBundlesPackage (TmpAssetBundlePackageForDownload, summaryEpisode.summaryEnemyCount, summaryEpisode.Episode);
		}
		TmpAssetBundlePackageForDownload.AddAssetBundle ("map_" + summaryEpisode.Episode);
		RemoveAlreadyDownloadedInAssetBundlePackage (TmpAssetBundlePackageForDownload);
		SetSizeAssetBundlePackage (TmpAssetBundlePackageForDownload);
		return TmpAssetBundlePackageForDownload;
	}

	/// <summary>
	/// Builds a stage package with an ID such as Stage2_5 for episode 2, stage 5. It holds the
	/// enemy and team bundles from the stage counts and, for sniper goals, a player character and a
	/// weapon bundle; cached bundles are removed and sizes filled.
	/// </summary>
	public AssetBundlePackageForDownload GetAssetBundlePackageForDownloadByStage(SummeryStage summeryStage)
	{
		AssetBundlePackageForDownload TmpAssetBundlePackageForDownload = new AssetBundlePackageForDownload ("Stage" + summeryStage.Episode + "_" + summeryStage.Stage, false, false);
		SetEnemiesInAssetBundlesPackage (TmpAssetBundlePackageForDownload, summeryStage.summaryEnemyCount, summeryStage.Episode);
		if (summeryStage.goalType == PlayGoalType.WithSniper) {
			int TmpMyTeamSniperType = summeryStage.MyTeamSniperType;
			// A sniper type outside 0 to 2 becomes 0, so only playercharacter_0, _1 or _2 is
			// requested.
			if (TmpMyTeamSniperType < 0 || TmpMyTeamSniperType >= 3)
				TmpMyTeamSniperType = 0;
			TmpAssetBundlePackageForDownload.AddAssetBundle ("playercharacter_" + TmpMyTeamSniperType);
			
			// The weapon index is Episode × 2 + 1, and any value outside 0 to 5 becomes 0. Episode
			// 0 gives playerweapon_1, episode 2 gives playerweapon_5, and episode 3 would give 7,
			// so it falls back to playerweapon_0.
			int TmpMyTeamSniperWeapon = summeryStage.Episode * 2 + 1;
			if (TmpMyTeamSniperWeapon < 0 || TmpMyTeamSniperWeapon >= 6)
				TmpMyTeamSniperWeapon = 0;
			TmpAssetBundlePackageForDownload.AddAssetBundle ("playerweapon_" + TmpMyTeamSniperWeapon);
		}
		RemoveAlreadyDownloadedInAssetBundlePackage (TmpAssetBundlePackageForDownload);
		SetSizeAssetBundlePackage (TmpAssetBundlePackageForDownload);
		return TmpAssetBundlePackageForDownload;
	}

	/// <summary>
	/// Adds one request per category present in the counts, however many of that enemy there are.
	/// Normal enemies are added by weapon, and the middle boss and boss with a Colt; only the boss
	/// passes EpisodeIndex, all others pass 0. Any bomber, researcher or bomb object adds one
	/// Researcher entry, and soldier, team leader and save object counts add team entries.
	/// </summary>
	public void SetEnemiesInAssetBundlesPackage(AssetBundlePackageForDownload ABP, SummaryEnemyCount summaryEnemyCount, int EpisodeIndex)
	{
		if (summaryEnemyCount.EnemiesNormal_Pistol > 0) {
			ABP.AddEnemy(EnemyCategory.Normal, EnemyWeaponType.Colt, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_Lamington > 0) {
			ABP.AddEnemy(EnemyCategory.Normal, EnemyWeaponType.Lamington, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_MP40 > 0) {
			ABP.AddEnemy(EnemyCategory.Normal, EnemyWeaponType.MP40, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_AK47 > 0) {
			ABP.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.AK47, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_Sniper > 0) {
			ABP.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.M24SWS, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_Bazooka > 0) {
			ABP.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Bazooka0, 0);
		}
		if (summaryEnemyCount.EnemiesNormal_Gatling > 0) {
			ABP.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Gatling0, 0);
		}
		if (summaryEnemyCount.EnemiesMiddleBoss > 0) {
			ABP.AddEnemy (EnemyCategory.MiddleBoss, EnemyWeaponType.Colt, 0);
		}
		if (summaryEnemyCount.EnemiesBoss > 0) {
			ABP.AddEnemy (EnemyCategory.Boss, EnemyWeaponType.Colt, EpisodeIndex);
		}
		if (summaryEnemyCount.EnemiesBomber > 0 || summaryEnemyCount.EnemiesResearcher > 0 || summaryEnemyCount.EnemiesBombObject > 0) {
			ABP.AddEnemy (EnemyCategory.Researcher, EnemyWeaponType.Colt, 0);
		}
		if (summaryEnemyCount.MyTeamSoldier > 0) {
			ABP.AddMyTeam (MyTeamCategory.Soldier);
		}
		if (summaryEnemyCount.MyTeamLeader > 0) {
			ABP.AddMyTeam (MyTeamCategory.TeamLeader);
		}
		if (summaryEnemyCount.SaveObject > 0) {
			ABP.AddMyTeam (MyTeamCategory.SaveObject);
		}
	}

	/// <summary>
	/// Builds a training package whose ID is Training plus the episode index. A normal Colt enemy
	/// is always added, and each other normal weapon only when its rate in the training data for
	/// EpisodeIndex and ClearCount is above 0. WeaponAssetBundleName is added when not empty, then
	/// cached bundles are removed and sizes filled.
	/// </summary>
	public AssetBundlePackageForDownload GetAssetBundlePackageForDownloadByTraining(int EpisodeIndex, int ClearCount, string WeaponAssetBundleName = ""){
		// EpisodeIndex별로 ClearCount가 정해져 있으므로, ClearCount를 EpisodeIndex안에서 지정해야함. (연습 스테이지 데이터도 그렇게 해놔씀)
		AssetBundlePackageForDownload TmpAssetBundlePackageForDownload = new AssetBundlePackageForDownload ("Training" + EpisodeIndex, false, false);

		TrainingDataInMission TmpTrainingDataInMission = CVTraining.GetTrainingDataInMission (EpisodeIndex, ClearCount);
		TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Colt, 0);
		if (TmpTrainingDataInMission.WeaponRate_Lamington > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Lamington, 0);
		}
		if (TmpTrainingDataInMission.WeaponRate_MP40 > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.MP40, 0);
		}
		if (TmpTrainingDataInMission.WeaponRate_AK47 > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.AK47, 0);
		}
		if (TmpTrainingDataInMission.WeaponRate_M24SWS > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.M24SWS, 0);
		}
		if (TmpTrainingDataInMission.WeaponRate_Bazooka0 > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Bazooka0, 0);
		}
		if (TmpTrainingDataInMission.WeaponRate_Gatling0 > 0) {
			TmpAssetBundlePackageForDownload.AddEnemy (EnemyCategory.Normal, EnemyWeaponType.Gatling0, 0);
		}

		if (!string.IsNullOrEmpty (WeaponAssetBundleName)) {
			TmpAssetBundlePackageForDownload.AddAssetBundle (WeaponAssetBundleName);
		}
		RemoveAlreadyDownloadedInAssetBundlePackage (TmpAssetBundlePackageForDownload);
		SetSizeAssetBundlePackage (TmpAssetBundlePackageForDownload);
		return TmpAssetBundlePackageForDownload;
	}
}
