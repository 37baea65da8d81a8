/*
 * Shows one rune slot and the overlays for its state. Init returns the slot to an empty look with
 * only the plus marker visible. Renew fills it from a Rune, and Equiped, Lock, Blocked and the
 * light methods add overlays on top of that. StartBling fades a flash sprite in and out once
 * through a coroutine and ignores calls while the flash is already showing. The public methods
 * null-check each visual field they touch, so a prefab may leave any of them unset.
 */
using System.Collections;
using UnityEngine;

public class RuneSlot : MonoBehaviour
{
    public UIButton     Btn_Sensor;

    public PackedSprite PS_BG;
    public PackedSprite PS_Image;
    public PackedSprite PS_Class;
    public GameObject   PS_Plus;
    public GameObject   PS_Equiped;

    public GameObject   GO_Light;
    public GameObject   GO_Blocked;
    public GameObject   GO_Locked;

    public PackedSprite PS_BlingUse;

    /// <summary>
    /// Resets the slot to the empty state: the plus marker is on and every overlay is off.
    /// </summary>
    public void Init()
    {
        if (PS_Plus != null)
        {
            this.PS_Plus.SetActive(true);
        }
        if (this.PS_Image != null)
        {
            this.PS_Image.gameObject.SetActive(false);
        }
        if (this.PS_Class != null)
        {
            this.PS_Class.gameObject.SetActive(false);
        }
        if (this.PS_Equiped != null)
        {
            this.PS_Equiped.SetActive(false);
        }
        if (this.GO_Light != null)
        {
            this.GO_Light.SetActive(false);
        }
        if (this.GO_Blocked != null)
        {
            this.GO_Blocked.SetActive(false);
        }
        if (this.GO_Locked != null)
        {
            this.GO_Locked.SetActive(false);
        }
        if(this.PS_BlingUse != null)
        {
            // The bling sprite is left as white at zero alpha, which is also the value
            // BlingInInCoroutine starts its fade from.
            Color TmpColor = Color.white;
            TmpColor.a = 0.0f;
            this.PS_BlingUse.Color = TmpColor;
            this.PS_BlingUse.gameObject.SetActive(false);
        }
    }

    public void UnSelected()
    {
        if(this.PS_BG != null)
        {
            // Animation index 0 of PS_BG is the unselected look, and Selected plays index 1.
            this.PS_BG.PlayAnim(0);
        }
    }

    public void Selected()
    {
        if(this.PS_BG != null)
        {
            this.PS_BG.PlayAnim(1);
        }
    }

    /// <summary>
    /// The image comes from RenderingEffect using the rune's type and class. The class badge plays
    /// the animation whose index equals the class value.
    /// </summary>
    public void Renew(Rune rune)
    {
        if (this.PS_Image != null)
        {
            this.PS_Image.gameObject.SetActive(true);
            RenderingEffect.instance.SetImageRune(PS_Image, rune.Type.get(), rune.Class.get());
        }
        if (this.PS_Class != null)
        {
            int TmpClassIndex = rune.Class.get();
            // The badge is shown only when the class is a valid index into PS_Class.animations.
            // For example, class 2 with three animations plays index 2, while class 3 leaves the
            // badge as it was, hidden after Init.
            if (TmpClassIndex >= 0 && TmpClassIndex < this.PS_Class.animations.Length)
            {
                this.PS_Class.gameObject.SetActive(true);
                this.PS_Class.PlayAnim(TmpClassIndex);
            }
        }
        if (this.PS_Plus != null)
        {
            this.PS_Plus.SetActive(false);
        }
    }

    public void Equiped()
    {
        if(this.PS_Equiped != null)
        {
            this.PS_Equiped.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the lock overlay and hides the plus marker, as Renew also does.
    /// </summary>
    public void Lock()
    {
        if(this.GO_Locked != null)
        {
            this.GO_Locked.gameObject.SetActive(true);
        }
        if(this.PS_Plus != null)
        {
            this.PS_Plus.SetActive(false);
        }
    }

    public void Blocked()
    {
        if(this.GO_Blocked != null)
        {
            this.GO_Blocked.SetActive(true);
        }
    }

    public void ShowLight()
    {
        // The active check turns repeated calls into no-ops. activeInHierarchy is also false when
        // a parent is inactive, in which case SetActive still runs.
        if(this.GO_Light != null && this.GO_Light.activeInHierarchy == false)
        {
            this.GO_Light.SetActive(true);
        }
    }

    public void HideLight()
    {
        if (this.GO_Light != null && this.GO_Light.activeInHierarchy == true)
        {
            this.GO_Light.SetActive(false);
        }
    }

    /// <summary>
    /// Returns early while the flash is active, so a second coroutine never starts on top of a
    /// running one. The coroutine hides the sprite at its end, which lets StartBling run again.
    /// </summary>
    public void StartBling()
    {
        if (this.PS_BlingUse == null) { return; }
        if (this.PS_BlingUse.gameObject.activeInHierarchy == true) { return; }

        this.PS_BlingUse.gameObject.SetActive(true);
        StartCoroutine(this.BlingInInCoroutine());
    }

    // "blingIn"
    private IEnumerator BlingInInCoroutine()
    {
        // Alpha follows sin(Rate·π) over 0.3 s, rising from 0 to 1 at the midpoint and falling
        // back. At 0.15 s, Rate is 0.5 and alpha is 1.0; at 0.3 s, alpha is sin(π), which is about
        // 0.
        float AnimTime = 0.3f;
        PS_BlingUse.gameObject.SetActive(true);
        Color TmpColor = Color.white;
        TmpColor.a = 0.0f;
        PS_BlingUse.Color = TmpColor;
        float DeltaTime = 0.0f;
        while (true)
        {
            DeltaTime += Time.deltaTime;
            float Rate = DeltaTime / AnimTime;
            // Clamping Rate at 1 makes the last frame land exactly on sin(π) before the loop
            // exits.
            if (Rate > 1.0f)
            {
                Rate = 1.0f;
            }

            float SinRate = Mathf.Sin(Rate * Mathf.PI);
            TmpColor.a = SinRate;
            PS_BlingUse.Color = TmpColor;

            if (Rate >= 1.0f)
            {
                break;
            }

            // Yields once per physics step until Rate reaches 1.
            yield return new WaitForFixedUpdate();
        }
        PS_BlingUse.gameObject.SetActive(false);
        yield break;
    }
}
