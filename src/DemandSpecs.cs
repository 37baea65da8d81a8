/*
 * Loads per-episode, per-stage rows from an encrypted CSV text asset into DemandSpec values and
 * compares a player's weapon or armor against one, yielding recommendation codes, a damage-based
 * LOD rate and boss state values. Each loader decrypts the asset, parses rows keyed by column
 * name, and copies the class, level, total damage and magazine columns. It then calls
 * SetShotCountIn60Sec, which pulls weapon ability data to fill DamageWeapon, fire timing and shots
 * per minute.
 */
using System.Collections.Generic;
using UnityEngine;


public struct DemandSpec
{
	public int Episode;
	public int Stage;
	// 무기
	public int WeaponClass;
	public int WeaponLevel;
	public float DamageWeapon;
	public float DamageTotal;
	// 방어구
	public int ArmorClass;
	public int ArmorLevel;
	// 타격
	public float ShotCountIn60Sec;
	public float CycleTime;
	public float FireDelayTime;
	public float ReloadTime;
	public int BulletCount;
	public float HitRate;
	public float HeadRate;

	/// <summary>
	/// Leaves Episode and Stage untouched, so GetDemandSpec sets them first. DamageWeapon and
	/// DamageTotal both start at 1.0, so an unmatched spec has zero gap and takes the stepped
	/// branch of GetLODRateByWeapon.
	/// </summary>
	public void Init()
	{
		WeaponClass = 0;
		WeaponLevel = 0;
		DamageWeapon = 1.0f;
		DamageTotal = 1.0f;
		ArmorClass = 0;
		ArmorLevel = 0;
		ShotCountIn60Sec = 1.0f;
		CycleTime = 0.0f;
		FireDelayTime = 0.0f;
		ReloadTime = 0.0f;
		BulletCount = 0;
		HitRate = 1.0f;
		HeadRate = 1.0f;
	}

	public void Copy( DemandSpec demandSpec )
	{
		Episode = demandSpec.Episode;
		Stage = demandSpec.Stage;
		WeaponClass = demandSpec.WeaponClass;
		WeaponLevel = demandSpec.WeaponLevel;
		DamageWeapon = demandSpec.DamageWeapon;
		DamageTotal = demandSpec.DamageTotal;
		ArmorClass = demandSpec.ArmorClass;
		ArmorLevel = demandSpec.ArmorLevel;
		ShotCountIn60Sec = demandSpec.ShotCountIn60Sec;
		CycleTime = demandSpec.CycleTime;
		FireDelayTime = demandSpec.FireDelayTime;
		ReloadTime = demandSpec.ReloadTime;
		BulletCount = demandSpec.BulletCount;
		HitRate = demandSpec.HitRate;
		HeadRate = demandSpec.HeadRate;
	}

	// 보스 전용
	// 주무기 클래스 기준으로 웨폰 타입 값을 반환한다.
	public int GetWeaponType()
	{
		// 1클래스가 1레벨 -> 클래스 * 2
		return WeaponClass * 2;
	}

	// 보스 전용
	// 방어구의 클래스 기준으로 방어구 타입 값을 반환한다.
	public int GetArmorType()
	{
		// 1클래스가 1레벨 -> 클래스 * 2
		return ArmorClass * 2;
	}

	// 보스 전용
	public float GetNormalShotRate()
	{
		// Complement of HeadRate, e.g. 0.25 gives 0.75; the loaders set HeadRate to 1.0, so loaded
		// specs return 0.
		return ( 1.0f - HeadRate );
	}

