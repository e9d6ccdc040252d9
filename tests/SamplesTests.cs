/*
 * Checks sample and helper scripts: camera rects fitted to 9:16, the on-screen log, the fade
 * overlay, a button that grows while pressed, ease values, screen positions, TextMeshPro benchmark
 * spawns, moving and spawning sample objects, an iTween path and a file loader. Most tests load
 * the Samples scene through Game.Load. CameraRect instead sets the screen size on a fresh engine
 * before loading a scene and runs no frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Xunit;

public class SamplesTests
{
    /// <summary>
    /// The size is set after Fresh and before the load, so the scene's scripts see it from their
    /// first calls.
    /// </summary>
    static Rect CameraRect(string scene, int width, int height)
    {
        Game.Fresh();
        Screen.width = width;
        Screen.height = height;
        Simulation.LoadScene(scene);
        return Camera.main.rect;
    }

    [Fact]
    public void CameraControllerKeepsNineBySixteen()
    {
        // 720 by 1440 is taller than 9:16, so the full width is kept and the height becomes
        // 720*16/9 = 1280 of 1440 ≈ 0.889, centred at y (1-0.889)/2 ≈ 0.056.
        Rect tall = CameraRect("CountDown", 720, 1440);
        Assert.Equal(0f, tall.x, 3);
        Assert.Equal(0.056f, tall.y, 3);
        Assert.Equal(1f, tall.width, 3);
        Assert.Equal(0.889f, tall.height, 3);
        // 1440 by 1280 is wider, so 1280*9/16 = 720 px is used, half the width, at x 0.25.
        Rect wide = CameraRect("CountDown", 1440, 1280);
        Assert.Equal(0.25f, wide.x, 3);
        Assert.Equal(0.5f, wide.width, 3);
        Assert.Equal(1f, wide.height, 3);
    }

    [Fact]
    public void StableAspectLetterboxesTheLayout()
    {
        // 1200 by 1600 needs 900 px wide for 9:16, which is 0.75 of the width at x 0.125. 720 by
        // 1600 needs 1280 px high, which is 0.8 of the height at y 0.1.
        Rect wide = CameraRect("main2", 1200, 1600);
        Assert.Equal(6.4f, Camera.main.orthographicSize, 3);
        Assert.Equal(0.125f, wide.x, 3);
        Assert.Equal(0.75f, wide.width, 3);
        Assert.Equal(1f, wide.height, 3);
        Rect tall = CameraRect("main2", 720, 1600);
        Assert.Equal(0f, tall.x, 3);
        Assert.Equal(0.1f, tall.y, 3);
        Assert.Equal(0.8f, tall.height, 3);
    }

    [Fact]
    public void LogOutputShowsTheTenNewestLinesWithTheirTime()
    {
        Game.Load("Samples");
        Simulation.Frame();
        for (int i = 0; i < 12; i++) Debug.Log("line " + i);
        string time = Time.time.ToString();
        Simulation.Frame();
        var label = Simulation.Drawn().Single(d => d.text != null);
        Assert.Equal(1024f, label.rect.y);
        string[] lines = label.text.Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(10, lines.Length);
        Assert.Equal(time + " : line 11", lines.Last());
        Assert.EndsWith(" : line 2", lines.First());
    }

    [Fact]
    public void OnFadeClearsTheWhiteOverlayOverThreeSeconds()
    {
        Game.Load("Title");
        Simulation.Frame();
        // The white overlay goes from about 1 to 0.5 at 1.5 s and under 0.02 by 3.1 s, so it is
        // half clear halfway through.
        Assert.InRange(Game.Overlay(1).Value, 0.98f, 1f);
        Simulation.Run(1.5f);
        Assert.Equal(0.5f, Game.Overlay(1).Value, 1);
        Simulation.Run(1.6f);
        Assert.InRange(Game.Overlay(1).Value, 0f, 0.02f);
    }

    [Fact]
    public void ButtonScriptGrowsWhilePushed()
    {
        Game.Load("Samples");
        GameObject button = Game.Find("ButtonScript");
        // Send reaches the button or its nearest handling ancestor and does nothing without an
        // active EventSystem, so the scale change also shows that one is active.
        EventSystem.Send<IPointerDownHandler>(button, Vector2.zero, (h, e) => h.OnPointerDown(e));
        Simulation.Frame();
        Assert.Equal(new Vector3(1.1f, 1.1f, 1f), button.transform.localScale);
        EventSystem.Send<IPointerUpHandler>(button, Vector2.zero, (h, e) => h.OnPointerUp(e));
        Simulation.Frame();
        Assert.Equal(Vector3.one, button.transform.localScale);
    }

    [Fact]
    public void EasesGiveTheirCommentedValues()
    {
        Game.Load("Samples");
        var easing = Game.Find("Easing").GetComponent<Easing>();
        // The values pair up to the full change of 10: ease_in and ease_out give 2.5 + 7.5, and
        // ease_in_out at 0.5 and 1.5 gives 1.25 + 8.75.
        Assert.Equal(2.5f, easing.ease_in(1, 0, 10, 2));
        Assert.Equal(7.5f, easing.ease_out(1, 0, 10, 2));
        Assert.Equal(1.25f, easing.ease_in_out(0.5f, 0, 10, 2));
        Assert.Equal(8.75f, easing.ease_in_out(1.5f, 0, 10, 2));
    }

    [Fact]
    public void ScreenPositionsFollowTheCameraAndTheCanvas()
    {
        Game.Load("main2");
        // World (1, 2) maps to the screen centre (360, 640) plus 100 px per unit, and to (100,
        // 200) relative to main2's Canvas.
        Vector2 overlay = new Vector3(1f, 2f, 0).ToScreenPositionCaseScreenSpaceOverlay();
        Assert.Equal(360f + 100f, overlay.x, 2);
        Assert.Equal(640f + 200f, overlay.y, 2);
        Canvas canvas = Game.Find("Canvas").GetComponent<Canvas>();
        Vector2 local = new Vector3(1f, 2f, 0).ToScreenPositionCaseScreenSpaceCamera(canvas);
        Assert.Equal(100f, local.x, 2);
        Assert.Equal(200f, local.y, 2);
    }

    [Fact]
    public void Benchmark03SpawnsYellowAtSignsBothWays()
    {
        Game.Load("Samples");
        // Twelve of each kind are spawned as roots. Yellow is checked as green 1 and blue 0, and
        // each TextMesh shares TheFont and its material.
        var pro = Simulation.Roots().Select(g => g.GetComponent<TextMeshPro>()).Where(t => t != null).ToList();
        Assert.Equal(12, pro.Count);
        Assert.All(pro, t => { Assert.Equal("@", t.text); Assert.Equal(96f, t.fontSize); Assert.Equal(0f, t.color.b); Assert.Equal(1f, t.color.g); });
        var mesh = Simulation.Roots().Select(g => g.GetComponent<TextMesh>()).Where(t => t != null && t.text == "@").ToList();
        Assert.Equal(12, mesh.Count);
        Font font = Game.Find("Benchmark03 TextMesh").GetComponent<TMPro.Examples.Benchmark03>().TheFont;
        Assert.All(mesh, t => { Assert.Same(font, t.font); Assert.Same(font.material, t.GetComponent<Renderer>().sharedMaterial); Assert.Equal(96, t.fontSize); });
    }

    [Fact]
    public void SampleBehavioursMoveSpawnAndRemoveThemselves()
    {
        Game.Load("Samples");
        Assert.Null(Game.Find("Link"));

        Transform sprite = Game.Find("moveSprite").transform;
        float low = 0, high = 0;
        // Over 400 frames the sprite swings past 1.5 on both sides but stays within 1.57.
        for (int i = 0; i < 400; i++)
        {
            Simulation.Frame();
            low = System.Math.Min(low, sprite.position.x);
            high = System.Math.Max(high, sprite.position.x);
        }
        Assert.InRange(high, 1.5f, 1.57f);
        Assert.InRange(low, -1.57f, -1.5f);

        // Positions are compared as strings, so only the printed precision has to match.
        Simulation.Press(540, 960);
        var log = Game.Log(Simulation.Frame);
        GameObject particle = Game.Find("Particle");
        Assert.Equal(new Vector3(1.41f, 2.5f, 10f).ToString(), particle.transform.position.ToString());
        Assert.Contains("mousebuttondown get startbutton (UnityEngine.Sprite)", log);
    }

    [Fact]
    public void TextScriptRisesByMoreEachFrame()
    {
        Game.Load("Samples");
        Transform text = Game.Find("textScript").transform;
        float y0 = text.position.y;
        Simulation.Frame();
        float y1 = text.position.y;
        Simulation.Frame();
        Assert.True(y1 > y0);
        // The second frame's step is bigger than the first, so the rise speeds up.
        Assert.True(text.position.y - y1 > y1 - y0);
    }

    [Fact]
    public void ItweenTestFollowsItsPathInOneSecond()
    {
        Game.Load("Samples");
        Transform moving = Game.Find("itweenTest").transform;
        Vector3 start = moving.localPosition;
        // String comparison again ignores float error below the printed precision.
        Simulation.Run(0.5f);
        Assert.NotEqual(start.ToString(), moving.localPosition.ToString());
        Simulation.Run(0.5f);
        Assert.Equal(new Vector3(200f, 50f, 0f).ToString(), moving.localPosition.ToString());
    }

    [Fact]
    public void PointerCheckLogsAPress()
    {
        Game.Load("Samples");
        Assert.Contains("pointer click", Game.Log(() => Program.Tap(Game.Find("pointerCheck"), null)));
    }

    [Fact]
    public void FileLoaderPrintsItsProgressThenTheSampleFileOrTheError()
    {
        // Without sample.csv, one log line starts with the error and ends with the file name.
        var log = Game.Log(() => { Game.Load("Samples"); Simulation.Frame(); });
        Assert.Contains(log, l => l.StartsWith("Couldn't open file") && l.EndsWith("sample.csv"));

        // Fresh gives an empty data folder to write the file into before loading. The range
        // requires a line equal to 0 before the content line.
        Game.Fresh();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "sample.csv"), "a,b\n1,2");
        log = Game.Log(() => { Simulation.LoadScene("Samples"); Simulation.Frame(); Simulation.Frame(); });
        Assert.InRange(log.IndexOf("0"), 0, log.IndexOf("a,b\n1,2") - 1);
    }
}
