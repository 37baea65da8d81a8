/*
 * Pooled burst effect that scatters child pieces with random physics forces and returns to the
 * pool after AnimTime. On first use, Init instantiates pieces from popparticleObjects as children,
 * collects every descendant into listPops and hides them; later enables reuse that list. Each
 * enable then activates pieces, either each by chance when PopRate is above zero or the first
 * PopCount otherwise. Activated pieces are reset to the parent's origin and pushed. OffListener
 * zeroes and hides every piece so the next enable starts clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopPooledParticle : PoolingObject
{
    public PopParticleObject[] popparticleObjects;
    // 팝 확률
    public float PopRate;
    // 팝 개수
    public int PopCount;
    // 부모 재생 시간
    public float AnimTime;

    [Header("X force")]
    [Header("Eject speed")]
    public float minimumXForce;
    public float maximumXForce;
    [Header("Y force")]
    public float minimumYForce;
    public float maximumYForce;
    [Header("Z force")]
    public float minimumZForce;
    public float maximumZForce;
    [Header("Spin")]
    public float rotateSpeed; //Casing Spin Speed

    /// <summary>
    /// Built once by Init and kept for the object's pooled lifetime.
    /// </summary>
    private List<GameObject> listPops = new List<GameObject>();

    private void OnEnable()
    {
        ParentNull();
        StartCoroutine(EmitInCoroutine());
    }

    IEnumerator EmitInCoroutine()
    {
        // Init runs before any piece is touched, so the list exists on the first enable.
        Init();

        if (PopRate > 0.0f)
        {
            // 팝 확률 사용
            for (int i = 0; i < listPops.Count; i++)
            {
                // Each piece rolls on its own. A PopRate of 0.3 activates each piece about 30% of
                // the time, and a rate of 1 or more activates all of them.
                if (UnityEngine.Random.Range(0.0f, 1.0f) <= PopRate)
                {
                    listPops[i].gameObject.SetActive(true);
                    listPops[i].transform.localPosition = Vector3.zero;
                    Rigidbody rb = listPops[i].GetComponent<Rigidbody>();

                    if (rb != null)
                    {
                        rb.velocity = Vector3.zero;
                        Vector3 TmpForce = new Vector3(UnityEngine.Random.Range(minimumXForce, maximumXForce),
                                                       UnityEngine.Random.Range(minimumYForce, maximumYForce),
                                                       UnityEngine.Random.Range(minimumZForce, maximumZForce));
                        // Each of X and Z has its sign flipped with one-in-two odds. With an X
                        // range of 50 to 100, the final X lies in -100..-50 or 50..100. Y keeps
                        // its sign.
                        if (UnityEngine.Random.Range(0, 1f) <= 0.5f)
                            TmpForce.x *= -1.0f;
                        if (UnityEngine.Random.Range(0, 1f) <= 0.5f)
                            TmpForce.z *= -1.0f;
                                                       
                        // AddForce applies the vector in world space.
                        rb.AddForce(TmpForce);
                    }
                }
            }
        }
        else
        {
            // The clamp is written back to the field, so it stays lowered for later enables. For
            // example, PopCount 10 with 6 pieces becomes 6.
            if (PopCount > listPops.Count)
                PopCount = listPops.Count;

            // 팝 개수만 사용
            for (int i = 0; i < PopCount; i++)
            {
                listPops[i].gameObject.SetActive(true);
                listPops[i].transform.localPosition = Vector3.zero;
                Rigidbody rb = listPops[i].GetComponent<Rigidbody>();

                if (rb != null)
                {
                    rb.velocity = Vector3.zero;
                    Vector3 TmpForce = new Vector3(UnityEngine.Random.Range(minimumXForce, maximumXForce),
                                                   UnityEngine.Random.Range(minimumYForce, maximumYForce),
                                                   UnityEngine.Random.Range(minimumZForce, maximumZForce));
                    if (UnityEngine.Random.Range(0, 1f) <= 0.5f)
                        TmpForce.x *= -1.0f;
                    if (UnityEngine.Random.Range(0, 1f) <= 0.5f)
                        TmpForce.z *= -1.0f;

                    rb.AddForce(TmpForce);
                }
            }
        }


        yield return new WaitForSeconds(AnimTime);
        Off();
    }

    /// <summary>
    /// Init is called first so the pieces exist even if the effect was never enabled before being
    /// pooled.
    /// </summary>
    public override void OffListener()
    {
        Init();
        for (int i = 0; i < listPops.Count; i++)
        {
            listPops[i].transform.localPosition = Vector3.zero;
            Rigidbody rb = listPops[i].GetComponent<Rigidbody>();
            if (rb != null)
                rb.velocity = Vector3.zero;
            listPops[i].gameObject.SetActive(false);
        }
    }

    void Init()
    {
        // Builds the list only while it is empty. If no descendants exist, the list stays empty
        // and this block runs again on the next call.
        if (listPops.Count <= 0)
        {
            if (popparticleObjects != null)
            {
                for (int i = 0; i < popparticleObjects.Length; i++)
                {
                    // The j < Count - 1 bound creates Count - 1 copies per entry. A Count of 3
                    // gives 2 copies, and a Count of 1 or less gives none.
                    for (int j = 0; j < popparticleObjects[i].Count - 1; j++)
                    {
                        GameObject TmpPrefab = (GameObject)Instantiate(popparticleObjects[i].Prefab, transform.position, transform.rotation);
                        TmpPrefab.transform.parent = transform;
                    }
                }
            }
            // Passing true includes inactive objects, and the result holds all nested descendants,
            // not only direct children. Only the root's own transform is skipped.
            Transform[] AllTransform = GetComponentsInChildren<Transform>(true);
            if (AllTransform != null)
            {
                for (int i = 0; i < AllTransform.Length; i++)
                {
                    if (AllTransform[i] != transform)
                    {
                        listPops.Add(AllTransform[i].gameObject);
                        AllTransform[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Pairs a prefab with the count that Init uses to decide how many copies to create.
/// </summary>
[System.Serializable]
public class PopParticleObject
{
    public GameObject Prefab;
    public int Count;
}
