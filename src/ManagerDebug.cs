/*
 * Finds the scene's ManagerDebug lazily as a shared instance; both Log overloads have empty
 * bodies, so calls have no effect.
 */
using UnityEngine;

public class ManagerDebug : MonoBehaviour
{
	private static ManagerDebug s_Instance = null;
	public static ManagerDebug instance
	{
		get
		{
			// While nothing is cached, each access searches the scene again and returns null if
			// none exists.
			if (s_Instance == null)
			{
				// 対象のスクリプトを持ったGameObjectを探し、見つかったら１個目を返す				
				s_Instance = FindObjectOfType(typeof(ManagerDebug)) as ManagerDebug;
			}

			return s_Instance;
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public void Log(string title, string message)
	{
	}

    public void Log(string message)
    {
    }
}
