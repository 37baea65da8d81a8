/*
 * Declares a component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class Inventory_WeaponPart : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
