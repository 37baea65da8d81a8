/*
 * Singleton close-up camera that follows an AI's head. SetTarget switches the camera object on and
 * places it at once, and FixedUpdate keeps repositioning it while it is active. A missing or
 * inactive target switches it off through Off. The camera sits Height above the head and Distance
 * back along the horizontal line from the main camera parent, facing along that line.
 */
using UnityEngine;

public class CloseUpCamera : MonoBehaviour {
	public Transform Tf_Camera;
	public Transform Tf_TargetAI;
	public Transform Tf_TargetHead;
	public float Height; //AI 머리에서 얼마나 위로 올릴지
    public float Distance;

	//인스턴스
	private static CloseUpCamera s_Instance = null;
	public static CloseUpCamera instance {
		get {
			if(s_Instance == null) {
				// Found by a scene search on first use, then cached; OnApplicationQuit clears the
				// cache.
				s_Instance = FindObjectOfType(typeof(CloseUpCamera)) as CloseUpCamera;
			}
			return s_Instance;
		}
	}
	
	void OnApplicationQuit() {
		s_Instance = null;
	}

	void Awake() {
		// The camera starts hidden until SetTarget is called.
		Off(); //끈다
	}

	public void SetTarget(Transform Tf_AI, Transform Tf_Head) {
		Tf_Camera.gameObject.SetActive(true); //켜고
		Tf_TargetAI = Tf_AI;
		Tf_TargetHead = Tf_Head;
		Renew(true);
	}

	void FixedUpdate() {
		if(Tf_Camera.gameObject.activeInHierarchy) {
			Renew(false);
		}
	}

	void Renew(bool immediately) {
		//타겟이 없으면 오브젝트 전체 비활성화, 일반 고정 시점으로 전환해줌
		bool OnCheck = false;
		if(Tf_TargetAI != null && Tf_TargetHead != null && Tf_TargetAI.gameObject.activeInHierarchy && Tf_TargetHead.gameObject.activeInHierarchy) {
			OnCheck = true;
			
			//타겟이 계속 움직이고 있다면
			Vector3 TargetHeadPos = Tf_TargetHead.position;
			TargetHeadPos.y = Tf_TargetHead.position.y + Height;
			Vector3 Dir = (TargetHeadPos - Mng_Controller.instance.Tf_CameraMainParent.position).normalized;
			// Dir is normalized before y is cleared, so when the heights differ its flat length is
			// below 1 and the camera is pulled back less than Distance.
			Dir.y = 0f;
			TargetHeadPos -= (Dir * Distance);
			
			//위치 지정
			Tf_Camera.position = TargetHeadPos;
			
			//쳐다보는 방향 조절
			Vector3 Angle = Quaternion.LookRotation(Dir).eulerAngles;
			Tf_Camera.eulerAngles = Angle;
		}
		if(OnCheck == false) {
			Off();
		}
	}

	public void Off() {
		Tf_TargetAI = null;
		Tf_TargetHead = null;
		Tf_Camera.gameObject.SetActive(false);
	}
}
