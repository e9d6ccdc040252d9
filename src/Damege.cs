/*
 * Popup score label. Create, called right after instantiation, sets the number and turns negative
 * values red. Start then floats the label up 0.5 local units while fading the text alpha from 1 to
 * 0 over the same half second, and destroys the object when the move completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Damege : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // 移動と、フェードアウトを開始
        iTween.MoveBy(
            this.gameObject, iTween.Hash(
                "y", 0.5f,
                "time", 0.5f,
                "islocal", true,
                "easetype", iTween.EaseType.easeInOutQuad,
                "oncomplete", "Finish"
            ));

        // FadeUpdate receives the value from 1 to 0 as the text's alpha.
        iTween.ValueTo(
            this.gameObject, iTween.Hash(
                "from", 1.0f,
                "to", 0f,
                "time", 0.5f,
                "easetype", "easeOutCubic",
                "onUpdate", "FadeUpdate"
            ));
    }

    public void Create(int point){
		// マイナスならテキストの色を赤にする
		if(point < 0){
			gameObject.GetComponent<Text>().color = Color.red;
		}
		// 表示するテキスト
		GetComponent<Text>().text = point.ToString();
	}

    // フェードアウト
    void FadeUpdate(float alpha)
    {
        // Keeps the existing RGB, so a red set by Create stays red while the label fades.
        Color c = GetComponent<Text>().color;
        c.a = alpha;
        GetComponent<Text>().color = c;
    }

    // 移動終了後に、このオブジェクトを削除する
    void Finish()
    {
        Destroy(this.gameObject);
    }



    void FixedUpdate()
    {
          
    }
}
