/*
 * Finds this scene's single manager lazily and exposes two player transforms that other code can
 * place on the league map.
 */
using UnityEngine;

public class Mng_LeagueMap : MonoBehaviour
{
	private static Mng_LeagueMap s_Instance = null;
	public static Mng_LeagueMap instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Mng_LeagueMap)) as Mng_LeagueMap;
			}

			return s_Instance;
		}
	}

	public Transform Tf_Player0;
	public Transform Tf_Player1;

}
