/*
 * Loads the Result scene with NOW_SCORE and NOW_SCORE_COUNT set between its Awake and Start. It
 * checks what the scene shows (score, count and the stamp chosen by score band) and what its
 * replay, title and share buttons do.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class ResultTests
{
    static string Load(int score, int count)
    {
        return Game.Load("Result", () => { PlayerPrefs.SetInt("NOW_SCORE", score); PlayerPrefs.SetInt("NOW_SCORE_COUNT", count); });
    }

    static void Click(string name) { Game.Find(name).GetComponent<Button>().onClick.Invoke(); Simulation.Frame(); }

    [Fact]
    public void ShowsTheScoreTheCountAndTheStamp()
    {
        Load(45000, 12);
        Assert.Equal("45000", Game.Find("ScoreNum").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("12", Game.Find("CountNum").GetComponent<TextMeshProUGUI>().text);
        SpriteRenderer hanko = Game.Find("Hanko").GetComponent<SpriteRenderer>();
        Assert.True(hanko.enabled);
        Assert.Equal("hanko_kin2", hanko.sprite.name);
        Assert.Equal(0.4f, hanko.transform.position.x);
        Assert.Equal(0.2f, hanko.transform.position.y);

        // With neither pref set, both labels show -1.
        Game.Load("Result");
        Assert.Equal("-1", Game.Find("ScoreNum").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("-1", Game.Find("CountNum").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void StampsChangeAtEachEdgeOfTheTable()
    {
        // Each band is tried at both edges, so an off-by-one at any edge changes the stamp. The
        // stamp's x is -0.3 for hanko_golden and hanko_kin3, 0.4 for hanko_kin2 and 1.0 below
        // that.
        var table = new (int score, string stamp, float x)[]
        {
            (77777, "hanko_golden", -0.3f), (77776, "hanko_kin3", -0.3f), (50000, "hanko_kin3", -0.3f), (49999, "hanko_kin2", 0.4f),
            (40000, "hanko_kin2", 0.4f), (39999, "hanko_kin", 1.0f), (30000, "hanko_kin", 1.0f), (29999, "hanko_gin", 1.0f),
            (20001, "hanko_gin", 1.0f), (20000, "hanko_dou", 1.0f),
        };
        foreach (var row in table)
        {
            Load(row.score, 0);
            SpriteRenderer hanko = Game.Find("Hanko").GetComponent<SpriteRenderer>();
            Assert.Equal(row.stamp, hanko.sprite.name);
            Assert.Equal(row.x, hanko.transform.position.x);
        }
    }

    [Fact]
    public void ReturnPlaysAgainWithoutTheTutorialFlagCleared()
    {
        Load(100, 1);
        Click("ReturnButton");
        // After Return, TUTORIAL_FLG reads 1 and main2's director is present.
        Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_FLG"));
        Assert.NotNull(Game.Find("GameDirector2"));
    }

    [Fact]
    public void TitleButtonDropsThisMusicAndTheTitleBringsItsOwn()
    {
        Load(100, 1);
        AudioManager old = AudioManager.instance;
        Click("TitleButton");
        // The old AudioManager is destroyed within the click's frame; Title brings a new, active
        // one a frame later.
        Assert.True(old == null);
        Simulation.Frame();
        Assert.NotNull(Game.Find("TitleDirector"));
        Assert.NotNull(AudioManager.instance);
        Assert.True(AudioManager.instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ShareTakesAScreenshotAndSharesTheScoreWithIt()
    {
        string data = Load(31000, 9);
        // shared is emptied first so that Single sees only this share. Its first entry is the
        // message with score and count, and its third is the saved Screenshot.png path.
        SocialConnector.SocialConnector.shared.Clear();
        var log = Game.Log(() => { Click("ShareButton"); Simulation.Run(0.1f); });
        string image = Path.Combine(data, "Screenshot.png");
        Assert.True(File.Exists(image));
        string[] share = SocialConnector.SocialConnector.shared.Single();
        Assert.Equal("金色スコアは31000点！\nゲットした金色美少女は9人です！\n #金恋\n #金色美少女大作戦", share[0]);
        Assert.Equal(image, share[2]);
        Assert.Contains("撮影完了", log);
    }
}
