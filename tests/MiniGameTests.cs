/*
 * Plays the main2 mini game frame by frame and checks it through GameDirector2 and the three
 * Characters, reading private fields by reflection where needed. A seeded round scores a special
 * and then pays for a miss. Other tests cover level steps, golden time after three specials,
 * pausing, saving scores at time up, the AudioManager carried over from Title, the tutorial swipes
 * and one ease value. Scene setup that must come before Start, such as ratio or PlayerPrefs, goes
 * in Game.Load's built step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class MiniGameTests
{
    /// <summary>
    /// These copy the codes that Character's getStatus and getAttribute return, and the tests hold
    /// only while they equal the game's own values.
    /// </summary>
    const int FADEIN = 1, WAIT = 2, FADEOUT = 3, DEFAULT = 4, SPECIAL = 10;

    static GameDirector2 Director { get { return Game.Find("GameDirector2").GetComponent<GameDirector2>(); } }
    static int Score { get { return Game.Private<int>(Director, "score"); } }
    static string Label(string name) { return Game.Find(name).GetComponent<TextMeshProUGUI>().text; }
    static float Alpha(Character c) { return c.GetComponent<SpriteRenderer>().color.a; }

    static Character[] Characters
    {
        get { return new[] { "TopCharacter", "CenterCharacter", "BottomCharacter" }.Select(n => Game.Find(n).GetComponent<Character>()).ToArray(); }
    }

    /// <summary>
    /// Checks the three characters before each frame, for at most 600 frames, and returns the first
    /// match in Top, Center, Bottom order; throws if none comes.
    /// </summary>
    static Character WaitFor(Func<Character, bool> which)
    {
        for (int frame = 0; frame < 600; frame++)
        {
            Character found = Characters.FirstOrDefault(which);
            if (found != null) return found;
            Simulation.Frame();
        }
        throw new Exception("no such character came");
    }

    /// <summary>
    /// The frame after the click lets the click's effects show before the caller asserts.
    /// </summary>
    static void Click(string name) { Game.Find(name).GetComponent<Button>().onClick.Invoke(); Simulation.Frame(); }

    [Fact]
    public void ARoundScoresTheSpecialAndCostsAMiss()
    {
        // Seed 7 fixes UnityEngine.Random's sequence, so this round deals the same characters each
        // run.
        UnityEngine.Random.InitState(7);
        Game.Load("main2");
        GameDirector2 director = Director;
        // A character still fading in, below alpha 0.1, does not count as touched when tapped.
        Character fading = WaitFor(c => c.getStatus() == FADEIN && Alpha(c) < 0.1f);
        Program.Tap(fading.gameObject, null);
        Assert.False(fading.getTouched());

        Character special = WaitFor(c => c.getStatus() == WAIT);
        // At the first WAIT, exactly one of the three is special under this seed.
        Assert.Single(Characters, c => c.getAttribute() == SPECIAL);
        special = Characters.Single(c => c.getAttribute() == SPECIAL);
        float time = director.time;
        Program.Tap(special.gameObject, null);
        // One special gives 300, adds 0.12 to 0.21 to director.time, sets the slider to 1, plays
        // Coin and marks all three touched.
        Assert.Equal(300, Score);
        Assert.InRange(director.time, time + 0.12f, time + 0.21f);
        Assert.Equal(1f, Game.Find("GoldenTimeSlider").GetComponent<Slider>().value);
        Assert.True(Game.Find("Coin").GetComponent<AudioSource>().isPlaying);
        Assert.All(Characters, c => Assert.True(c.getTouched()));
        Text popup = Game.Find("PopUpScore").GetComponent<Text>();
        Assert.Equal("300", popup.text);
        float y = popup.transform.localPosition.y;
        Assert.NotNull(Game.Find("Particle"));
        // A second tap on the same special adds nothing.
        Program.Tap(special.gameObject, null);
        Assert.Equal(300, Score);

        // At 0.3 s the popup has risen 0.3 to 0.5, is nearly faded, and PointScore shows 300. By
        // 0.5 s the popup is gone, and by 1 s CountScore reads 1.
        Simulation.Run(0.3f);
        Assert.InRange(popup.transform.localPosition.y, y + 0.3f, y + 0.5f);
        Assert.InRange(popup.color.a, 0.001f, 0.2f);
        Assert.Equal("300", Label("PointScore"));
        ParticleSystem particle = Game.Find("Particle").GetComponent<ParticleSystem>();
        var particles = new ParticleSystem.Particle[100];
        Assert.True(particle.GetParticles(particles) > 0);
        Vector3 icon = Game.Find("CountIcon").transform.position;
        // Particle positions are treated as local to the particle's transform, so they are turned
        // into world space before measuring; the first has covered over half the way to CountIcon.
        Vector3 flown = particle.transform.TransformPoint(particles[0].position);
        Assert.True(Vector3.Distance(flown, icon) < Vector3.Distance(particle.transform.position, icon) / 2);
        Simulation.Run(0.2f);
        Assert.Null(Game.Find("PopUpScore"));
        Simulation.Run(0.5f);
        Assert.Equal("1", Label("CountScore"));

        // A miss on an untouched non-special costs 300, bringing 300 down to 0. It takes 0.19 to
        // 0.25 off the time, pops -300 in red and fades all three out.
        Character other = WaitFor(c => c.getStatus() == WAIT && c.getAttribute() != SPECIAL && !c.getTouched());
        time = director.time;
        Program.Tap(other.gameObject, null);
        Assert.Equal(0, Score);
        Assert.InRange(director.time, time - 0.25f, time - 0.19f);
        Assert.True(Game.Find("Batsu").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("-300", Game.Find("PopUpScore").GetComponent<Text>().text);
        Assert.Equal(Color.red.r, Game.Find("PopUpScore").GetComponent<Text>().color.r);
        Assert.All(Characters, c => Assert.Equal(FADEOUT, c.getStatus()));
    }

    [Fact]
    public void LevelsStepDownAtTwoThirdsAndOneThirdOfTheTime()
    {
        Game.Load("main2");
        // Level 2 arrives between 3.3 and 3.45 s and level 3 by 6.75 s. goldentime_wait drops to
        // 0.8 and then 0.5, and each character's game_level follows the director's.
        Simulation.Run(3.3f);
        Assert.Equal(1, Game.Private<int>(Director, "gameLevel"));
        Simulation.Run(0.15f);
        Assert.Equal(2, Game.Private<int>(Director, "gameLevel"));
        Assert.Equal(0.8f, Game.Private<float>(Director, "goldentime_wait"));
        Assert.All(Characters, c => Assert.Equal(2, Game.Private<int>(c, "game_level")));
        Simulation.Run(3.3f);
        Assert.Equal(3, Game.Private<int>(Director, "gameLevel"));
        Assert.Equal(0.5f, Game.Private<float>(Director, "goldentime_wait"));
    }

    [Fact]
    public void ThreeSpecialsStartGoldenTimeAndItAllReversesAfterwards()
    {
        // ratio is 10 from before Start through the first frame, then set back to 0.
        Game.Load("main2", () => Director.ratio = 10);
        Simulation.Frame();
        // GameObject.Find gives null for an inactive object, so this shows the EventSystem off.
        // While it is off, EventSystem.Send passes no pointer event.
        Assert.Null(Game.Find("EventSystem"));
        Director.ratio = 0;
        AudioSource bgm = AudioManager.instance.GetComponent<AudioSource>();

        // At 1.6 s the game is paused, bgm is lowered, ImageMask is half dark and cutin_1 lies
        // between x 5 and 9.9. By 6.3 s ria_anime is at y -3 and bgm_minigame02 plays. By 7.4 s
        // play resumes with 900 points and the EventSystem back.
        Simulation.Run(1.6f);
        Assert.True(Game.Private<bool>(Director, "pouse"));
        Assert.True(bgm.volume < 1f);
        Assert.Equal(0.5f, Game.Find("ImageMask").GetComponent<Image>().color.a, 2);
        Assert.InRange(Game.Find("cutin_1").transform.localPosition.x, 5f, 9.9f);
        Simulation.Run(4.7f);
        Assert.Equal(-3f, Game.Find("ria_anime").transform.localPosition.y, 2);
        Assert.Equal("bgm_minigame02", bgm.clip.name);
        Assert.True(bgm.isPlaying);
        Simulation.Run(1.1f);
        Assert.True(Game.Find("reina_anime").GetComponent<Animator>().enabled);
        Assert.False(Game.Private<bool>(Director, "pouse"));
        Assert.Equal(900, Score);
        Assert.NotNull(Game.Find("EventSystem"));

        // Two seconds in, all three are specials. After 25 s more everything is undone: the mask
        // is clear, ria_anime is back at -6 with its Animator off, the first bgm plays, the slider
        // is empty and the mode is normal.
        Simulation.Run(2f);
        Assert.All(Characters, c => Assert.Equal(SPECIAL, c.getAttribute()));
        Simulation.Run(25f);
        Assert.Equal(0f, Game.Find("ImageMask").GetComponent<Image>().color.a, 2);
        Assert.Equal(-6f, Game.Find("ria_anime").transform.localPosition.y, 2);
        Assert.False(Game.Find("ria_anime").GetComponent<Animator>().enabled);
        Assert.Equal("bgm_minigame01", bgm.clip.name);
        Assert.True(bgm.isPlaying);
        Assert.Equal(0f, Game.Find("GoldenTimeSlider").GetComponent<Slider>().value);
        Assert.Equal(GameDirector2.GAMEMODE_NORMAL, Game.Private<int>(Director, "gamemode"));
        Assert.Single(Characters, c => c.getStatus() != DEFAULT && c.getAttribute() == SPECIAL);
    }

    [Fact]
    public void PauseStopsTimeAndCharactersUntilTheSecondClick()
    {
        Game.Load("main2");
        Simulation.Run(0.4f);
        Click("PouseButton");
        Assert.Equal("START", Game.Find("PouseButton").GetComponentInChildren<Text>().text);
        float time = Director.time;
        Vector3 at = Characters[0].transform.position;
        // While paused, a full second changes neither the time nor the first character's x. After
        // the second click, 0.5 s takes more than 0.4 off the time, so the clock counts down.
        Simulation.Run(1f);
        Assert.Equal(time, Director.time);
        Assert.Equal(at.x, Characters[0].transform.position.x);
        Click("PouseButton");
        Assert.Equal("STOP", Game.Find("PouseButton").GetComponentInChildren<Text>().text);
        Simulation.Run(0.5f);
        Assert.True(Director.time < time - 0.4f);
    }

    static void PlayToTheEnd(int hiScore, int total)
    {
        // The prefs are set before Start, so the scene begins with them.
        Game.Load("main2", () => { PlayerPrefs.SetInt("HI_SCORE", hiScore); PlayerPrefs.SetInt("TOTAL", total); });
        // Two specials at 300 each make 600 with a count of 2, and 12 s then runs the round out.
        for (int i = 0; i < 2; i++)
            Program.Tap(WaitFor(c => c.getStatus() == WAIT && c.getAttribute() == SPECIAL && !c.getTouched()).gameObject, null);
        Simulation.Run(12f);
    }

    [Fact]
    public void TimeUpSavesTheScoreAndTheCount()
    {
        // 600 beats the stored 100, and TOTAL goes from 5 to 7 by adding the count of 2.
        PlayToTheEnd(100, 5);
        Assert.Equal(GameDirector2.GAMEMODE_FINISH, Game.Private<int>(Director, "gamemode"));
        Assert.All(Characters, c => Assert.Equal(DEFAULT, c.getStatus()));
        Assert.Equal(600, PlayerPrefs.GetInt("NOW_SCORE"));
        Assert.Equal(2, PlayerPrefs.GetInt("NOW_SCORE_COUNT"));
        Assert.Equal(600, PlayerPrefs.GetInt("HI_SCORE"));
        Assert.Equal(7, PlayerPrefs.GetInt("TOTAL"));
    }

    [Fact]
    public void ALowerScoreKeepsTheHiScoreAndTheTotalIsCapped()
    {
        // 600 is below 100000, so the hi score stays. TOTAL would be 171221 + 2 = 171223 but is
        // held at 171222.
        PlayToTheEnd(100000, 171221);
        Assert.Equal(100000, PlayerPrefs.GetInt("HI_SCORE"));
        Assert.Equal(171222, PlayerPrefs.GetInt("TOTAL"));
    }

    [Fact]
    public void TheFirstAudioManagerKeepsPlayingIntoTheGame()
    {
        Game.Load("Title");
        AudioManager first = AudioManager.instance;
        // Going from Title to main2 keeps the same AudioManager and leaves only one AudioManager
        // root.
        SceneManager.LoadScene("main2");
        Simulation.Run(0.1f);
        Assert.NotNull(Game.Find("GameDirector2"));
        Assert.True(first == AudioManager.instance);
        Assert.Single(Simulation.Roots(), g => g.name == "AudioManager");
    }

    [Fact]
    public void TutorialPanelsSwipeWithinTheirEndsAndCloseOnATap()
    {
        Game.Load("main2");
        Transform tutorial = Game.Find("Tutorial").transform;
        // A swipe presses at x from and releases at x to on y 600, one frame each, then waits 0.6
        // s for the slide.
        Action<float, float> swipe = (from, to) =>
        {
            Simulation.Press(from, 600); Simulation.Frame();
            Simulation.Release(to, 600); Simulation.Frame();
            Simulation.Run(0.6f);
        };
        // A right swipe on the first panel stays at 0. Left swipes give -8, -16, -24 and then -24
        // again, as -8 times min(i, 3); a right swipe from -24 returns to -16.
        swipe(100, 500);
        Assert.Equal(0f, tutorial.localPosition.x);
        for (int i = 1; i <= 4; i++)
        {
            swipe(500, 100);
            Assert.Equal(-8f * Math.Min(i, 3), tutorial.localPosition.x, 3);
        }
        swipe(100, 500);
        Assert.Equal(-16f, tutorial.localPosition.x, 3);

        GameObject panel = Game.Find("panel3");
        // Tapping panel3 shrinks it to scale 0 within 0.6 s and removes the Tutorial object.
        Program.Tap(panel, null);
        Simulation.Run(0.6f);
        Assert.Equal(0f, panel.transform.localScale.x);
        Assert.Null(Game.Find("Tutorial"));
    }

    [Fact]
    public void InOutQuadEasesInThenOut()
    {
        Assert.Equal(1.3125, Character.EASE.InOutQuad(-1.5, 1.5, 0.5, 0.125), 6);
        Assert.Equal(0.1875, Character.EASE.InOutQuad(-1.5, 1.5, 0.5, 0.375), 6);
    }
}