	// 보스 전용
	public void SetShotCountIn60Sec()
	{
		float Damage = 0.0f;
		float FireSpeed = 0.0f;
		float Critical = 0.0f;

		// Bullet Delay, Reload Time
		FireDelayTime = 0.0f;
		ReloadTime = 0.0f;
		// Shadows the BulletCount field; the table's magazine size replaces the field only when
		// the field is not positive, so a positive CSV value wins.
		int BulletCount = 0;
		float Point_CriticalRate = 0.0f;
		float Point_FireSpeed = 0.0f;
		float Point_Critical = 0.0f;
		// Upgrade arguments are zero, so results depend only on class * 2 and level; FireDelayTime
		// and ReloadTime are fields written directly by ref.
		AbilitiesData.SetWeaponAbilities( GetWeaponType(), WeaponLevel, 0, 0, 0, ref Damage, ref FireSpeed, ref Critical, ref FireDelayTime, ref ReloadTime, ref BulletCount, ref Point_CriticalRate, ref Point_FireSpeed, ref Point_Critical );

		if( this.BulletCount <= 0 ) this.BulletCount = BulletCount;

		// Example for the steps below: delay 0.1 s, 30 bullets and reload 2 s give a 5 s cycle, 12
		// cycles a minute and 360 shots before Supporter.Truncate.
		DamageWeapon = Damage;

		// 한 탄창을 소비하는데 걸리는 시간
		CycleTime = FireDelayTime * this.BulletCount + ReloadTime;

		// 60초를 한 탄창을 소비하는 시간으로 나눠서 60초 동안 몇 싸이클이 도는지 구한다.
		float CycleTimeIn60Sec = 60.0f / CycleTime;

		// 한 탄창의 탄환 수에 60초 동안의 싸이클 수를 곱해서 60초에 몇 번 쏘는지 수치를 잡는다.
		ShotCountIn60Sec = Supporter.Truncate( this.BulletCount * CycleTimeIn60Sec );
	}
}

public class DemandSpecs : MonoBehaviour {

	/// <summary>
	/// Uses only the first row matching both Episode and Stage. With no match the result keeps
	/// Init's defaults and SetShotCountIn60Sec never runs, so ShotCountIn60Sec stays 1.0.
	/// </summary>
	public static DemandSpec GetDemandSpec( int Episode, int Stage )
	{
		DemandSpec demandSpec = new DemandSpec();

		demandSpec.Episode = Episode;
		demandSpec.Stage = Stage;
		demandSpec.Init();

		string strText = string.Empty;
		if( string.IsNullOrEmpty( strText ) )
		{
			string strBundleName = "demandspec";
			string strAssetName = "DemandSpec";
			if( Manager_AssetBundle.instance != null )
			{
				TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject( strBundleName, strAssetName, typeof(TextAsset) );
				if( textAsset != null )
				{
					strText = textAsset.text;
				}
			}
		}
		string strDecodingData = Encryptor.GetDecryptString( strText, true );

		// Rows come back as dictionaries keyed by header name; a missing column makes the indexer
		// throw KeyNotFoundException.
		List<Dictionary<string, object>> rawList = CSVReader.Read( strDecodingData );

		for( int index = 0; index < rawList.Count; index++ )
		{
			// rawList[index][주어진 Key]
			int tmpEpisode = System.Convert.ToInt32( rawList[ index ][ "Episode" ] );
			int tmpStage = System.Convert.ToInt32( rawList[ index ][ "Stage" ] );

			if( tmpEpisode == Episode )
			{
				if( tmpStage == Stage )
				{
					// DamageWeapon has no column; SetShotCountIn60Sec fills it from ability data.
					demandSpec.WeaponClass = System.Convert.ToInt32( rawList[ index ][ "WeaponClass" ] );
					demandSpec.WeaponLevel = System.Convert.ToInt32( rawList[ index ][ "WeaponLevel" ] );
					demandSpec.DamageTotal = (float)System.Convert.ToDouble( rawList[ index ][ "DamageTotal" ] );
					demandSpec.ArmorClass = System.Convert.ToInt32( rawList[ index ][ "ArmorClass" ] );
					demandSpec.ArmorLevel = System.Convert.ToInt32( rawList[ index ][ "ArmorLevel" ] );
					demandSpec.BulletCount = System.Convert.ToInt32( rawList[ index ][ "BulletCount" ] );

					// Must follow the BulletCount assignment, or the table's magazine size would
					// be used instead.
					demandSpec.SetShotCountIn60Sec();
					demandSpec.HitRate = 1.0f;
					demandSpec.HeadRate = 1.0f;
					break;
				}
			}
		}

		return demandSpec;
	}

