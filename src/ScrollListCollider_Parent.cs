/*
 * Keeps OnInit false for 0.05 seconds after each enable, so subclasses skip the scroll sound for
 * trigger contacts made right after enabling.
 */
using UnityEngine;
using System.Collections;

public class ScrollListCollider_Parent : MonoBehaviour
{
    public bool OnInit = false; // 초기화 완료

    private void OnEnable()
    {
        OnInit = false;
        StartCoroutine(this.InitInCoroutine());
    }

    private void OnDisable()
    {
        OnInit = false;
    }

    public void Init()
    {
    }

    // 지속적인 호출 방지
    private IEnumerator InitInCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        OnInit = true;
    }
}
