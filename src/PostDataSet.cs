// The project's own request field (missing from the tree): one key/value pair that Mng_Encryption.GetHash encodes.
using UnityEngine;

public class PostDataSet
{
	public string Key;
	public string Value;

	public PostDataSet(string key, string value)
	{
		Key = key;
		Value = value;
	}

	public PostDataSet(string key, int value)
	{
		Key = key;
		Value = value.ToString();
	}

	public PostDataSet(string key, float value)
	{
		Key = key;
		Value = value.ToString();
	}
}
