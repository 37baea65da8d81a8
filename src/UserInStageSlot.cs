/*
 * Behaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;

public class UserInStageSlot : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
