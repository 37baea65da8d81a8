/*
 * Shows a weapon model that sways within LimitAngle degrees either side of yaw zero while nobody
 * drags it. It eases back into that range after a drag leaves it elsewhere. CreateWeapon stores
 * the type and Renew rebuilds the model the same way as the bullet preview, and also applies the
 * weapon's own offset. FixedUpdate sets OnFastMove while a drag is in progress. After release it
 * first eases the yaw to the nearest edge of the range and then resumes the sway. A finished
 * download makes it call Renew again.
 */
using UnityEngine;

public class PreviewWeapon : PreviewParent 
{
	public UnityEngine.Vector3 AngleParent;
	public UnityEngine.Vector3 AngleChild;
	
	PlayerWeapon playerWeapon;
	/// <summary>
	/// Sway speed in degrees per second.
	/// </summary>
	float RotSpeedAuto = 10.0f;
	public float LimitAngle = 30.0f;
	/// <summary>
	/// Sign of the sway, +1 or -1; Renew resets it to -1.
	/// </summary>
	public float RotDirection = -1.0f;
	
	public UI_DownloadAssetBundle DownloadAssetBundle = null;
	public bool OnDownload = false;
	public SInt WeaponType = new SInt(-1);
	
	bool OnFastMove = false;
	
	void Awake()
	{
		Init();
	}
		
	public void CreateWeapon(int TmpWeaponType)
	{
		WeaponType.set(TmpWeaponType);
		
		Renew();
	}
	
	void Renew()
	{
		if(DownloadAssetBundle == null)
		{
			DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", this.transform.position, UnityEngine.Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
			DownloadAssetBundle.transform.parent = this.transform;
			Supporter.CopyLayer(this.gameObject, DownloadAssetBundle.gameObject);
		}
		
		RemoveAll();
		
		Tf_Parent.eulerAngles = AngleParent;
		RotDirection = -1.0f;
		
		if(DownloadAssetBundle != null)
		{
			DownloadAssetBundle.Hide();
		}
			
		OnDownload = false;
		
		string assetBundleName = string.Empty;
		playerWeapon = Manager_Resources.instance.GetPlayerWeapon(WeaponType.get(), Tf_Parent.position, Tf_Parent.rotation, ref assetBundleName);
		if(playerWeapon != null)
		{
			playerWeapon.transform.parent = Tf_Parent;
			playerWeapon.transform.localScale = UnityEngine.Vector3.one;
			
			playerWeapon.transform.localEulerAngles = AngleChild;
			// The weapon's own X and Y offset is applied here, but SetChild then calls
			// SetChildSize, which replaces localPosition.y with the zoom height whenever MaxScale
			// differs from MinScale.
			playerWeapon.transform.localPosition = new UnityEngine.Vector3(playerWeapon.XPos, playerWeapon.YPos, 0.0f);
			
			playerWeapon.RenewLocalPos();
			
			SetChild(playerWeapon.transform);
		}
		
		if(false == string.IsNullOrEmpty(assetBundleName) && DownloadAssetBundle != null)
		{
			OnDownload = true;
			AssetBundlePackageForDownload assetBundlePackageForDownload = new AssetBundlePackageForDownload(assetBundleName);
			assetBundlePackageForDownload.AddAssetBundle(assetBundleName);
			Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(assetBundlePackageForDownload);	
			Manager_AssetBundle.instance.SetSizeAssetBundlePackage(assetBundlePackageForDownload);
			DownloadAssetBundle.Init(assetBundlePackageForDownload);
		}
	}
	
	void FixedUpdate()
	{	
		if(LastTouchCount == 0)
		{
			float TmpY = Tf_Parent.eulerAngles.y;
			
			if(OnFastMove)
			{
				// With LimitAngle 30 the range is yaw 0 to 30 or 330 to 360.
				if((TmpY >= 0.0f && TmpY < LimitAngle) || (TmpY < 360.0f && TmpY >= (360.0f - LimitAngle)))
				{
					OnFastMove = false;
				}
				else
				{
					float TargetY = 0.0f;
					// The yaw eases toward the nearer edge of the range. With LimitAngle 30, a yaw
					// of 200 heads to 330 and sets direction +1, while 100 heads to 30 with -1.
					// Each step covers deltaTime × 10 of the gap, and easing ends once a step is
					// 0.1 degree or less.
					if(TmpY >= 180.0f && TmpY < 360.0f)
					{
						TargetY = (360.0f - LimitAngle);
						RotDirection = 1.0f;
					}
					else
					{
						TargetY = LimitAngle;
						RotDirection = -1.0f;
					}
					
					TargetY = UnityEngine.Mathf.Lerp(TmpY, TargetY, UnityEngine.Time.deltaTime * 10.0f);
					SetRotTf_Parent(TargetY);
					
					if(UnityEngine.Mathf.Abs(TargetY - TmpY) <= 0.1f)
					{
						OnFastMove = false;
					}
				}
			}
			else
			{
				Tf_Parent.Rotate(UnityEngine.Vector3.up * RotSpeedAuto * RotDirection * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
				
				// TmpY was read before the Rotate call, so the bounds test uses the yaw from the
				// start of this step. Moving negative below 330 snaps to 330 and turns back, and
				// moving positive past 30 snaps to 30 and turns back.
				if(RotDirection < 0.0f)
				{
					if(TmpY >= 180.0f && TmpY < (360.0f - LimitAngle))
					{
						RotDirection = 1.0f;
						SetRotTf_Parent(360.0f - LimitAngle);
					}
				}
				else
				{
					if(TmpY >= LimitAngle && TmpY < 180.0f)
					{
						RotDirection = -1.0f;
						SetRotTf_Parent(LimitAngle);
					}
				}
			}
		}
		else
		{
			// LastTouchCount is nonzero only during drags, so any drag makes the model ease back
			// into range after release.
			OnFastMove = true;
		}

		if(OnDownload && DownloadAssetBundle != null)
		{
			if(DownloadAssetBundle.gameObject.activeInHierarchy == false)
			{
				// This runs before Renew, so a download that Renew starts keeps the flag set.
				OnDownload = false;
				Renew();
			}
		}
	}

	void SetRotTf_Parent(float TmpY)
	{
		UnityEngine.Vector3 TmpVec = Tf_Parent.eulerAngles;
		TmpVec.y = TmpY;
		Tf_Parent.eulerAngles = TmpVec;
	}
	
	protected override void RemoveAllListener()
	{
		if(playerWeapon != null)
		{
			playerWeapon.Off();
			playerWeapon = null;
		}
	}
}
