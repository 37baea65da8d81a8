using UnityEngine;
using System.Collections.Generic;

public class Bullet_Parent : PoolingObject {
	public Transform TfMy;
	public float Speed; //속도

	public Vector3 StartingPos; //발사 시작 지점
	protected Vector3 Direction;
	protected float Distance;
	protected float DieTime;

	protected Vector3 HitPos;
	protected bool OnHitCollider;
	protected float Damage;
	protected bool IsCritical;
	protected EnemyWeaponType aiWeaponType;
	protected AIAttackType aiAttackType;
	protected BulletType bulletType;
	protected int TargetPlayerIndex;
	protected AIBase aiBase;
	protected AISaveObject aiSaveObject;
	public List<TrailRenderer> listTrailRenderer = new List<TrailRenderer>();


	//bullet에 전달해줘서 누구를 때릴지 선택
	protected void Reset() {
		OnHitCollider = false;
		Damage = 0f;
		IsCritical = false;
		TargetPlayerIndex = 0;
		aiBase = null;
		aiSaveObject = null;
	}

	public void SetTargetToPlayer(int TmpTargetPlayerIndex) {
		TargetPlayerIndex = TmpTargetPlayerIndex;
		aiBase = null;
		aiSaveObject = null;
	}
	public void SetTargetToAI(AIBase TmpAIBase) {
		aiBase = TmpAIBase;
		// Does not clear aiSaveObject, so set targets in the right order.
		TargetPlayerIndex = 0;
	}
	public void SetSaveObject(AISaveObject TmpAISaveObject) {
		aiSaveObject = TmpAISaveObject;
		TargetPlayerIndex = 0;
	}

	public void Init(float TmpDamage, bool TmpIsCritical, EnemyWeaponType TmpEnemyWeaponType, AIAttackType TmpAIAttackType, Vector3 TmpHitPos, BulletType TmpBulletType) {
		TfMy = transform;

		Damage = TmpDamage;
		IsCritical = TmpIsCritical;
		aiWeaponType = TmpEnemyWeaponType;
		aiAttackType = TmpAIAttackType;
		StartingPos = TfMy.position;

		HitPos = TmpHitPos;
		bulletType = TmpBulletType;

		// Direction is zero when the hit point equals the muzzle position.
		Direction = (HitPos - StartingPos).normalized;
		OnHitCollider = false;

		//몬스터, 비행체에대한 총알 검사
		bool OnGroundCheck = false;
		if(bulletType != BulletType.HelicopterToPlayer) {
			// Helicopter bullets never raycast; they aim at the ground plane level with player 0.
			if(Damage <= 0f) { //데미지 0인 공격은 나쁜벽에 찾아감, AI to save object 공격은 세이브 오브젝트에 찾아감
				OnGroundCheck = true;
			}
			else if(TmpAIAttackType == AIAttackType.Bazooka && bulletType == BulletType.AIToPlayerOrPlayerToAI) { //바주카
				OnGroundCheck = true;
			}
		}
		else { //비행체에 대한 처리
			OnHitCollider = true;
            //target point
            ThunderMath.LinePlaneIntersection(
                out HitPos, StartingPos, Direction
                , Vector3.up //plane normal
                , new Vector3(0f, Mng_Players.instance.players[0].TfMy.position.y, 0f) //plane position
                );
		}
		//몬스터가 플레이어에 대한 총알 계산
		if(OnGroundCheck) {
			Ray TmpRay = new Ray();
			if(bulletType == BulletType.AIToPlayerOrPlayerToAI) {
				TmpRay.origin = TfMy.position;
				TmpRay.direction = Direction;
				RaycastHit TmpHit;
				if(Physics.Raycast(TmpRay, out TmpHit, Mathf.Infinity, Mng_Effect.instance.layerPlayerWall)) {
					if(TmpHit.collider.CompareTag("PlayerWall")) { //벽에 닿았을 때만 true
						OnHitCollider = true;
						HitPos = TmpHit.point;
					}
				}
			}
			else if(bulletType == BulletType.AIToSaveObject) {
				TmpRay.origin = TfMy.position;
				TmpRay.direction = Direction;
				RaycastHit TmpHit;
				if(Physics.Raycast(TmpRay, out TmpHit, Mathf.Infinity, Mng_Effect.instance.layerSaveObject)) {
						OnHitCollider = true;
						HitPos = TmpHit.point;
				}
			}
			else { //플레이어가 AI 공격 시
				// Player shots cast from the aimed point onward, so walls behind the target are
				// hit, not those in front.
				TmpRay.origin = HitPos;
				TmpRay.direction = Direction;
				RaycastHit TmpHit;
				if(Physics.Raycast(TmpRay, out TmpHit, Mathf.Infinity, Mng_Effect.instance.layerNormalWall)) {
						OnHitCollider = true;
						HitPos = TmpHit.point;
				}
			}

			//실제로 쏘는 길이만큼 연장해줌
			if(OnHitCollider == false && TmpAIAttackType != AIAttackType.Bazooka) {
				HitPos = TmpHitPos + (Direction * Speed * 0.5f);
			}
		}

		//지나서 소멸할 거리 계산
		Distance = Vector3.Distance(StartingPos, HitPos);

		//객체 회전
		if(TmpAIAttackType == AIAttackType.Bazooka) {
			TfMy.LookAt(HitPos);
		}

		//소멸하는데 드는 시간
		DieTime = -1f;

		//초기화 함수
		InitListener();

		//가비지 지우기
		if(listTrailRenderer != null) {
			for(int i=0; i<listTrailRenderer.Count; i++) {
				if(listTrailRenderer[i] != null) {
					listTrailRenderer[i].Clear();
					listTrailRenderer[i].enabled = true;
				}
			}
		}
	}

	protected virtual void InitListener() {}

	protected void Move() {
		if(DieTime < 0f) {
			if(Vector3.Distance(TfMy.position, StartingPos) < Distance) { //거리체크, 사정거리 내에 있으면
				if(OnHitCollider || Damage > 0f) { //히트가 된 총알, 몬스터에게 데미지를 입혀야할 애들
					float TmpDis = Vector3.Distance(TfMy.position, HitPos);
					// Steps are capped to the distance left, so the bullet never overshoots
					// HitPos.
					TfMy.Translate(Direction * Mathf.Min(TmpDis, Speed * Mng_Timer.DeltaTime), Space.World); //거리체크에 의해 이미 목적지 도달보다 멀리 있을 경우에 대비해야함
				}
				else { //데미지 주는 총알이 아닌 경우 움직임(이미 도달지점 멀리서 플레이어 공격 방식)
					TfMy.Translate(Direction * Speed * Mng_Timer.DeltaTime, Space.World); //현재 방향으로 물리연산
				}
			}
			else { //아니면 삭제
				// EndListener runs once, the moment DieTime is set; trails stay visible for 0.3 s
				// before Off.
				DieTime = Time.time + 0.3f; //소멸 딜레이

				EndListener();
			}
		} else {
			if(Time.time >= DieTime) {
				//가비지 지우기
				if(listTrailRenderer != null) {
					for(int i=0; i<listTrailRenderer.Count; i++) {
						if(listTrailRenderer[i] != null) {
							listTrailRenderer[i].enabled = false;
						}
					}
				}
				Off();
			}
		}
	}

	protected virtual void EndListener() {
	}

	//모델 오브젝트 끄기
	public override void OffListener() {
		//가비지 지우기
		if(listTrailRenderer != null) {
			for(int i=0; i<listTrailRenderer.Count; i++) {
				if(listTrailRenderer[i] != null) {
					listTrailRenderer[i].Clear();
				}
			}
		}
	}
}
