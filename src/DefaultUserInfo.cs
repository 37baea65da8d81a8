// The project's own snapshot of the local user (missing from the tree): the identity fields that server requests send.
using UnityEngine;

public class DefaultUserInfo
{
	public string userID;
	public string playerName;
	public string facebookID;
	public string imageURL;
	public string osID;
	public string flag;

	public DefaultUserInfo()
	{
		userID = GameData.user.UserID.get();
		playerName = GameData.user.GetPlayerName();

		facebookID = "-";
		if( Manager_Facebook.instance != null && Manager_Facebook.instance.IsLogIn() )
		{
			facebookID = Manager_Facebook.instance.ID.get();
		}

		// An image URL may hold '=', which the server texts carry as CV.ReplaceKey; rankings give it back
		// with the marker, and the client restores it (CVLeaderBoard.GetRanker).
		imageURL = GameData.user.imageURL();
		if( imageURL == null ) imageURL = string.Empty;
		imageURL = imageURL.Replace("=", CV.ReplaceKey);
		osID = GameData.user.osID();
		flag = GameData.user.FlagName.get();
	}
}
