/*
 * Fades a full-screen white overlay drawn with IMGUI. Start builds a 1x1 white texture and waits
 * for the end of the frame before setting its pixel. It then runs Fade for three seconds. OnGUI
 * draws the texture over the whole screen each GUI pass, tinted by fadeAlpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnFade : MonoBehaviour
{

    Texture2D whiteTexture;
    float fadeAlpha;
    bool isFading;



    IEnumerator Start()
    {
        //１枚の白テクスチャを生成
        whiteTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

        yield return new WaitForEndOfFrame();

        //中心に白点を打つ
        whiteTexture.SetPixel(0, 0, Color.white);

        whiteTexture.Apply();

        //３秒でフェードアウト
        yield return StartCoroutine(Fade(3.0f));

        
    }

    
    public void OnGUI()
    {
        //画面を透明、もしくは白にする
        GUI.color = new Color(1, 1, 1, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTexture);
    }

    //画面をインターバル秒でフェードアウト
    IEnumerator Fade(float interval)
    {
        isFading = true;
        float time = 0f;
        while (time <= interval)
        {
            // Alpha falls linearly from 1 to 0. For example, at 1.5 seconds of a 3-second interval
            // it is 0.5.
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return null;
        }
        isFading = false;
    }
}
