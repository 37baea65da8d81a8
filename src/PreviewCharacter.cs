/*
 * Displays a player character holding a chosen weapon, with a tap-triggered special animation and
 * the zoom handling of PreviewParent. CreateCharacter stores both types and calls Renew. Renew
 * clears the old model, resets the yaw to InitAngle and fetches the character and the weapon; the
 * weapon is attached only when both are present. If either fetch reports an asset bundle name,
 * both objects are turned off and one package listing the missing bundles goes to the download
 * widget. FixedUpdate reruns Renew when that widget becomes inactive, and otherwise eases the
 * zoom.
 */
using UnityEngine;
using System.Collections;

public class PreviewCharacter : PreviewParent 
{		
	CharacterAnimation CharacterAnim;
	
	/// <summary>
	/// Game time before which taps are ignored, so a special animation is not restarted while it
	/// plays.
	/// </summary>
	float AvailableAnimTime = 0.0f;
		
	public UI_DownloadAssetBundle DownloadAssetBundle = null;
	public bool OnDownload = false;
	public SInt CharacterType = new SInt(-1);
	public SInt WeaponType = new SInt(-1);
	
	public float InitAngle = 180.0f;
	
	void Awake()
	{
		Init();
	}
		
	public void CreateCharacter(int TmpCharacterType, int TmpWeaponType, bool OnCreateAudio)
	{
		CharacterType.set(TmpCharacterType);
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
		
		if(DownloadAssetBundle != null)
		{
			DownloadAssetBundle.Hide();
		}
			
		OnDownload = false;

		// RemoveAll releases the previous character before new resources are fetched, so old and
		// new models never coexist.
		RemoveAll();
		
		AvailableAnimTime = 0.0f;
		
		// Only the yaw is set, so any drag rotation left from an earlier preview is discarded. The
		// default of 180 turns the model round.
		Tf_Parent.eulerAngles = new UnityEngine.Vector3(0.0f, InitAngle, 0.0f);
		
		string assetBundleName = string.Empty;
		
		string assetBundleNameForWeapon = string.Empty;
		CharacterAnim = Manager_Resources.instance.GetPlayerCharacter(CharacterType.get(), Tf_Parent.position, Tf_Parent.rotation, ref assetBundleName);
		PlayerWeapon playerWeapon = Manager_Resources.instance.GetPlayerWeapon(WeaponType.get(), Tf_Parent.position, Tf_Parent.rotation, ref assetBundleNameForWeapon);
		// If only one of character or weapon comes back, neither is parented or passed to
		// SetChild.
		if(CharacterAnim != null && playerWeapon != null)
		{			
			CharacterAnim.TfMy.parent = Tf_Parent;
			CharacterAnim.TfMy.localPosition = UnityEngine.Vector3.zero;
			CharacterAnim.TfMy.localScale = UnityEngine.Vector3.one;
			
			SetChild(CharacterAnim.TfMy);
			
			// The collider is switched off so the preview model does not take hits or input meant
			// for Btn_Collider.
			CharacterAnim.PlayAnim_Idle(); 
			CharacterAnim.SetCollider(false);
			
			playerWeapon.gameObject.SetActive(true);
			CharacterAnim.CreateWeapon(playerWeapon);
			CharacterAnim.SetEyes(true);
		}
		
		// A bundle name for either part turns off whatever was fetched, so no half-built model
		// stays visible while the download is pending.
		if(false == string.IsNullOrEmpty(assetBundleName) || false == string.IsNullOrEmpty(assetBundleNameForWeapon))
		{
			if(playerWeapon != null)
			{
				playerWeapon.Off();
			}
			
			if(CharacterAnim != null)
			{
				CharacterAnim.Off();
				CharacterAnim = null;
			}
			
			if(DownloadAssetBundle != null)
			{
				OnDownload = true;
					
				// The package name joins both bundle names, either of which may be empty, while
				// AddAssetBundle is called only for the non-empty ones.
				string fullName = Mng_Text.CombineString(new string[]{assetBundleName, assetBundleNameForWeapon});
				AssetBundlePackageForDownload assetBundlePackageForDownload = new AssetBundlePackageForDownload(fullName);
				if(false == string.IsNullOrEmpty(assetBundleName))
				{
					assetBundlePackageForDownload.AddAssetBundle(assetBundleName);
				}
				if(false == string.IsNullOrEmpty(assetBundleNameForWeapon))
				{
					assetBundlePackageForDownload.AddAssetBundle(assetBundleNameForWeapon);
				}
				
				Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(assetBundlePackageForDownload);		
				Manager_AssetBundle.instance.SetSizeAssetBundlePackage(assetBundlePackageForDownload);					
				DownloadAssetBundle.Init(assetBundlePackageForDownload);
			}
		}
		
		StartCoroutine(RenewSizeInCoroutine());
	}
		
	/// <summary>
	/// Zeroes this object's scale for one physics step and then restores unit scale, so a freshly
	/// built model first shows one fixed update after Renew.
	/// </summary>
	IEnumerator RenewSizeInCoroutine()
	{
		transform.localScale = UnityEngine.Vector3.zero;
		yield return new WaitForFixedUpdate();
		transform.localScale = UnityEngine.Vector3.one;
	}
	
	void FixedUpdate()
	{		
		if(OnDownload)
		{
			if(DownloadAssetBundle != null)
			{	
				if(DownloadAssetBundle.gameObject.activeInHierarchy == false)
				{
					// This runs before Renew, so a download that Renew starts keeps the flag set.
					OnDownload = false;
					Renew();
				}
			}
		}
		else
		{
			// Zoom easing runs only while no download is pending.
			UpdateZoomInOut();
		}
	}
	
	void PlayAudioVoice()
	{
	}
	
	protected override void TapListener()
	{
		if(CharacterAnim != null)
		{
			// A 2-second special clip played at time 10 sets AvailableAnimTime to 12, so taps
			// before then are ignored. Renew resets the value to zero.
			if(UnityEngine.Time.time < AvailableAnimTime)
			{
				return ;
			}
			
			float animTime = CharacterAnim.PlayAnim_Special();
			
			AvailableAnimTime = UnityEngine.Time.time + animTime;
		}
	}
	
	protected override void RemoveAllListener()
	{
		if(CharacterAnim != null)
		{
			CharacterAnim.Off();
			CharacterAnim = null;
		}
	}
}
