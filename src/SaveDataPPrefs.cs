/*
 * Wraps PlayerPrefs under fixed keys for the high score, the current score and count, and a
 * tutorial flag. Loads return -1 when a key was never written, and score saves flush to disk at
 * once with PlayerPrefs.Save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveDataPPrefs : MonoBehaviour
{
    const string HIGH_SCORE_KEY = "highScore";
    const string HIGH_SCORE_COUNT_KEY = "highScorecount";

    const string NOW_SCORE_KEY = "nowScore";
    const string NOW_SCORE_COUNT_KEY = "nowScorecount";

    const string TUTORIAL_KEY = "tutorial";

    private void SaveHighScore(int score)
    {
        PlayerPrefs.SetInt(HIGH_SCORE_KEY, score);
        PlayerPrefs.Save();
    }
    private int LoadHighScore()
    {
        return PlayerPrefs.GetInt(HIGH_SCORE_KEY, -1);
    }
    private void SaveScore(int score)
    {
        PlayerPrefs.SetInt(NOW_SCORE_KEY, score);
        PlayerPrefs.Save();
    }
    private void SaveScorecount(int count)
    {
        PlayerPrefs.SetInt(NOW_SCORE_COUNT_KEY, count);
        PlayerPrefs.Save();
    }
    private int LoadScore()
    {
        return PlayerPrefs.GetInt(NOW_SCORE_KEY, -1);
    }

    private int LoadScorecount()
    {
        return PlayerPrefs.GetInt(NOW_SCORE_COUNT_KEY, -1);
    }

    /// <summary>
    /// Returns false only when 1 is stored; an unset key or -1 gives true, so SetTutorialflg(true)
    /// makes this return false.
    /// </summary>
    private bool GetTutorialflg()
    {
        int flg = PlayerPrefs.GetInt(TUTORIAL_KEY, -1);

        if (flg == 1)
        {
            return false;
        }
        else {
            return true;
        }
    }
    private void SetTutorialflg(bool flg)
    {
        if (flg)
        {
            PlayerPrefs.SetInt(TUTORIAL_KEY, 1);
            return;
        }
        // Unlike the score setters, this writes without calling PlayerPrefs.Save.
        PlayerPrefs.SetInt(TUTORIAL_KEY, -1);
    }
}
