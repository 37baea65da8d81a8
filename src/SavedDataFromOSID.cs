// The project's own row of the loadDataOSID reply (missing from the tree): a save bound to the OS account, for the player to pick.
using UnityEngine;

public class SavedDataFromOSID
{
	public string userID;
	public int Level;
	public System.DateTime SavedTime;

	public SavedDataFromOSID()
	{
		userID = string.Empty;
		Level = 0;
		SavedTime = new System.DateTime();
	}
}
