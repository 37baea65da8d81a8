// The project's own request envelope (missing from the tree): the request key, client-side data for the reply handler, the time stamp that tells two requests of one key apart, and the posted form.
using UnityEngine;
using System.Collections.Generic;

public class DataPack
{
	public string Key;
	public List<object> Data;
	public string iTime;
	public WWWForm wwwform;

	private static long LastTime = 0;

	public DataPack(string key, List<object> data, string itime)
	{
		Key = key;
		Data = data;
		if( Data == null ) Data = new List<object>();

		// Every caller passes an empty iTime: a stamp of its own lets a second request of the same
		// key go out while the first is still waiting for its reply.
		iTime = itime;
		if( string.IsNullOrEmpty(iTime) ) iTime = GetNewTime();
	}

	static string GetNewTime()
	{
		long TmpTime = System.DateTime.Now.Ticks;
		if( TmpTime <= LastTime ) TmpTime = LastTime + 1;
		LastTime = TmpTime;
		return TmpTime.ToString();
	}
}
