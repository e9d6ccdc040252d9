using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Fades the screen to black, loads the next scene and fades it back in; the first manager
/// survives scene loads and a copy from a later scene removes itself.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{

    float fadeAlpha;
    bool isFading;



    void Awake()
    {
        //次のシーンのマネージャーは自分を消す
        if (this != Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }


    public void OnGUI()
    {
        if (!isFading)
        {
            return;
        }
        //画面を黒にする
        GUI.color = new Color(0, 0, 0, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
    }

    public void LoadLevel(string scene, float interval)
    {
        StartCoroutine(TransScene(scene, interval));
    }

    //画面をインターバル秒で暗転、シーンを読み込んで明るく戻す
    IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;
        float time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            time += Time.deltaTime;
            yield return null;
        }

        SceneManager.LoadScene(scene);

        time = 0f;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return null;
        }
        isFading = false;
    }
}
