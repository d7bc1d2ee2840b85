/*
 * Runs one puzzle round from the player's saved selection. Start reads the chosen level from a
 * Resources XML table, sets up the board, the tip overlay and the pieces with its map and block
 * indexes, starts a one-second countdown and wires the buttons. Update refreshes the counters
 * every frame, handles Escape and, once the board is full, runs a single finish sequence that
 * locks input, plays effects and pays rewards. Tips compare the colours now on the board with the
 * stored solution in BlockSplitManager and reveal the next piece not yet placed right. Tutorial
 * flags in the profile decide whether the back, settings, restart and tip buttons act.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Advertisements;

public class MainGameControl : MonoBehaviour
{
    public static DateTime currentDataTime = DateTime.Now;

    public static MainGameControl instance;
	[HideInInspector]
	public List<GameLevel> GameLevelList = new List<GameLevel>();
	[Header("游戏关卡")]
	public int Level;

	public static bool isWatchAdForTip = false;
	public GameMap gameMap = new GameMap ();
	public MapTips mapTips = new MapTips();
	public DrawBlockComponent drawBlock = new DrawBlockComponent();
	/// <summary>
	/// Reused on each pass of the Restart loops to reach the current piece's home position.
	/// </summary>
	private DragSprite dragSprite;
	public Text tipsCount;
	public Text starCount;
	public Text coinsCount;
	public Text NowLevel;
	public Button GetTipsBtn;

	public int totalSecond = 180;
	public GameState gameState = GameState.None;
	/// <summary>
	/// 胜利游戏结束面板
	/// </summary>
	public GameObject GameOverPanel;
	/// <summary>
	/// 退出面板
	/// </summary>
	public GameObject ExitDialog;
	public GameObject moreGame;

	public GameObject dialogBg;
	public GameObject DailyTaskGameOver;

	[HideInInspector]
	public int MapIndex;
	[HideInInspector]
	public int BlockIndex;
	public GameObject middle;
	public Transform SettingsBg;
	/// <summary>
	/// Index of the next solution piece a tip will reveal; Restart sets it back to 0.
	/// </summary>
	int NowTipCount;
	/// <summary>
	/// One entry per solution piece, filled by CheckBlock with the board cells that now carry that
	/// piece's colour.
	/// </summary>
	string[] blockList;

	/// <summary>
	/// Static, so it keeps its value across scene loads; set when clearing level index 14 unlocks
	/// the next tier.
	/// </summary>
	public static bool isForceToLevelSelect = false;

	public Animation MapAnimation;
	/// <summary>
	/// Update sees the full board on every frame after completion, so this flag limits the finish
	/// sequence and its rewards to one run.
	/// </summary>
	bool IsPlayOnce = false;
	[SerializeField]
	private int leaveSecond;

	public LevelType selectLevelType;
	public GameType selectGameType;
	/// <summary>
	/// First letter of the level type's name, used in the level label; for example Easy with
	/// SelectMap 2 shows "E-3".
	/// </summary>
	string leveltype;
    public Button settingBtn;
	public Button BackBtn;
	public Button RestartBtn;
	public Animation LightAnimation;

	public GameObject Shop;

	/// <summary>
	/// Set once any tip has been shown.
	/// </summary>
	public bool isTouchTip = false;

	public ParticleTest paticle;

    /// <summary>
    /// Copied from the profile in DestoryComponent; 0 means the first tutorial has not been
    /// finished, which changes what the buttons do.
    /// </summary>
    public int isFirstGuide;

    public int isFirstTipGuide;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Must be set before DoCountDown starts, since the coroutine only decrements it.
        leaveSecond = totalSecond;
        IsPlayOnce = true;
        gameState = GameState.Playing;

        // Loads the level table and builds the board; the tip and restart code indexes
        // GameLevelList, so this must run first.
        StartGame();
        StartCoroutine(DoCountDown());

        GetFirstStringFormLevelType();

        settingBtn.onClick.AddListener(Settings);
		EventTriggerListener.Get(settingBtn.gameObject).onDown += OnButtonClick;
        BackBtn.onClick.AddListener(GoBack);
		EventTriggerListener.Get(BackBtn.gameObject).onDown += OnButtonClick;
        RestartBtn.onClick.AddListener(Restart);
		EventTriggerListener.Get(RestartBtn.gameObject).onDown += OnButtonClick;
        GetTipsBtn.onClick.AddListener(GetTipsAdvanced);
        EventTriggerListener.Get(GetTipsBtn.gameObject).onDown += OnButtonClick;
        NowLevel.text = leveltype + "-" + (ProfileManager.userProfile.SelectMap + 1).ToString();

        // Also loads the tutorial flags that GoBack, Settings, Restart and the tip button check.
        DestoryComponent();

        HSAD.instance.ShowBanner();
    }


    void DestoryComponent()
    {
        isFirstGuide = ProfileManager.userProfile.FirstGuide;
        isFirstTipGuide = ProfileManager.userProfile.FirstTipGuide;
        if (ProfileManager.userProfile.SelectGameType == GameType.NormalLevel)
        {
            // First Easy level with the first tutorial unfinished: the three named pieces cannot
            // be dragged.
            if (ProfileManager.userProfile.SelectMap == 0 && ProfileManager.userProfile.EasyLevel == 0 && isFirstGuide == 0)
            {
                GameObject blocks = GameObject.Find("Middle");
                blocks.transform.Find("DragBlockComponent1").GetComponent<DragSprite>().enabled = false;
                blocks.transform.Find("DragBlockComponent2").GetComponent<DragSprite>().enabled = false;
                blocks.transform.Find("DragBlockComponent3").GetComponent<DragSprite>().enabled = false;
            }
            // Second Easy level with the tip tutorial unfinished: every piece under Middle is
            // locked until a tip is taken, which enables them again.
            if (ProfileManager.userProfile.SelectMap == 1 && ProfileManager.userProfile.EasyLevel == 1 && isFirstTipGuide == 0 && ProfileManager.userProfile.EasyLevel == 1)
            {
                GameObject blocks = GameObject.Find("Middle");
                foreach (var item in blocks.transform)
                {
                    ((Transform) item).GetComponent<DragSprite>().enabled = false;
                }
            }
        }
    }

    void GetFirstStringFormLevelType()
    {
        string typeStr = ProfileManager.userProfile.SelectLevelType.ToString();
        // Takes the first character of the enum name, such as "H" for Hard.
        leveltype = typeStr.Substring(0, 1);
    }

    /// <summary>
    /// 读配置信息表
    /// </summary>
    void ReadLevelXml(LevelType type)
    {
        SecurityParser sp = new SecurityParser();
        // Any type not listed falls back to the Easy table.
        switch (type)
        {
            case LevelType.Easy:
                sp.LoadXml(Resources.Load("GameLevelEasy").ToString());
                break;
            case LevelType.Normal:
                sp.LoadXml(Resources.Load("GameLevelNormal").ToString());
                break;
            case LevelType.Hard:
                sp.LoadXml(Resources.Load("GameLevelHard").ToString());
                break;
            case LevelType.Challenge:
                sp.LoadXml(Resources.Load("GameLevelChallenge").ToString());
                break;
            default:
                sp.LoadXml(Resources.Load("GameLevelEasy").ToString());
                break;
        }
        SecurityElement xe = sp.ToXml();
        // Each child element becomes one GameLevel in file order, so StartGame's SelectMap index
        // picks the nth entry counting from 0; int.Parse throws if an attribute or tag is missing
        // or not a number.
        foreach (SecurityElement item in xe.Children)
        {
            GameLevel level = new GameLevel();
            level.level = int.Parse(item.Attribute("level"));
            level.mapIndex = int.Parse(item.SearchForTextOfTag("MapIndex"));
            level.blockIndex = int.Parse(item.SearchForTextOfTag("BlockIndex"));
            GameLevelList.Add(level);
        }
    }

	void OnButtonClick(GameObject go){
		SoundController.Sound.ButtonClick ();
	}

    void Update()
    {
        // Read again every frame because the tip guide flag can change during play.
        isFirstTipGuide = ProfileManager.userProfile.FirstTipGuide;

        // With no tips left the counter shows "GET" instead of 0.
        if (ProfileManager.userProfile.Tips > 0)
        {
            tipsCount.text = ProfileManager.userProfile.Tips.ToString();
        }
        else
        {
            tipsCount.text = "GET";
        }
        starCount.text = ProfileManager.userProfile.Star.ToString();
        coinsCount.text = ProfileManager.userProfile.Coins.ToString();

        // Escape does nothing once the board is full; otherwise it closes open settings, or opens
        // the more-games dialog when an ad picture exists, or else the exit dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && !gameMap.isFullMap()) 
		{
			if(SettingsBg.parent.gameObject.activeSelf){
				SoundController.Sound.ButtonClick ();
				SettingsBg.parent.GetComponent<GameSettings>().Closed();
			}
			else{
				SoundController.Sound.ButtonClick ();
				if (HSJsonManager.instance.IsAdPicExist()) 
				{
					moreGame.SetActive(true);
					dialogBg.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
				}else
				{
					ExitDialog.SetActive(true);
					ExitDialog.transform.Find("DialogBg").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
				}
			}
        }
		// Stays true for every frame after completion, so the state change and tip clearing repeat
		// while the block below runs once.
		if(gameMap.isFullMap()){
			gameState = GameState.Over;
			ClearAllTips();
			if(IsPlayOnce)
			{
				ForbidDrag ();
				if(selectGameType == GameType.NormalLevel)
				{
					HSGooglePlayServices.instance.CompleteANormalGame();
					MapAnimation.Play("MapShake");

					SoundController.Sound.GameFinish();

					// DOTween delayed calls ignore time scale here, so the panel appears two
					// seconds later even if the game is paused.
					DOVirtual.DelayedCall(2, () =>
					{
						paticle.Play();
						GameOverPanel.SetActive(true);

						GameOverPanel.transform.Find ("BG").DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
						GameOverPanel.transform.Find ("BG").GetComponent<Image> ().DOFade (1, 0.3f).OnComplete (() => {
							GameOverPanel.GetComponent<GameOver> ().GameOverTweenEvent ();
						});
						SoundController.Sound.CongratulationClick();

					}, true);

					// isFirstPlay is checked when this call fires, one second after the panel
					// shows.
					DOVirtual.DelayedCall(3, () =>
					{
						Debug.Log("isFirstPlay:" + isFirstPlay());
						if(isFirstPlay()){
							switch (selectLevelType) {
							case LevelType.Easy:
								ProfileManager.userProfile.Coins+=10;
								// Level index 14 is the last that unlocks a tier; clearing Easy 14
								// for the first time gives 10 coins and a star, unlocks Normal and
								// selects it.
								if(Level == 14){
									ProfileManager.userProfile.UnlockNormalLevel = 1;
									ProfileManager.userProfile.SelectLevelType = LevelType.Normal;
									isForceToLevelSelect = true; 
								}
								break;
							case LevelType.Normal:
								ProfileManager.userProfile.Coins+=20;
								if(Level == 14){
									ProfileManager.userProfile.UnlockHardLevel = 1;
									ProfileManager.userProfile.SelectLevelType = LevelType.Hard;
									isForceToLevelSelect = true; 
								}
								break;
							case LevelType.Hard:
								ProfileManager.userProfile.Coins+=30;
								if(Level == 14){
									ProfileManager.userProfile.UnlockChallengeLevel = 1;
									ProfileManager.userProfile.SelectLevelType = LevelType.Challenge;
									isForceToLevelSelect = true; 
								}
								break;
							case LevelType.Challenge:
								ProfileManager.userProfile.Coins+=40;
								break;
							}

							ProfileManager.userProfile.Star++;
						}
					

					}, true);

				}else{
					MapAnimation.Play("MapShake");
					HSGooglePlayServices.instance.CompleteADailyTaskGame();
					SoundController.Sound.GameFinish();

					DOVirtual.DelayedCall(2, () =>
					{
						paticle.Play();
						DailyTaskGameOver.SetActive(true);

						DailyTaskGameOver.transform.Find ("BG").DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
						DailyTaskGameOver.transform.Find ("BG").GetComponent<Image> ().DOFade (1, 0.3f).OnComplete (() => {
							DailyTaskGameOver.GetComponent<GameOverDailyTask> ().GameOverTweenEvent ();
						});
						SoundController.Sound.CongratulationClick();
					
					
					}, true);

					// Daily tasks pay at once on every completion with no first-play check, more
					// coins for harder types.
					switch (selectLevelType) {
					case LevelType.Easy:
						ProfileManager.userProfile.Coins+=50;
						break;
					case LevelType.Normal:
						ProfileManager.userProfile.Coins+=100;
						break;
					case LevelType.Hard:
						ProfileManager.userProfile.Coins+=150;
						break;
					case LevelType.Challenge:
						ProfileManager.userProfile.Coins+=200;
						break;
					}

				}
				
				// Reports every tier flag that is set, including tiers unlocked in earlier rounds.
				WetherAchievementUnlock ();


				IsPlayOnce = false;
			}
		}
        if (leaveSecond <= 0)
        {
            if (leaveSecond == 0)
            {
                ShakeTips();
            }
            else if (leaveSecond % 10 == 0)
            {
                ShakeTips();
            }
        }
    }

    /// <summary>
    /// 第一次通过加星星，大于第一次通过关卡就不加
    /// </summary>
    /// <returns></returns>
    public bool isFirstPlay(){
    	// True only when the selected map equals the saved progress for its type; with EasyLevel
    	// 4, map 4 counts as first play but replaying map 2 does not. Any other type returns
    	// false.
    	bool isFirst = false;
        int nowLevel = ProfileManager.userProfile.SelectMap;
        switch (selectLevelType) {
		case LevelType.Easy:
			if(nowLevel == ProfileManager.userProfile.EasyLevel)
            {
				isFirst = true;
			}
            else
            {
                isFirst = false;
            }
			break;
		case LevelType.Challenge:
			if(nowLevel == ProfileManager.userProfile.ChallengeLevel)
            {
                isFirst = true;
            }
            else
            {
                isFirst = false;
            }
			break;
		case LevelType.Normal:
			if(nowLevel == ProfileManager.userProfile.NormalLevel)
            {
                isFirst = true;
            }
            else
            {
                isFirst = false;
            }
			break;
		case LevelType.Hard:
			if(nowLevel == ProfileManager.userProfile.HardLevel)
            {
                isFirst = true;
            }
            else
            {
                isFirst = false;
            }
			break;
        }
        return isFirst;
    }

    void StartGame()
    {
        Level = ProfileManager.userProfile.SelectMap;
        selectLevelType = ProfileManager.userProfile.SelectLevelType;
        selectGameType = ProfileManager.userProfile.SelectGameType;
        // The table must load before GameLevelList is indexed; a SelectMap beyond the table
        // throws.
        ReadLevelXml(selectLevelType);
        gameMap.MapIndex = GameLevelList[Level].mapIndex;
        gameMap.InitGameMap();
        // The tip overlay uses the same map index as the board, so its cells line up with the
        // board's cells by coordinate.
        mapTips.MapIndex = GameLevelList[Level].mapIndex;
        mapTips.InitGameMap();
        drawBlock.BlockIndex = GameLevelList[Level].blockIndex;
		drawBlock.GameLevel = GameLevelList [Level].mapIndex;
        Debug.Log("GameLevel:" + GameLevelList[Level].mapIndex + "BlockIndex:" + GameLevelList[Level].blockIndex);
        drawBlock.InitGameBlock();
        this.BlockIndex = GameLevelList[Level].blockIndex;
    }

    IEnumerator DoCountDown()
    {
        // Runs until -99999, about 27 hours, so leaveSecond keeps dropping after zero.
        while (leaveSecond > -99999)
        {
            yield return new WaitForSeconds(1);
            leaveSecond--;
        }
    }

    void ShakeTips()
    {
		// Hints only flash during play, not after the board is complete.
		if(gameState == GameState.Playing){
			LightAnimation.Play("Hint");
		}
    }
    void ClearAllTips()
    {
        mapTips.DestroyTips();
    }

    public void GoBack()
    {
        // The && binds tighter than ||: once the first tutorial is done, leaving is allowed when
        // EasyLevel is 1 and this is not map 1, or the tip tutorial is done. EasyLevel 1 on map 1
        // with the tip tutorial unfinished keeps the player in the level.
        if (isFirstGuide != 0)
        {
            if (ProfileManager.userProfile.EasyLevel == 1 && ProfileManager.userProfile.SelectMap != 1 || isFirstTipGuide != 0)
            {
                ReturnBack();
            }
        }
        else
        {
            if (ProfileManager.userProfile.EasyLevel >= 1)
            {
                ReturnBack();
            }
        }
    }

    void ReturnBack()
    {
        if (selectGameType == GameType.NormalLevel)
        {
            // The target scene name is stored in Loading.LoadScene before switching to the Loading
            // scene.
            Loading.LoadScene = "LevelSelect";
            SceneManager.LoadScene("Loading");
        }
        else
        {
            Loading.LoadScene = "DailyTask";
            SceneManager.LoadScene("Loading");
        }
    }

    public void Settings()
    {
        // Same gate as GoBack.
        if (isFirstGuide != 0)
        {
            if (ProfileManager.userProfile.EasyLevel == 1 && ProfileManager.userProfile.SelectMap != 1 || isFirstTipGuide != 0)
            {
                SettingsBg.parent.gameObject.SetActive(true);
                SettingsBg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            if (ProfileManager.userProfile.EasyLevel >= 1)
            {
                SettingsBg.parent.gameObject.SetActive(true);
                SettingsBg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            }

        }
    }
    public void GetTipsAdvanced()
    {
        // After the first tutorial this defers to ShowTips, which opens the shop when no tips
        // remain; before it, tips need EasyLevel of at least 1 and there is no shop fallback.
        if (isFirstGuide != 0)
        {
            ShowTips();
        }
        else
        {
            if (ProfileManager.userProfile.EasyLevel >= 1)
            {
                List<int> inforList = new List<int>();
                inforList.Clear();
                CheckBlock();
                int blockIndex = GameLevelList[Level].blockIndex;
                // Gathers the indexes of solution pieces already placed right, whose current cell
                // string matches the stored one exactly, so tips skip them.
                for (int i = 0; i < BlockSplitManager.Instance.blockListInfo[blockIndex].status.Length; ++i)
                {
                    if (blockList[i] == BlockSplitManager.Instance.blockListInfo[blockIndex].info[i])
                    {
                        inforList.Add(i);
                    }

                }
                if (ProfileManager.userProfile.Tips > 0)
                {
                    int GearCount = BlockSplitManager.Instance.blockListInfo[blockIndex].info.Length;
                    while (inforList.Contains(NowTipCount))
                    {
                        NowTipCount++;
                    }
                    // Every remaining piece is already correct, so the button hides without
                    // spending a tip.
                    if (NowTipCount >= GearCount) { GetTipsBtn.gameObject.SetActive(false); return; }
                    AnalysimallBlock(BlockSplitManager.Instance.blockListInfo[blockIndex].info[NowTipCount], BlockSplitManager.Instance.blockListInfo[blockIndex].status[NowTipCount]);
                    NowTipCount++;
                    ProfileManager.userProfile.Tips--;
                    // With 4 pieces where 0, 2 and 3 are already right, NowTipCount skips 0,
                    // reveals 1 and becomes 2; IsTipsEnd(2, 4) is true, so the button hides.
                    if (NowTipCount >= GearCount || IsTipsEnd(NowTipCount, GearCount, inforList))
                    {
                        GetTipsBtn.gameObject.SetActive(false);
                    }
                    isTouchTip = true;
                    // Taking a tip on the second Easy level finishes the tip tutorial and frees
                    // the pieces locked in DestoryComponent.
                    if (ProfileManager.userProfile.SelectGameType == GameType.NormalLevel && ProfileManager.userProfile.SelectMap == 1 && ProfileManager.userProfile.EasyLevel == 1)
                    {
                        ProfileManager.userProfile.FirstTipGuide = 1;
                        GameObject blocks = GameObject.Find("Middle");
                        foreach (Transform item in blocks.transform)
                        {
                            item.GetComponent<DragSprite>().enabled = true;
                        }
                    }
                }
            }


        }
    }

    /// <summary>
    /// 拿到提示的信息
    /// </summary>
    void ShowTips()
    {
        // Same tip logic as GetTipsAdvanced, plus the shop when the player has no tips.
        List<int> inforList = new List<int>();
        inforList.Clear();
        CheckBlock();
        int blockIndex = GameLevelList[Level].blockIndex;
        for (int i = 0; i < BlockSplitManager.Instance.blockListInfo[blockIndex].status.Length; ++i)
        {
            // A match needs the same cells in the same order; CheckBlock lists x ascending, then
            // y, so the stored strings must use that order.
            if (blockList[i] == BlockSplitManager.Instance.blockListInfo[blockIndex].info[i])
            {
                inforList.Add(i);
            }

        }
        if (ProfileManager.userProfile.Tips > 0)
        {
            int GearCount = BlockSplitManager.Instance.blockListInfo[blockIndex].info.Length;
            while (inforList.Contains(NowTipCount))
            {
                NowTipCount++;
            }
            if (NowTipCount >= GearCount) { GetTipsBtn.gameObject.SetActive(false); return; }
            AnalysimallBlock(BlockSplitManager.Instance.blockListInfo[blockIndex].info[NowTipCount], BlockSplitManager.Instance.blockListInfo[blockIndex].status[NowTipCount]);
            NowTipCount++;
            ProfileManager.userProfile.Tips--;
            if (NowTipCount >= GearCount || IsTipsEnd(NowTipCount, GearCount, inforList))
            {
                GetTipsBtn.gameObject.SetActive(false);
            }
            isTouchTip = true;
            if (ProfileManager.userProfile.SelectGameType == GameType.NormalLevel && ProfileManager.userProfile.SelectMap == 1 && ProfileManager.userProfile.EasyLevel == 1)
            {
                ProfileManager.userProfile.FirstTipGuide = 1;
                GameObject blocks = GameObject.Find("Middle");
                foreach (Transform item in blocks.transform)
                {
                    item.GetComponent<DragSprite>().enabled = true;
                }
            }
        }
		else{
			GoShop ();
		}
    }

	void GoShop(){
		Shop.SetActive (true);
		Shop.transform.Find ("Bg").DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
	}

    /// <summary>
    /// 看是否结束
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="inforList"></param>
    /// <returns></returns>
    bool IsTipsEnd(int start, int end, List<int> inforList)
    {
        bool isEnd = true;
        // True when every index from start up to end is already correct; an empty range counts as
        // finished.
        for (int i = start; i < end; ++i)
        {
            if (!inforList.Contains(i))
            {
                isEnd = false;
                break;
            }
        }
        return isEnd;
    }

    public void Restart()
    {
        if (isFirstGuide != 0)
        {
            // Same gate as GoBack.
            if (ProfileManager.userProfile.EasyLevel == 1 && ProfileManager.userProfile.SelectMap != 1 || isFirstTipGuide != 0)
            {
                //将所有已拖动块还原
                GameObject[] dragBlocks = GameObject.FindGameObjectsWithTag("DragSprite");
                for (int i = 0; i < dragBlocks.Length; i++)
                {
                    dragSprite = null;
                    dragSprite = dragBlocks[i].GetComponent<DragSprite>();
                    dragBlocks[i].GetComponent<CanvasGroup>().alpha = 1;
                    // Each piece goes back to its starting look, position and half scale, and its
                    // placement flags are cleared.
                    dragBlocks[i].GetComponent<DragSprite>().showBlockCompontImage();
                    dragBlocks[i].GetComponent<DragSprite>().hideBlockOutLine();
                    dragBlocks[i].GetComponent<DragSprite>().dragState = DragState.Original;
                    dragBlocks[i].transform.DOLocalMove(dragSprite.imagePos, 0.1f);
                    dragBlocks[i].GetComponent<DragSprite>().isCellEmpty = false;
                    dragBlocks[i].GetComponent<DragSprite>().isCellOk = false;
                    dragBlocks[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0.1f), 0.1f);
                }
                //将地图可放置为全部可放置状态
                for (int x = 0; x < gameMap.MapWidth; x++)
                {
                    for (int y = 0; y < gameMap.MapHeight; ++y)
                    {
                        gameMap.Map[x, y].isLock = false;
                        gameMap.Map[x, y].Status = 0;
                    }
                }
                //还原提示按钮
                if (!GetTipsBtn.gameObject.activeSelf)
                {
                    GetTipsBtn.gameObject.SetActive(true);
                }

                // Tips start again from the first solution piece.
                NowTipCount = 0;

            }
        }
        else
        {
            if (ProfileManager.userProfile.EasyLevel >= 1)
            {
                //将所有已拖动块还原
                GameObject[] dragBlocks = GameObject.FindGameObjectsWithTag("DragSprite");
                for (int i = 0; i < dragBlocks.Length; i++)
                {
                    dragSprite = null;
                    dragSprite = dragBlocks[i].GetComponent<DragSprite>();
                    dragBlocks[i].GetComponent<CanvasGroup>().alpha = 1;
                    dragBlocks[i].GetComponent<DragSprite>().showBlockCompontImage();
                    dragBlocks[i].GetComponent<DragSprite>().hideBlockOutLine();
                    dragBlocks[i].GetComponent<DragSprite>().dragState = DragState.Original;
                    dragBlocks[i].transform.DOLocalMove(dragSprite.imagePos, 0.1f);
                    dragBlocks[i].GetComponent<DragSprite>().isCellEmpty = false;
                    dragBlocks[i].GetComponent<DragSprite>().isCellOk = false;
                    dragBlocks[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0.1f), 0.1f);
                }
                //将地图可放置为全部可放置状态
                for (int x = 0; x < gameMap.MapWidth; x++)
                {
                    for (int y = 0; y < gameMap.MapHeight; ++y)
                    {
                        gameMap.Map[x, y].isLock = false;
                        gameMap.Map[x, y].Status = 0;
                    }
                }
                //还原提示按钮
                if (!GetTipsBtn.gameObject.activeSelf)
                {
                    GetTipsBtn.gameObject.SetActive(true);
                }

                NowTipCount = 0;
            }
        }
    }

	/// <summary>
	/// 解析每个提示块
	/// </summary>
	/// <param name="blockInfo">Block info.</param>
	void AnalysimallBlock (string blockInfo, string status){
        // blockInfo lists cells as "x,y" joined by '#', and status is the piece's colour number;
        // "2,3#2,4" with "5" gives cells (2,3) and (2,4) status 5. Bad input makes int.Parse
        // throw.
        int colorStatus = int.Parse(status);
		string[] localInfo = blockInfo.Split (new char[]{ '#' });
		foreach (var item in localInfo) {
			string[] index = item.Split (new char[]{ ',' });
			int x = int.Parse(index [0]);
			int y = int.Parse(index [1]);
			ShowHideCell (x, y, colorStatus);
		}
    }

	void ShowHideCell(int x, int y, int status)
    {
        SoundController.Sound.TipsClick();
		mapTips.Map[x, y].Status = status;
		mapTips.Map[x, y].transform.GetComponent<CanvasGroup>().alpha = 1f;
        // The tip cell starts 30 units up and right of its board cell, is drawn on top and slides
        // into place over 0.5 s, then blinks by fading in 1-second yoyo loops 999 times.
        Vector3 pos = gameMap.Map[x, y].transform.localPosition;
		mapTips.Map[x, y].transform.localPosition = new Vector3(pos.x + 30, pos.y + 30, pos.z);
		mapTips.Map[x, y].transform.SetAsLastSibling();
		mapTips.Map[x, y].transform.DOLocalMove(pos, 0.5f).OnComplete(()=>{
			mapTips.Map[x,y].GetComponent<Image>().DOFade(0,1).SetLoops(999,LoopType.Yoyo).SetEase(Ease.Linear);
		});
    }

    /// <summary>
    /// 将图形颜色块放入list
    /// </summary>
    public void CheckBlock()
    {
        // For each solution piece, collects every board cell whose ColorStatus equals that piece's
        // colour as "x,y#x,y"; the last '#' is trimmed and an entry stays null when no cell has
        // the colour.
        int blockIndex = GameLevelList[Level].blockIndex;
        int count = BlockSplitManager.Instance.blockListInfo[blockIndex].status.Length;
        blockList = new string[count];
        for (int x = 0; x < count; x++)
        {
            blockList[x] = null;
            for (int i = 0; i < gameMap.MapWidth; ++i)
            {
                for (int j = 0; j < gameMap.MapHeight; ++j)
                {
                    if (gameMap.Map[i, j].ColorStatus == int.Parse(BlockSplitManager.Instance.blockListInfo[blockIndex].status[x]))
                    {
                        blockList[x] += (i + "," + j + "#");
                    }
                }
            }
            if (blockList[x] != null)
            {
                blockList[x] = blockList[x].Substring(0, blockList[x].Length - 1);
            }
        }
    }

    private void WetherAchievementUnlock()
    {
        // Checks each tier flag on its own, so more than one achievement can be sent.
        if (ProfileManager.userProfile.UnlockNormalLevel == 1)
        {
            HSGooglePlayServices.instance.UnlockNormalLevel();
        }
        if (ProfileManager.userProfile.UnlockHardLevel == 1)
        {
            HSGooglePlayServices.instance.UnlockHardLevel();
        }
        if (ProfileManager.userProfile.UnlockChallengeLevel == 1)
        {
            HSGooglePlayServices.instance.UnlockChallengeLevel();
        }
    }


	/// <summary>
	/// Disables dragging on every piece under middle and the four buttons' Button components once
	/// the board is complete.
	/// </summary>
	void ForbidDrag(){
		foreach (var item in middle.transform) {
			((Transform)item).GetComponent<DragSprite> ().enabled = false;
		}
		settingBtn.enabled = false;
		BackBtn.enabled = false;
		RestartBtn.enabled = false;
		GetTipsBtn.enabled = false;
	}
}
