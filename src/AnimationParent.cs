/*
 * Wraps a legacy Animation component for a pooled object: it sets wrap modes on clips, stretches a
 * clip to a requested duration, and scales every state's speed by a shared rate. SetAnimationTime
 * records each clip it retimes in listSpecialAnimSet with the speed it computed.
 * SetTimeScaleAnimAll reads that list so a retimed clip is scaled from its own base speed instead
 * of 1. OffListener empties the list when the object is switched off, and GetNormalizedTime
 * reports the progress of the first playing state it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationParent : PoolingObject {
    public Animation AnimationController;
    /// <summary>
    /// Rate last applied by SetTimeScaleAnimAll; because it starts at 0, a first call with rate 0
    /// returns without touching any state.
    /// </summary>
    public float LastSpeedRate = 0f;//이전에 설정했던 속도

    public List<SpecialAnimSet> listSpecialAnimSet = new List<SpecialAnimSet>();

    //animation component가 만일 꺼져 있을 경우 켜준다
    public void CheckAnimationController() {
        if(AnimationController == null) {
            return;
        }

        if(AnimationController != null && AnimationController.enabled == false) {
            AnimationController.enabled = true;
        }
    }

    public void SetAnimatiomClip(AnimationClip animClip, WrapMode wrapMode) {
        if(AnimationController == null || animClip == null) {
            return;
        }
        if(animClip != null) {
            // The component's indexer looks the state up by clip name, so the clip must already be
            // one of the component's states.
            AnimationController[animClip.name].wrapMode = wrapMode;
        }
    }

    protected void SetAnimatiomClip(AnimationClip[] animClip, WrapMode wrapMode) {
        if(AnimationController == null || animClip == null) {
            return;
        }
        if(animClip != null) {
            for(int i=0; i<animClip.Length; i++) {
                if(animClip[i] != null) {
                    AnimationController[animClip[i].name].wrapMode = wrapMode;
                }
            }
        }
    }

    //fixedupdate일때만 사용하세요
    protected void SetAnimationTime(AnimationClip animClip, float AnimTime, bool UseTimerTimeScale = true) {
        if(AnimationController == null || animClip == null) {
            return;
        }

        // Speed is clip length divided by the wanted duration, e.g. a 2 s clip asked to last 0.5 s
        // gets speed 1/(0.5/2) = 4.
        float TmpSpeed = 1f/((AnimTime)/animClip.length);
            AnimationController[animClip.name].speed = TmpSpeed;

        //리스트에 추가
        bool OnAdd = true;
        // Only the first retiming of a clip is stored; later calls still change the live speed
        // above, but the list keeps the first recorded speed.
        if(listSpecialAnimSet.Count > 0) {
            for(int i=0; i<listSpecialAnimSet.Count; i++) {
                if(string.Equals(animClip.name, listSpecialAnimSet[i].AnimName)) {
                    OnAdd = false;
                    break;
                }
            }
        }
        if(OnAdd) {
            SpecialAnimSet TmpAnimSpeed = new SpecialAnimSet();
            TmpAnimSpeed.AnimName = animClip.name;
            TmpAnimSpeed.AnimSpeed = TmpSpeed;
            listSpecialAnimSet.Add(TmpAnimSpeed);
        }
    }

    //속도조절
    public void SetTimeScaleAnimAll(float TmpSpeedRate) {
        if(AnimationController == null) {
            return;
        }
        if(LastSpeedRate == TmpSpeedRate) {
            return;
        }
        LastSpeedRate = TmpSpeedRate;
        if(AnimationController != null) {
            foreach(AnimationState anim in AnimationController) {
                float tmpOriginSpeed = 0f;

                //시간이 지정되어서 들어간 아이는 기본 속도가 없으므로 리스트에서 검사해서 가져와준다
                if(listSpecialAnimSet.Count > 0) {
                    for(int i=0; i<listSpecialAnimSet.Count; i++) {
                        SpecialAnimSet tmpSetVal = listSpecialAnimSet[i];
                        if(string.Equals(tmpSetVal.AnimName, anim.name)) {
                            SpecialAnimSet SpecialSet = listSpecialAnimSet[i];
                            tmpOriginSpeed = SpecialSet.AnimSpeed; //목록에서 기본 속도 가져온다
                            break;
                        }
                    }//end for
                }//end if

                //시간이 지정되지 않은 경우 기본 속도 가져온다
                if(tmpOriginSpeed <= 0f) {
                    tmpOriginSpeed = 1f;
                }
                //속도 조절해줌
                AnimationController[anim.name].speed = tmpOriginSpeed * TmpSpeedRate;
            }
        }
    }

    //오브젝트 끄기
    public override void OffListener() {
        // Clearing here means a reused pooled object starts with no retimed clips, so the next
        // SetTimeScaleAnimAll treats every clip as base speed 1.
        listSpecialAnimSet.Clear();
    }

    //현재 재생중인 애니메이션의 진행률을 가져온다
    public float GetNormalizedTime() {
        // Stays 1 when there is no controller or no state is playing.
        float tmpTime = 1f;
        if(AnimationController != null) {
            foreach(AnimationState animState in AnimationController) {
                if(AnimationController.IsPlaying(animState.name)) {
                    tmpTime = AnimationController[animState.name].normalizedTime;
                    break;
                }
            }
        }
        return tmpTime;
    }
}
