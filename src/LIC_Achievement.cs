/*
 * Holds an inspector-assigned array of AchievementSlot components and no logic.
 */
using UnityEngine;

public class LIC_Achievement : MonoBehaviour
{
	public AchievementSlot[]	slots;
}
