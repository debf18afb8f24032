/*
 * Sets up and runs one tile-elimination level scene. Awake picks a pet skill cap from the level
 * number and builds the background, props, score bar, pet, hero, monster and target widgets from
 * Resources prefabs; Start then fills tasks, star thresholds and the step count from
 * DataManager.GetGameSetting and charges one energy. During play GetEliminate updates tasks and,
 * once every task is done, flags the board's account manager; AccountEnd then chooses success (at
 * least one star) or failure. The canPlay flag and the two board masks are shared pause state
 * switched by the fail, success, replay and add-move paths. Panels and scene changes are delayed
 * through coroutines so hero and monster animations can play first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameCtr : MonoBehaviour {
	// UI元素
	public GameObject addmovePanel;
	[HideInInspector]
	public GameObject bg;
	public Button btnExitLevel;
	public Button btnReplayLevel;
	public GameObject failedPanel;
	[HideInInspector]
	public Hero heroCtr;
    public Transform mainUICanvas;
	public Transform thirdPanel;
	[HideInInspector]
	public Monster monCtr;
	[HideInInspector]
	public PetManager petManager;
	public GameObject settingPanel;
	public StartAnim startAnim;
	[HideInInspector]
	public StepManamge stepManager;
	[HideInInspector]
	public bool sucess = false;
	public GameObject sucessPanel;
	public XiaochuControler xiaochuController;
    [SerializeField]
	private MoveManager moveManager;
	private PointManager pointManager;
	[SerializeField]
	private GameObject qipanMask;
	[SerializeField]
	private GameObject qipanMask1;
	[SerializeField]
	private Text stepNum;
    public TaskManager taskManager;
	[HideInInspector]
	public PropsManager propsManager;
	public ComboManager comboManager;    
	public GameObject eneryIcon;
	public GameObject pointNotEnough;
	public RectTransform targetBg;
	public Shop shopObj;
	public GameObject loading;
	[HideInInspector]
	public bool canPlay = true;

	/// <summary>
	/// Any level up to 15 (including 0 or below) gets a pet skill cap of 8, later levels 16;
	/// int.Parse throws if DataManager.level is not a number. The shared map object is hidden
	/// before the level UI is built.
	/// </summary>
	private void Awake() {
		int l_level = int.Parse (DataManager.level);
		if (l_level <= 15) {
			DataManager.PetSkillMaxNum = 8;
		} else {
			DataManager.PetSkillMaxNum = 16;
		}
        MapSingle.GetMap().SetActive(false);
		Init();
	}
	
	/// <summary>
	/// SetLevelData must run after Awake's Init, because SetTask only fills tasks that CreateTarget
	/// has already created. One energy is taken on every entry into the scene.
	/// </summary>
	private void Start() {
		Application.targetFrameRate = 60;
		btnExitLevel.onClick.AddListener(BtnExitLevelClick);
		btnReplayLevel.onClick.AddListener(BtnReplayClick);
		SetLevelData();
		DataManager.AddEnery (-1);
	}
	
	/// <summary>
	/// Called after extra moves are granted: grants five steps, clears both masks, re-enables board
	/// input and hides the add-move panel. ResumneGame does not touch canPlay, so it is set here.
	/// </summary>
	public void AddMove() {
		canPlay = true;
		ResumneGame ();
		stepManager.AddStep(5);
		addmovePanel.SetActive (false);
	}
    #region 充能星棋盘变黑

    /// <summary>
    /// 显示棋盘遮罩
    /// </summary>
	public void ShowQiPanMask() {
		// Pairs with HideQiPanMask, which Hero.HitEnd calls when the hit animation ends.
		// HideQiPanMask restarts falling tiles instead of calling setCanplay as ResumneGame does.
		qipanMask.SetActive (true);
		qipanMask1.SetActive (true);
		xiaochuController.pauseQipan ();
	}

    /// <summary>
    /// 隐藏棋盘遮罩
    /// </summary>
	public void HideQiPanMask() {
		qipanMask.SetActive (false);
		qipanMask1.SetActive (false);
		xiaochuController.fallingObject (true, true);
	}

	/// <summary>
    /// 游戏暂停
    /// </summary>
	public void SetPause() {
		canPlay = false;
	}

    /// <summary>
    /// 游戏继续
    /// </summary>
	public void SetPlay() {
		canPlay = true;
	}

	/// <summary>
    /// 继续游戏
    /// </summary>
	public void ResumneGame() {
		qipanMask.SetActive (false);
		qipanMask1.SetActive (false);
		xiaochuController.setCanplay (true);
	}
    #endregion
    public void AddPoints(int num) {
		pointManager.AddPoints (num);
	}
	
	/// <summary>
	/// Does nothing while steps remain; MoveManager's give-up button calls it. The monster hit
	/// plays after 0.5 s and the fail panel appears after 2.5 s.
	/// </summary>
	public void Fail() {
		if (stepManager.StepNum <= 0) {
			addmovePanel.SetActive(false);
			ShowQiPanMask();
			canPlay = false;
			CreateFail();
			StartCoroutine(MonsterHit(0.5f));
			StartCoroutine(ShowFailPanel(2.5f));
		}
	}
	
	private void CreateFail() {
		failedPanel = Instantiate(Resources.Load("Prefabs/FailPanel")) as GameObject;
		RectTransform _fai = failedPanel.GetComponent<RectTransform>();
		// Kept far off-screen at x = -20000 inside thirdPanel until ShowFailPanel calls
		// Failed.ShowFail on it.
		_fai.anchoredPosition3D = new Vector3(-20000, 0, 0);
		_fai.SetParent(thirdPanel);
		_fai.localScale = new Vector3(1, 1, 1);
	}
	
	public void GetEliminate(DataManager.TiledType tiledType, int num) {
		// A step count of exactly 0 still counts, so eliminations from the final move can finish
		// tasks; once the count is negative they are ignored.
		if (stepManager.StepNum >= 0) {
			taskManager.UpdateTask (tiledType, num);
			Results ();
		}
	}
	
	public void Results() {
		// Same condition as ReturnMonsterDie: every task finished and steps not negative.
		if(taskManager.TaskFinished() && stepManager.StepNum >= 0) {
			xiaochuController.getAccountManager().CanAccount = true;
		}
	}
	
	public void AccountEnd() {
		// Success needs one star or more. A level's first clear adds one energy only while energy
		// is below max; the "firstplay"+level key is then set to 1, so later clears add none.
		if (pointManager.GetStarNum() >= 1) {
			SetSucessHammerNum();
			AddPet();
			sucess = true;
			if (DataManager.nowEnery < DataManager.maxEnery) {
				int l_first = PlayerPrefs.GetInt("firstplay" + DataManager.level, 0);
				if (l_first == 0) { // 第一次
					PlayerPrefs.SetInt("firstplay" + DataManager.level, 1);
					DataManager.AddEnery(1);
				}
			}
			canPlay = false;
			SetMaxLevel();
			ShowQiPanMask();
			StartCoroutine(HeroSucess(0.1f));
			StartCoroutine(ShowGameSucess(1.5f));
		} else {
			pointNotEnough.SetActive(true);
			// The notice object is destroyed 1.5 s after it is shown.
			Destroy(pointNotEnough, 1.5f);
			heroCtr.PlayAnim(heroCtr.Failed);
			PointNotEnoughFail();
		}
	}
	
	/// <summary>
	/// Same as Fail but without the monster hit and with a shorter 1.6 s delay before the fail
	/// panel.
	/// </summary>
	public void PointNotEnoughFail() {
		if (stepManager.StepNum <= 0) {
			addmovePanel.SetActive(false);
			ShowQiPanMask();
			canPlay = false;
			CreateFail();
			StartCoroutine(ShowFailPanel(1.6f));
		}		
	}
	
	/// <summary>
	/// Hero.HitMonster uses this to choose the monster's die animation over its is-hit animation.
	/// </summary>
	public bool ReturnMonsterDie() {
		if(taskManager.TaskFinished() && stepManager.StepNum >= 0) {
			return true;
		}
		return false;
	}
	
	private void AddPet() {
		// Only levels 5, 9, 14 and 19 reward a pet, each with a fixed pet id; any other level adds
		// none.
		if (DataManager.level == "5") {
			DataManager.AddPet("y0");	
		} else if(DataManager.level == "9") {
			DataManager.AddPet("r1");
		} else if(DataManager.level == "14") {
			DataManager.AddPet("b3");
		} else if(DataManager.level == "19") {
			DataManager.AddPet("p0");
		}
	}
	
	public void IsShowAddMove() {
		// Fires only when tasks are unfinished and steps are spent; refreshes the add-move panel's
		// task widgets and background, masks the board, and shows the panel from a zero-delay
		// coroutine.
		if (!taskManager.TaskFinished() && stepManager.StepNum <= 0) {
			moveManager.SetAddMoveTarget(taskManager.task);
			moveManager.SetBackground();
			ShowQiPanMask();
			canPlay = false;
			StartCoroutine(AddMoveOrFail(0));
		}
	}
    #region 设置等级
	private void SetMaxLevel() {
		// Unlocks the next level only when the cleared level is at or above the stored max
		// (default 1): with a max of 7, clearing 7 stores 8, while clearing 5 leaves 7.
		int l_maxLevel = PlayerPrefs.GetInt("maxlevel", 1);
		if (int.Parse(DataManager.level) >= l_maxLevel) {
			PlayerPrefs.SetInt("maxlevel", l_maxLevel + 1);
		}
	}
    #endregion
	
	public void PlayPetAnim(DataManager.TiledType tiledType, int actType, bool iHit) {
		// If a pet of this tile type exists it animates and handles the hero itself; otherwise the
		// hero plays its skill directly, but only on a hit.
		bool l_haveType = petManager.HaveTypePet(tiledType);
		if (l_haveType) {
			petManager.PlayPetAnim(tiledType, actType, iHit);
		} else {
			if (iHit) {
				heroCtr.PlayAnim(tiledType);
			}
		}
	}
    #region 游戏重新加载
    /// <summary>
    /// 游戏重新玩
    /// </summary>
	public void RePlay() {
		// An in-place restart needs energy; with none the main scene loads instead. After Reset,
		// AddPoints subtracts the remaining Points, then level data is reloaded and the board is
		// masked again.
		if (DataManager.nowEnery > 0) {
			canPlay = true;
			heroCtr.PlayAnim(heroCtr.Idle);
			sucess = false;
			pointManager.Reset();
			AddPoints(-pointManager.Points);
			addmovePanel.SetActive(false);
			SetLevelData();
			ShowQiPanMask();
		} else {
			LoadScene("main");
		}
	}

	/// <summary>
    /// 读取一个场景
    /// </summary>
	/// <param name="scenename">场景名称.</param>
	public void LoadScene(string scenename) {
		// The null check on loading makes repeat calls during a load do nothing. The target name
		// is stored in DataManager.scenename, the Loading prefab is placed in thirdPanel, and that
		// canvas moves to the Loading sorting layer.
		if (null == loading) {
			DataManager.scenename = scenename;
			loading = Instantiate(Resources.Load("Prefabs/Loading")) as GameObject;
			RectTransform _rtr = loading.GetComponent<RectTransform>();
			_rtr.SetParent(thirdPanel);
			_rtr.anchoredPosition3D = new Vector3(0, 567, 0);
			_rtr.localScale = new Vector3(1, 1, 1);
			thirdPanel.GetComponent<Canvas>().sortingLayerName = "Loading";

			// 发送日志
			if (!sucess) {
				// 失败
				Umeng.GA.FailLevel(DataManager.level);
			} else {
				// 成功
				Umeng.GA.FinishLevel(DataManager.level);
			}
		}
	}
    #endregion
	public void SetLevelData () {
		// GetGameSetting holds (type, count) pairs at indices 0–7 for up to four tasks, the
		// background type at 8 and the step count at 9. SetTask runs first so the add-move widgets
		// copy tasks that are already filled.
		SetTask ();
		moveManager.SetAddMoveTarget(taskManager.task);
		pointManager.SetPoint (new int[]{DataManager.GetStarAndAttri [0], 
			DataManager.GetStarAndAttri [1],
			DataManager.GetStarAndAttri [2]
		});
		stepManager.SetStep(DataManager.GetGameSetting [9]);
	}
	
	public void ShowStartAnim() {
		startAnim.Reset ();
	}
	
	IEnumerator AddMoveOrFail(float time) {
		yield return new WaitForSeconds (time);
		addmovePanel.SetActive (true);
	}
	
	private void BtnExitLevelClick() {
		LoadScene("main");
	}

	IEnumerator LoadMain() {
		yield return new WaitForSeconds (0.7f);
		Application.LoadLevel ("main");
	}

	private void BtnReplayClick() {
		 ReLoad();
	}

	public void ReLoad() {
		// With energy, the game scene reloads through LoadScene after 0.7 s and the energy icon is
		// shown; otherwise the main scene loads.
		if (DataManager.nowEnery > 0) {
			StartCoroutine(ReLoadGame());
			eneryIcon.SetActive(true);
		} else {
			LoadScene("main");
		}
	}
	
	IEnumerator ReLoadGame() {
		yield return new WaitForSeconds (0.7f);
		LoadScene("game");
	}
	
	private void CreateTarget(int index) {
		// Targets stack 60 units apart starting at y = -78: index 0 sits at -78 and index 3 at
		// -258. Each TaskSet is passed to taskManager, so task order follows index.
		targetBg.transform.SetSiblingIndex (0);
		GameObject tar = Instantiate(Resources.Load("Prefabs/LevelTar")) as GameObject;
		tar.GetComponent<RectTransform>().SetParent(thirdPanel, false);
		tar.name = "Tar" + index;
		tar.GetComponent<RectTransform>().SetSiblingIndex(2);
		tar.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -78 - index * 60);
		taskManager.CreateTask(tar.GetComponent<TaskSet>());
	}
    /// <summary>
    /// 获取任务类型
    /// </summary>
    /// <param name="oType"></param>
    /// <returns></returns>
	private DataManager.TiledType GetTaskType(int oType) {
		// Codes 0–14 map to tile types; any other code falls back to Leave, the same as code 0.
		if (oType == 0) {
			return DataManager.TiledType.Leave;
		} else if (oType == 1) {
			return DataManager.TiledType.Water;
		} else if (oType == 2) {
			return DataManager.TiledType.Flower;
		} else if (oType == 3) {
			return DataManager.TiledType.Strawberry;
		} else if (oType == 4) {
			return DataManager.TiledType.Mush;
		} else if (oType == 5) {
			return DataManager.TiledType.Swamp;
		} else if (oType == 6) {
			return DataManager.TiledType.Diamond;
		} else if (oType == 7) {
			return DataManager.TiledType.Box;
		} else if (oType == 8) {
			return DataManager.TiledType.Bomb;
		} else if (oType == 9) {
			return DataManager.TiledType.FruitBasket;
		} else if (oType == 10) {
			return DataManager.TiledType.Damage;
		} else if (oType == 11) {
			return DataManager.TiledType.Ice;
		} else if (oType == 12) {
			return DataManager.TiledType.JellyBlame;
		} else if (oType == 13) {
			return DataManager.TiledType.Bulb;
		} else if (oType == 14) {
			return DataManager.TiledType.Web;
		}
		return DataManager.TiledType.Leave;
	}
	public IEnumerator HeroSucess(float time) {
		yield return new WaitForSeconds (time);
		heroCtr.PlayAnim (heroCtr.Sucess);
	}
	private void Init() {
    	// The order matters: the managers must exist before InitTarget creates tasks, and InitBg
    	// must create bg before InitHero and InitMonster parent to it.
    	taskManager = new TaskManager();
		stepManager = new StepManamge(stepNum);
		moveManager.GameCtr = this;
		InitBg (DataManager.GetGameSetting [8]);
		InitProps();
		InitPoint ();
		InitPet ();
		InitHero ();
		InitMonster ();
		InitTarget ();
	}
	
	private void InitBg(int BgType) {
		qipanMask.transform.SetSiblingIndex (0);
		// The background type picks the prefab, e.g. type 2 loads Prefabs/Bg2.
		bg = Instantiate (Resources.Load ("Prefabs/Bg" + BgType.ToString())) as GameObject;
		bg.GetComponent<RectTransform>().SetParent (mainUICanvas, false);
		bg.GetComponent<RectTransform>().SetSiblingIndex (1);
	}

	private void InitPoint() {
		GameObject pointBg = Instantiate (Resources.Load ("Prefabs/PointBg")) as GameObject;
		pointBg.GetComponent<RectTransform>().SetParent (mainUICanvas, false);
		pointBg.GetComponent<RectTransform>().SetSiblingIndex (3);
		// SetLevelData later calls SetPoint on this instance, so InitPoint must run during Awake.
		pointManager = pointBg.GetComponent<PointManager>();
		pointManager.Reset();
	}
	
	private void InitProps() {
		GameObject props = Instantiate (Resources.Load ("Prefabs/Props")) as GameObject;
		props.GetComponent<RectTransform>().SetParent (thirdPanel, false);
		props.GetComponent<RectTransform>().SetSiblingIndex (0);
		qipanMask1.transform.SetSiblingIndex (1);
		propsManager = props.GetComponent<PropsManager> ();
		propsManager.gameCtr = this;
	}
	
	private void InitPet() {
		GameObject pet = Instantiate (Resources.Load ("Prefabs/Pet")) as GameObject;
		pet.GetComponent<RectTransform>().SetParent (mainUICanvas, false);
		pet.GetComponent<RectTransform>().SetSiblingIndex (8);
		petManager = pet.GetComponent<PetManager>();
	}

	private void InitHero() {
		GameObject hero = Instantiate (Resources.Load ("Prefabs/Hero")) as GameObject;
		hero.GetComponent<RectTransform>().SetParent (bg.transform, false);
		hero.GetComponent<RectTransform>().SetSiblingIndex (30);
		heroCtr = hero.GetComponent<Hero>();
		heroCtr.GameCtr = this;
	}
	
	private void InitMonster() {
		GameObject mon = Instantiate (Resources.Load ("Prefabs/Monster/" + GetMonster())) as GameObject;
		RectTransform _rt = mon.GetComponent<RectTransform>();
		_rt.SetParent (bg.transform, false);
		_rt.SetSiblingIndex (30);
		_rt.anchoredPosition3D = new Vector3(_rt.anchoredPosition3D.x, _rt.anchoredPosition3D.y, 1);
		monCtr = mon.GetComponent<Monster>();
		monCtr.GameCtr = this;
	}
	
	private void InitTarget() {
		// Odd indices 1, 3, 5 and 7 hold target counts. targetBg grows by 100 per slot (138, 238,
		// 338, 438), and the last nonzero slot sets it: counts only in slots 0 and 2 give 338 for
		// two targets.
		if (DataManager.GetGameSetting[1] != 0) {
			CreateTarget(0);
			targetBg.sizeDelta = new Vector2(121, 138);
		}
		if (DataManager.GetGameSetting[3] != 0) {
			CreateTarget(1);	
			targetBg.sizeDelta = new Vector2(121, 238);
		}
		if (DataManager.GetGameSetting[5] != 0) {
			CreateTarget(2);	
			targetBg.sizeDelta = new Vector2(121, 338);
		}
		if (DataManager.GetGameSetting[7] != 0) {
			CreateTarget(3);
			targetBg.sizeDelta = new Vector2(121, 438);
		}
		startAnim.CreateTar(
			DataManager.GetGameSetting[0],
			DataManager.GetGameSetting[1],
			DataManager.GetGameSetting[2],
			DataManager.GetGameSetting[3],
			DataManager.GetGameSetting[4],
			DataManager.GetGameSetting[5],
			DataManager.GetGameSetting[6],
			DataManager.GetGameSetting[7]);
	}
	
	IEnumerator MonsterHit(float time) {
		yield return new WaitForSeconds (time);
		monCtr.PlayAnim(monCtr.Mon_Hit);
	}
	
	private void SetTask() {
		// Task i takes its type from GetGameSetting[2i] and its count from [2i+1]; task 1 uses
		// indices 2 and 3. Null entries are skipped.
		for (int i = 0; i < taskManager.task.Count; i ++) {
			if (taskManager.task[i] != null) {
				taskManager.task[i].SetTask(GetTaskType(DataManager.GetGameSetting[i * 2]),
					DataManager.GetGameSetting[i * 2 + 1]);
			}
		}
	}
	
	IEnumerator ShowFailPanel(float time) {
		yield return new WaitForSeconds (time);
		// Stops the music on the object tagged "music" before the fail panel shows.
		GameObject.FindGameObjectWithTag("music").GetComponent<MusicPlay> ().StopMusic ();
		failedPanel.GetComponent<Failed>().ShowFail();
	}
	
	public IEnumerator ShowGameSucess(float time) {
		yield return new WaitForSeconds (time);
		// 排行榜上传和本地保存星数
		ReportAndSaveStar();
		sucessPanel.SetActive (true);
		sucessPanel.GetComponent<SucessPanel> ().SetSucessType (pointManager.GetStarNum());
		GameObject.FindGameObjectWithTag("music").GetComponent<MusicPlay> ().StopMusic ();
		heroCtr.PlaySucessMusic ();
	}

	/// <summary>
    /// 排行榜上传和本地保存星数
    /// </summary>
	private void ReportAndSaveStar() {
		pointManager.SaveLevelStarNum();
		// The per-level best score under "levelMaxPoints"+level rises only on a strictly higher
		// score. The leaderboard name is DataManager.leaderBoard followed by the level.
		int l_maxPoint = PlayerPrefs.GetInt("levelMaxPoints" + DataManager.level, 0);
		if (pointManager.Points > l_maxPoint) {
			PlayerPrefs.SetInt("levelMaxPoints" + DataManager.level, pointManager.Points);
		}
			
		KTPlayLeaderboard.ReportScore (pointManager.Points, DataManager.leaderBoard + DataManager.level, this, OnLeaderboard);
	}

	private void SetSucessHammerNum() {
		int l_level = int.Parse(DataManager.level);
		// Clearing any level above 4 sets the hammer count back to 3.
		if(l_level > 4) {
			DataManager.hammerNum = 3;
		}
	}
	
	private void OnLeaderboard(string param){
		KTPlayLeaderboard.KTLeaderboardCallbackParams param_clb = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
		switch( param_clb.leaderboardEventResult ){
		case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.SUCCESS_SUBMIT:
			break;
		case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.FAILED:
			KTError param_Error = param_clb.playError;
			break;
		}
	}
	
	private string GetMonster() {
		// Levels 0–14 use grass, 15–55 snow, 56–95 desert, all others grass. Random.Range(0, 5)
		// excludes 5, so level 20 loads one of snow0 to snow4.
		int l_level = int.Parse (DataManager.level);
		if (l_level >= 0 && l_level <= 14) {
			return "grass" + UnityEngine.Random.Range(0, 5).ToString();
		} else if (l_level >= 15 && l_level <= 55) {
			return "snow" + UnityEngine.Random.Range(0, 5).ToString();
		} else if (l_level >= 56 && l_level <= 95) {
			return "desert" + UnityEngine.Random.Range(0, 5).ToString();
		} else {
			return "grass" + UnityEngine.Random.Range(0, 5).ToString();
		}
	}
	
	private void OnApplicationQuit() {
		// Saves DataManager.totalrotation under "lastpos" when the app quits.
		PlayerPrefs.SetFloat ("lastpos", DataManager.totalrotation);
	}
	
	public TaskManager getTaskManager() {
		return taskManager;
	}

	public void ShowShop() {
		// The shop panel is created once and reused; gold is refreshed each time it opens.
		if (null == shopObj) {
			shopObj = (Instantiate (Resources.Load ("Prefabs/ShopPanel")) as GameObject).GetComponent<Shop>();
			RectTransform _rt = shopObj.GetComponent<RectTransform>();
			_rt.anchoredPosition3D = Vector3.zero;
			_rt.SetParent(thirdPanel);
			_rt.SetSiblingIndex(11);
			_rt.localScale = new Vector3(1, 1, 1);
		} 
		shopObj.gameObject.SetActive (true);
		shopObj.ShowGold ();
	}
}
