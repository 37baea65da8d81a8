/*
 * Shows download progress for an asset bundle package. Init either starts the download at once or
 * waits for the download button. StartDownload hands the package to Manager_AssetBundle and adopts
 * the manager's list entry, which FixedUpdate then polls for size, progress and file count. A
 * download error swaps the progress bar back for a retry button, while a missing package or an
 * empty bundle list hides the panel. Reset runs at the start of Init and inside Hide.
 */
using UnityEngine;

public class UI_DownloadAssetBundle : MonoBehaviour
{
    public UnityText UT_Explanation;
    public UnityText UT_Size;
    public UIProgressBar Prg_Download;
    public UnityText UT_FileCount;
    public GameObject Btn_Download;
    public UnityText UT_Download;

    private AssetBundlePackageForDownload ABP;
    private bool OnDownload = false;

    /// <summary>
    /// A null package hides the panel. A package marked to start with the button still starts at
    /// once when the manager already lists its ID.
    /// </summary>
    public void Init(AssetBundlePackageForDownload TmpABP)
    {
        Reset();
        if (TmpABP != null)
        {
            this.gameObject.SetActive(true);
            this.ABP = TmpABP;
            if(this.ABP.OnStartWithButton == false)
            {
                StartDownload();
            }
            else
            {
                int TmpIndex = Manager_AssetBundle.instance.GetIndexABPInList(this.ABP.ID);
                if(TmpIndex >= 0)
                {// 이미 다운로드중
                    StartDownload();
                }
                else
                { // 대기상태
                    // In the waiting state the button is shown and the bar hidden. The size text
                    // shows only the total unless some data is already counted.
                    if(this.Prg_Download != null)
                    {
                        this.Prg_Download.gameObject.SetActive(false);
                    }
                    if(this.Btn_Download != null)
                    {
                        this.Btn_Download.SetActive(true);
                    }
                    this.UT_Explanation.Text = Localization.instance.Get("NeedToDownload");
                    this.UT_Download.Text = Localization.instance.Get("Btn_Download");
                    RenewSize();
                }
            }
        }
        else
        {
            Hide();
        }
    }

    private void StartDownload()
    {
        // The guard stops repeated clicks from handing the package to the manager again while this
        // panel is already tracking it.
        if(this.OnDownload == true) { return; }
        if(this.ABP != null)
        {
            Manager_AssetBundle.instance.DownloadABP(this.ABP);

            // After DownloadABP, the panel looks the package up by ID and switches to the
            // manager's entry, so the values it polls are the ones the manager updates. If the ID
            // is not found, nothing changes and OnDownload stays false.
            int TmpIndex = Manager_AssetBundle.instance.GetIndexABPInList(this.ABP.ID);
            if(TmpIndex >= 0)
            {
                if(this.Prg_Download != null)
                {
                    this.Prg_Download.gameObject.SetActive(true);
                }
                if(this.Btn_Download != null)
                {
                    this.Btn_Download.SetActive(false);
                }
                this.UT_Explanation.Text = Localization.instance.Get("NowDownloading");
                this.ABP = Manager_AssetBundle.instance.listABP[TmpIndex];
                // A leftover error flag from an earlier attempt is cleared, so FixedUpdate does
                // not drop straight back into the retry state.
                if(ABP.DownloadError)
                {
                    ABP.DownloadError = false;
                }
                this.OnDownload = true;
            }
            else { }
        }
        else
        {
            Hide();
        }
    }

    private void FixedUpdate()
    {
        if (this.OnDownload)
        {
            // KillMe starts true, so a missing package or an empty bundle list hides the panel.
            // When bundles are present, only the error branch stops the polling.
            bool KillMe = true;
            if (this.ABP != null && this.ABP.listAssetBundlesDownload.Count > 0)
            {
                KillMe = false;
                if (this.ABP.DownloadError == false)
                {
                    RenewSize();

                    // The index is range-checked before use. The count text is one-based, so
                    // DownloadingIndex 2 of 5 bundles reads 3/5, and the bar shows that single
                    // bundle's Progress.
                    if (this.ABP.DownloadingIndex >= 0 && this.ABP.DownloadingIndex < this.ABP.listAssetBundlesDownload.Count)
                    {
                        if (this.Prg_Download != null)
                        {
                            this.Prg_Download.Value = this.ABP.listAssetBundlesDownload[this.ABP.DownloadingIndex].Progress;
                        }
                        this.UT_FileCount.Text = Mng_Text.CombineString(new string[] { (this.ABP.DownloadingIndex + 1).ToString(), "/", this.ABP.listAssetBundlesDownload.Count.ToString() });
                    }
                }
                else
                {
                    // The condition holds only until the retry look has been applied once. Setting
                    // OnDownload false then stops polling, and the retry button calls
                    // StartDownload again.
                    if(this.Btn_Download.activeInHierarchy == false || this.Prg_Download.gameObject.activeInHierarchy == true)
                    {
                        this.Btn_Download.SetActive(true);
                        this.Prg_Download.gameObject.SetActive(false);
                        this.UT_Explanation.Text = Localization.instance.Get("CanNotDownloadByNetworkState");
                        this.UT_Download.Text = Localization.instance.Get("Btn_ReDownload");

                        this.OnDownload = false;
                    }
                    else { }
                }
            }
            if (KillMe)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Once both sizes are positive, shows current and total with one decimal; otherwise it shows
    /// only the total. For example, if GetMB returns 5 and 20, the text reads 5.0MB / 20.0MB.
    /// </summary>
    private void RenewSize()
    {
        long CurrentSize = ABP.GetCurrentFileSize();
        long TotalSize = ABP.GetTotalFileSize();
        if (CurrentSize > 0 && TotalSize > 0)
        {
            this.UT_Size.Text = Mng_Text.CombineString(new string[] { Supporter.GetMB(CurrentSize).ToString("N1"), "MB", " / ", Supporter.GetMB(TotalSize).ToString("N1"), "MB" });
        }
        else
        {
            this.UT_Size.Text = Mng_Text.CombineString(new string[] { Supporter.GetMB(TotalSize).ToString("N1"), "MB" });
        }
    }

    private void Click_BtnDownload()
    {
        StartDownload();
    }

    // ! Hide를 할 경우는 꼭 Reset 해주도록
    private void Reset()
    {
        // The package is dropped and polling stops first, so FixedUpdate does nothing after a
        // reset.
        this.ABP = null;
        this.OnDownload = false;

        if(Prg_Download != null)
        {
            Prg_Download.Value = 0.0f;
            Prg_Download.gameObject.SetActive(false);
        }

        if(UT_Size != null)
        {
            UT_Size.Text = string.Empty;
        }

        if(Btn_Download != null)
        {
            Btn_Download.SetActive(false);
        }
    }

    /// <summary>
    /// Reset runs before deactivation, so a later Init starts from cleared widgets.
    /// </summary>
    public void Hide()
    {
        Reset();
        this.gameObject.SetActive(false);
    }
}
