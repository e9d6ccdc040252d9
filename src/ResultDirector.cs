/*
 * Runs the result screen: Start reads the last score and count from PlayerPrefs and places and
 * picks the rank stamp once, and Update writes both numbers into TextMeshPro labels every frame.
 * One button handler writes preferences and loads the game scene. The other fades and destroys the
 * shared music player before loading the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class ResultDirector : MonoBehaviour
{
    private int score;
    private int count;
    private GameObject returnButton;
    private GameObject titleButton;

    private GameObject scoreNum;
    private GameObject countNum;


    private const string HIGH_SCORE_KEY = "highScore";

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 30;

        returnButton = GameObject.Find("ReturnButton");
        scoreNum = GameObject.Find("ScoreNum");
        countNum = GameObject.Find("CountNum");

        // A missing key yields -1, which ranks as the lowest stamp.
        score = PlayerPrefs.GetInt("NOW_SCORE", -1);
        count = PlayerPrefs.GetInt("NOW_SCORE_COUNT", -1);

        ResultRank();
    }

    // Update is called once per frame
    void Update()
    {
        scoreNum.GetComponent<TextMeshProUGUI>().SetText(score.ToString());
        countNum.GetComponent<TextMeshProUGUI>().SetText(count.ToString());
    }

    public void onRetturnPush(){
        PlayerPrefs.SetInt("HIGH_SCORE_KEY", 0);
        PlayerPrefs.SetInt("TUTORIAL_FLG", 1);

        SceneManager.LoadScene("main2");
    }
    public void onTitlePush()
    {
        AudioManager.instance.StopFadeBgm();
        AudioManager.instance.AudioManagerDestory();
        SceneManager.LoadScene("Title");
    }



    /// <summary>
    /// Picks a stamp sprite and position by testing score thresholds from the top; e.g. 45000 fails
    /// 77777 and 50000 and gets hanko_kin2 at x 0.4, while exactly 20000 falls to hanko_dou because
    /// that test is strict.
    /// </summary>
    private void ResultRank()
    {
        string stampType; 

        //印鑑の位置
        Vector3 currentPos = transform.position;

        if (score >= 77777)
        {
            stampType = "result/hanko_golden";
            currentPos = new Vector3(-0.3f, 0.2f, 0);

        }
        else if (score >= 50000)
        {
            stampType = "result/hanko_kin3";
            currentPos = new Vector3(-0.3f, 0.2f, 0);
        }
        else if (score >= 40000)
        {
            stampType = "result/hanko_kin2";
            currentPos = new Vector3(0.4f, 0.2f, 0);
        }
        else if (score >= 30000)
        {
            currentPos = new Vector3(1.0f, 0.2f, 0);
            stampType = "result/hanko_kin";
        }
        else if(score > 20000)
        {
            currentPos = new Vector3(1.0f, 0.2f, 0);
            stampType = "result/hanko_gin";
        }
        else
        {
            currentPos = new Vector3(1.0f, 0.2f, 0);
            stampType = "result/hanko_dou";
        }
        this.transform.position = currentPos;
        Debug.Log(stampType);
        // Requires an object named Hanko with a SpriteRenderer; the sprite path is loaded from a
        // Resources folder.
        var hanko = GameObject.Find("Hanko");
        hanko.GetComponent<Transform>().position = currentPos;
        hanko.GetComponent<SpriteRenderer>().enabled = true;
        hanko.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(stampType);
    }
}
