/*
 * Shows a boss model with a chosen animation and per-type zoom and height limits. An optional
 * hidden mode shows a darkened model at minimum scale. CreateBoss stores the type and the hidden
 * flag, then calls Renew. Renew clears the old model, sets the limits, fetches and poses the new
 * one, and starts the download panel when the model's bundle is missing. FixedUpdate either waits
 * for that panel to close and renews, or runs the zoom update. RemoveAllListener puts back the
 * swapped material before releasing the model.
 */
using UnityEngine;
using System.Collections;
using System;

public class PreviewBoss : PreviewParent 
{    
    AIAnimation EnemyAnim;    
    /// <summary>
    /// Holds the model's material from before the dark swap; it is non-null only while a hidden
    /// boss is shown.
    /// </summary>
    Material Mt_Origin = null;

    public float InitAngle = 180.0f;

    public UI_DownloadAssetBundle DownloadAssetBundle = null;
    public bool OnDownload = false;

    /// <summary>
    /// When true, the boss is shown darkened, at minimum scale, and only idle or walking.
    /// </summary>
    bool Hide = false;

    public SInt BossType;

    /////////////////////////////////////////////////////////////////////

    void Awake()
    {
        Init();
    }

    void FixedUpdate()
    {
        if(OnDownload)
        {
            if(DownloadAssetBundle != null && !DownloadAssetBundle.gameObject.activeInHierarchy)
            {
                // This runs before Renew, so a download that Renew starts keeps the flag set.
                OnDownload = false;
                Renew();
            }
        }
        else
        {
            // Zoom is updated only while no download is pending.
            UpdateZoomInOut();
        }
    }

    public void CreateBoss(int TmpBossType, bool TmpHide)
    {
        BossType.set(TmpBossType);
        Hide = TmpHide;

        Renew();
    }

