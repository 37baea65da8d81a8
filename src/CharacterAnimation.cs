using UnityEngine;

public class CharacterAnimation : AnimationParent {
	public PlayerPartCollider[] playerParts;
	public Transform TfMy; //위치값 쓰려고 넣는다
	
	//애니메이션
	public AnimationClip AC_AimStand;
	public AnimationClip AC_AimSit;
	public AnimationClip AC_IdleSit;
	public AnimationClip AC_SitDown;
	public AnimationClip AC_Die;
	public AnimationClip AC_Reload;
	public AnimationClip AC_Damaged;
	public AnimationClip AC_FireDelay;
	public AnimationClip[] AC_Idle;
	public AnimationClip[] AC_Special;
	
	public Transform Tf_WeaponPos;
	public PlayerWeapon playerWeapon = null;
	
	//눈알
	public Transform Tf_EyeLeft;
	public Transform Tf_EyeRight;
	int AnimIndexSpecial = 0;
	
	public void Init() {
		TfMy = transform;
	}
	
	void Start() {
		//재생모드 지정한다
		SetAnimatiomClip(AC_AimStand, WrapMode.Once);
		SetAnimatiomClip(AC_AimSit, WrapMode.Once);
		SetAnimatiomClip(AC_IdleSit, WrapMode.Loop);
		SetAnimatiomClip(AC_SitDown, WrapMode.Once);
		SetAnimatiomClip(AC_Die, WrapMode.Once);
		SetAnimatiomClip(AC_Reload, WrapMode.Once);
		SetAnimatiomClip(AC_Damaged, WrapMode.Once);
		SetAnimatiomClip(AC_FireDelay, WrapMode.PingPong); //pingpong
		SetAnimatiomClip(AC_Idle, WrapMode.Loop);
		SetAnimatiomClip(AC_Special, WrapMode.Once);
		
		//misc
		AnimationController[AC_AimStand.name].speed = 0f;		
	}
	
	public void SetPlayerIndex(int TmpPlayerIndex) {
		for(int i=0; i<playerParts.Length; i++) {
			if(playerParts[i] != null) {
				playerParts[i].Init(TmpPlayerIndex);
			}
		}
	}
	
	//콜라이더 끄기
	public void SetCollider(bool TmpState) {
		for(int i=0; i<playerParts.Length; i++) {
			if(playerParts[i] != null) {
				playerParts[i].SetCollider(TmpState);
			}
		}
	}
	
	//무기 들고 서있는 애니메이션 재생
	public void PlayAnim_FireDelay(float AnimTime) {
		SetAnimationTime(AC_FireDelay, AnimTime, false);
		if(AnimationController != null) {
			AnimationController.Play(AC_FireDelay.name);
		}
	}
	
	//재장전 모션
	public void PlayAnim_Reload(float AnimTime) {
		//재생 속도 조절
		SetAnimationTime(AC_Reload, AnimTime, false);
		
		//blend 재생
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_Reload.name);
			// Sit-idle is queued to play once the reload ends.
			AnimationController.CrossFadeQueued(AC_IdleSit.name);
		}
	}
	
	//기본 정면
	public void PlayAnim_AimStand(float XAngleRate, float AnimTime) {
		if(AnimationController != null) {
			// XAngleRate picks a point in the frozen clip, 0 to 1, to set the aim pitch.
			AnimationController[AC_AimStand.name].normalizedTime = XAngleRate; //각도에 따라, XAngleRate
			AnimationController.CrossFade(AC_AimStand.name, AnimTime);
		}
	}

	//앉기
	public void PlayAnim_SitDown(float AnimTime) {
		// AnimTime is unused; it cross-fades straight to sit-idle and skips AC_SitDown.
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_IdleSit.name);
		}
	}
	
	//앉은 채로 가만히있기
	public void PlayAnim_IdleSit() {
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_IdleSit.name);
		}
	}
	
	//앉아서 조준
	public void PlayAnim_AimSit() {
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_AimSit.name);
		}
	}
	
	//죽기
	public float PlayAnim_DieStand() {
		float tmpValue = 0f;
		if(AnimationController != null && AC_Die != null) {
			//서서 죽기
			AnimationController[AC_Die.name].speed = 0.8f;
			AnimationController.CrossFade(AC_Die.name);
			tmpValue = AC_Die.length;
		}
		return tmpValue;
	}
	
	//아파서 휘청대기->앉기
	public void PlayAnim_Damaged(float AnimTime) {
		SetAnimationTime(AC_Damaged, AnimTime, false);
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_Damaged.name);
			AnimationController.CrossFadeQueued(AC_SitDown.name);
		}
	}
	
	//대기 모션, 일정시간 지나면 아이들 모션 취함
	public void PlayAnim_Idle() {
		if(AnimationController != null) {
			AnimationController.CrossFade(AC_Idle[Random.Range(0, AC_Idle.Length)].name);
		}
	}
	
	//캐릭별 특수 모션
	public float PlayAnim_Special() {
		//특수 모션 재생
		AnimationClip tmpClip = AC_Special[AnimIndexSpecial];
		if(AnimationController != null) {
			AnimationController.CrossFade(tmpClip.name);
			
			//가만히 서있는 모션 이어서 재생해줌
			AnimationController.CrossFadeQueued(AC_Idle[Random.Range(0, AC_Idle.Length)].name);
		}

		//인덱스 번호 증가
		AnimIndexSpecial++;
		if(AnimIndexSpecial >= AC_Special.Length) { //번호가 범위를 벗어나면
			AnimIndexSpecial = 0; //처음부터
		}		

		return tmpClip.length;
	}
	
	//사용 무기의 트랜스폼에 붙인다
	public void CreateWeapon(PlayerWeapon TmpPlayerWeapon) {
		//새로 만들면서 기존 무기 제거
		RemoveWeapon();
		
		//무기에 붙임
		if(TmpPlayerWeapon != null) {
			TmpPlayerWeapon.gameObject.SetActive(true); //오브젝트 활성화
			playerWeapon = TmpPlayerWeapon;
			// Zeroed local transform snaps the weapon to the character's grip point.
			playerWeapon.transform.parent = Tf_WeaponPos; //각 캐릭이 지정한 무기 위치에 붙임
			playerWeapon.transform.localPosition = Vector3.zero;
			playerWeapon.transform.localEulerAngles = Vector3.zero;
			playerWeapon.transform.localScale = Vector3.one;
			playerWeapon.RenewLocalPos(true); //깨짐방지
			Supporter.CopyLayer(Tf_WeaponPos.gameObject, playerWeapon.gameObject); //레이어 카피
		}
	}

	//오브젝트 끄기
	public override void OffListener() {
		//무기 제거
		RemoveWeapon();
	}

	void RemoveWeapon() {
		if(playerWeapon != null) {
			playerWeapon.Off();
			playerWeapon = null;
		}
	}
	
	//눈알 끄고 켜기
	public void SetEyes(bool State) {
		if(Tf_EyeLeft != null) {Tf_EyeLeft.gameObject.SetActive(State);}
		if(Tf_EyeRight != null) {Tf_EyeRight.gameObject.SetActive(State);}
	}
}
