/*
 * Pooled effect that detaches from its parent on enable and returns itself to the pool after
 * AnimTime seconds.
 */
using System.Collections;
using UnityEngine;

public class PooledParticle : PoolingObject
{
    // 애니메이션 재생 시간
    public float AnimTime;

    private void OnEnable()
    {
        ParentNull();
        StartCoroutine(EmitInCoroutine());
    }

    IEnumerator EmitInCoroutine()
    {
        yield return new WaitForSeconds(AnimTime);
        Off();
    }
}