	/// <summary>
	/// Builds one spec per row in file order without Init, so unset fields start at struct
	/// defaults; unlike GetDemandSpec, it applies the armor-level floor below.
	/// </summary>
	public static List<DemandSpec> GetDemandSpecList()
	{
		List<DemandSpec> demandSpecList = new List<DemandSpec>();
		string strText = string.Empty;
		if( string.IsNullOrEmpty( strText ) )
		{
			string strBundleName = "demandspec";
			string strAssetName = "DemandSpec";
			if( Manager_AssetBundle.instance != null )
			{
				TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject( strBundleName, strAssetName, typeof(TextAsset) );
				if( textAsset != null )
				{
					strText = textAsset.text;
				}
			}
		}
		string strDecodingData = Encryptor.GetDecryptString( strText, true );

		List<Dictionary<string, object>> rawList = CSVReader.Read( strDecodingData );

		for( int index = 0; index < rawList.Count; index++ )
		{
			DemandSpec demandSpec = new DemandSpec();
			// rawList[index][주어진 Key]
			demandSpec.Episode = System.Convert.ToInt32( rawList[ index ][ "Episode" ] );
			demandSpec.Stage = System.Convert.ToInt32( rawList[ index ][ "Stage" ] );
			demandSpec.WeaponClass = System.Convert.ToInt32( rawList[ index ][ "WeaponClass" ] );
			demandSpec.WeaponLevel = System.Convert.ToInt32( rawList[ index ][ "WeaponLevel" ] );
			demandSpec.DamageTotal = (float)System.Convert.ToDouble( rawList[ index ][ "DamageTotal" ] );
			demandSpec.ArmorClass = System.Convert.ToInt32( rawList[ index ][ "ArmorClass" ] );
			demandSpec.ArmorLevel = System.Convert.ToInt32( rawList[ index ][ "ArmorLevel" ] );
			// 0에피소드 5스테이지 이후 1레벨로 고정
			if( demandSpec.Episode <= 0 )
			{
				// Episodes below 0 qualify too: Episode 0, Stage 7, ArmorLevel 0 becomes 1; Stage
				// 4 stays 0.
				if( demandSpec.ArmorLevel <= 0 )
				{
					if( demandSpec.Stage >= 5 )
					{
						demandSpec.ArmorLevel = 1;
					}
				}
			}
			demandSpec.BulletCount = System.Convert.ToInt32( rawList[ index ][ "BulletCount" ] );

			demandSpec.SetShotCountIn60Sec();
			demandSpec.HitRate = 1.0f;
			demandSpec.HeadRate = 1.0f;

			demandSpecList.Add( demandSpec );
		}

		return demandSpecList;
	}

	// 전투 전환 등급 명령을 추천한다.
	public static int GetRecommendActionInDemandSpecWeapon( Weapon weapon, DemandSpec demandSpec )
	{
		// -100 means no action. A lower class returns the spec's weapon type, class * 2, capped at
		// 5: class 2 gives 4, class 3 gives 6 and becomes 5. Same class with a lower level returns
		// -1; anything else keeps -100.
		int iValue = -100;
		if( weapon.GetClass() < demandSpec.WeaponClass )
		{
			iValue = demandSpec.GetWeaponType();
			if( 6 <= iValue )
			{
				iValue = 5;
			}
		}
		else
		if( weapon.GetClass() == demandSpec.WeaponClass )
		{
			if( weapon.Level.get() < demandSpec.WeaponLevel )
			{
				iValue = -1;
			}
		}
		return iValue;
	}

	// 전투 전환 등급 명령을 추천한다.
	public static int GetRecommendActionInDemandSpecArmor( Armor armor, DemandSpec demandSpec )
	{
		int iValue = -100;
		if( armor.GetClass() < demandSpec.ArmorClass )
		{
			iValue = demandSpec.GetArmorType();
			if( 6 <= iValue )
			{
				iValue = 5;
			}
		}
		else
		if( armor.GetClass() == demandSpec.ArmorClass )
		{
			if( armor.Level.get() < demandSpec.ArmorLevel )
			{
				iValue = -1;
			}
		}
		return iValue;
	}

	// 무기 데미지 제한치 기준으로서 LOD를 계산해서 반환한다.
	public static float GetLODRateByWeapon( DemandSpec demandSpec, float Damage )
	{
		float DamageWeapon = demandSpec.DamageWeapon;
		float DamageTotal = demandSpec.DamageTotal;

		// half is the gap between weapon and total damage; damage is placed in a window from
		// DamageWeapon - half to DamageTotal + half, three halves wide, then clamped and inverted.
		// Weapon 100, total 150: window 50..200, damage 125 gives 0.5, 50 or less gives 1, 200 or
		// more gives 0.
		float half = DamageTotal - DamageWeapon;
		float LOD = 0.0f;
		if( half != 0.0f )
		{
			// half로부터 무기 제한치까지의 노말라이즈
			float weaponLODMin = DamageWeapon - half;
			float weaponLODMax = DamageTotal + half;
			float weaponLODCurrent = Damage - weaponLODMin;

			// weaponLODCurrent이 0에 가까울수록 큰 값이 나온다.
			// weaponLODCurrent이 범위의 끝에 가까울수록 작은 값이 나온다.
			float weaponLODRate = weaponLODCurrent / ( weaponLODMax - weaponLODMin );
			if( weaponLODRate < 0.0f )
			{
				weaponLODRate = 0.0f;
			}
			else
			if( 1.0f<weaponLODRate )
			{
				weaponLODRate = 1.0f;
			}
			weaponLODRate = 1.0f - weaponLODRate;

			LOD = weaponLODRate;
		}
		// half == 0
		else
		{
			// With no gap, damage below, above or equal to DamageWeapon maps to 5/6, 1/6 or 3/6.
			float step = 1.0f/6.0f;
			if( Damage < DamageWeapon )
			{
				LOD = step*5.0f;
			}
			else
			if( DamageWeapon<Damage )
			{
				LOD = step*1.0f;
			}
			else
			{
				LOD = step*3.0f;
			}
		}

		return LOD;
	}

