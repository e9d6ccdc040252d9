/*
 * Sets up the title screen. Start turns off vSync so the 60 fps target applies and clears
 * TUTORIAL_FLG. It then writes the stored high score and total into two TextMeshProUGUI labels
 * found by name. NextScene hands scene loading to the FadeManager singleton with a 0.8 fade time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;

public class TitleDirector : MonoBehaviour
{

    public void NextScene(string scene)
    {
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(scene, 0.8f);
    }

    // Use this for initialization
    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        PlayerPrefs.SetInt("TUTORIAL_FLG", 0);

        GameObject hiscoreLabel = GameObject.Find("HiScoreLabel");
        GameObject totalLabel = GameObject.Find("TotalLabel");

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows 0 for both labels.
        int hiscore = PlayerPrefs.GetInt("HI_SCORE");
        int total = PlayerPrefs.GetInt("TOTAL");

        hiscoreLabel.GetComponent<TextMeshProUGUI>().SetText(hiscore.ToString());
        totalLabel.GetComponent<TextMeshProUGUI>().SetText(total.ToString());
       

    }

}
