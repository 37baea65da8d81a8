/*
 * Shows one armor model under Tf_Parent and spins it while the screen is not touched. When the
 * armor's asset bundle still has to be fetched, it shows a download panel instead. CreateArmor
 * sets the type and calls Renew. FixedUpdate calls Renew again once that panel has gone inactive,
 * which fetches the armor again.
 */
using UnityEngine;

public class PreviewArmor : PreviewParent 
{
    public Vector3 AngleParent;
    public Vector3 AngleChild;
    PoolingObject playerArmor = null;
    public float RotSpeed;

    public UI_DownloadAssetBundle DownloadAssetBundle = null;
    public bool OnDownload = false;

    public SInt ArmorType;

    /////////////////////////////////////////////////////////////////////

    void Awake()
    {
        Init();
    }

    public void CreateArmor(int TmpArmorType)
    {
        ArmorType.set(TmpArmorType);

        Renew();
    }    

    void Renew()
    {        
        // The download panel is created only once, parented here and given this object's layer.
        if(DownloadAssetBundle == null)
        {
            DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", transform.position, Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
            DownloadAssetBundle.transform.parent = transform;
            Supporter.CopyLayer(gameObject, DownloadAssetBundle.gameObject);
        }

        // Clears the previous model through RemoveAllListener before a new one is fetched.
        RemoveAll();
        
        Tf_Parent.eulerAngles = AngleParent;

        //Download UI
        if(DownloadAssetBundle != null)
            DownloadAssetBundle.Hide();
        
        OnDownload = false;

            string PrefabUrl = string.Empty;
            // A non-empty PrefabUrl starts the download panel below, whether or not a model came
            // back.
            playerArmor = Manager_Resources.instance.GetPlayerArmor(ArmorType.get(), Tf_Parent.position, Tf_Parent.rotation, ref PrefabUrl);
            if(playerArmor != null)
            {
                playerArmor.transform.parent = Tf_Parent;
                playerArmor.transform.localScale = Vector3.one;
                playerArmor.transform.localEulerAngles = AngleChild;
                playerArmor.transform.localPosition = Vector3.zero;

                SetChild(playerArmor.transform);                
            }
            
        //Download UI
        if(!string.IsNullOrEmpty(PrefabUrl) && DownloadAssetBundle != null)
        {
            OnDownload = true;

            AssetBundlePackageForDownload AssetBundlePackageForDownload = new AssetBundlePackageForDownload(PrefabUrl, false, false);
            AssetBundlePackageForDownload.AddAssetBundle(PrefabUrl);
            // Bundles already on the device are removed from the package before its size is
            // computed for the panel.
            Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(AssetBundlePackageForDownload);
            Manager_AssetBundle.instance.SetSizeAssetBundlePackage(AssetBundlePackageForDownload);
            DownloadAssetBundle.Init(AssetBundlePackageForDownload);
        }
    }


    void FixedUpdate()
    {
        if(playerArmor != null && LastTouchCount <= 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so RotSpeed is in degrees
            // per second.
            playerArmor.transform.Rotate(Vector3.up * RotSpeed * Time.deltaTime);
        }      

        // Renew clears OnDownload and sets it again only if a URL is still returned.
        if(OnDownload && DownloadAssetBundle != null && !DownloadAssetBundle.gameObject.activeInHierarchy)
        {
            Renew();
        }
    }

    protected override void RemoveAllListener()
    {
        if(playerArmor != null)
        {
            playerArmor.Off();
            playerArmor = null;
        }
    }
}
