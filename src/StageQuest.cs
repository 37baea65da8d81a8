/*
 * Pairs a quest type with a float goal; the constructor simply stores both values.
 */
using Procurios.Public;
using UnityEngine;

//--------------------------------------------------------------------------------
// 스테이지 퀘스트
//--------------------------------------------------------------------------------
public struct StageQuest
{
	public StageQuestType	Type;
	public float			Goal;

	public StageQuest(StageQuestType T, float G) {
		Type = T;
		Goal = G;
	}
}
