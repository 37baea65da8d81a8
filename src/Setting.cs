/*
 * Global option switches kept as static fields; all five start false.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
	public static bool	OnAudioBGM;
	public static bool	OnAudioEffect;
	public static bool	OnBlood;
	public static bool	OnSaveDataFee;
	public static bool	OnVibration;
}
