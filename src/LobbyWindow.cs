/*
 * Drives the in-game HUD. OnShow starts the current level and subscribes to DataModel events, and
 * OnHide removes the same handlers. Score events from the tower update the running score, the
 * progress bar and a floating score popup. The game-over event shows the result panel, may offer a
 * timed revival or an interstitial ad, and advances the level on a win. Horizontal mouse drags
 * read in OnGUI become tower rotations through DataModel.SetRotation. The win flag stored at game
 * over decides how OnRestart restarts, and the revival countdown runs in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyWindow : BaseWindow {

    public GameObject moveTrigger;

    public GameObject gameOver;

    public UILabel gameOverTips;

    public GameObject scoreTemplate;

    public GameObject bestGo;

    public UILabel bestValue;

    public GameObject completedGo;

    public UILabel completedValue;

    public UISprite progress;

    public UILabel currentLevel;

    public UILabel nextLevel;

    public GameObject revival;

    public UILabel curentScore;

    public GameObject coverBg;

    public AudioSource sound;

    public GameObject nextLevelBack;

    public GameObject setting;

    public GameObject settingWindow;

    public SettingWindow settingBehavior;

    /// <summary>
    /// Scale from horizontal drag pixels to the rotation passed to SetRotation; OnGUI flips the
    /// sign.
    /// </summary>
    private const float moveSensitivity = 0.6f;

    private DataModel model;

    /// <summary>
    /// Result of the last game over; OnRestart passes it to StartGame and uses it to keep or clear
    /// the shown score.
    /// </summary>
    private bool win = false;

    private LevelConfig config;

    private GameObject ball;

    private GameObject diedBall;

    private List<GameObject> scores;

    private bool shakeShow = false;

    private Vector3 lastPos = Vector3.zero;

    private Vector3 currentPos = Vector3.zero;

    /// <summary>
    /// True while Update is counting down the revival offer.
    /// </summary>
    private bool revivalDuration = false;

    private UILabel revivalLabel;

    /// <summary>
    /// Seconds left on the revival offer; reset to 5 whenever an offer starts, is taken or a game
    /// restarts.
    /// </summary>
    private float revivalTimeCount = 5f;

    public override void OnShow() {
        // Runs first, so the texts set below replace any key-based text on the same labels.
        base.OnShow();
        model = SingleInstance<DataModel>.Instance;
        coverBg.SetActive(true);
        completedGo.SetActive(false);
        bestGo.SetActive(true);
        bestValue.text = LocalLanguage.GetText(11) + ":" + model.bestScore.ToString();
        currentLevel.text = model.currentLevel.ToString();
        nextLevel.text = (model.currentLevel + 1).ToString();
        progress.fillAmount = 0;
        // Starts the saved level with the flag true, which OnRestart otherwise passes only after a
        // win.
        model.StartGame(model.currentLevel.ToString(), true);
        sound.Stop();
        ball = GameObject.Find("Battle/Ball");
        diedBall = GameObject.Find("Battle/DiedBall");
        // Each handler added here is removed in OnHide; showing the window again without hiding it
        // would subscribe them twice.
        UIEventListener.Get(moveTrigger).onDrag += OnDrag;
        UIEventListener.Get(coverBg).onClick += OnClick;
        model.gameOverDelegate += OnGameOver;
        model.scoreDelegate += OnScoreChange;
        model.afterScoreAniDelegate += AfterScoreChange;
        model.musicDelegate += OnMusicChange;
        model.languageChangeDelegate += OnLanguageChange;
        settingWindow.SetActive(false);
        completedGo.SetActive(false);
        gameOver.SetActive(false);
        // Cached so OnLanguageChange and Update can rewrite the countdown text without searching
        // again.
        revivalLabel = revival.transform.Find("label").gameObject.GetComponent<UILabel>();
        if (SingleInstance<LocalStoreManager>.Instance.music == 1) {
            sound.Play();
        } else {
            sound.Stop();
        }
    }

    public override void OnHide() {
        base.OnHide();
        UIEventListener.Get(moveTrigger).onDrag -= OnDrag;
        UIEventListener.Get(coverBg).onClick -= OnClick;
        model.gameOverDelegate -= OnGameOver;
        model.scoreDelegate -= OnScoreChange;
        model.afterScoreAniDelegate -= AfterScoreChange;
        model.musicDelegate -= OnMusicChange;
        model.languageChangeDelegate -= OnLanguageChange;
    }

    public void OnRestart() {
        revivalTimeCount = 5f;
        revivalDuration = false;
        nextLevelBack.SetActive(false);
        diedBall.transform.localPosition = Vector3.zero;
        bestGo.SetActive(false);
        completedGo.SetActive(false);
        moveTrigger.SetActive(true);
        gameOver.SetActive(false);
        progress.fillAmount = 0;
        // model.Reset runs before StartGame; the labels that follow read model.currentLevel, which
        // a win has already advanced in OnGameOver.
        model.Reset();
        setting.SetActive(false);
        // After a win the total score label is kept; after a loss it is cleared to 0. Either way
        // the next-level label shows the level plus one.
        if (win) {
            nextLevel.text = (model.currentLevel + 1).ToString();
        } else {
            curentScore.text = "0";
            nextLevel.text = (model.currentLevel + 1).ToString();
        }
        model.StartGame(model.currentLevel.ToString(), win);
        currentLevel.text = model.currentLevel.ToString();
        if (SingleInstance<LocalStoreManager>.Instance.music == 1) {
            sound.Play();
        } else {
            sound.Stop();
        }
    }

    private void OnClick(GameObject go) {
        
    }

    public void OnClickStartGame() {
        GameObject go = GameObject.Find("Battle/Ball");
        // Enabling the Ball component starts play, and hiding coverBg also lets OnGUI start
        // reading drags.
        go.GetComponent<Ball>().enabled = true;
        bestGo.SetActive(false);
        completedGo.SetActive(false);
        coverBg.SetActive(false);
        setting.SetActive(false);
    }

    private void OnDrag(GameObject go, Vector2 delta) {
    }

    private void OnScoreChange() {
        // Each score event spawns a popup from the template at (0, 330, 0), the same point
        // ScoreTemplate.Play tweens from.
        GameObject scoreGo = NGUITools.AddChild(gameObject, scoreTemplate);
        scoreGo.SetActive(true);
        scoreGo.transform.localPosition = new Vector3(0, 330, 0);
        ScoreTemplate temScore = scoreGo.GetComponent<ScoreTemplate>();
        temScore.Play(model.floorScore);
        curentScore.text = model.sumScore.ToString();
        // Cast to float before dividing so the fill is fractional: 5 broken floors of 20 gives
        // 0.25.
        progress.fillAmount = (float)model.falledFloor / model.levelFloor;
    }

    private void AfterScoreChange() {
        
    }

    private void OnGameOver(bool win) {
        setting.SetActive(true);
        sound.Stop();
        moveTrigger.SetActive(false);
        gameOver.SetActive(true);
        this.win = win;
        if (!win) {
            // On a loss the died-ball object takes the ball's place for the death animation, and
            // the live ball returns to the origin.
            diedBall.transform.localPosition = ball.transform.localPosition;
            ball.transform.localPosition = Vector3.zero;
            gameOverTips.text = LocalLanguage.GetText(4);
            revival.SetActive(false);
            // A revival is offered only when one is left and at least half the floors are broken;
            // with none left past half, neither branch runs and no offer or ad follows.
            if (model.revival > 0 && progress.fillAmount >= 0.5f) {
                revivalDuration = true;
                revivalTimeCount = 5f;
                model.revival--;
                revival.SetActive(true);
            } else if (progress.fillAmount < 0.5f) {
                // halfRevival counts losses below half progress on one level and restarts at 0
                // when the level differs from the one last counted. Example: the third such loss
                // on level 4 makes it 3, and 3 % 3 == 0 shows an interstitial if one is ready.
                if (model.halfLevel != model.currentLevel) {
                    model.halfRevival = 0;
                    model.halfLevel = model.currentLevel;
                }
                model.halfRevival++;
                if (model.halfRevival%3==0 && SingleInstance<AdManager>.Instance.IsInterstitialAdReady()) {
                    SingleInstance<AdManager>.Instance.ShowInterstitialAd();
                }
                revival.SetActive(false);
            }
            diedBall.GetComponent<Animator>().Play("die", 0, 0);
        } else {
            // A win restores the three revivals and moves to the next level before the best score
            // is saved. Past the last configured level, currentLevel is pulled back one, so beating
            // the final level replays the previous one.
            model.revival = 3;
            model.currentLevel++;
            if (model.currentLevel > SingleInstance<LevelXml>.Instance.levels.Count) {
                model.currentLevel = SingleInstance<LevelXml>.Instance.levels.Count-1;
            }
            gameOverTips.text = LocalLanguage.GetText(5);
            revival.SetActive(false);
            nextLevelBack.SetActive(true);
        }
        // Best score is the larger of the stored best and this run's total, saved after both wins
        // and losses.
        model.bestScore = model.bestScore > model.sumScore ? model.bestScore : model.sumScore;
        SingleInstance<LocalStoreManager>.Instance.Save();
        bestGo.SetActive(true);
        completedGo.SetActive(true);
        bestValue.text = LocalLanguage.GetText(11) + ":" + model.bestScore.ToString();
        // Percentage of broken floors with no decimals: 7 of 20 gives 7 / 20 * 100 = 35, shown as
        // 35%.
        completedValue.text = LocalLanguage.GetText(12) + ":" + ((float)model.falledFloor / model.levelFloor * 100f).ToString("f0") + "%";
    }

    private void OnGUI() {
        // Drag input is ignored while the cover or the game-over panel is up.
        if (coverBg.activeSelf || gameOver.activeSelf) {
            return;
        }
        if (Event.current.type == EventType.MouseDown) {
			lastPos = Event.current.mousePosition;
			currentPos = Event.current.mousePosition;
        }
        // Only horizontal movement rotates: dragging 10 pixels right gives -(10) * 0.6 = -6.
        // lastPos advances only when x changed, so purely vertical drags leave it untouched.
        if (Event.current.type == EventType.MouseDrag) {
			currentPos = Event.current.mousePosition;
            if (lastPos.x != currentPos.x) {
                SingleInstance<DataModel>.Instance.SetRotation(-(currentPos.x-lastPos.x)*moveSensitivity);
                lastPos = currentPos;
            }
        }
    }

    public void OnClickRevival() {
        revivalTimeCount = 5f;
        revivalDuration = false;
        nextLevelBack.SetActive(false);
        diedBall.transform.localPosition = Vector3.zero;
        bestGo.SetActive(false);
        completedGo.SetActive(false);
        moveTrigger.SetActive(true);
        gameOver.SetActive(false);
        // Unlike OnRestart, this calls RevivalGame and leaves the progress bar and score labels as
        // they are.
        model.RevivalGame(model.currentLevel.ToString());
        setting.SetActive(false);
        if (SingleInstance<LocalStoreManager>.Instance.music == 1) {
            sound.Play();
        } else {
            sound.Stop();
        }
        SingleInstance<AdManager>.Instance.ShowAd(true);
    }

    public void OnClickSetting() {
        settingWindow.SetActive(true);
        settingBehavior.Init();
    }

    private void OnMusicChange(bool close) {
        // close is true when music was turned off, since SettingWindow passes music == 0.
        if (close) {
            sound.Stop();
        } else {
            sound.Play();
        }
    }

    public void OnLanguageChange() {
        RefreshLanguage();
        bestValue.text = string.Format("{0}:{1}", LocalLanguage.GetText(11), model.bestScore.ToString());
        if (gameOver.activeSelf) {
            if (!win) {
                gameOverTips.text = LocalLanguage.GetText(4);
            } else {
                gameOverTips.text = LocalLanguage.GetText(5);
            }
            if (revival.activeSelf) {
                // Ceiling keeps the shown seconds whole and rounded up: with 3.2 seconds left it
                // shows 4.
                revivalLabel.text = string.Format(LocalLanguage.GetText(13), System.Math.Ceiling(revivalTimeCount));
            }
        }
        if (completedGo.activeSelf) {
            completedValue.text = LocalLanguage.GetText(12) + ": " + ((float)model.falledFloor / model.levelFloor * 100f).ToString("f0") + "%";
        }
    }

    void Update() {
        // Counts the revival offer down by frame time. Once it reaches float.Epsilon or below, the
        // offer closes and an interstitial ad is shown if one is ready.
        if (revivalDuration) {
            revivalTimeCount -= Time.deltaTime;
            if (revivalTimeCount>float.Epsilon) {
                revivalLabel.text = string.Format(LocalLanguage.GetText(13), System.Math.Ceiling(revivalTimeCount));
            } else {
                revivalDuration = false;
                revival.SetActive(false);
                if (SingleInstance<AdManager>.Instance.IsInterstitialAdReady()) {
                    Debug.LogError("############### 显示插屏广告");
                    SingleInstance<AdManager>.Instance.ShowInterstitialAd();
                }
            }
        }
    }

}
