using UnityEngine;

public class BulletPlayer : MonoBehaviour {
	public float Speed; //속도
	
	Vector3 StartingPos;
	Vector3 Direction;
	float Distance;
	bool Hit;
	
	public void Init(Vector3 player) {
		
	}
	
	void FixedUpdate() {
		// StartingPos and Distance are never set here, so they stay at their defaults unless
		// assigned elsewhere.
		if(Vector3.Distance(transform.position, StartingPos) < Distance) { //거리체크, 사정거리 내에 있으면
			transform.Translate(Direction * Speed * Mng_Timer.DeltaTime, Space.World); //현재 방향으로 물리연산
		}
		else { //아니면 삭제
			Destroy(gameObject);
		}
	}
}
