/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class UI_EquipWeaponParts : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}

}
