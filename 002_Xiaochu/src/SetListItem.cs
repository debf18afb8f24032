/*
 * Fills leaderboard rows found in Start. SetLoading shows the loading text and blanks each row.
 * SetItem hides the text and writes rank, nickname and score from KTUser entries.
 */
using UnityEngine;
using System.Collections;

public class SetListItem : MonoBehaviour 
{
	ListItem[] listItem;
	public GameObject loadingText;
	void Start () 
	{
		listItem = GetComponentsInChildren<ListItem> ();
	}
	public void SetLoading()
	{
		loadingText.SetActive (true);
		for(int i=0;i<listItem.Length;i++)
		{
			listItem[i].Set(new string[]{string.Empty,string.Empty,string.Empty});		
		}

	}
	public void SetItem(ArrayList users)
	{
		loadingText.SetActive (false);
		for (int i = 0; i < listItem.Length; i++) {
			if(i<users.Count)
			{
				KTUser user=(KTUser)users[i];
				// Rows 0 to 2 leave the rank column empty. Rows beyond users.Count keep their old
				// text.
				if(i<=2)
				{
					listItem[i].Set(new string[]{string.Empty,user.nickname.ToString(),user.score.ToString()});		
				}
				else
				{
					listItem[i].Set(new string[]{user.rank.ToString(),user.nickname.ToString(),user.score.ToString()});		
				}
			}
		}
	}
}
