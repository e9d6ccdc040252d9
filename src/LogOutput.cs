/*
 * Mirrors Unity log output on screen as an IMGUI overlay while DebugMode is on. Awake subscribes
 * LogCallBackHandler to Application.logMessageReceived and OnDestroy unsubscribes it. The handler
 * passes each message's text to the static log method, which stamps it with Time.time and keeps
 * only the newest ten. OnGUI joins that list into one label near the bottom of the screen. The
 * list is static, so every instance shares it and it lives on after this component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using System.Collections.Generic;


public class LogOutput : MonoBehaviour
{
    float startTime;    // デバッグログ用の表示時間を取る

    [SerializeField] Text m_textUI; // ログを表示させるTextUI


    void Awake()
    {
        // HandleLogに関数を登録
        Application.logMessageReceived += LogCallBackHandler;

        startTime = Time.timeSinceLevelLoad;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= LogCallBackHandler;
    }

    void OnLogMessage(string i_logText, string i_stackTrace, LogType i_type)
    {
        // ログの内容がnullならリターン
        if (string.IsNullOrEmpty(i_logText))
        {
            return;
        }
    }

    public void OnGUI()
    {
        if (DebugMode)
        {
            // GUIスタイルの定義

            GUIStyle guiStyle = new GUIStyle();
            GUIStyleState _textGUIsty = new GUIStyleState();

            guiStyle.fontSize = 20;
            guiStyle.fontStyle = FontStyle.Normal;
            guiStyle.normal.textColor = Color.white;

            //背景のRGBと透明度
            GUI.backgroundColor = new Color(0f, 0f, 0f, 0.5f);
            _textGUIsty.background = Texture2D.whiteTexture;
            _textGUIsty.textColor = Color.white;
            guiStyle.normal = _textGUIsty;

            // 出力ログの表示部分

            int width = Screen.width - Screen.width / 20;
            // Integer division happens first, so for a height of 1280 this is 128*8 = 1024 and the
            // label starts 80% of the way down.
            int posY = Screen.height / 10*8;
            int height = Screen.height;
            Rect rect = new Rect(10, posY, width, height);
            string allLogMsg = string.Empty;

            // Each entry ends with a newline, so the ten messages show as ten lines, oldest first.
            foreach (string msg in logMsg)
            {
                allLogMsg += msg + System.Environment.NewLine;
            }

            GUI.Label(rect, allLogMsg, guiStyle);

        }
    }

    // デバッグ用ログの表示
    void LogCallBackHandler(string condition, string stackTrace, LogType type)
    {
        if (DebugMode)
        {
            log(condition);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    // ログ出力
    public static void log(string msg)
    {
        msg = Time.time.ToString() + " : " + msg;

        logMsg.Add(msg);
        // Once the eleventh entry is added the oldest is dropped, so the list never holds more
        // than ten.
        if (logMsg.Count > 10)
        {
            logMsg.RemoveAt(0);
        }
    }

    static List<string> logMsg = new List<string>();

    public bool DebugMode = true;   
}
