/*
 * Drives one tappable sprite through a timed cycle. initialize places it at x = -movex_kyori.
 * FixedUpdate then fades it in while easing it one movex_kyori leg right, holds it, and fades it
 * out over a second leg before it rests in DEFAULT. status and time are the shared state: each
 * state counts time from zero and hands over when its duration, set by LevelLoad from game_level,
 * runs out. OnPointerDown scores a tap on a visible sprite once through the GameDirector2 object,
 * and a KINPATSU tap switches to the GET fade instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// 記号の表示させ方を直接書くと見にくいので、定数に置き換えている
using EASE   = Character.EASE;

public class Character : MonoBehaviour, IPointerDownHandler {
	private GameObject gameDirector;
	private GameObject coin_audio;
	private GameObject batsu_audio;

	private SpriteRenderer spRenderer;

	// ステータス管理用の定数
	private const int NONE    = 0;  // 使用していないとき（起動直後 or 吹き飛ばされた時）
	private const int FADEIN  = 1;  // 徐々に現れる
	private const int WAIT    = 2;  // 少しの間止まる
	private const int FADEOUT = 3;  // 徐々に消える（画面外に出て行く）
	private const int DEFAULT = 4;  // 表記なし
	private const int GET	  = 6;  // 表記なし

	/// <summary>
	/// Length of each horizontal leg; initialize overwrites it with
	/// CharacterGenerator.CHARACTER_MOVE.
	/// </summary>
	public float movex_kyori;
	
	private      float currentRemainTime;
	private      float startTime;         // 経過時間計算用
	/// <summary>
	/// Seconds spent in the current status; every state change resets it to zero so the next
	/// state's easing starts from its beginning.
	/// </summary>
	private      float time;
	private int   status    = DEFAULT;   // 初期値はDEFAULT状態
	private      int   attribute;
	private      float movex;
	private      float accel = 0.05f;
	private		 bool  touched = false;

	/// <summary>
	/// Only the x parts of these three are read: waitpos is one leg right of startpos, and endpos
	/// is one leg further.
	/// </summary>
	private Vector3 startpos;
	private Vector3 waitpos;
	private Vector3 endpos;


	private int game_level;

	private float animetion_time_1;
	private float animetion_time_2;
	private float animetion_time_3;
	private float animetion_time_4;

	void Awake(){
		gameDirector = GameObject.Find("GameDirector2");

		spRenderer = GetComponent<SpriteRenderer>();

		coin_audio = GameObject.Find("Coin");
		batsu_audio = GameObject.Find("Batsu");

		// Loading level 1 here gives the durations values before any initialize call; without it
		// FixedUpdate would divide by zero durations.
		game_level = 1;
		LevelLoad(game_level);
    }

	public void initialize(Sprite sprite, int attribute) {	

		spRenderer.sprite = sprite;

		this.attribute = attribute; // 属性値を保持

		Color c = spRenderer.color;
		c.a = 0.0f;
		spRenderer.color = c;


		//モデルの出現位置指定
		movex_kyori = CharacterGenerator.CHARACTER_MOVE;	//川の中央位置が初期値なので減算してブレ防止	
		Vector3 p = transform.position;
		p.x = -movex_kyori;
		transform.position = p;	

		touched = false;

		startpos = transform.position;
		startpos.x = transform.position.x;
		// Adds up to 0.3 units of random offset either way, so successive spawns do not line up
		// exactly; waitpos and endpos follow the offset start.
		startpos.x += Random.Range(-0.3f, 0.3f);

		waitpos.x = startpos.x + movex_kyori;
		endpos.x = waitpos.x + movex_kyori;

		currentRemainTime = 0.0f;
		startTime = Time.timeSinceLevelLoad;
		time = 0.0f;
		// Timings are reloaded on each spawn, so a LevelChange takes effect at the next
		// initialize, not mid-cycle.
		LevelLoad(game_level);
		status = FADEIN;
	}

	void FixedUpdate(){

		time += Time.deltaTime;

		switch (status) {
			case FADEIN: //状態：バラバラ
                
				setalpha (time / animetion_time_1);
                // Eases x from startpos.x to startpos.x + movex_kyori; with level 1's 0.5 s,
                // InOutQuad gives base + change/2 at time 0.25 and base + change at 0.5.
                float posx = (float)EASE.InOutQuad (movex_kyori, startpos.x, animetion_time_1, time);
                setpos(posx, transform.position.y, transform.position.z);

				if (time >= animetion_time_1)
				{
                    time = 0;
                    status = WAIT;
				}
                
                break;

            case WAIT: //状態：集合中（待機中）
				if (time >= animetion_time_2)
                {
					startTime = Time.timeSinceLevelLoad;
					time = 0.0f;
                    status = FADEOUT;
                }
                break;

			case FADEOUT: //状態：バラバラ
                
				setalpha (1.0f - time /animetion_time_3);
                // Continues from waitpos.x one more leg right while alpha falls from 1 to 0.
                posx = (float)EASE.InOutQuad(movex_kyori, waitpos.x, animetion_time_3, time);
                setpos(posx, transform.position.y, transform.position.z);
                
                if (time >= animetion_time_3)
                {
                    time = 0;
                    status = DEFAULT;
                }
                break;

			case GET: //状態：待機中
				// Subtracts the elapsed fraction again on every step, so the drops pile up; e.g.
				// with 0.02 s steps and level 1's 0.3 s, the total removed reaches 1 after five
				// steps (1+2+3+4+5 fifteenths).
				addalpha(-(time / animetion_time_4));
                
                if (time >= animetion_time_4)
                {
                    time = 0;
                    status = DEFAULT;
                }
                break;
				
			default:
				break;
			
		}
	}

 
	IEnumerator Fade() {
		for (var f = 0.0f; f <= 1.0F; f += 0.1f) {
			Color c = spRenderer.color;
			c.a = f;
			spRenderer.color = c;

			yield return null;
		}
	}


	public double Rad90 { get; private set; }

	//template
	private void setpos(float xpos, float ypos, float zpos){
		Vector3 p = transform.position;
		p.Set(xpos, ypos, zpos);
		transform.position = p;
	}

	private void addpos(float xpos, float ypos, float zpos){
		Vector3 p = transform.position;
		p.x += xpos;
		p.y += ypos;
		p.z += zpos;
		transform.position = p;
	}

	private void setalpha(float alpha){
		Color c = spRenderer.color;
		c.a = alpha;
		spRenderer.color = c;
	}

	private float getalpha(){
		return spRenderer.color.a;
	}
	
	private void addalpha(float alpha){
		Color c = spRenderer.color;
		c.a += alpha;
		spRenderer.color = c;
	}
	 

	//終了判定
	private void finish()
	{
		Destroy(this.gameObject);    
	}

	public int getStatus()
	{
		return status;
	}

	public int getAttribute()
	{
		return attribute;
	}
	 
	public bool getTouched()
	{
		return touched;
	}
	
	public void setTouched(bool touched)
	{
		this.touched = touched;
	}

	/// <summary>
	/// Switches state only when the new value is greater than the current one, and restarts the
	/// clock; with FADEIN 1 up to GET 6, a sprite in DEFAULT (4) accepts GET but ignores FADEOUT.
	/// </summary>
	public void resetStatus(int status) {
		if (this.status < status) // status値が小さい（死に近い）ときのみ更新する
		{
			this.status = status;
			startTime = Time.timeSinceLevelLoad;
			time = 0.0f;
		}
	}

    // 外部からステータス変更を受けたとき
    public void setStatus(int status)
    {
        this.status = status;
    }

	public void OnPointerDown(PointerEventData eventData)
    {
		if ( !touched ){
			//alpha 0.1 未満ではじいておく
			if (getalpha () < 0.1f)
				return;

			// touched is set before scoring, so a sprite scores at most once until initialize or
			// setTouched clears it; attributes other than KINPATSU and OTHER use up the tap but
			// score nothing.
			touched = true;

			if (attribute == CharacterGenerator.KINPATSU)
			{
				coin_audio.GetComponent<AudioSource>(). Play ();
				gameDirector.GetComponent<GameDirector2> ().addPoint (300, transform.position);
				// GET replaces whatever movement state was running, so the sprite stays where it
				// was tapped and only fades; an OTHER tap leaves the cycle running.
				setStatus (GET);
			}
			else if (attribute == CharacterGenerator.OTHER)
			{
				batsu_audio.GetComponent<AudioSource>(). Play ();
				gameDirector.GetComponent<GameDirector2> ().subPoint (300, transform.position);
			}
		}
    }


	//level設定
	public void LevelChange(int level)
	{
		game_level = level;
	}

	/// <summary>
	/// Sets the four durations in seconds for levels 1, 2, 3 and 100; any other value keeps the
	/// previous durations.
	/// </summary>
	private void LevelLoad(int level)
	{
		
		if (level == 1){
			animetion_time_1 = 0.5f;	//fadein
			animetion_time_2 = 1.0f;	//wait時間
			animetion_time_3 = 0.5f;	//fadeout

			animetion_time_4 = 0.3f;	//get時間

		}


		if (level == 2)
		{
			animetion_time_1 = 0.3f;	//fadein
            animetion_time_2 = 0.5f;	//wait時間
            animetion_time_3 = 0.4f;	//fadeout

			animetion_time_4 = 0.2f;    //get時間
		}

		//集中的に早く
		if (level == 3)
		{
			animetion_time_1 = 0.2f;	//fadein
            animetion_time_2 = 0.3f;	//wait時間
            animetion_time_3 = 0.2f;	//fadeout
			animetion_time_4 = 0.2f;    //get時間
		}

		//確認用
		if (level == 100){
			animetion_time_1 = 0.5f;	//fadein
            animetion_time_2 = 1.0f;	//wait時間
            animetion_time_3 = 0.5f;	//fadeout
			animetion_time_4 = 0.3f;    //get時間
			
		}
	}

	/// <summary>
	/// Quadratic easing helpers: each scales time by duration and returns base_i plus a share of
	/// change, reaching base_i + change when time equals duration.
	/// </summary>
	public static class EASE {
		//各メソッドは
		//change：変化量
		//base：基準値
		//duration：変化時間
		//time：現在の時間
		//を受け取って変化後の値を返す

			
		//簡単に言うとはじめはゆっくり
		public static double InQuad(double change, double base_i, double duration, double time) {
			time /= duration;
			return (change * time * time + base_i);
		}
	
		//簡単に言うとはじめは早く
		public static double OutQuad(double change, double base_i, double duration, double time) {
			time /= duration;
			return -change * time * (time - 2) + base_i;
		}

		//簡単に言うとはじめゆっくり→まんなかはやく→最後ゆっくり
		public static double InOutQuad(double change, double base_i, double duration, double time) {
			// Halving duration makes time run from 0 to 2: below 1 the first half accelerates up
			// to base + change/2, and after that the second half slows into base + change.
			time /= duration / 2;
			if (time < 1) return change / 2 * time * time + base_i;	//前半
			time--;
			return -change / 2 * (time * (time - 2) - 1) + base_i;	//後半
		}
	}
}
