/*
 * Keeps three on-screen characters supplied with sprites and sends group commands to them. Start
 * finds the three objects by scene name, loads the two sprite sets and enables the characters.
 * Update then does nothing until OnGenerate has switched generation on; after that it re-rolls all
 * three together whenever each reports DEFAULT. GameDirector2 drives it through ratioChange,
 * gameModeChange, OnGenerate and the status, touch, pause and level calls, and this class calls
 * GoldenTimeStart on GameDirector2 when all three come up gold.
 */
using UnityEngine;

public class CharacterGenerator : MonoBehaviour {
	// 状態フラグと状態
	bool create_flg = false;
	/// <summary>
	/// Set at the end of Start, so spriteCreateFlg reports false until both sprite arrays have been
	/// loaded.
	/// </summary>
	bool sprite_loadflg = false;

	Sprite[] kiniro_sprites;
	Sprite[] other_sprites;

	GameObject topCharacter;
	GameObject centerCharacter;
	GameObject bottomCharacter;
	/// <summary>
	/// Status codes compared with Character.getStatus; they must keep the same values as the copies
	/// in GameDirector2, which passes them to setStatusAll, resetStatusAll and checkStatusAll.
	/// </summary>
	const int NONE = 0;
	const int FADEIN = 1;
	const int WAIT = 2;
	const int FADEOUT = 3;
	const int DEFAULT = 4;
	const int TIMEUP = 5;
	const int GET = 6;

	/// <summary>
	/// Attribute and generation-mode codes. GameDirector2 passes its GAMEMODE_NORMAL (10) and
	/// GAMEMODE_GOLDENTIME (12) to gameModeChange, which arrive here as KINPATSU and ENEMY, so
	/// those pairs must keep equal values.
	/// </summary>
	public const int KINPATSU	= 10;
	public const int OTHER		= 11;
	public const int ENEMY		= 12;

	public const float CHARACTER_MOVE = -1.5f;

	int		gamemode;
	public float animetion_time_1	= 0.5f;
	public float animetion_time_2	= 1.0f;
	public float animetion_time_3	= 0.5f;
	public float animetion_time_4	= 0.3f;
	float goldentime_wait;

	/// <summary>
	/// Chance out of ten that a slot beyond the guaranteed one also comes up gold: 0 gives exactly
	/// one gold character per round, 5 gives each other slot an even chance, and 10 makes all three
	/// gold.
	/// </summary>
	int ratio = 0;

	bool goldenTimeflg = false;

	// Use this for initialization
	void Start () {
		// キャラクター画像初期化
		// メインキャラ読み込み
		topCharacter = GameObject.Find("TopCharacter");
		centerCharacter = GameObject.Find("CenterCharacter");
		bottomCharacter = GameObject.Find("BottomCharacter");

		Debug.Log("sprite image make start");
		// 金髪画像読み込み
		kiniro_sprites	 = Resources.LoadAll<Sprite>("kiniro_sprite");
		// ダークネス画像読み込み
		other_sprites	 = Resources.LoadAll<Sprite>("other_sprite");
		Debug.Log("sprite image make end");

		// キャラクター初期化
		topCharacter.GetComponent<Character>().enabled = true;
		topCharacter.GetComponent<SpriteRenderer>().enabled = true;
		centerCharacter.GetComponent<Character>().enabled = true;
		centerCharacter.GetComponent<SpriteRenderer>().enabled = true;
		bottomCharacter.GetComponent<Character>().enabled = true;
		bottomCharacter.GetComponent<SpriteRenderer>().enabled = true;

		sprite_loadflg = true; // スプライトの準備完了
		gamemode = KINPATSU;
	}


	public bool spriteCreateFlg(){
		return sprite_loadflg;
	}


