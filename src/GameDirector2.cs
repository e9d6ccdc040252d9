/*
 * Runs one round: it counts down the timer, raises the difficulty level, scores hits, animates the
 * shown score toward the real one, and moves between normal play, golden time and finish. The
 * gamemode field gates most of this: FixedUpdate ticks the timer only in NORMAL and the
 * golden-time clock only in GOLDENTIME, addPoint ignores hits in the other modes, and coroutines
 * switch modes around the cut-in sequences. The pouse flag, toggled by gamePause, stops
 * FixedUpdate and the character generator. Each cut-in animation calls gamePause twice, once to
 * pause and once to resume, and the results go to PlayerPrefs at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameDirector2 : MonoBehaviour
{

    private GameObject imageMask;
    AudioSource audioSource;

    public GameObject particlePrefab;
    public GameObject characterGenerator;

    public GameObject timeGauge;
    public GameObject pointScore;
    public GameObject countScore;
    public GameObject pouseButton;
    public GameObject eventsystem;

    /// <summary>
    /// Round length in seconds. Start copies it to maxTime, while the remaining time also moves by
    /// 0.2 per hit or miss, so it can exceed maxTime.
    /// </summary>
    public float time		    = 10.0f;
    float goldenTime;
    /// <summary>
    /// Used in two ways: as the hit count that fills the gold gauge and as the number of seconds
    /// golden time lasts.
    /// </summary>
    public int goldenTimeCountMax	= 20;
    float maxTime;
    int score;
    int count;
    int goldenTimeCount;
    /// <summary>
    /// Score currently displayed; FixedUpdate walks it toward score instead of jumping.
    /// </summary>
    int currentscore;
	// ポイント倍率保存
	public int ratio;
    /// <summary>
    /// Delay before the golden-time cut-in starts; LevelChange shortens it to 0.8 at level 2 and
    /// 0.5 at level 3.
    /// </summary>
    float goldentime_wait		= 1.0f;


    private Slider timeSlider;
    private Slider goldSlider;

    public AudioClip audioClip01;
    GameObject savedata;


    const int	NONE = 0;
    const int	FADEIN = 1;
    const int	WAIT = 2;
    const int	FADEOUT = 3;
    const int	DEFAULT = 4;
    const int	GET = 6;

    public const int	GAMEMODE_NORMAL = 10;
    public const int	GAMEMODE_GOLDENTIME_WAIT = 11;
    public const int	GAMEMODE_GOLDENTIME = 12;
    public const int	GAMEMODE_TIMEUP = 13;
    public const int	GAMEMODE_FINISH = 14;

    public GameObject canvas;
    public GameObject popUpScore;

    int gameLevel;
    int gamemode;
    bool pouse;

    void Start()
    {
        // 画面をリフレッシュレート60に合わせる
        Application.targetFrameRate = 60;
        // ゲームⅡの初期化

        score = 0;
        count = 0;
        timeSlider = GameObject.Find("TimeSlider").GetComponent<Slider>();
        timeSlider.value = 1;

        goldSlider = GameObject.Find("GoldenTimeSlider").GetComponent<Slider>();
        goldSlider.value = 0;
        goldSlider.maxValue = goldenTimeCountMax;

        maxTime = time;
        gamemode = GAMEMODE_NORMAL;
        gameLevel = 1;

        // The inspector ratio is the generator's base gold chance, and GoldenTimeEnd restores it
        // from here.
        characterGenerator.GetComponent<CharacterGenerator>().ratioChange(ratio);

        imageMask = GameObject.Find("ImageMask");
        pouseButton.GetComponent<Button>().enabled = true;

        // This first toggle turns generation on.
        characterGenerator.GetComponent<CharacterGenerator>().OnGenerate();
    }

    private void FixedUpdate()
    {
        if (pouse)
        {
            return;
        }
        // タイムアップチェック
        if (time < 0)
        {
            // timeUp sets time to 0, so this check fires again only if time is pushed below zero
            // once more.
            gamemode = GAMEMODE_TIMEUP;
            timeUp();
        }
        // タイムアップ状態でスコア減少終了
        if (gamemode == GAMEMODE_TIMEUP && score <= currentscore)
        {
            Debug.Log("timeup");
            if (characterGenerator.GetComponent<CharacterGenerator>().checkStatusAll(DEFAULT))
            {
                finish();
            }
        }
        if (gamemode == GAMEMODE_NORMAL)
        {
            time -= Time.deltaTime;

            // Fraction of the round left. For example, 6.5 of 10 seconds gives 0.65, which is
            // below 0.66 and moves level 1 to 2; level 3 follows below 0.33. Levels only rise, one
            // step per check.
            float percent = time / maxTime;

            if (gameLevel == 1)
            {
                if (percent < 0.66f)
                {
                    gameLevel = 2;
                    LevelChange(gameLevel);
                }
            }
            else if (gameLevel == 2)
            {
                if (percent < 0.33f)
                {
                    gameLevel = 3;
                    LevelChange(gameLevel);
                }
            }

            timeSlider.value = percent;
            goldSlider.value = goldenTimeCount;
        }
        else if (gamemode == GAMEMODE_GOLDENTIME)
        {
            // StartCoroutine runs GoldenTimeEnd up to its first yield at once, and that sets the
            // waiting mode, so the end sequence is started only once.
            if (goldenTime < 0)
            {
                StartCoroutine(GoldenTimeEnd());
            }

            goldenTime -= Time.deltaTime;

            // During golden time the gold slider shows seconds left, against the same maximum it
            // used as a hit count.
            goldSlider.value = goldenTime;
        }

        if (score > currentscore)
        {
            // Counts up at 1000 points per second of fixed-step time, for example +20 per step at
            // a 0.02 s step. The cast truncates, and the clamp below stops it overshooting score.
            currentscore += (int)(1000 * Time.deltaTime);

            if (currentscore > score)
            {
                currentscore = score;
            }

            pointScore.GetComponent<TextMeshProUGUI>().SetText(currentscore.ToString());
        }

        if (score < currentscore)
        {
            // Counts down at half that speed, 500 per second.
            currentscore -= (int)(500 * Time.deltaTime);

            if (currentscore < score)
            {
                currentscore = score;
            }

            pointScore.GetComponent<TextMeshProUGUI>().SetText(currentscore.ToString());
        }

    }

    // 得点
    public void addPoint(int point, Vector3 eventdata)
    {
        // Hits in the GOLDENTIME_WAIT, TIMEUP and FINISH modes add nothing.
        if (gamemode == GAMEMODE_NORMAL)
        {
            addPoint_normal(point, eventdata);
        }
        if (gamemode == GAMEMODE_GOLDENTIME)
        {
            addPointG(point, eventdata);
        }
    }

    // 得点(ノーマルモード)
    public void addPoint_normal(int point, Vector3 eventdata)
    {
        score = score + point;

        // コルーチン
        StartCoroutine("CountCoroutine");

        // パーティクル出現
        Instantiate(particlePrefab, eventdata, Quaternion.identity);

        // ポップアップスコア
        // スコア子メラ開始地点
        Vector2 scorePos = Vector2.zero;

        // Converts the hit's world position to screen space and then to a local point in the
        // canvas, then shifts it 70 up. Because SetParent is later called with worldPositionStays
        // false, that point becomes the popup's local position in the canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    canvas.GetComponent<RectTransform>(),
                    RectTransformUtility.WorldToScreenPoint(Camera.main, eventdata),
                    Camera.main, out scorePos);

        scorePos.y = scorePos.y + 70;

        // ワールド座標を元に生成
        GameObject scoreText = (GameObject)
            Instantiate(popUpScore, scorePos, Quaternion.identity);

        // 親オブジェクトを設定(Canvas)
        scoreText.transform.SetParent(canvas.transform, false);

        // ポイントに応じて数字を表示する
        Damege damege = scoreText.GetComponent<Damege>();
        damege.Create(point);


        // Each normal hit adds 0.2 s to the clock and one step to the gold gauge.
        time += 0.2f;
        goldenTimeCount++;

        // Once the gauge passes its maximum (for example on the 21st hit with goldenTimeCountMax
        // 20), the generator's gold chance rises to 5 in 10. It stays there until GoldenTimeEnd
        // restores the base ratio.
        if (goldenTimeCount > goldSlider.maxValue)
        {
            characterGenerator.GetComponent<CharacterGenerator>().ratioChange(5);
        }



        // The set is cleared only after the last untouched gold character is hit: all three fade
        // out and are marked touched.
        if (!characterGenerator.GetComponent<CharacterGenerator>().checkStatus_kinpatsu())
        {
            characterGenerator.GetComponent<CharacterGenerator>().resetStatusAll(FADEOUT);
            characterGenerator.GetComponent<CharacterGenerator>().setTouched(true);
        }
    }

    // 得点(ゴールデンタイム)
    public void addPointG(int point, Vector3 eventdata)
    {
        // Golden-time hits score and show effects as normal hits do, but they leave the clock and
        // the gold gauge unchanged.
        score = score + point;

        // コルーチン
        StartCoroutine("CountCoroutine");

        // パーティクル出現
        Instantiate(particlePrefab, eventdata, Quaternion.identity);

        // スコア子メラ開始地点
        Vector2 scorePos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.GetComponent<RectTransform>(),
            RectTransformUtility.WorldToScreenPoint(Camera.main, eventdata),
            Camera.main, out scorePos);

        scorePos.y = scorePos.y + 70;

        // ワールド座標を元に生成
        GameObject scoreText = (GameObject)
            Instantiate(popUpScore, scorePos, Quaternion.identity);

        // 親オブジェクトを設定(Canvas)
        scoreText.transform.SetParent(canvas.transform, false);

        // ポイントに応じて数字を表示する
        Damege damege = scoreText.GetComponent<Damege>();
        damege.Create(point);



        if (!characterGenerator.GetComponent<CharacterGenerator>().checkStatus_kinpatsu())
        {
            characterGenerator.GetComponent<CharacterGenerator>().resetStatusAll(FADEOUT);
            characterGenerator.GetComponent<CharacterGenerator>().setTouched(true);
        }
    }

    public void subPoint(int point, Vector3 eventdata)
    {
        // A miss always clears the whole set and costs 0.2 s. Its amount is shown negated, which
        // Damege draws in red.
        score = score - point;
        // スコア子メラ開始地点
        Vector2 scorePos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.GetComponent<RectTransform>(),
            RectTransformUtility.WorldToScreenPoint(Camera.main, eventdata),
            Camera.main, out scorePos);

        scorePos.y = scorePos.y + 70;

        // ワールド座標を元に生成
        GameObject scoreText = (GameObject)
            Instantiate(popUpScore, scorePos, Quaternion.identity);

        // 親オブジェクトを設定(Canvas)
        scoreText.transform.SetParent(canvas.transform, false);

        // ポイントに応じて数字を表示する
        Damege damege = scoreText.GetComponent<Damege>();

        // マイナスポイント
        point = -point;

        // ポイントに応じて数字を表示する
        damege.Create(point);

        time -= 0.2f;
        characterGenerator.GetComponent<CharacterGenerator>().resetStatusAll(FADEOUT);
        characterGenerator.GetComponent<CharacterGenerator>().setTouched(true);
    }

    public void timeUp()
    {
        // Set to 0 so the time<0 check does not repeat; the OnGenerate toggle here switches
        // generation off.
        time = 0;
        characterGenerator.GetComponent<CharacterGenerator>().OnGenerate();
    }

    void LevelChange(int level)
    {
        if (level == 2)
        {
            goldentime_wait = 0.8f;
        }
        else if (level == 3)
        {
            goldentime_wait = 0.5f;
        }
        // Always forwarded. This is how the end of golden time replaces the level 100 that
        // CharacterGenerator set on the characters.
        characterGenerator.GetComponent<CharacterGenerator>().LevelChange(level);
    }

    public void GoldenTimeStart()
    {
        StartCoroutine(GoldenTimeStartColutine());
    }


    IEnumerator GoldenTimeStartColutine()
    {
        // カットインを出す
        // ゲームモードをゴールデンタイム開始待ちに変更する
        gamemode = GAMEMODE_GOLDENTIME_WAIT;
        // The waiting mode, set just before, stops the clock and makes addPoint ignore hits during
        // the cut-in.
        yield return StartCoroutine(CutIn("goldentimestart"));
        // 終了後、金パツのオブジェクトを作成

        goldenTime = goldenTimeCountMax;
        // Golden time lasts goldenTimeCountMax seconds. gamemode must be GOLDENTIME before the
        // three addPoint calls below so that they go through addPointG.
        gamemode = GAMEMODE_GOLDENTIME;
        // キャラクターステータス値をDefaultにしてもう一度キャラクタを作る
        characterGenerator.GetComponent<CharacterGenerator>().resetStatusAll(GET);

		GameObject char1 = GameObject.Find("TopCharacter");
        // A bonus of 300 for each of the three characters, popped up at their positions.
        addPoint(300,char1.transform.position);

		GameObject char2 = GameObject.Find("CenterCharacter");
        addPoint(300,char2.transform.position);

		GameObject char3 = GameObject.Find("BottomCharacter");
        addPoint(300,char3.transform.position);

        // 12 selects the generator's ENEMY mode, in which every new character is gold.
        characterGenerator.GetComponent<CharacterGenerator>().gameModeChange(GAMEMODE_GOLDENTIME);

    }

    IEnumerator GoldenTimeEnd()
    {
        // カットインを出す
        // 全てのキャラクターをデフォルト状態まで移動させる
        gamemode = GAMEMODE_GOLDENTIME_WAIT;
        // Toggles generation off so no new characters appear while the end animation waits for all
        // three to reach DEFAULT.
        characterGenerator.GetComponent<CharacterGenerator>().OnGenerate();
        yield return StartCoroutine(CutIn("goldentimeend"));
        // 出したあと画像を消去する

        goldenTimeCount = 0;
        // The gauge count and gold chance return to their normal-play values.
        characterGenerator.GetComponent<CharacterGenerator>().ratioChange(ratio);

        // キャラクター生成再開
        gamemode = GAMEMODE_NORMAL;
        LevelChange(gameLevel);
        // This second toggle turns generation back on, and 10 selects the generator's KINPATSU
        // mode with one guaranteed gold slot.
        characterGenerator.GetComponent<CharacterGenerator>().OnGenerate();
        characterGenerator.GetComponent<CharacterGenerator>().gameModeChange(GAMEMODE_NORMAL);
    }

    IEnumerator CutIn(string name)
    {
        // Input is cut off for the whole cut-in by deactivating the EventSystem object; any other
        // name skips straight to re-enabling it.
        eventsystem.SetActive(false);
        Debug.Log("Cutin start");
        if (name == "goldentimestart")
        {
            yield return StartCoroutine(GoldenTimeStartAnimation());
        }

        if (name == "goldentimeend")
        {
            yield return StartCoroutine(GoldenTimeEndAnimation());
        }

        
        eventsystem.SetActive(true);
    }

    IEnumerator GoldenTimeStartAnimation()
    {
        Debug.Log("goldentime start");
        // WaitForSeconds runs on scaled time, which gamePause does not change, so this sequence
        // keeps running while play is paused.
        yield return new WaitForSeconds(goldentime_wait);
        // ゲーム一時停止
        gamePause();
        // bgm停止
        AudioManager.instance.StopFadeBgm();

        // 暗転
        iTween.ValueTo(
            this.gameObject,
            iTween.Hash(
                "from", 0f,
                "to", 0.5f,
                "time", 0.5f,
                "onupdate", "SetValue"
            )
        );

        // After the mask darkens from alpha 0 to 0.5 through SetValue, the two cut-in images slide
        // in over 3 s from local x 12 and -12 to their placed positions.
        GameObject cuttin1 = GameObject.Find("cutin_1");
        iTween.MoveFrom(cuttin1, iTween.Hash(
            "x", 12,
            "time", 3.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));


        GameObject cuttin2 = GameObject.Find("cutin_2");
        iTween.MoveFrom(cuttin2, iTween.Hash(
            "x", -12,
            "time", 3.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));


        this.gameObject.GetComponent<AudioSource>().Play();


        // 画像が舞う時間待機
        yield return new WaitForSeconds(2f+1.2f);

        // After a 3.2 s wait, the two animation objects rise 3 units over 2 s;
        // GoldenTimeEndAnimation lowers them by the same amount.
        GameObject charanime01 = GameObject.Find("ria_anime");
        iTween.MoveBy(charanime01, iTween.Hash(
            "y", 3,
            "time", 2.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));

        GameObject charanime02 = GameObject.Find("reina_anime");
        iTween.MoveBy(charanime02, iTween.Hash(
            "y", 3,
            "time", 2.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));

        yield return new WaitForSeconds(2f);


        // ゴールデンタイムbgmに切り替える
        AudioManager.instance.ChangeBgm("bgm_minigame02");
        AudioManager.instance.StartBgm();
        // 黒幕化からキャラクター描画まで待つ
        yield return new WaitForSeconds(1f);
        // アニメーション開始
        charanime01.GetComponent<Animator>().enabled = true;
        // This second gamePause call resumes play, pairing with the pause above.
        charanime02.GetComponent<Animator>().enabled = true;

        // ゲーム再始動
        gamePause();
        yield return null;
    }

    public IEnumerator GoldenTimeEndAnimation()
    {
        Debug.Log("goldentime end");
        // 3つ全員がフラグを回収するのを待つ
        while (true)
        {
            // Polls once per frame until all three characters are DEFAULT; generation is already
            // off by this point.
            if (characterGenerator.GetComponent<CharacterGenerator>().checkStatusAll(DEFAULT))
            {
                break;
            }
            yield return null;
        }
        // ゲーム一時停止
        gamePause();
        // bgm停止
        AudioManager.instance.StopFadeBgm();
        // 彩と麗奈を戻す
        GameObject charanime01 = GameObject.Find("ria_anime");
        // Each animator is stopped before its object is lowered 3 units, undoing the start
        // sequence.
        charanime01.GetComponent<Animator>().enabled = false;
        iTween.MoveBy(charanime01, iTween.Hash(
            "y", -3,
            "time", 2.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));

        GameObject charanime02 = GameObject.Find("reina_anime");
        charanime02.GetComponent<Animator>().enabled = false;
        iTween.MoveBy(charanime02, iTween.Hash(
            "y", -3,
            "time", 2.0f,
            "islocal", true,
            "easetype", iTween.EaseType.linear
        ));

        yield return new WaitForSeconds(2f);

        //　透過
        iTween.ValueTo(
            this.gameObject,
            iTween.Hash(
                "from", 0.5f,
                "to", 0f,
                "time", 0.5f,
                "onupdate", "SetValue"
            )
        );

        yield return new WaitForSeconds(2f);

        // The normal-play track resumes before play continues.
        AudioManager.instance.RestartBgm("bgm_minigame01");

        // ゲーム再始動
        gamePause();
        yield return null;
    }

    public void finish()
    {
        // The last score and hit count are always saved. HI_SCORE is written only when beaten, and
        // TOTAL accumulates the hit count, capped at 171222.
        gamemode = GAMEMODE_FINISH;
        // セーブデータ保存
        PlayerPrefs.SetInt("NOW_SCORE", score);
        PlayerPrefs.SetInt("NOW_SCORE_COUNT", count);

        // ハイスコア系
        int hiScore = PlayerPrefs.GetInt("HI_SCORE", 0);
        if (score > hiScore)
        {
            PlayerPrefs.SetInt("HI_SCORE", score);
        }
        int totalScore = PlayerPrefs.GetInt("TOTAL", 0);
        totalScore = totalScore + count;
        if (totalScore > 171222)
        {
            totalScore = 171222;
        }
        PlayerPrefs.SetInt("TOTAL", totalScore);

        // Disabling this component stops FixedUpdate.
        this.enabled = false;
    }

    public void gamePause()
    {
        if (pouse == false)
        {
            // Pausing disables the characters and the generator. Resuming must re-enable the
            // generator here, because onRestart turns only the characters back on.
            characterGenerator.GetComponent<CharacterGenerator>().onPouse();
        }
        else
        {
            characterGenerator.GetComponent<CharacterGenerator>().enabled = true;
            characterGenerator.GetComponent<CharacterGenerator>().onRestart();
        }

        pouse = !pouse;
    }

    /// <summary>
    /// count is the hit counter. Each hit starts its own copy, so overlapping hits each add one a
    /// second after they happen.
    /// </summary>
    IEnumerator CountCoroutine()
    {
        yield return new WaitForSeconds(1f);
        count++;
        countScore.GetComponent<TextMeshProUGUI>().SetText(count.ToString());
        yield return null;
    }

    // 暗転
    private void SetValue(float alpha)
    {
        // Fills the mask with black at the given alpha; iTween.ValueTo calls this by name on each
        // update.
        imageMask.GetComponent<Image>().color = new Color(0f, 0f, 0f, alpha);
    }
}
