/*
 * Shows one player bullet model as a preview that can be turned and zoomed through PreviewParent.
 * CreateBullet stores the type and calls Renew. Renew clears the old model, takes a bullet from
 * Manager_Resources, parents it under Tf_Parent and passes it to SetChild for scaling. When the
 * resource call reports an asset bundle name, Renew also sets up the download widget. FixedUpdate
 * spins the model while no drag is in progress and calls Renew again once the widget becomes
 * inactive.
 */
using UnityEngine;

public class PreviewBullet : PreviewParent 
{	
	public UnityEngine.Vector3 AngleParent;
	public UnityEngine.Vector3 AngleChild;
	
	PoolingObject playerBullet;
	public float RotSpeed = 0.0f;
	
	public UI_DownloadAssetBundle DownloadAssetBundle = null;
	public bool OnDownload = false;
	public SInt BulletType = new SInt(-1);

	/// <summary>
	/// Init registers the input delegates, so Btn_Collider must be assigned before this object
	/// wakes.
	/// </summary>
	void Awake()
	{
		Init();
	}
		
	public void CreateBullet(int TmpBulletType)
	{
		BulletType.set(TmpBulletType);
		
		Renew();
	}
	
	void Renew()
	{
		if(DownloadAssetBundle == null)
		{
			// The download widget is created on the first Renew, parented to this object and put
			// on its layer; later calls reuse it.
			DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", this.transform.position, UnityEngine.Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
			DownloadAssetBundle.transform.parent = this.transform;
			Supporter.CopyLayer(this.gameObject, DownloadAssetBundle.gameObject);
		}

		// RemoveAll turns off the previous bullet through RemoveAllListener before a new one is
		// fetched, so repeated calls do not stack models.
		RemoveAll();
		
		Tf_Parent.eulerAngles = AngleParent;
		
		if(DownloadAssetBundle != null)
		{
			DownloadAssetBundle.Hide();
		}
			
		OnDownload = false;
		
		string assetBundleName = string.Empty;
		// assetBundleName is filled by reference; a non-empty value makes Renew prepare a download
		// package below.
		playerBullet = Manager_Resources.instance.GetPlayerBullet(BulletType.get(), Tf_Parent.position, Tf_Parent.rotation, ref assetBundleName);
		if(playerBullet != null)
		{
			playerBullet.transform.parent = Tf_Parent;
			playerBullet.transform.localScale = UnityEngine.Vector3.one;
			playerBullet.transform.localEulerAngles = AngleChild;
			playerBullet.transform.localPosition = UnityEngine.Vector3.zero;
			
			SetChild(playerBullet.transform);
		}
		
		if(false == string.IsNullOrEmpty(assetBundleName) && DownloadAssetBundle != null)
		{
			OnDownload = true;
			AssetBundlePackageForDownload assetBundlePackageForDownload = new AssetBundlePackageForDownload(assetBundleName);
			assetBundlePackageForDownload.AddAssetBundle(assetBundleName);
			// Bundles already on the device are dropped from the package and its size is computed
			// before the widget is shown.
			Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(assetBundlePackageForDownload);	
			Manager_AssetBundle.instance.SetSizeAssetBundlePackage(assetBundlePackageForDownload);
			DownloadAssetBundle.Init(assetBundlePackageForDownload);
		}
	}
	
	void FixedUpdate()
	{
		// LastTouchCount is reset to zero on press and release, so the spin pauses only while one
		// or two fingers are dragging.
		if(playerBullet != null && LastTouchCount <= 0)
		{
			playerBullet.transform.Rotate(UnityEngine.Vector3.up * RotSpeed * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
		}

		if(OnDownload && DownloadAssetBundle != null)
		{
			// When the widget is inactive, Renew reloads the bullet, and OnDownload ends true only
			// if a bundle name is reported again.
			if(DownloadAssetBundle.gameObject.activeInHierarchy == false)
			{
				Renew();
			}
		}
	}

	protected override void RemoveAllListener()
	{
		if(playerBullet != null)
		{
			playerBullet.Off();
			playerBullet = null;
		}
	}
}