    public void Renew()
    {
        if(DownloadAssetBundle == null)
        {
            DownloadAssetBundle = Manager_PrefabsInMain.instance.GetGameObjectWithInstantiate("UI_DownloadAssetBundle", transform.position, Quaternion.identity).GetComponent<UI_DownloadAssetBundle>();
            DownloadAssetBundle.transform.parent = transform;
            Supporter.CopyLayer(gameObject, DownloadAssetBundle.gameObject);
        }

        //Download UI
        if(DownloadAssetBundle != null)
            DownloadAssetBundle.Hide();        

        OnDownload = false;

        RemoveAll();

        // The whole preview stays at zero scale until RenewSizeInCoroutine restores it after the
        // next fixed step.
        transform.localScale = Vector3.zero;

        //AnimState (0: Idle, 1: Walk, 2: Special)
        int AnimState = 0;
        if(!Hide)
        {
            // Range(0,4) yields 0 to 3, and a 3 matches no case and keeps idle. So idle comes up
            // half the time, and walk and special a quarter each.
            switch(UnityEngine.Random.Range(0,4))
            {
                case 0: AnimState = 0; break;
                case 1: AnimState = 1; break;
                case 2: AnimState = 2; break;
            }

            string key = Mng_Text.CombineString(new string[] {"PreviewBoss_", BossType.get().ToString()});
            // Counts previews per boss type in PlayerPrefs. The first two times a type is shown,
            // it plays the special animation: stored counts 0 and 1 force special, and the count
            // stops at 2.
            int PlayCount = PlayerPrefs.GetInt(key, 0);
            if(PlayCount < 2)
            {
                PlayCount++;
                PlayerPrefs.SetInt(key, PlayCount);
                AnimState = 2;
            }
        }
        else
        {
            // Range(0,2) yields 0 or 1, so a hidden boss is idle or walking with equal chance.
            switch(UnityEngine.Random.Range(0,2))
            {
                case 0: AnimState = 0; break;
                case 1: AnimState = 1; break;
            }
        }


        //MinMaxScale
        DefaultScale = 1.7f;
        // These values hold unless the type switch below overrides them. Types above 9 fall into
        // the default case.
        MinScale = 0.95f;
        MaxScale = 4.0f;

        //MinMaxHeight
        MinHeight = 0.0f;
        MaxHeight = -4.75f;

        float BaseHeight = -340;

        // Per-type overrides. Types 4, 6 and 7 also depend on the animation; for example, type 6
        // walking uses MaxHeight -6.0, while idle or special uses -6.25.
        switch(BossType.get())
        {
            case 0:
            case 1:
            break;

            case 2:
                MinScale = 1.0f;
                MaxHeight = -4.3f;
            break;

            case 3:
            break;

            case 4:
                MinScale = 0.9f;

                if(AnimState == 0 || AnimState == 2 || AnimState == 3)
                {
                    MaxHeight = -5.5f;
                }
            break;

            case 5:
                MaxHeight = -4.3f;
                MinScale = 1.0f;
            break;

            case 6:
                MinScale = 0.8f;

                if(AnimState == 0 || AnimState == 2 || AnimState == 3)
                {
                    MaxHeight = -6.25f;
                }
                else if (AnimState == 1)
                {
                    MaxHeight = -6.0f;
                }
            break;

            case 7:
                MinScale = 1.0f;

                if(AnimState == 0 || AnimState == 2 || AnimState == 3)
                {
                    MaxHeight = -4.65f;
                }
                else if (AnimState == 1)
                {
                    MaxHeight = -4.5f;
                }
            break;

            case 8:
                MinScale = 1.0f;
                MaxHeight = -4.6f;
            break;

            case 9:
                MinScale = 1.0f;
                MaxHeight = -4.65f;
            break;

            default:
                MinScale = 1.0f;
                MaxHeight = -4.65f;
            break;
        }

        // All three scales are multiplied by 2/3 after the switch: default 1.7 becomes about
        // 1.133, min 0.95 about 0.633, and max 4.0 about 2.667.
        float Different_BossScale = 2.0f / 3.0f;
        DefaultScale = DefaultScale * Different_BossScale;
        MinScale = MinScale * Different_BossScale;
        MaxScale = MaxScale * Different_BossScale;

        if(Hide)
        {
            // A hidden boss starts at its minimum scale, about 0.633 when no type override
            // applies.
            DefaultScale = MinScale;
        }

        // Runs only after the scale and height limits are final.
        ResetChildVariables();

        Vector3 vPositionParent = Tf_Parent.localPosition;
        // The parent is moved to local y -340 before the boss is fetched at its world position.
        vPositionParent.y = BaseHeight;
        Tf_Parent.localPosition = vPositionParent;

        Tf_Parent.eulerAngles = new Vector3(0.0f, InitAngle, 0.0f);

        string PrefabUrl = string.Empty;
        EnemyAnim = Manager_Resources.instance.GetBoss(BossType.get(), Tf_Parent.position, Tf_Parent.rotation, ref PrefabUrl);

        if(EnemyAnim != null)
        {
            Mt_Origin = null;
            if(Hide)
            {
                // The dark material replaces the model's own only when an SMR exists. The original
                // is kept in Mt_Origin for RemoveAllListener.
                if(EnemyAnim.SMR != null)
                {
                    Mt_Origin = EnemyAnim.SMR.material;
                    EnemyAnim.SMR.material = (Material)Resources.Load("Materials/BossDark", typeof(Material)); 
                }
            }


            EnemyAnim.transform.parent = Tf_Parent;
            EnemyAnim.transform.localPosition = Vector3.zero;
            EnemyAnim.transform.localScale = Vector3.one;

            AIFBX AIFBX = EnemyAnim.GetComponent<AIFBX>();   
            if(AIFBX != null)
            {
                // Sets up the boss weapon for this type, then turns the AI component and its
                // ragdoll off.
                AIFBX.SetWeapon(EnemyCategory.Boss, EnemyWeaponType.Colt, BossType.get());
                AIFBX.SetActive(false);

                RagDoll RagDoll = AIFBX.GetComponent<RagDoll>();
                if(RagDoll != null)
                {
                    RagDoll.SetActive(false);
                }
            }

            SetChild(EnemyAnim.transform);
            // Animation speed is reset to 1 before the chosen clip starts.
            EnemyAnim.SetTimeScaleAnimAll(1.0f);
            switch(AnimState)
            {
                case 0:
                    EnemyAnim.PlayAnim_IdleNormal(false);
                break;

                case 1:
                    EnemyAnim.PlayAnimWalkForPreview();
                break;

                case 2:
                    EnemyAnim.PlayAnimSpecialForPreview();
                break;
            }
        }

        //Download UI
        if(!string.IsNullOrEmpty(PrefabUrl) && DownloadAssetBundle != null)
        {
            OnDownload = true;

            AssetBundlePackageForDownload AssetBundlePackageForDownload = new AssetBundlePackageForDownload(PrefabUrl, false, false);
            AssetBundlePackageForDownload.AddAssetBundle(PrefabUrl);
            Manager_AssetBundle.instance.RemoveAlreadyDownloadedInAssetBundlePackage(AssetBundlePackageForDownload);
            Manager_AssetBundle.instance.SetSizeAssetBundlePackage(AssetBundlePackageForDownload);
            DownloadAssetBundle.Init(AssetBundlePackageForDownload);
        }

        // Starts even when no model was found.
        StartCoroutine( RenewSizeInCoroutine() );
    }

    /// <summary>
    /// Keeps the preview at zero scale for one fixed step, then restores full size.
    /// </summary>
    IEnumerator RenewSizeInCoroutine()
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForFixedUpdate();
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Left empty.
    /// </summary>
    protected override void TapListener()
    {
    }

    protected override void RemoveAllListener()
    {
        // The original material goes back before the model is turned off, so the model is not left
        // with the dark one.
        if(Mt_Origin != null)
        {
            if(EnemyAnim.SMR != null)
            {
                EnemyAnim.SMR.material = Mt_Origin;
            }
            Mt_Origin = null;
        }

        if(EnemyAnim != null)
        {
            AIFBX AIFBX = EnemyAnim.GetComponent<AIFBX>();
            if(AIFBX != null)
            {
                AIFBX.OffAllWeapons();
            }

            EnemyAnim.Off();
        }
    }
}
