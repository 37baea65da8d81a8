/*
 * Lists saved data entries and lets the user load one. Init builds the scroll list items from a
 * prefab once, storing each entry's index in the item's Data and its userID in listIDs. A click
 * maps the item back to an ID, hides the list and asks for confirmation. LoadData requests that ID
 * from the game server and hides, while Cancel shows the list again. Hiding without loading tells
 * the play tutorial not to load the data.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox_LoadUserDataFromOSID : MessageBox_Parent
{
	public GameObject UI;
	public UIScrollList scrollList;
	public LIC_LoadUserDataFromOSID Prefab_LIC_LoadUserDataFromOSID;

	private SString SelectedID;
	private bool OnLoad = false;

	private List<string> listIDs = new List<string>();

	public void Init(List<SavedDataFromOSID> listSavedDataFromOSID)
	{
		InitPopupParent();

		GameObject TmpNewBlock = AManager.instance.CreateBlock(transform, 0.9f);
		if(TmpNewBlock != null)	TmpNewBlock.transform.parent = UI.transform;

		OnLoad = false;

		// Items are built only while the list is empty, so a later Init keeps the first list.
		if(scrollList.Count <= 0)
		{
			// The prefab is active only while cloning, so the copies start active, and it is
			// deactivated again afterwards.
			Prefab_LIC_LoadUserDataFromOSID.gameObject.SetActive(true);

			Rect ClipRect = Supporter.GetClipplingRect(scrollList);
			scrollList.positionItemsImmediately = true;

			for(int i=0; i<listSavedDataFromOSID.Count; ++i)
			{
				LIC_LoadUserDataFromOSID NewObj = (LIC_LoadUserDataFromOSID)Instantiate(Prefab_LIC_LoadUserDataFromOSID, CVPlay.GetPositionOfPoolingObjects(), Quaternion.identity);
				if(NewObj != null)
				{
					NewObj.Renew(listSavedDataFromOSID[i], ClipRect);

					UIListItemContainer UIC = NewObj.GetComponent<UIListItemContainer>();
					if(UIC != null)
					{
						UIC.MakeChild(UIC.gameObject);
						// Data holds the index that Click_ScrollListItem uses to read listIDs.
						UIC.Data = i;
						scrollList.AddItem(UIC);

						listIDs.Add(listSavedDataFromOSID[i].userID);
					}
				}
			}
			scrollList.UpdateCamera();
			scrollList.repositionOnEnable = false;

			scrollList.SetSelectedItem(0);
			
			Prefab_LIC_LoadUserDataFromOSID.gameObject.SetActive(false);
		}
	}

	private void Click_ScrollListItem()
	{
		UIListItemContainer TmpUIC = scrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		int SelectedIndex = (int)TmpUIC.Data;

		// An index outside listIDs is ignored.
		if(SelectedIndex >= 0 && SelectedIndex < listIDs.Count)
		{
			SelectedID.set(listIDs[SelectedIndex]);

			UI.SetActive(false);
			Mng_MessageBox.instance.OKCancel(Localization.instance.Get("QLoadDataFromOSID"), gameObject, "LoadData", gameObject, "Cancel");
		}
	}

	void LoadData()
	{
		OnLoad = true;

		GameServerManager.Instance.LoadData(SelectedID.get(), "-", 0);

		Hide();
	}

	void Cancel()
	{
		UI.SetActive(true);
	}

	protected override void HideListener()
	{
		// OnLoad is set only by LoadData, so any other way of closing counts as declining the
		// data.
		if(!OnLoad && Manager_Tutorial_Play.instance != null)
		{
			Manager_Tutorial_Play.instance.DontLoadGooglePlayData();
		}
	}
}
