// The scenes of the game, built by hand: the objects that the scripts look up or are wired to,
// named as the scripts name them, with each script's fields filled.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public static class Scenes
{
    /// <summary>
    /// Each builder is registered under the name that Simulation.LoadScene and the scene buttons
    /// use, so "main2" has to match its callers' spelling exactly.
    /// </summary>
    public static void Register()
    {
        Simulation.RegisterScene("Title", Title);
        Simulation.RegisterScene("CountDown", CountDown);
        Simulation.RegisterScene("main2", Main2);
        Simulation.RegisterScene("Result", Result);
        Simulation.RegisterScene("Samples", Samples);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local values, and x and y are then set as a
    /// local position on z 0. With no parent the object is a root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// A null onClick leaves the button with no listener, so the caller can add its own later, as
    /// Main2 does once PouseButton exists.
    /// </summary>
    static Button MakeButton(string name, UnityEngine.Events.UnityAction onClick, Transform parent = null)
    {
        var button = Make<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Each call adds a new Entry for the event type; it does not add a listener to an existing
    /// entry.
    /// </summary>
    static void Wire(EventTrigger trigger, EventTriggerType id, UnityEngine.Events.UnityAction call)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The clip is stereo at 44100 Hz, with seconds times 44100 samples, which the stub's
        // Create turns back into a length. For example, 90 seconds is 3,969,000 samples, giving a
        // length of 90; any fraction of a sample is dropped.
        return AudioClip.Create(name, (int)(seconds * 44100), 2, 44100, false);
    }

    /// <summary>
    /// The source is a root object named like its clip, and it is left stopped.
    /// </summary>
    static AudioSource MakeAudio(string name, float seconds)
    {
        var source = Make<AudioSource>(name);
        source.clip = Clip(name, seconds);
        return source;
    }

    static Transform MakeCanvas()
    {
        // The canvas stands at the centre of the default 720x1280 screen, since Program reads the
        // position of an object on a canvas as a screen point.
        var canvas = Make<Canvas>("Canvas", null, 360, 640);
        canvas.gameObject.AddComponent<RectTransform>();
        return canvas.transform;
    }

    static Camera MakeCamera()
    {
        var cam = Make<Camera>("Main Camera");
        // A z of -10 sets the camera back from the z 0 plane on which Make places everything.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        return cam;
    }

    /// <summary>Three clips, the first playing from the start as the scene's music.</summary>
    static void MakeAudioManager()
    {
        var source = Make<AudioSource>("AudioManager");
        var manager = source.gameObject.AddComponent<AudioManager>();
        manager.bgm01 = Clip("bgm_minigame01", 90);
        manager.bgm02 = Clip("bgm_minigame02", 60);
        manager.bgm03 = Clip("bgm_title", 60);
        source.clip = manager.bgm01;
        source.Play();
    }

    static void Title()
    {
        MakeCamera().gameObject.AddComponent<StableAspect>();
        var director = Make<TitleDirector>("TitleDirector");
        var canvas = MakeCanvas();
        Make<TextMeshProUGUI>("HiScoreLabel", canvas, 0, 300);
        Make<TextMeshProUGUI>("TotalLabel", canvas, 0, 200);
        // These listeners pass scene names that must be among those in Register. StartButton skips
        // the countdown and goes straight to main2.
        MakeButton("StartButton", () => director.NextScene("main2"), canvas);
        MakeButton("CountDownButton", () => director.NextScene("CountDown"), canvas);
        // The four sprites are children of TitleAnimation; the characters stand one unit down, at
        // x 0, 2 and -2.
        var animation = Make<TitleAnimation>("TitleAnimation").transform;
        Make<SpriteRenderer>("title_image_back", animation);
        Make<SpriteRenderer>("title_image_character01", animation, 0, -1);
        Make<SpriteRenderer>("title_image_character02", animation, 2, -1);
        Make<SpriteRenderer>("title_image_character03", animation, -2, -1);
        MakeAudioManager();
        // Each scene but Samples makes a FadeManager. The first one made survives scene loads and
        // later ones remove themselves in Awake, so whichever scene is loaded first has one.
        Make<FadeManager>("FadeManager");
        Make<OnFade>("OnFade");
        Make<EventSystem>("EventSystem");
    }

    static void CountDown()
    {
        MakeCamera().gameObject.AddComponent<CameraController>();
        var canvas = MakeCanvas();
        var director = Make<CountDownDirector>("CountDownDirector");
        director.gameObject.AddComponent<AudioSource>();
        // The slider and the content holder sit on the canvas and are handed to the director
        // directly.
        director.timeSlider = Make<Slider>("TimeSlider", canvas, 0, -600);
        director.content = Make<RectTransform>("content", canvas, 0, 300).gameObject;

        // The node is built once with its Icon, Button and Text children. What Simulation.Prefab
        // returns for it becomes the director's countDownNodePrefab.
        var node = Make<CountDownNode>("CountDownNode");
        node.gameObject.AddComponent<RectTransform>();
        Make<Image>("Icon", node.transform, -250, 0);
        // Resources.Load gives null when countdown/startbutton.png is not in the Resources folder,
        // which leaves the button with no sprite.
        Make<Image>("Button", node.transform, 250, 0).sprite = Resources.Load<Sprite>("countdown/startbutton");
        Make<Text>("Text", node.transform);
        director.countDownNodePrefab = Simulation.Prefab(node.gameObject);

        director.hatubaityu_text = Make<Text>("hatubaityu_text", canvas, 0, 500).gameObject;
        director.hatubaityu_text.GetComponent<Text>().text = "発売中";
        // The label starts inactive, and Program's show leaves it out while it stays so. The onpu
        // object below starts the same way.
        director.hatubaityu_text.SetActive(false);
        director.bgm = MakeAudio("bgm", 60).gameObject;
        director.bgm.GetComponent<AudioSource>().Play();
        director.onpu = Make<Onpuanim>("onpu", null, 2, 4).gameObject;
        director.onpu.AddComponent<SpriteRenderer>();
        director.onpu.SetActive(false);
        director.kyuro = Make<SpriteRenderer>("kyuro", null, -2, 4).gameObject;
        director.kyuro.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("countdown/kyuro_close");

        Make<Image>("dayImage10", canvas, -100, 500);
        Make<Image>("dayImage01", canvas, 100, 500);
        Make<Image>("hatubaimade", canvas, 0, 580);
        Make<Image>("DayImage", canvas, 250, 500);
        Make<Text>("loadingText", canvas).text = "Now Loading...";
        Make<SpriteRenderer>("eroina_animetion");
        Make<FadeManager>("FadeManager");
        Make<EventSystem>("EventSystem");
        MakeButton("BackButton", () => director.NextScene("Title"), canvas);
    }

    static void Main2()
    {
        MakeCamera().gameObject.AddComponent<StableAspect>();
        var canvas = MakeCanvas();
        var generator = Make<CharacterGenerator>("CharacterGenerator");
        var director = Make<GameDirector2>("GameDirector2");
        // One clip, voice_goldentime of 3 seconds, is both the AudioSource's clip and audioClip01.
        director.gameObject.AddComponent<AudioSource>().clip = Clip("voice_goldentime", 3);
        director.audioClip01 = director.GetComponent<AudioSource>().clip;
        director.characterGenerator = generator.gameObject;
        director.canvas = canvas.gameObject;

        // The particle template bursts 10 and carries ParticleAttraction. Simulation.Prefab's
        // result for it goes to particlePrefab, as the popup's goes to popUpScore.
        var particle = Make<ParticleSystem>("Particle");
        particle.burst = 10;
        particle.gameObject.AddComponent<ParticleAttraction>();
        director.particlePrefab = Simulation.Prefab(particle.gameObject);
        var popup = Make<Text>("PopUpScore");
        popup.gameObject.AddComponent<RectTransform>();
        popup.gameObject.AddComponent<Damege>();
        director.popUpScore = Simulation.Prefab(popup.gameObject);

        float y = 3;
        // The three slots go down the screen by 3: Top at y 3, Center at 0 and Bottom at -3, all
        // at x 1.5. Each is hidden by alpha 0, a disabled renderer and a disabled Character.
        foreach (string name in new[] { "TopCharacter", "CenterCharacter", "BottomCharacter" })
        {
            var sprite = Make<SpriteRenderer>(name, null, 1.5f, y);
            sprite.color = new Color(1, 1, 1, 0);
            sprite.enabled = false;
            sprite.gameObject.AddComponent<Character>().enabled = false;
            y -= 3;
        }
        MakeAudio("Coin", 0.5f);
        MakeAudio("Batsu", 0.5f);
        director.timeGauge = Make<Slider>("TimeSlider", canvas, 0, 560).gameObject;
        Make<Slider>("GoldenTimeSlider", canvas, 0, 520);
        // The mask starts as fully transparent black.
        Make<Image>("ImageMask", canvas).color = new Color(0, 0, 0, 0);
        Make<Image>("CountIcon", canvas, -300, 600);
        director.pointScore = Make<TextMeshProUGUI>("PointScore", canvas, 200, 600).gameObject;
        director.countScore = Make<TextMeshProUGUI>("CountScore", canvas, -250, 600).gameObject;
        Make<SpriteRenderer>("cutin_1", null, 0, 2);
        Make<SpriteRenderer>("cutin_2", null, 0, -2);
        foreach (string name in new[] { "ria_anime", "reina_anime" })
        {
            // ria_anime stands at x -1.5 and reina_anime at 1.5, both at y -6, each with its
            // Animator off.
            var sprite = Make<SpriteRenderer>(name, null, name == "ria_anime" ? -1.5f : 1.5f, -6);
            sprite.gameObject.AddComponent<Animator>().enabled = false;
        }
        MakeAudioManager();

        // The button is made with no listener so that PouseButton can be added first.
        // OnClickButton and then gamePause are added to onClick, in that order.
        var pouse = MakeButton("PouseButton", null, canvas);
        director.pouseButton = pouse.gameObject;
        Make<Text>("Text", pouse.transform).text = "STOP";
        var pouseScript = pouse.gameObject.AddComponent<PouseButton>();
        pouse.onClick.AddListener(pouseScript.OnClickButton);
        pouse.onClick.AddListener(director.gamePause);

        var tutorial = Make<Tutorial>("Tutorial");
        // The panels panel1 to panel4 sit 8 units apart under Tutorial, at x 0, 8, 16 and 24.
        for (int i = 0; i < 4; i++) Make<SpriteRenderer>("panel" + (i + 1), tutorial.transform, 8 * i, 0);
        // The singleton is looked up at click time, so the fade uses whichever FadeManager
        // survived. The 0.8 is the seconds to black, and again the seconds back.
        MakeButton("ResultButton", () => SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Result", 0.8f), canvas);
        Make<FadeManager>("FadeManager");
        director.eventsystem = Make<EventSystem>("EventSystem").gameObject;
    }

    static void Result()
    {
        MakeCamera();
        var canvas = MakeCanvas();
        var director = Make<ResultDirector>("ResultDirector");
        MakeButton("ReturnButton", director.onRetturnPush, canvas);
        MakeButton("TitleButton", director.onTitlePush, canvas);
        Make<TextMeshProUGUI>("ScoreNum", canvas, 100, 200);
        Make<TextMeshProUGUI>("CountNum", canvas, 100, 100);
        Make<SpriteRenderer>("Hanko").enabled = false;
        var tweet = Make<Tweet>("Tweet");
        MakeButton("ShareButton", tweet.OnShare, tweet.transform);
        MakeAudioManager();
        Make<FadeManager>("FadeManager");
        Make<EventSystem>("EventSystem");
    }

    /// <summary>
    /// A scene of sample scripts, each on its own object. Unlike the other scenes it makes no
    /// FadeManager, canvas or AudioManager.
    /// </summary>
    static void Samples()
    {
        MakeCamera();
        Make<EventSystem>("EventSystem");
        var test = Make<TestDirector>("TestDirector");
        test.popText = Simulation.Prefab(Make<Text>("PopText").gameObject);
        test.homingPrefab = Simulation.Prefab(Make<SpriteRenderer>("Homing").gameObject);
        var particle = Make<ParticleSystem>("Particle");
        particle.burst = 10;
        test.ParticlePrefab = Simulation.Prefab(particle.gameObject);

        Make<SpriteRenderer>("moveSprite", null, 0, 2).gameObject.AddComponent<moveSprite>();
        Make<TextMesh>("textScript", null, 0, -4).gameObject.AddComponent<textScript>();
        Make<Text>("fadeOutText").gameObject.AddComponent<fadeOutText>();
        Make<SpriteRenderer>("itweenTest").gameObject.AddComponent<itweenTest>();
        Make<SpriteRenderer>("pointerCheck", null, -2, 0).gameObject.AddComponent<pointerCheck>();
        // Unlike the other sprites, the close button also gets a CircleCollider2D.
        var close = Make<SpriteRenderer>("TutorialCloseButton", null, 2, 0);
        close.sprite = Resources.Load<Sprite>("countdown/startbutton");
        close.gameObject.AddComponent<CircleCollider2D>();
        close.gameObject.AddComponent<TutorialCloseButton>();
        Make<Link>("Link");
        Make<MovieTest>("MovieTest");
        Make<NewBehaviourScript>("NewBehaviourScript");
        // PointerDown reaches PushDown and PointerUp reaches PushUp through the trigger's two
        // entries.
        var trigger = Make<Image>("ButtonScript").gameObject.AddComponent<EventTrigger>();
        var pushed = trigger.gameObject.AddComponent<ButtonScript>();
        Wire(trigger, EventTriggerType.PointerDown, pushed.PushDown);
        Wire(trigger, EventTriggerType.PointerUp, pushed.PushUp);
        var log = Make<LogOutput>("LogOutput");
        // m_textUI is private, so it is set by reflection to a Text added to the same object. If
        // LogOutput had no field of that name, GetField would give null and SetValue would throw.
        typeof(LogOutput).GetField("m_textUI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(log, log.gameObject.AddComponent<Text>());
        // There are two Benchmark03 objects: one with SpawnType 0, and one with SpawnType 1 and a
        // Font named Arial.
        Make<TMPro.Examples.Benchmark03>("Benchmark03").SpawnType = 0;
        var legacy = Make<TMPro.Examples.Benchmark03>("Benchmark03 TextMesh");
        legacy.SpawnType = 1;
        legacy.TheFont = new Font { name = "Arial" };
        Make<CountDownDirector.FileLoader>("FileLoader");
        Make<Easing>("Easing");
    }
}
