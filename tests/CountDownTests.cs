using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountDownTests
{
    // Two voices in the persistent data folder; the others cannot be downloaded here.
    static void LoadWithVoices()
    {
        Game.Load("CountDown", () =>
        {
            foreach (string name in new[] { "CDV00.mp3", "CDV05.mp3" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, "voice.mp3"), Path.Combine(Application.persistentDataPath, name));
        });
    }

    static AudioSource Voice { get { return Game.Find("CountDownDirector").GetComponent<AudioSource>(); } }
    static string ButtonSprite(string tile) { return Game.Find(tile).transform.Find("Button").GetComponent<Image>().sprite.name; }
    static string Kyuro { get { return Game.Find("kyuro").GetComponent<SpriteRenderer>().sprite.name; } }

    [Fact]
    public void OnSaleScreenMakesATileForEachVoiceThatCouldBeHad()
    {
        LoadWithVoices();
        Transform content = Game.Find("content").transform;
        Assert.Equal(2, content.childCount);
        Assert.Equal(800f, content.GetChild(1).position.x, 1);

        Simulation.Run(1.1f);
        Assert.NotNull(Game.Find("hatubaityu_text"));
        foreach (string hidden in new[] { "dayImage10", "dayImage01", "hatubaimade", "DayImage", "loadingText", "eroina_animetion", "CDV01.mp3" })
            Assert.Null(Game.Find(hidden));
        Assert.Equal("CDV00.mp3", content.GetChild(0).name);
        Assert.Equal("CDV05.mp3", content.GetChild(1).name);
        Assert.Equal(-200f, content.GetChild(1).localPosition.y);
        Assert.Equal(content.position.x, content.GetChild(1).position.x, 2);
        Assert.Equal("カウントダウン\n５日前", content.GetChild(1).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TapsPlayPauseResumeSwitchAndStopAtTheEnd()
    {
        LoadWithVoices();
        Simulation.Run(1.1f);
        Program.Tap(Game.Find("CDV00.mp3"), null);
        Assert.True(Voice.isPlaying);
        Assert.Equal("CDV00", Voice.clip.name);
        Assert.False(Game.Find("bgm").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("pousebutton", ButtonSprite("CDV00.mp3"));
        Assert.NotNull(Game.Find("onpu"));
        Simulation.Run(0.7f);
        Assert.Equal("kyuro_open", Kyuro);
        Assert.Equal(180f, Game.Find("kyuro").transform.localEulerAngles.y, 1);

        float kept = Voice.time;
        Program.Tap(Game.Find("CDV00.mp3"), null);
        Assert.False(Voice.isPlaying);
        Assert.Equal("startbutton", ButtonSprite("CDV00.mp3"));
        Assert.Null(Game.Find("onpu"));
        Simulation.Run(0.6f);
        Assert.Equal("kyuro_close", Kyuro);

        Program.Tap(Game.Find("CDV00.mp3"), null);
        Assert.True(Voice.isPlaying);
        Assert.InRange(Voice.time, kept, kept + 0.1f);

        Program.Tap(Game.Find("CDV05.mp3"), null);
        Assert.Equal("startbutton", ButtonSprite("CDV00.mp3"));
        Assert.Equal("pousebutton", ButtonSprite("CDV05.mp3"));
        Assert.Equal("CDV05", Voice.clip.name);
        Assert.InRange(Voice.time, 0f, 0.05f);

        Simulation.Run(Voice.clip.length);
        Assert.False(Voice.isPlaying);
        Assert.Equal("startbutton", ButtonSprite("CDV05.mp3"));
        Assert.Null(Game.Find("onpu"));

        Program.Tap(Game.Find("CDV05.mp3"), null);
        Game.Find("BackButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(Voice.isPlaying);
        Simulation.Run(1f);
        Assert.NotNull(Game.Find("TitleDirector"));
    }

    [Fact]
    public void ALongDragPlaysNothing()
    {
        LoadWithVoices();
        Simulation.Run(1.1f);
        Program.Tap(Game.Find("CDV00.mp3"), 250);
        Program.Tap(Game.Find("CDV00.mp3"), -250);
        Assert.Null(Voice.clip);
        Assert.Equal("startbutton", ButtonSprite("CDV00.mp3"));
        Program.Tap(Game.Find("CDV00.mp3"), 150);
        Assert.True(Voice.isPlaying);
    }
}
