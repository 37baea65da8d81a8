// The project's own in-flight request record (missing from the tree): GameServerManager's retry loop matches it on (Key, iTime).
using UnityEngine;

public class SendDataInfo
{
	public string Key;
	public string iTime;

	public SendDataInfo(string key, string itime)
	{
		Key = key;
		iTime = itime;
	}
}
