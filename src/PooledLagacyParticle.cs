/*
 * Pooled effect that detaches from its parent each time it is enabled. It calls Emit once on every
 * non-null emitter in PE and returns itself to the pool after AnimTime seconds.
 */
using System.Collections;
using UnityEngine;

public class PooledLagacyParticle : PoolingObject
{
    public ParticleEmitter[] PE;
    // 애니메이션 재생 시간
    public float AnimTime;

    private void OnEnable()
    {
        ParentNull();
        StartCoroutine(EmitInCoroutine());
    }

    IEnumerator EmitInCoroutine()
    {
        // 이펙트 발사
        if (PE != null)
        {
            for (int i = 0; i < PE.Length; i++)
            {
                if (PE[i] != null)
                    PE[i].Emit();
            }
        }

        yield return new WaitForSeconds(AnimTime);
        Off();
    }
}