	// Update is called once per frame
	void Update () {
		// フラグoffのさい
		if (!create_flg)
		{
			// Generation stays off until the first OnGenerate toggles it on; GameDirector2 toggles
			// it off at time-up and around the golden-time end sequence.
			return;
		}



		// 3体のstusが統合されたとき
		if(checkStatusAll(DEFAULT)){
			// 画像の属性による処理
			if(gamemode == KINPATSU ){
				// 一体金髪になる方式
				int num = Random.Range(0, 3);
				// 金髪をかぶるカウンター
				int count = 0;

				// ランダムな確率で値を変化させる
				if ( Random.Range(1, 11) <= ratio || num == 0 )
				{
					// 金髪をかぶる
					topCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
					count++;
				}
				else
				{
					// 金髪はかぶらない
					topCharacter.GetComponent<Character>().initialize(other_sprites[Random.Range(0, other_sprites.Length)], OTHER);
				}

				// A slot is gold if its own roll of 1 to 10 is at most ratio, or if num picked it,
				// so num (0 to 2) guarantees at least one gold slot per round; with ratio 5 a
				// non-picked slot is gold on rolls 1 to 5.
				if ( Random.Range(1, 11) <= ratio || num == 1 )
				{
					// 金髪をかぶる
					centerCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
					count++;
				}
				else
				{
					// 金髪はかぶらない
					centerCharacter.GetComponent<Character>().initialize(other_sprites[Random.Range(0, other_sprites.Length)], OTHER);
				}

				if ( Random.Range(1, 11) <= ratio || num == 2 )
				{
					// 金髪をかぶる
					bottomCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
					count++;
				}
				else
				{
					// 金髪はかぶらない
					bottomCharacter.GetComponent<Character>().initialize(other_sprites[Random.Range(0, other_sprites.Length)], OTHER);
				}

				// 3体とも金髪ならゴールデンタイム開始
				if (count == 3)
				{
					// All three gold starts golden time. LevelChange(100) goes straight to the
					// characters, and GameDirector2 later restores the real level through its own
					// LevelChange when golden time ends.
					GameObject director = GameObject.Find("GameDirector2");
					director.GetComponent<GameDirector2>().GoldenTimeStart();
					LevelChange(100);
				}

			}else if(gamemode == ENEMY){
				// 全員金髪になる方式
				topCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
				// ENEMY mode, selected during golden time, fills every slot with a gold sprite and
				// never calls GoldenTimeStart, so golden time cannot re-trigger itself.
				centerCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
				bottomCharacter.GetComponent<Character>().initialize(kiniro_sprites[Random.Range(0, kiniro_sprites.Length)], KINPATSU);
			}
		}
	}

	public void ratioChange(int change)
	{
		ratio = change;
	}

	/// <summary>
	/// True only when all three characters report the given status; GameDirector2 calls it with
	/// DEFAULT before finishing the round and before ending golden time.
	/// </summary>
	public bool checkStatusAll(int status){
		if(status == topCharacter.GetComponent<Character>().getStatus()
		&& status == centerCharacter.GetComponent<Character>().getStatus()
		&& status == bottomCharacter.GetComponent<Character>().getStatus())
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// True while at least one gold character has not been touched. After a hit, GameDirector2
	/// fades all three out only once this turns false, that is, after the last gold character is
	/// tapped.
	/// </summary>
	public bool checkStatus_kinpatsu()
	{
		if (
			(topCharacter.GetComponent<Character>().getAttribute() == KINPATSU && topCharacter.GetComponent<Character>().getTouched() == false) ||
			(centerCharacter.GetComponent<Character>().getAttribute() == KINPATSU && centerCharacter.GetComponent<Character>().getTouched() == false) ||
			(bottomCharacter.GetComponent<Character>().getAttribute() == KINPATSU && bottomCharacter.GetComponent<Character>().getTouched() == false)
			)
		{
			return true;
		}

		return false;
	}

	public void setStatusAll(int status){
		topCharacter.GetComponent<Character>().setStatus(status);
		centerCharacter.GetComponent<Character>().setStatus(status);
		bottomCharacter.GetComponent<Character>().setStatus(status);
	}

	public void resetStatusAll(int status){
		topCharacter.GetComponent<Character>().resetStatus(status);
		centerCharacter.GetComponent<Character>().resetStatus(status);
		bottomCharacter.GetComponent<Character>().resetStatus(status);
	}
	
	public void setTouched(bool flg){
		topCharacter.GetComponent<Character>().setTouched(flg);
		centerCharacter.GetComponent<Character>().setTouched(flg);
		bottomCharacter.GetComponent<Character>().setTouched(flg);
	}

	/// <summary>
	/// Disables the three Character components and this generator. onRestart re-enables only the
	/// characters, so the caller must also re-enable the generator, as GameDirector2.gamePause
	/// does.
	/// </summary>
	public void onPouse(){
		topCharacter.GetComponent<Character>().enabled = false;
		centerCharacter.GetComponent<Character>().enabled = false;
		bottomCharacter.GetComponent<Character>().enabled = false;
		this.enabled = false;
	}

	public void onRestart(){
		topCharacter.GetComponent<Character>().enabled = true;
		centerCharacter.GetComponent<Character>().enabled = true;
		bottomCharacter.GetComponent<Character>().enabled = true;
	}
	/// <summary>
	/// 画像描画フラグを反転させる。
	/// </summary>
	public void OnGenerate()
	{
		// Toggles rather than sets, so calls must pair up: GameDirector2 turns generation on in
		// Start, off at time-up, and off then on again around the golden-time end cut-in.
		create_flg = create_flg ? false : true;
	}

	public void gameModeChange(int gamemode){
		this.gamemode = gamemode;
	}

	public void LevelChange(int level){
		topCharacter.GetComponent<Character>().LevelChange(level);
		centerCharacter.GetComponent<Character>().LevelChange(level);
		bottomCharacter.GetComponent<Character>().LevelChange(level);
	}
}
