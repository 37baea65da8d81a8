// The project's own in-flight request record (missing from the tree): GameServerManager's retry loop matches it on (Key, iTime).
using UnityEngine;

public class SendDataInfo
{
	public string Key;
	public string iTime;
	// Tries of this request that came back with a network error.
	public int FailCount;

	public SendDataInfo(string key, string itime)
	{
		Key = key;
		iTime = itime;
	}
}
