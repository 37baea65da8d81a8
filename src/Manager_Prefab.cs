/*
 * Empty MonoBehaviour; its Start and Update do nothing when attached.
 */
using UnityEngine;

public class Manager_Prefab : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
