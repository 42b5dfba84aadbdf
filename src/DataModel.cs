/*
 * Holds shared game state as a singleton and relays game events. Callers such as Ball set its
 * public counters and call StartGame, RevivalGame, GameOver or SetBallTrans. Each updates the
 * state, then invokes its matching delegate field if one is set. StartGame clears per-round
 * counters and loads the level config before notifying, so listeners see a cleared model. Init
 * fills the five parallel color lists, one entry per theme index, and other code reads them by
 * index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataModel : SingleInstance<DataModel>, Life {

	public delegate void StartGameDelegate(string levelId);
	public delegate void RevivalGameDelegate(string levelId);
	public delegate void GameOverDelegate(bool win);
	public delegate void RotateDelegate(float rotate);
	public delegate void CreateLevelDelegate(string levelId);
	/// <summary>
	/// Ball passes true for breakFloor in both of its calls. distance carries the ball's per-step
	/// speed.
	/// </summary>
	public delegate void BallFallingDelegate(float objectY, Vector3 distance, bool breakFloor);
	public delegate void FloorFallinngDelegate();
	public delegate void BreakdownDelegate();
	public delegate void ScoreDelegate();
	public delegate void AccBuffDisappearDelegate();
	public delegate void AfterScoreAniDelegate();
	public delegate void MusicDelegate(bool close);
	public delegate void SoundDelegate(bool close);
	public delegate void LanguageChangeDelegate();

	public StartGameDelegate startGameDelegate;
	public RevivalGameDelegate revivalGameDelegate;
	public GameOverDelegate gameOverDelegate;
	public RotateDelegate rotateDelegate;
	public CreateLevelDelegate createLevelDelegate;
	public BallFallingDelegate ballFallingDelegate;
	public FloorFallinngDelegate floorFallinngDelegate;
	public BreakdownDelegate breakdownDelegate;
	public ScoreDelegate scoreDelegate;
	public AccBuffDisappearDelegate accBuffDisappearDelegate;
	public AfterScoreAniDelegate afterScoreAniDelegate;
	public MusicDelegate musicDelegate;
	public SoundDelegate soundDelegate;
	public LanguageChangeDelegate languageChangeDelegate;

	public LinkedList<float> ruler = new LinkedList<float>();
	public int currentLevel = 1;

	public float ballY;
	public int colorIndex;
	public int colliderCount;
	public int breakCount;
	public int currentBoxcollider;
	public bool gameover;
	public int accelerateFloor;
	public bool haveAccelerateBuff;
	public int floorScore;
	public int sumScore;
	public float progress;
	public int bestScore;
	public int falledFloor;
	public LevelConfig levelConfig;
	public int levelFloor;
	public int passedFloor;
	public List<Color> safeColors = new List<Color>();
	public List<Color> dangerColors = new List<Color>();
	public List<Color> towerColors = new List<Color>();
	public List<Color> backStartColors = new List<Color>();
	public List<Color> backEndColors = new List<Color>();
	public bool win;
	public int accelerateNotCollider;
	/// <summary>
	/// Grandparent name of the floor being broken. Ball ignores further hits on it and breaks each
	/// name only once.
	/// </summary>
	public string breakFloorName = string.Empty;
	public int revival = 3;
	/// <summary>
	/// GameOver reads the first entry on a loss, so the list must hold at least one name by then.
	/// </summary>
	public List<string> floorNames = new List<string>();
	public int floorIndex;

	public bool isFirst = true;

	public int halfLevel;
	public int halfRevival;
	
	
	public void Init(){
		// Each block of five adds one theme to every list, so index i means the same theme in all
		// five lists. Init appends, so calling it twice doubles the lists.
		safeColors.Add (Helper.ColorToOne (157f, 216f, 89f));
		dangerColors.Add (Helper.ColorToOne (218f, 123f, 46f));
		towerColors.Add (Helper.ColorToOne (106f, 198f, 178f));
		backStartColors.Add (Helper.ColorToOne (115f, 212f, 208f));
		backEndColors.Add (Helper.ColorToOne (130f, 155f, 206f));
		
		safeColors.Add (Helper.ColorToOne (154f, 186f, 46f));
		dangerColors.Add (Helper.ColorToOne (249f, 195f, 27f));
		towerColors.Add (Helper.ColorToOne (131f, 194f, 165f));
		backStartColors.Add (Helper.ColorToOne (158f, 208f, 157f));
		backEndColors.Add (Helper.ColorToOne (62f, 106f, 113f));
		
		safeColors.Add (Helper.ColorToOne (229f, 214f, 40f));
		dangerColors.Add (Helper.ColorToOne (218f, 108f, 52f));
		towerColors.Add (Helper.ColorToOne (124f, 198f, 141f));
		backStartColors.Add (Helper.ColorToOne (106f, 221f, 165f));
		backEndColors.Add (Helper.ColorToOne (128f, 196f, 214f));
		
		safeColors.Add (Helper.ColorToOne (186f, 115f, 78f));
		dangerColors.Add (Helper.ColorToOne (235f, 95f, 63f));
		towerColors.Add (Helper.ColorToOne (109f, 99f, 97f));
		backStartColors.Add (Helper.ColorToOne (179f, 197f, 125f));
		backEndColors.Add (Helper.ColorToOne (107f, 171f, 143f));
		
		safeColors.Add (Helper.ColorToOne (128f, 53f, 103f));
		dangerColors.Add (Helper.ColorToOne (223f, 87f, 117f));
		towerColors.Add (Helper.ColorToOne (234f, 153f, 134f));
		backStartColors.Add (Helper.ColorToOne (191f, 154f, 217f));
		backEndColors.Add (Helper.ColorToOne (176f, 100f, 84f));

		Reset ();
	}

	public void Reset(){
		gameover = false;
		ballY = 0;
		colliderCount = 0;
		breakCount = 0;
		currentBoxcollider = 0;
		haveAccelerateBuff = false;
		accelerateFloor = 0;
		floorScore = 0;
		// The total score survives a reset only after a win, so it carries over between passed
		// levels.
		if (!win) {
			sumScore = 0;
		}
		falledFloor = 0;
		levelFloor = 0;
	}

	public void Tick (float interval){
		
	}

	
	public void SetRotation(float rotate){
		if (rotateDelegate != null){
			rotateDelegate(rotate);
		}
	}
	/// <summary>
	/// 设置关卡id
	/// </summary>
	/// <param name="levelId">Level identifier.</param>
	public void SetLevelId(string levelId){
		// Null or empty ids are dropped silently; any other id is passed to createLevelDelegate.
		if (string.IsNullOrEmpty(levelId))
			return;

		if (createLevelDelegate != null){
			createLevelDelegate( levelId);
		}
	}
	
	
	/// <summary>
	/// 设置球的下落位置
	/// </summary>
	/// <param name="transY">Trans y.</param>
	/// <param name="breakFloor">If set to <c>true</c> break floor.</param>
	public void SetBallTrans(float transY, Vector3 distance,  bool breakFloor){
		if (ballFallingDelegate != null){
			ballFallingDelegate(transY, distance, breakFloor);
		}
	}
	/// <summary>
	/// 游戏开始
	/// </summary>
	/// <param name="levelId">Level identifier.</param>
	public void StartGame(string levelId, bool newLevel = true){
		Dictionary<string, string> param = new Dictionary<string, string> ();
		// Logs either a new-level or a restart event, with an empty parameter map.
		SingleInstance<FlurryManager>.Instance.Log ("other_battleStart",newLevel ? Action.NewLevel : Action.RestartLevel, param);
		SingleInstance<AdManager>.Instance.ShowAd (false);
		if (newLevel) {
			SingleInstance<AdManager>.Instance.ShowInterstitialAdByPassLevel();
		}
		// From level 6 on, isFirst is cleared and the banner ad is shown.
		if (currentLevel > 5) {
			isFirst = false;
			SingleInstance<AdManager>.Instance.ShowBannerAd();
		}
		// Requests an interstitial only when none is ready, so a ready ad is not reloaded.
		if (!SingleInstance<AdManager>.Instance.IsInterstitialAdReady ())
			SingleInstance<AdManager>.Instance.LoadInterstitialAd ();
		else {
			Debug.LogError("############## IsInterstitialAdReady() = true");
		}
		// Runs before the config lookup and the callbacks, so subscribers such as Ball.OnStartGame
		// see zeroed counters.
		Reset ();
		levelConfig = SingleInstance<LevelXml>.Instance.dicLevels [levelId];
		if (startGameDelegate != null){
			startGameDelegate(levelId);
		}
	}

	/// <summary>
	/// 复活
	/// </summary>
	/// <param name="levelId">Level identifier.</param>
	public void RevivalGame(string levelId){
		// Clears the same round counters as Reset but keeps sumScore, falledFloor and levelFloor.
		// It does no ad or logging work.
		gameover = false;
		ballY = 0;
		colliderCount = 0;
		breakCount = 0;
		currentBoxcollider = 0;
		haveAccelerateBuff = false;
		accelerateFloor = 0;
		floorScore = 0;
        levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        // Subscribers run after breakCount is zeroed; Ball then raises it to BREAK_COUNT.
        if (revivalGameDelegate != null){
            revivalGameDelegate(levelId);
        }
	}

	/// <summary>
	/// 游戏结束
	/// </summary>
	/// <param name="status">If set to <c>true</c> win.</param>
	public void GameOver(bool status){
		Dictionary<string, string> param = new Dictionary<string, string> ();
		// type is 0 for a win and 1 for a loss. A loss also reports floorNames[0], which must then
		// exist.
		param.Add ("type", status ? "0" : "1");
		param.Add ("deadLevel", status ? string.Empty:floorNames[0]);
		SingleInstance<FlurryManager>.Instance.Log ("other_battleEnd", status ? Action.PassLevel : Action.Died, param);
        // Stored before the callback. The next Reset checks it to decide whether to keep sumScore.
        win = status;
		gameover = true;
		if (gameOverDelegate != null){
			gameOverDelegate(status);
		}
	}
}
