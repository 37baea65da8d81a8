/*
 * Renders one row of rank class entries. Init stores the row index, and Renew gives each non-null
 * slot i the entry Index * 3 + i, so row 2 gives slots 0, 1 and 2 the entries 6, 7 and 8.
 */
using System;
using UnityEngine;

public class LIC_RankClassInfo : MonoBehaviour
{
	public RankClassInfo[] RankClassInfos;

	int Index;

	public void Init(int TmpIndex, Rect ClipplingRect)
	{
		Index = TmpIndex;
		Renew();
		Supporter.SetAllChildTextToClipping(this.transform, ClipplingRect);
	}

	public void Renew()
	{
		if (RankClassInfos != null)
		{
			for (int i = 0; i < RankClassInfos.Length; i++)
			{
				if (RankClassInfos[i] != null)
				{
					RankClassInfos[i].Renew(Index *3 + i);
				}
			}
		}
	}
}
