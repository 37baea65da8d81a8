/*
 * Declares the game's shared enumerations: ad reward kinds, ad delivery kinds, AI weapon styles,
 * AI behaviour states, and achievement categories and individual achievements. There is no logic
 * here. Every member has an explicit integer, so reordering or inserting members leaves existing
 * values unchanged, while editing a number changes what any stored integer maps to.
 */
using UnityEngine;

public enum ADRewardType {
	Cash = 0,
	Coin = 1,
	CoinLeague = 2,
	LeaguePoint = 3,
	LeaguePointReturn = 4,
	Items = 5,
	DoubleReward = 6,
	WeaponTime = 7,
	Box = 8,
	/// <summary>
	/// LevelUp sits at 100 rather than following Box at 8, leaving 9–99 free. Any cast from an
	/// integer in that gap yields an unnamed value.
	/// </summary>
	LevelUp = 100,
}

public enum ADType {
	Video = 0,
	Offerwall = 1,
}

public enum AIAttackType {
	Pistol = 0,
	Rifle = 1,
	Sniper = 2,
	Bazooka = 3,
	Gatling = 4,
}

public enum AIState {
	None = 0,
	Idle = 1,
	Move = 2,
	Search = 3,
	AttackReady = 4,
	Attack = 5,
	Reload = 6,
	Damaged = 7,
}

public enum AchievementCategory {
	Play = 0,
	Bullet = 1,
	Aim = 2,
	Etc = 3,
}

/// <summary>
/// Achievements come in series whose _0, _1, … suffixes are consecutive tiers of one goal. Values
/// run without gaps from 0 to 79, so a new member added at the end takes 80.
/// </summary>
public enum AchievementType {
	KillBoss_0 = 0,
	KillBoss_1 = 1,
	KillBoss_2 = 2,
	ClearTraining_0 = 3,
	ClearTraining_1 = 4,
	ClearTraining_2 = 5,
	ClearTraining_3 = 6,
	ClearTraining_4 = 7,
	StarCount_0 = 8,
	StarCount_1 = 9,
	StarCount_2 = 10,
	LeagueWin_0 = 11,
	LeagueWin_1 = 12,
	LeagueWin_2 = 13,
	LeagueWin_3 = 14,
	LeagueWin_4 = 15,
	LeagueWin_5 = 16,
	LeagueWin_6 = 17,
	LeagueNoDamage_0 = 18,
	LeagueNoDamage_1 = 19,
	LeagueNoDamage_2 = 20,
	LeagueTop100_0 = 21,
	LeagueTop100_1 = 22,
	LeagueTop100_2 = 23,
	RankEpisodeTop100_Total = 24,
	RankEpisodeTop100_0 = 25,
	RankEpisodeTop100_1 = 26,
	RankEpisodeTop100_2 = 27,
	StarCountTop100 = 28,
	AvoidMissile_0 = 29,
	AvoidMissile_1 = 30,
	AvoidMissile_2 = 31,
	AvoidMissile_3 = 32,
	AvoidMissile_4 = 33,
	KillEnemy_0 = 34,
	KillEnemy_1 = 35,
	KillEnemy_2 = 36,
	KillEnemy_3 = 37,
	KillEnemy_4 = 38,
	KillEnemy_5 = 39,
	KillDouble = 40,
	KillTriple = 41,
	Barrel_0 = 42,
	Barrel_1 = 43,
	Barrel_2 = 44,
	KillTrainingTarget_0 = 45,
	KillTrainingTarget_1 = 46,
	KillTrainingTarget_2 = 47,
	KillTrainingTarget_3 = 48,
	KillTrainingTarget_4 = 49,
	KillTrainingTarget_5 = 50,
	TrainingClass_0 = 51,
	TrainingClass_1 = 52,
	KillHeadInOneStage = 53,
	KillHeadEnemies_0 = 54,
	KillHeadEnemies_1 = 55,
	KillHeadEnemies_2 = 56,
	KillMoving = 57,
	KillHeadSniper = 58,
	LeagueKillHead_0 = 59,
	LeagueKillHead_1 = 60,
	LeagueKillHead_2 = 61,
	LeagueKillHead_3 = 62,
	LeagueKillHead_4 = 63,
	LeagueKillHead_5 = 64,
	ConsumableItem_0 = 65,
	ConsumableItem_1 = 66,
	ConsumableItem_2 = 67,
	PurchaseBox = 68,
	UpgradeWeapon_0 = 69,
	UpgradeWeapon_1 = 70,
	SpecialUpgradeWeapon_0 = 71,
	SpecialUpgradeWeapon_1 = 72,
	UpgradeArmor_0 = 73,
	UpgradeArmor_1 = 74,
	DailyReward = 75,
	RankEpisode = 76,
	NewWeapon = 77,
	Welcome = 78,
	CompleteTutorial = 79,
}
