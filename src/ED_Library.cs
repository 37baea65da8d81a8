/// <summary>
/// Rates used by the expected-damage estimate (Weapon.GetTotalDamage in Mng_Scenes.cs).
/// </summary>
public static class ED_Library
{
	// 발사체 중 판정 범위에 드는 비율: 0.9 of the shots fired count as valid.
	public const float PlayValidRate = 0.9f;

	// 유효 발사체 중 정확히 명중하는 비율: 0.2 of the valid shots hit exactly (penetrating hits).
	public const float HitRate_Penetrate = 0.2f;
}
