/*
 * Pulses the alpha of every assigned PackedSprite each fixed step. Alpha rises from 0 to 0.8 and
 * back over 0.33 s, then stays 0 for the next 0.33 s because Lerp clamps the negative half of the
 * sine. Enabling the object restarts the cycle.
 */
using UnityEngine;

public class BlingWhite : MonoBehaviour {
	public PackedSprite[] PS; //패킹스프라이트
	float DeltaTime; //누적시간

	void FixedUpdate() {
		DeltaTime += Time.deltaTime;
		Renew();
	}

	void Renew() {
		float AnimTime = 0.33f; //애니메이션 주기(1/2는 한번 파도타기)
		float MaxColor = 0.8f; //반짝이 최대 알파값
		float OriginRate = DeltaTime/AnimTime;

		Color FinalColor = Color.white;
		FinalColor.a = Mathf.Lerp(0f, MaxColor, Mathf.Sin(OriginRate*Mathf.PI));

		if(PS != null) {
			for(int i=0; i<PS.Length; i++) {
				if(PS[i] != null) {
					PS[i].Color = FinalColor;
				}
			}
		}
	}

	void OnEnable() {
		DeltaTime = 0f; //누적시간 초기화
		Renew();
	}
}
