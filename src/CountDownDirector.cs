/*
 * Runs a voice countdown screen. Start shows the days left until a fixed release date as digit
 * images. NodeCreate then loads each clip from local storage, or downloads and caches it, and
 * builds one list node per loaded clip. Nodes report presses to AudioSetting, which plays, pauses,
 * resumes or switches clips on the single AudioSource. played, active_nodename, counttime and
 * pouseTime are shared by AudioSetting, the start and stop helpers and FixedUpdate, which ends
 * playback once counttime passes the clip length; each start and stop also flips the kyuro sprite
 * with an iTween turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountDownDirector : MonoBehaviour {

    public Slider timeSlider;
    public GameObject countDownNodePrefab;
    public GameObject content;
	public GameObject hatubaityu_text;
	public GameObject bgm;
	public GameObject onpu;
    public GameObject kyuro;

	private float maxTime;
    /// <summary>
    /// Playback position saved by AudioPouse and restored when the same clip resumes.
    /// </summary>
    private float pouseTime;
    /// <summary>
    /// Seconds played of the current clip, kept across pause and resume so FixedUpdate can detect
    /// the end.
    /// </summary>
    private float counttime;
    private bool played = false;
    /// <summary>
    /// Name of the node whose clip is loaded; node names equal clip file names, so GameObject.Find
    /// can reach that node later.
    /// </summary>
    private string active_nodename;

    private AudioSource musicPlayer;
	private CountDownFile[] countdownfile_list;


	private int count = 3;

    void Start () {
        // フレームレートを30fpsに固定
        Application.targetFrameRate = 30;
        pouseTime = 0;
        counttime = 0;
        maxTime = 1;

		count = 3;

        played = false;

		string y1_str;
		System.DateTime releaseDate = new System.DateTime(2017, 12, 22, 0, 0, 0);
		// Today at midnight, so the subtraction yields whole days.
		System.DateTime date = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
		System.TimeSpan releaseDateDiff = releaseDate - date;

		GameObject dayImage10 = GameObject.Find("dayImage10");
		GameObject dayImage01 = GameObject.Find("dayImage01");

		// Zero or fewer days means the date has come: both digits and the surrounding labels are
		// hidden and hatubaityu_text is shown instead.
		if(releaseDateDiff.Days <= 0)
        {
			dayImage10.SetActive(false);
            dayImage01.SetActive(false);
            GameObject hatubaimade = GameObject.Find("hatubaimade");
            hatubaimade.SetActive(false);
            GameObject DayImage = GameObject.Find("DayImage");
            DayImage.SetActive(false);
            hatubaityu_text.SetActive(true);
		}
		else if(releaseDateDiff.Days >= 10)
		{
			// Two digits: each image is picked by one character of the day count, e.g. 23 days
			// loads countdown/02 for the tens and countdown/03 for the ones.
			y1_str = "countdown/0" + releaseDateDiff.Days.ToString().Substring(0, 1);

			Texture2D y1_image = Resources.Load(y1_str) as Texture2D;
			dayImage10.GetComponent<Image>().sprite = Sprite.Create(y1_image, new Rect(0, 0, y1_image.width, y1_image.height), Vector2.zero);

			y1_str = "countdown/0" + releaseDateDiff.Days.ToString().Substring(1, 1);
			Texture2D y2_image = (Texture2D)Resources.Load(y1_str);
			dayImage01.GetComponent<Image>().sprite = Sprite.Create(y2_image, new Rect(0, 0, y2_image.width, y2_image.height), Vector2.zero);
		}
		else if(releaseDateDiff.Days < 10)
        {
			// One digit: the tens image is hidden and the ones image is shifted 2.5 units left;
			// e.g. 7 days loads countdown/07.
			dayImage10.SetActive(false);
			Vector3 p = dayImage01.transform.position;
			p.x += -2.5f;
            dayImage01.transform.position = p;
			y1_str = "countdown/0" + releaseDateDiff.Days.ToString().Substring(0, 1);
            Texture2D y2_image = (Texture2D)Resources.Load(y1_str);
			dayImage01.GetComponent<Image>().sprite = Sprite.Create(y2_image, new Rect(0, 0, y2_image.width, y2_image.height), Vector2.zero);

		}

		musicPlayer = GetComponent<AudioSource>();

        // Only logs the reachability; loading below goes ahead in every case.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                Debug.Log("ネットワークには到達不可");
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                Debug.Log("キャリアデータネットワーク経由で到達可能");
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                Debug.Log("Wifiまたはケーブル経由で到達可能");
                break;
        }

        StartCoroutine(NodeCreate());
    }
    /// <summary>
    /// Runs as a coroutine so each load can wait across frames; clips are fetched one after another
    /// in list order.
    /// </summary>
    private IEnumerator NodeCreate() {

		//ファイルリストを作成
		countdownfile_list = new CountDownFile[19];
		// The array order is the order of nodes on screen; each entry pairs a clip file name with
		// its caption and icon texture.
		countdownfile_list[0] = new CountDownFile("CDVWA.mp3", "発売日後その２", (Texture2D)Resources.Load("countdown/char07"));
		countdownfile_list[1] = new CountDownFile("CDVDA.mp3", "発売日後その１", (Texture2D)Resources.Load("countdown/char07"));
		countdownfile_list[2] = new CountDownFile("CDV00.mp3", "発売日！", (Texture2D)Resources.Load("countdown/char07"));
		countdownfile_list[3] = new CountDownFile("CDV01.mp3", "カウントダウン\n１日前", (Texture2D)Resources.Load("countdown/char01"));
		countdownfile_list[4] = new CountDownFile("CDV02.mp3", "カウントダウン\n２日前", (Texture2D)Resources.Load("countdown/char02"));
		countdownfile_list[5] = new CountDownFile("CDV03.mp3", "カウントダウン\n３日前", (Texture2D)Resources.Load("countdown/char09"));
		countdownfile_list[6] = new CountDownFile("CDV04.mp3", "カウントダウン\n４日前", (Texture2D)Resources.Load("countdown/char04"));
		countdownfile_list[7] = new CountDownFile("CDV05.mp3", "カウントダウン\n５日前", (Texture2D)Resources.Load("countdown/char08"));
		countdownfile_list[8] = new CountDownFile("CDV06.mp3", "カウントダウン\n６日前", (Texture2D)Resources.Load("countdown/char04"));
		countdownfile_list[9] = new CountDownFile("CDV07.mp3", "カウントダウン\n７日前", (Texture2D)Resources.Load("countdown/char03"));
		countdownfile_list[10] = new CountDownFile("CDV09.mp3", "カウントダウン\n９日前", (Texture2D)Resources.Load("countdown/char02"));
		countdownfile_list[11] = new CountDownFile("CDV12.mp3", "カウントダウン\n１２日前", (Texture2D)Resources.Load("countdown/char01"));
		countdownfile_list[12] = new CountDownFile("CDV15.mp3", "カウントダウン\n１５日前", (Texture2D)Resources.Load("countdown/char08"));
		countdownfile_list[13] = new CountDownFile("CDV17.mp3", "カウントダウン\n１７日前", (Texture2D)Resources.Load("countdown/char02"));
		countdownfile_list[14] = new CountDownFile("CDVMU.mp3", "マスターアップ！", (Texture2D)Resources.Load("countdown/char03"));
		countdownfile_list[15] = new CountDownFile("CDV21.mp3", "カウントダウン\n２１日前", (Texture2D)Resources.Load("countdown/char01"));
		countdownfile_list[16] = new CountDownFile("CDV24.mp3", "カウントダウン\n２４日前", (Texture2D)Resources.Load("countdown/char06"));
		countdownfile_list[17] = new CountDownFile("CDV27.mp3", "カウントダウン\n２７日前", (Texture2D)Resources.Load("countdown/char03"));
		countdownfile_list[18] = new CountDownFile("CDV30.mp3", "カウントダウン\n３０日前", (Texture2D)Resources.Load("countdown/char02"));




		//音声ファイルロード
		string url = "http://assets.example/works/kinkoi/_asset/img/chara/";
        float progress = 0;

		foreach(CountDownFile cdfile in countdownfile_list)
		{
			bool loaded = false;

            WWW www = new WWW("file://" + Application.persistentDataPath + "/" + cdfile.GetFile());
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                UnityEngine.MonoBehaviour.print(www.url + " " + www.error);
            }
            else
            {
				Debug.Log(cdfile.GetFile() + "local file exist!");
				cdfile.SetAudio(www.GetAudioClip());
				loaded = true;
            }


			if (! loaded)
            {
                string urlfull = url + cdfile.GetFile();
                // ファイルのダウンロード  
                www = new WWW(urlfull);
                while (!www.isDone)
                {
                    yield return null;
                }
                if (!string.IsNullOrEmpty(www.error))
                {
                    UnityEngine.MonoBehaviour.print(www.error);
                    Debug.Log("download error");
                }
                else
                {
					Debug.Log(cdfile.GetFile() + " download complete!");
                    // 取得した音声ファイルを保存してみる  
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + System.IO.Path.GetFileName(www.url), www.bytes);

                    // SetAudio also marks the entry loaded; an entry that fails both steps stays
                    // unmarked and gets no node.
                    cdfile.SetAudio(www.GetAudioClip());
                }
            }
            progress++;
        }

		// Loading indicators are hidden only after every clip has been attempted.
		GameObject loadingText = GameObject.Find("loadingText");
        loadingText.SetActive(false);

		GameObject eroina_animetion = GameObject.Find("eroina_animetion");
        eroina_animetion.SetActive(false);


		//読み込まれたことを確認してnode生成
        float ypos = 0;
		foreach (CountDownFile cdfile in countdownfile_list)
		{
			if (cdfile.CheckAudio() == false)
			{
				continue;
			}
			// Each shown node sits 200 units below the previous one, and skipped entries do not
			// advance ypos, so the list has no gaps: 0, -200, -400 and so on.
			GameObject node = GameObject.Instantiate(countDownNodePrefab);
			// The file name becomes the node name, which AudioSetting and FixedUpdate later pass
			// to GameObject.Find.
			node.name = cdfile.GetFile();
			Vector3 p = node.transform.position;
			p.y += ypos;
			p.x = 0;
			node.transform.position = p;
            ypos -= 200;
            // worldPositionStays false keeps the computed offsets relative to content.
            node.transform.SetParent(content.transform, false);
            CountDownNode countDownNode = node.GetComponent<CountDownNode>();
            countDownNode.Create(cdfile);
            StartCoroutine(countDownNode.SlideIn());

		}
		yield return 0;	
	}

    private void FixedUpdate()
    {
        if (played)
        {
            counttime += Time.deltaTime;
            // counttime includes time played before any pause, so a resumed clip still ends on
            // schedule; on expiry the active node's button is flipped back and playback fully
            // stops.
            if (counttime > musicPlayer.clip.length)
            {
                GameObject prevnode = GameObject.Find(active_nodename);
                prevnode.GetComponent<CountDownNode>().ChangeButton();
                AudioStop();
            }
        }
    }

    //メソッドとして楽曲再生処理を用意
    public void AudioSetting(string nodename,AudioClip audioClip)
    {
		//bgm止める
		bgm.GetComponent<AudioSource>().Stop();

        // Four cases. The same clip while playing pauses; another clip while playing switches and
        // starts from zero; with no clip yet, the first one starts; while stopped, the same clip
        // resumes from pouseTime and another starts anew. The calling node flips its own button
        // afterwards, so only the previously active node is flipped here.
        if (played)
        {
            //再生中に押した
            if (active_nodename == nodename)
            {
                //再生と同じを押した
                //ポーズボタンを押した
                AudioPouse();
            }
            else if (active_nodename != nodename)
            {
                //再生中と違うので鳴らす
                GameObject prevnode = GameObject.Find(active_nodename);
                prevnode.GetComponent<CountDownNode>().ChangeButton();

                //nodeの状態をもとに入れ替え
                active_nodename = nodename;
                musicPlayer.clip = audioClip;
                musicPlayer.time = 0;
                counttime = 0;
                maxTime = audioClip.length;
                audioStart();
            }
        }
        else if(!played)
        {
            //非再生中に押した

            if (musicPlayer.clip == null)
            {
                //初回起動
                pouseTime = 0;
                active_nodename = nodename;
                musicPlayer.clip = audioClip;
                maxTime = audioClip.length;
                audioStart();

            }
            else if (active_nodename != nodename)
            {
                //違う曲を流す→入れ替えて再度発火
                active_nodename = nodename;
                musicPlayer.clip = audioClip;
                maxTime = audioClip.length;
                // Fresh clip, so the end check counts from zero again.
                counttime = 0;
                audioStart();
            }
            else
            {
                //前回再開の場所を復元して再度発火
                musicPlayer.time = pouseTime;
                audioReStart();

            }
        }
    }

	//音声再生
	void audioStart()
	{
		// played is set before Play, so FixedUpdate starts counting from its next step.
		onpu.SetActive (true);
		played = true;
		musicPlayer.Play ();

        StartCoroutine(CuroAnimOpen());

    }

    public void audioReStart()
    {
		
        musicPlayer.time = pouseTime;
        audioStart();
    }

    public void AudioPouse()
    {
		onpu.SetActive (false);
		played = false;
        // The position is read before Stop so audioReStart can continue from it.
        pouseTime = musicPlayer.time;
        musicPlayer.Stop();

        StartCoroutine(CuroAnimClose());

    }

    public void AudioStop()
    {
		onpu.SetActive (false);
        played = false;
        // A full stop clears the play-time count and the paused position, so the next start of
        // any clip counts and plays from zero.
        counttime = 0;
        pouseTime = 0;
        musicPlayer.Stop();

        StartCoroutine(CuroAnimClose());
    }

    void childCheck(string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
        }
    }

    public void NextScene(string scene)
    {
		//bgm止める
		gameObject.GetComponent<AudioSource>().Stop();

		// The AudioSource stopped above is musicPlayer itself; the scene change goes to
		// FadeManager.Instance with the scene name and 0.8.
		FadeManager.Instance.LoadLevel(scene, 0.8f);
    }

    //キューロアニメテスト
    private IEnumerator CuroAnimOpen()
    {
		string path = "countdown/kyuro_open";
		Sprite curo_image = Resources.Load<Sprite>(path);

        // Turns kyuro to 90 degrees about its local y in 0.2 s, waits 0.5 s from that start, swaps
        // in the open sprite, then turns on to 180; CuroAnimClose does the same with the closed
        // sprite.
        iTween.RotateTo(kyuro, iTween.Hash(
                    "y", 90,
                    "time", 0.2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear
                ));

        yield return new WaitForSeconds(0.5f);

        kyuro.GetComponent<SpriteRenderer>().sprite = curo_image;

        iTween.RotateTo(kyuro, iTween.Hash(
                    "y", 180,
                    "time", 0.2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear
                ));

        yield return null;
    }

    private IEnumerator CuroAnimClose()
    {
		string path = "countdown/kyuro_close";
        Sprite curo_image = Resources.Load<Sprite>(path);
        iTween.RotateTo(kyuro, iTween.Hash(
                    "y", 90,
                    "time", 0.2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear
                ));

        yield return new WaitForSeconds(0.5f);

        kyuro.GetComponent<SpriteRenderer>().sprite = curo_image;

        iTween.RotateTo(kyuro, iTween.Hash(
                    "y", 180,
                    "time", 0.2f,
                    "islocal", true,
                    "easetype", iTween.EaseType.linear
                ));

        yield return null;
    }

    /// <summary>
    /// One countdown entry: its clip file name (also its node name), caption, icon texture and,
    /// once loaded, its AudioClip; dlflg records that SetAudio has been called.
    /// </summary>
    public class CountDownFile
    {
        private string name;
        private string file;
        private string text;
        private Texture2D image;
        private AudioClip audio;
        private bool dlflg;

        public CountDownFile(string file,string text, Texture2D image)
        {
            this.file = file;
            this.text = text;
            this.image = image;
            dlflg = false;
        }

        public string GetFile()
        {
            return file;
        }

        public string GetNodeName()
        {
            return file;
        }

		public string GetText()
		{
			return text;
		}

        public Texture2D GetImage()
        {
            return image;
        }

        public void SetAudio(AudioClip audio)
        {
            this.audio = audio;
            dlflg = true;
        }

        public AudioClip GetAudio()
        {
            return audio;
        }

        public bool CheckAudio()
        {
            return dlflg;
        }
    }



    //テスト
    public class FileLoader : MonoBehaviour
    {
        /// <summary>
        /// Reads sample.csv from persistentDataPath, printing percent progress each frame while
        /// loading, then the text or the error.
        /// </summary>
        IEnumerator Start()
        {
            WWW www = new WWW("file://" + Application.persistentDataPath + "/sample.csv");
            while (!www.isDone)
            {
                UnityEngine.MonoBehaviour.print(Mathf.CeilToInt(www.progress * 100));
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                UnityEngine.MonoBehaviour.print(www.error);
            }
            else
            {
                UnityEngine.MonoBehaviour.print(www.text);
            }
        }
    }
}
