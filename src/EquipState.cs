public class EquipState
{
	//장착 장비
	public SInt	CharacterType;	//캐릭터
	public SInt WeaponType;		//무기
	public SInt ArmorType;		//방어구
	public SInt BulletType;		//탄환

	//장착 룬
	public SInt RuneCode0;		//무기 슬롯
	public SInt RuneCode1;		//방어구 슬롯
	public SInt RuneCode2;		//탄환 슬롯

	public EquipState(){
		Init();
	}
	
	public void Init(){
		//-- 장착장비 --//
		CharacterType.set(0);
		WeaponType.set(0);
		ArmorType.set(0);
		BulletType.set(0);
		
		//-- 장착룬 --//
		RuneCode0.set(-1);
		RuneCode1.set(-1);
		RuneCode2.set(-1);

	}
	//장착한 룬을 등록한다.
	public void SetRuneCode(int SlotIndex, int Code){
		// Slot numbers other than 0, 1 and 2 are ignored and change nothing.
		switch(SlotIndex){
		case 0:		RuneCode0.set(Code);		break;
		case 1:		RuneCode1.set(Code);		break;
		case 2:		RuneCode2.set(Code);		break;
		}
	}
	//룬 슬롯의 Index에 해당하는 코드값을 가져온다.
	public int GetRuneCode(int SlotIndex){
		// An unknown slot number returns -1, the same value as an empty slot.
		int value = -1;
		switch(SlotIndex){
		case 0:		value = RuneCode0.get();		break;
		case 1:		value = RuneCode1.get();		break;
		case 2:		value = RuneCode2.get();		break;
		}
		return value;
	}
}
