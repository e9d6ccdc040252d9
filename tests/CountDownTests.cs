/*
 * Drives the CountDown scene on the simulated engine, reading back the director's AudioSource and
 * each tile's button sprite. Helpers copy a test voice into the persistent data folder between the
 * scene's Awake and Start, and serve one more voice on the proxy port. The tests check three
 * things: the on-sale screen built from local and downloaded voices, the tap cycle of play, pause,
 * resume, switch and end, and that a long drag plays nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountDownTests
{
    /// <summary>
    /// Every fake voice, copied or served, has these same bytes, so the downloaded CDV01.mp3 can be
    /// compared byte for byte.
    /// </summary>
    static readonly string VoiceFile = Path.Combine(AppContext.BaseDirectory, "voice.mp3");

    static void PutVoices()
    {
        foreach (string name in new[] { "CDV00.mp3", "CDV05.mp3" }) File.Copy(VoiceFile, Path.Combine(Application.persistentDataPath, name));
    }

    // Two voices in the persistent data folder; no download gets an answer, and the tiles are in.
    static void LoadWithVoices()
    {
        // PutVoices runs as Load's built step, after the scene's Awake and before its Start, so
        // the scene finds both files when it starts.
        Game.Load("CountDown", PutVoices);
        Simulation.Run(2.5f);
    }

    // Answers CDV01.mp3 with the voice and every other request with 404, as the proxy on this machine.
    static HttpListener Listen()
    {
        var listener = new HttpListener();
        // Game points HttpClient's default proxy at this port, so a request for any host arrives
        // here with its full URL; the * prefix accepts them all.
        listener.Prefixes.Add("http://*:" + Game.ProxyPort + "/");
        listener.Start();
        // GetContext blocks until Stop or Dispose makes it throw; the empty catch then lets the
        // serving task end.
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    // Only the end of the path is checked, so CDV01.mp3 is answered whatever host
                    // or folder it is asked under.
                    bool voice = c.Request.Url.AbsolutePath.EndsWith("/CDV01.mp3");
                    c.Response.StatusCode = voice ? 200 : 404;
                    if (voice) c.Response.OutputStream.Write(File.ReadAllBytes(VoiceFile));
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        });
        return listener;
    }

    static AudioSource Voice { get { return Game.Find("CountDownDirector").GetComponent<AudioSource>(); } }
    static string ButtonSprite(string tile) { return Game.Find(tile).transform.Find("Button").GetComponent<Image>().sprite.name; }
    static string Kyuro { get { return Game.Find("kyuro").GetComponent<SpriteRenderer>().sprite.name; } }

    [Fact]
    public void CountDownButtonOpensTheOnSaleScreenWithATileForEachVoiceThatCouldBeHad()
    {
        // The empty CDV02.mp3 still yields a tile below, though no download answers for it.
        string data = Game.Load("Title", () =>
        {
            PutVoices();
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "CDV02.mp3"), "");
        });
        Transform content;
        using (HttpListener listener = Listen())
        {
            Game.Find("CountDownButton").GetComponent<Button>().onClick.Invoke();
            Simulation.Run(0.9f);
            Assert.NotNull(Game.Find("loadingText"));
            Assert.NotNull(Game.Find("eroina_animetion"));
            content = Game.Find("content").transform;
            // Waits at most 100 frames for the first tile while the listener still serves; leaving
            // the using block then stops it.
            for (int i = 0; i < 100 && content.childCount == 0; i++) Simulation.Frame();
            listener.Stop();
        }
        Assert.Null(Game.Find("loadingText"));
        // Tiles come in name order: the two copies, the empty file and the one download. CDV03 got
        // a 404, so it is neither listed nor saved.
        Assert.Equal(new[] { "CDV00.mp3", "CDV01.mp3", "CDV02.mp3", "CDV05.mp3" }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
        Assert.Equal(File.ReadAllBytes(VoiceFile), File.ReadAllBytes(Path.Combine(data, "CDV01.mp3")));
        Assert.False(File.Exists(Path.Combine(data, "CDV03.mp3")));
        // Before the extra 1.1 s the fourth tile is at world x 800. Afterwards the loading
        // animation and day images are gone, and the tile lines up with content's x at local y
        // -600.
        Assert.Equal(800f, content.GetChild(3).position.x, 1);

        Simulation.Run(1.1f);
        Assert.NotNull(Game.Find("hatubaityu_text"));
        foreach (string hidden in new[] { "dayImage10", "dayImage01", "hatubaimade", "DayImage", "eroina_animetion" })
            Assert.Null(Game.Find(hidden));
        Assert.Equal(-600f, content.GetChild(3).localPosition.y);
        Assert.Equal(content.position.x, content.GetChild(3).position.x, 2);
        // The fourth tile is CDV05, and its label carries the full-width 5.
        Assert.Equal("カウントダウン\n５日前", content.GetChild(3).GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TapsPlayPauseResumeSwitchAndStopAtTheEnd()
    {
        LoadWithVoices();
        // The first tap plays CDV00, stops bgm, swaps the tile to pousebutton and shows onpu.
        Program.Tap(Game.Find("CDV00.mp3"), null);
        Assert.True(Voice.isPlaying);
        Assert.Equal("CDV00", Voice.clip.name);
        Assert.False(Game.Find("bgm").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("pousebutton", ButtonSprite("CDV00.mp3"));
        Assert.NotNull(Game.Find("onpu"));
        Simulation.Run(0.7f);
        Assert.Equal("kyuro_open", Kyuro);
        // By 0.7 s kyuro shows kyuro_open and is turned 180 degrees about y.
        Assert.Equal(180f, Game.Find("kyuro").transform.localEulerAngles.y, 1);

        // The time is kept so that resuming can be shown to continue from here, within 0.1 s, and
        // not restart.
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

        // Switching tiles resets the old tile's sprite and starts the new clip from about 0.
        Program.Tap(Game.Find("CDV05.mp3"), null);
        Assert.Equal("startbutton", ButtonSprite("CDV00.mp3"));
        Assert.Equal("pousebutton", ButtonSprite("CDV05.mp3"));
        Assert.Equal("CDV05", Voice.clip.name);
        Assert.InRange(Voice.time, 0f, 0.05f);

        // Running a whole clip length lets the voice end by itself, after which the tile and onpu
        // go back to idle.
        Simulation.Run(Voice.clip.length);
        Assert.False(Voice.isPlaying);
        Assert.Equal("startbutton", ButtonSprite("CDV05.mp3"));
        Assert.Null(Game.Find("onpu"));

        // A tap after the end starts again from 0. BackButton then stops the voice at once, and a
        // second later Title is up.
        Program.Tap(Game.Find("CDV05.mp3"), null);
        Assert.InRange(Voice.time, 0f, 0.05f);
        Game.Find("BackButton").GetComponent<Button>().onClick.Invoke();
        Assert.False(Voice.isPlaying);
        Simulation.Run(1f);
        Assert.NotNull(Game.Find("TitleDirector"));
    }

    [Fact]
    public void ALongDragPlaysNothing()
    {
        LoadWithVoices();
        // Drags of 250 either way load no clip and keep startbutton, while a drag of 150 still
        // plays.
        Program.Tap(Game.Find("CDV00.mp3"), 250);
        Program.Tap(Game.Find("CDV00.mp3"), -250);
        Assert.Null(Voice.clip);
        Assert.Equal("startbutton", ButtonSprite("CDV00.mp3"));
        Program.Tap(Game.Find("CDV00.mp3"), 150);
        Assert.True(Voice.isPlaying);
    }
}