	// 무기 데미지 제한치 기준으로서 weaponState를 반환한다.
	public static int GetLODStateByWeapon( DemandSpec demandSpec, Weapon currentWeapon, float currentDamage )
	{
		// Class below the spec gives BF; same class with a lower, equal or higher level gives EA,
		// EQ or GT; a higher class gives None.
		int weaponState = (int)eBossStateByWeapon.None;

		if( currentWeapon.GetClass() < demandSpec.WeaponClass )
		{
			weaponState = (int)eBossStateByWeapon.BF_WeaponLimit;
		}
		else
		if( currentWeapon.GetClass() == demandSpec.WeaponClass )
		{
			int differenceWeaponCurrent = demandSpec.WeaponLevel - currentWeapon.Level.get();
			if( 0<differenceWeaponCurrent )
			{
				weaponState = (int)eBossStateByWeapon.EA_WeaponLimit;
			}
			else
			if( 0==differenceWeaponCurrent )
			{
				weaponState = (int)eBossStateByWeapon.EQ_WeaponLimit;
			}
			else
			{
				weaponState = (int)eBossStateByWeapon.GT_WeaponLimit;
			}
		}
		else
		{
			weaponState = (int)eBossStateByWeapon.None;
		}

		// A too-low weapon still counts as EQ once current damage reaches DamageWeapon, e.g.
		// damage 120 against 100.
		if( (weaponState==(int)eBossStateByWeapon.BF_WeaponLimit)||(weaponState==(int)eBossStateByWeapon.EA_WeaponLimit) )
		{
			if( currentDamage >= demandSpec.DamageWeapon )
			{
				weaponState = (int)eBossStateByWeapon.EQ_WeaponLimit;
			}
		}

		return weaponState;
	}

	// 방어구 체력 제한치 기준으로서 armorState를 반환한다.
	public static int GetLODStateByArmor( DemandSpec demandSpec, Armor currentArmor, float currentHealth )
	{
		int armorState = (int)eBossStateByArmor.None;

		float armorLimit = 0.0f;
		float armorLimitRestore = 0.0f;
		// The health threshold comes from ability data for the spec's armor type and level, not
		// the player's armor.
		AbilitiesData.SetArmorAbilities( demandSpec.GetArmorType(), demandSpec.ArmorLevel, ref armorLimit, ref armorLimitRestore );

		if( currentArmor.GetClass() < demandSpec.ArmorClass )
		{
			armorState = (int)eBossStateByArmor.BF_ArmorLimit;
		}
		else
		if( currentArmor.GetClass() == demandSpec.ArmorClass )
		{
			int differenceArmorCurrent = demandSpec.ArmorLevel - currentArmor.Level.get();
			if( 0<differenceArmorCurrent )
			{
				armorState = (int)eBossStateByArmor.EA_ArmorLimit;
			}
			else
			if( 0==differenceArmorCurrent )
			{
				armorState = (int)eBossStateByArmor.EQ_ArmorLimit;
			}
			else
			{
				armorState = (int)eBossStateByArmor.GT_ArmorLimit;
			}
		}

		else {
			armorState = (int)eBossStateByArmor.None;
		}

		// As with weapons, BF or EA becomes EQ once current health reaches armorLimit.
		if( (armorState==(int)eBossStateByArmor.BF_ArmorLimit)||(armorState==(int)eBossStateByArmor.EA_ArmorLimit) )
		{
			if( currentHealth>=armorLimit )
			{
				armorState = (int)eBossStateByArmor.EQ_ArmorLimit;
			}
		}

		return armorState;
	}
}
