/*
 * Slides a leaderboard panel in and out and fills it with world or friend rankings for the current
 * level. Start wires the list button and the two toggles. Each fetch first reports the player's
 * saved best score for the level, then asks for a page of ten entries. The reply comes back
 * through a callback that parses it and hands the items to setList. The friend tab needs a login;
 * without one it opens the login view, and the fetch goes on in onAccountManager once the login
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class ListManager : MonoBehaviour
{
    public Button btnList;
    [SerializeField]
    private Image btnListText;
    public Sprite openSprite;
    public Sprite closeSprite;
    /// <summary>
    /// True while the panel is slid in; BtnListClick flips it and Reset clears it.
    /// </summary>
    private bool open = false;
    public SetListItem setList;

    public Toggle WorldList;
    public Toggle FriendList;
    public bool isWorldList = true;

    void Start()
    {
        btnList.onClick.AddListener(BtnListClick);
        WorldList.onValueChanged.AddListener(WorldListClick);
        FriendList.onValueChanged.AddListener(FriendListClick);
    }

    /// <summary>
    /// A toggle also fires with isOn false when it turns off, so only the toggle being switched on
    /// does any work.
    /// </summary>
    void WorldListClick(bool isOn)
    {
        if (isOn)
        {
            isWorldList = isOn;
            setList.SetLoading();
            // The best score is saved per level under "levelMaxPoints" plus the level string, and
            // reads as 0 when none is saved.
            int Point = PlayerPrefs.GetInt("levelMaxPoints" + DataManager.level, 0);
            // The board id is the shared prefix joined to the level string, so each level has its
            // own board.
            KTPlayLeaderboard.ReportScore(Point, DataManager.leaderBoard + DataManager.level, this, onLeaderboard);

            KTPlayLeaderboard.GlobalLeaderboard(DataManager.leaderBoard + DataManager.level, 0, 10, this, onLeaderboard);
            // Moving the other toggle to sibling index 0 makes it draw first, behind this one.
            FriendList.transform.SetSiblingIndex(0);
        }

    }

    void FriendListClick(bool isOn)
    {
        if (isOn)
        {
            
            bool log = KTAccountManager.IsLoggedIn();
            if (log)
            {

                isWorldList = !isOn;
                setList.SetLoading();
                int Point = PlayerPrefs.GetInt("levelMaxPoints" + DataManager.level, 0);
                KTPlayLeaderboard.ReportScore(Point, DataManager.leaderBoard + DataManager.level, this, onLeaderboard);

                KTPlayLeaderboard.FriendsLeaderboard(DataManager.leaderBoard + DataManager.level, -1, 10, this, onFriendLeaderboard);
                WorldList.transform.SetSiblingIndex(0);
            }
            else
            {
                // The friend fetch is left to onAccountManager, which runs when the login view
                // reports back.
                KTAccountManager.ShowLoginView(true, this, onAccountManager);
            }
        }
       
    }

    void BtnListClick()
    {
        if (!open)
        {
            open = true;
            // When opening, the icon changes at once; when closing, it waits for the slide to end
            // in MoveEnd.
            btnListText.sprite = closeSprite;
            ShowList();
            setList.SetLoading();
            // Opening always loads the world board, whichever toggle is on.
            KTPlayLeaderboard.GlobalLeaderboard(DataManager.leaderBoard + DataManager.level, 0, 10, this, onLeaderboard);
        }
        else
        {
            open = false;
            HideList();
        }

    }

    void ShowList()
    {
        // Slides x to 0 over 0.3 seconds; y stays at 19.23 in both the shown and hidden positions.
        this.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 19.23f), 0.3f);
    }

    void HideList()
    {
        this.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-543.93f, 19.23f), 0.3f).OnComplete(MoveEnd);
    }

    void MoveEnd()
    {
        btnListText.sprite = openSprite;
    }

    public void Reset()
    {
        open = false;
        btnListText.sprite = openSprite;
        // Snaps straight to the hidden position with no tween, so MoveEnd is not involved.
        this.GetComponent<RectTransform>().anchoredPosition = new Vector2(-543.93f, 19.23f);
    }
    /// <summary>
    /// Both the report-score and global-board calls pass this callback; only a global-board result
    /// reaches the list, and replies of any other event type are ignored.
    /// </summary>
    void onLeaderboard(string param)
    {
		
        /* 解析返回的参数 */
        KTPlayLeaderboard.KTLeaderboardCallbackParams Params = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
		/* 对应的是GlobalLeaderboard接口 */
		if (Params.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KT_PLAY_LEADERBOARD_RESULT_GLOBAL_LEADERBOARD){
			
        	/* 结果集对象 */
			KTPlayLeaderboard.KTLeaderboardPaginator pager = Params.globalLeaderboardPaginator;
			/* 一页的数据 */
            
            ArrayList paginators = pager.items;
            // The page's raw items go straight to setList, which decides how to show them.
            setList.SetItem(paginators);
			int count = paginators.Count;

		}
    }
    void onFriendLeaderboard(string param)
    {
		/* 解析返回的参数 */
		KTPlayLeaderboard.KTLeaderboardCallbackParams Params = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
		/* 对应的是FriendsLeaderboard接口 */
		if (Params.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KT_PLAY_LEADERBOARD_RESULT_FRIEND_LEADERBOARD){ 
			
        	/* 结果集对象 */
			KTPlayLeaderboard.KTLeaderboardPaginator  pager = Params.friendLeaderboardPaginator;
			/* 一页的数据 */
			ArrayList  paginators = pager.items;
            setList.SetItem(paginators);
			
		} 
    }
    
    void onAccountManager (string param)
    {
		/* 解析返回的参数 */
		KTAccountManager.KTAccountManagerCallbackParams Params = new KTAccountManager.KTAccountManagerCallbackParams(param);
		/* 对应的是登陆成功的事件 */
		if (Params.accountManagerEventResult == KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KT_ACCOUNT_MANAGER_EVENT_USER_LOGIN){
			
			// Only a successful login continues here; it repeats the report-then-fetch of the
			// logged-in friend path.
			KTUser user = Params.oneUser;

            int Point = PlayerPrefs.GetInt("levelMaxPoints" + DataManager.level, 0);
            KTPlayLeaderboard.ReportScore(Point, DataManager.leaderBoard + DataManager.level, this, onLeaderboard);

            KTPlayLeaderboard.FriendsLeaderboard(DataManager.leaderBoard + DataManager.level, -1, 10, this, onFriendLeaderboard);


		} 
		/* 对应出错的事件 */
		if (Params.accountManagerEventResult == KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KT_ACCOUNT_MANAGER_EVENT_ON_ERROR){
			
			// On error the value is read but no friend board is requested.
			KTError  error = Params.playError;
			
		}
    }
}
