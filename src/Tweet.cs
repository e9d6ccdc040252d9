/*
 * Shares a screenshot with the current score and count through SocialConnector. Start reads both
 * values from PlayerPrefs, and OnShare runs ShareScreen. ShareScreen deletes any old capture,
 * requests a new one and polls up to two seconds for the file. It then shares the file with a
 * formatted message before running the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.IO;


public class Tweet : MonoBehaviour
{
    private int score;
    private int count;


    void Start()
    {
        score = PlayerPrefs.GetInt("NOW_SCORE", -1);
        count = PlayerPrefs.GetInt("NOW_SCORE_COUNT", -1);
    }

    /// <summary>
    /// スクリーンショットを撮影してツイートをする
    /// </summary>
    public void OnShare()
    {
        StartCoroutine(ShareScreen("Screenshot.png", score, count, callback: () =>
        {
            Callback();
        }));
    }

    /// <summary>
    /// スクリーンショットを撮影してツイートをする
    /// </summary>
    public static IEnumerator ShareScreen(string imageName,int score, int count, System.Action callback = null)
    {
        //ツイート
        Debug.Log("new tweet…");
        string imagePath = System.IO.Path.Combine(Application.persistentDataPath, imageName);
        File.Delete(imagePath);
        ///スクリーンショット
        ScreenCapture.CaptureScreenshot(imageName);
        //生成に猶予を与える
        float latency = 0.0f;
        float latencyLimit = 2.0f;
        // The loop checks persistentDataPath, where the capture is expected to land; elapsed time
        // adds up from Time.deltaTime, one frame per pass.
        while (latency < latencyLimit)
        {
            if (File.Exists(imagePath))
            {
                break;
            }
            latency += Time.deltaTime;
            yield return null;
        }

        // A timeout only logs and waits one frame; the existence check below decides whether
        // sharing goes ahead.
        if (latency >= latencyLimit)
        {
            //指定したパスに保存するとそのパスでアクセス拒否されたけどこれでダメならもうムリ 
            Debug.LogWarning("待機時間が上限に達しました！正常にスクリーンショットが保存できていません！");
            yield return null;
        }


        // セーブデータディレクトリのパスを取得
        imagePath = System.IO.Path.Combine(Application.persistentDataPath, imageName);
        // A file still missing is shared once as not found, and sharing ends there.
        if (!File.Exists(imagePath))
        {
            Debug.Log(imagePath + " is not found");
            SocialConnector.SocialConnector.Share("画像見つからず", imagePath, null);
            yield break;
        }

        //文字列の整形
        string text = "金色スコアは" + score + "点！\n";
        text += "ゲットした金色美少女は" + count + "人です！\n";
        text +=  " #金恋";
        text += "\n #金色美少女大作戦";

        //ここが重要
        SocialConnector.SocialConnector.Share(text, string.Empty, imagePath);
        yield return null;

        Debug.Log("tweet complate!");
        // The callback runs one frame after sharing, and the not-found path never reaches it.
        if (callback != null) callback();
    }
    private void Callback() { Debug.Log("撮影完了"); }
}
