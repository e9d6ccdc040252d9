// The start: registers the scenes, loads "Title", runs one frame, then takes one command a line
// from standard input until its end (see README.md).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    /// <summary>
    /// The data folder and screen size are set from the environment before the scenes are
    /// registered and Title is loaded, so the first frame already sees the chosen values.
    /// </summary>
    public static void Main()
    {
        // With no variable set, the relative folder persistentData is used, and the setter turns
        // it into a full path against the working folder.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistentData";
        // SCREEN_SIZE is the width, an x, then the height, so "1080x1920" gives 1080 and 1920. A
        // value with no x fails on size[1] before any scene exists.
        string[] size = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "720x1280").Split('x');
        Screen.width = int.Parse(size[0]);
        Screen.height = int.Parse(size[1]);
        Scenes.Register();
        Simulation.LoadScene("Title");
        Simulation.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries keeps runs of spaces from making empty words. A blank line gives
            // no words and is skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            // Only an ArgumentException is reported, with a "! " mark, and the loop goes on. A
            // FormatException from Number, or an IndexOutOfRangeException from a missing word,
            // leaves Main.
            try { Command(words); }
            catch (ArgumentException e) { Console.WriteLine("! " + e.Message); }
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// A missing object becomes an ArgumentException here, so the command is reported and skipped.
    /// </summary>
    static GameObject Named(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    /// <summary>
    /// The guarded press and release cases come first. "press StartButton" has two words and
    /// presses on that object, while "press 360 640" falls through to a press at that screen point.
    /// </summary>
    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "load": Simulation.LoadScene(w[1]); Simulation.Frame(); break;
            case "wait": Simulation.Run(Number(w[1])); break;
            case "click": Named(w[1]).GetComponent<Button>().onClick.Invoke(); Simulation.Frame(); break;
            // A third word is the drop distance: "tap Card 200" goes down on Card and is let go
            // 200 lower as a drop.
            case "tap": Tap(Named(w[1]), w.Length > 2 ? Number(w[2]) : (float?)null); break;
            case "press" when w.Length == 2: Down(Named(w[1])); break;
            case "release" when w.Length == 2: Up(Named(w[1]), null); break;
            case "press": Simulation.Press(Number(w[1]), Number(w[2])); Simulation.Frame(); break;
            case "release": Simulation.Release(Number(w[1]), Number(w[2])); Simulation.Frame(); break;
            // The active object tree is printed first, then each GUI draw that Simulation.Drawn
            // lists. One with text prints as a label with its y; one without prints as a texture
            // with its alpha and colour.
            case "show":
                foreach (GameObject go in Simulation.Roots()) Show(go, 0);
                foreach (var d in Simulation.Drawn())
                    Console.WriteLine(d.text != null ? "GUI label y=" + d.rect.y + " \"" + d.text.Replace("\n", "\\n") + "\""
                        : "GUI texture alpha=" + d.color.a.ToString("F2") + " rgb=" + new Vector3(d.color.r, d.color.g, d.color.b));
                break;
            case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// The screen point of the last pointer down, kept between calls so that a separate "release
    /// Name" lets go where "press Name" went down.
    /// </summary>
    static Vector2 at;

    /// <summary>Pointer down on the object; a frame later up and click, or with dy a drop that far lower.</summary>
    public static void Tap(GameObject target, float? dy)
    {
        Down(target);
        Up(target, dy);
    }

    /// <summary>Pointer down on the object, then a frame.</summary>
    static void Down(GameObject target)
    {
        // Objects on a canvas stand at screen points; the others are seen through the camera.
        bool onCanvas = false;
        // Any Canvas on the object or on one of its parents puts it on a canvas.
        for (Transform t = target.transform; t != null; t = t.parent) onCanvas |= t.GetComponent<Canvas>() != null;
        at = onCanvas ? (Vector2)target.transform.position : (Vector2)Camera.main.WorldToScreenPoint(target.transform.position);
        EventSystem.Send<IPointerDownHandler>(target, at, (h, e) => h.OnPointerDown(e));
        Simulation.Frame();
    }

    /// <summary>Pointer up where it went down (or dy lower), then click (or a drop), then a frame.</summary>
    static void Up(GameObject target, float? dy)
    {
        // Lower means a smaller y, so from (360, 640) with dy 200 the pointer comes up at (360,
        // 440).
        Vector2 up = new Vector2(at.x, at.y - (dy ?? 0));
        EventSystem.Send<IPointerUpHandler>(target, up, (h, e) => h.OnPointerUp(e));
        // The drop goes to the same target, not to whatever stands at the new point.
        if (dy == null) EventSystem.Send<IPointerClickHandler>(target, up, (h, e) => h.OnPointerClick(e));
        else EventSystem.Send<IDropHandler>(target, up, (h, e) => h.OnDrop(e));
        Simulation.Frame();
    }

    static void Show(GameObject go, int depth)
    {
        // Only activeSelf is checked, so an inactive object is left out together with all its
        // children.
        if (!go.activeSelf) return;
        var s = new StringBuilder(new string(' ', depth * 2) + go.name + " " + go.transform.position);
        if (go.transform.localScale.x != 1 || go.transform.localScale.y != 1) s.Append(" scale=" + go.transform.localScale);
        if (go.GetComponent<TMP_Text>() is TMP_Text tmp) s.Append(" text=\"" + tmp.text + "\"");
        if (go.GetComponent<Text>() is Text text) s.Append(" text=\"" + text.text.Replace("\n", "\\n") + "\" alpha=" + text.color.a.ToString("F2"));
        if (go.GetComponent<TextMesh>() is TextMesh mesh) s.Append(" text=\"" + mesh.text + "\"");
        if (go.GetComponent<Image>() is Image image) s.Append(" sprite=" + (image.sprite?.name ?? "none") + " alpha=" + image.color.a.ToString("F2"));
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr) s.Append(" sprite=" + (sr.sprite?.name ?? "none") + " alpha=" + sr.color.a.ToString("F2") + (sr.enabled ? "" : " hidden"));
        // "0.###" drops trailing zeros, so a rect of 0, 0.5, 1, 0.5 prints as (0, 0.5, 1, 0.5).
        if (go.GetComponent<Camera>() is Camera cam)
            s.Append(string.Format(CultureInfo.InvariantCulture, " rect=({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###}) size={4:F2}", cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height, cam.orthographicSize));
        if (go.GetComponent<Slider>() is Slider slider) s.Append(" slider=" + slider.value.ToString("F3"));
        if (go.GetComponent<AudioSource>() is AudioSource audio && audio.clip != null)
            s.Append(" audio=" + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + " time=" + audio.time.ToString("F2"));
        Console.WriteLine(s);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
