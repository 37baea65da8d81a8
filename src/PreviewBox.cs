/*
 * Shows one box model under a centred parent and spins it while the screen is not touched. When
 * the box's asset bundle is missing, it shows a download panel. CreateBox sets the type and calls
 * Renew. FixedUpdate calls Renew again once a pending download panel goes inactive.
 */
using UnityEngine;

public class PreviewBox : PreviewParent 
{
    public Vector3 AngleParent;
    public Vector3 AngleChild;
    public RandomBox Box;
    public float RotSpeed;

    public UI_DownloadAssetBundle DownloadAssetBundle = null;
    public bool OnDownload = false;

    public SInt BoxType;

    /////////////////////////////////////////////////////////////////////

    void Awake()
    {
        Init();
    }

    public void CreateBox(int TmpBox)
    {
        BoxType.set(TmpBox);

        Renew();
    }    

    void Renew()
    {        
        // The panel is created only once, parented here and given this object's layer.
        if(DownloadAssetBundle == null)
        {
            DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", transform.position, Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
            DownloadAssetBundle.transform.parent = transform;
            Supporter.CopyLayer(gameObject, DownloadAssetBundle.gameObject);
        }

        RemoveAll();
        
        Tf_Parent.eulerAngles = AngleParent;
        // The parent is centred in x and y on every renew, keeping its z.
        Vector3 v = Tf_Parent.localPosition;
        v.x = 0;
        v.y = 0;
        Tf_Parent.localPosition = v;

        //Download UI
        if(DownloadAssetBundle != null)
            DownloadAssetBundle.Hide();
        
        OnDownload = false;

            string PrefabUrl = string.Empty;
            Box = Manager_Resources.instance.GetBox(BoxType.get(), Tf_Parent.position, Tf_Parent.rotation, ref PrefabUrl);
            if(Box != null)
            {
                // The box is initialised before it is reparented and aligned to AngleChild at the
                // parent's origin.
                Box.Init( );

                Box.transform.parent = Tf_Parent;
                Box.transform.localScale = Vector3.one;
                Box.transform.localEulerAngles = AngleChild;
                Box.transform.localPosition = Vector3.zero;

                SetChild(Box.transform);                
            }
            
        //Download UI
        if(!string.IsNullOrEmpty(PrefabUrl) && DownloadAssetBundle != null)
        {
            // A non-empty PrefabUrl starts the download panel even with no model. The panel covers
            // only bundles not yet on the device.
            OnDownload = true;

            AssetBundlePackageForDownload AssetBundlePackageForDownload = new AssetBundlePackageForDownload(PrefabUrl, false, false);
            AssetBundlePackageForDownload.AddAssetBundle(PrefabUrl);
            Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(AssetBundlePackageForDownload);
            Manager_AssetBundle.instance.SetSizeAssetBundlePackage(AssetBundlePackageForDownload);
            DownloadAssetBundle.Init(AssetBundlePackageForDownload);
        }
    }


    void FixedUpdate()
    {
        if(Box != null && LastTouchCount <= 0)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so RotSpeed is in degrees per
            // second.
            Box.transform.Rotate(Vector3.up * RotSpeed * Time.deltaTime);
        }      

        // Recreates the box once the panel has closed. Renew clears OnDownload and sets it again
        // only if a URL is still returned.
        if(OnDownload && DownloadAssetBundle != null && !DownloadAssetBundle.gameObject.activeInHierarchy)
        {
            Renew();
        }
    }

    protected override void RemoveAllListener()
    {
        if(Box != null)
        {
            // Turns the box off and drops the reference, so FixedUpdate stops rotating it.
            Box.Off();
            Box = null;
        }
    }
}
