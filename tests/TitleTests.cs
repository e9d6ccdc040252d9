using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitleShowsSavedScoresAndStartFadesIntoTheGame()
    {
        // The setup callback runs before the scene loads, so the saved values are already in
        // PlayerPrefs when the labels are filled.
        Game.Load("Title", () => { PlayerPrefs.SetInt("HI_SCORE", 4200); PlayerPrefs.SetInt("TOTAL", 17); PlayerPrefs.SetInt("TUTORIAL_FLG", 1); });
        Assert.Equal("4200", Game.Find("HiScoreLabel").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("17", Game.Find("TotalLabel").GetComponent<TextMeshProUGUI>().text);
        // Loading the title sets the tutorial flag back to 0; the -1 default would show if the key
        // were missing instead.
        Assert.Equal(0, PlayerPrefs.GetInt("TUTORIAL_FLG", -1));

        // Captured before the scene change, so the last check shows the same fade object survives
        // into the game scene.
        FadeManager fade = SingletonMonoBehaviour<FadeManager>.Instance;
        Game.Find("StartButton").GetComponent<Button>().onClick.Invoke();
        Simulation.Run(0.4f);
        // At 0.4 s the overlay is mid-fade while the title scene is still loaded, so the scene
        // switch waits for the fade.
        Assert.InRange(Game.Overlay(0).Value, 0.4f, 0.6f);
        Assert.NotNull(Game.Find("TitleDirector"));
        Simulation.Run(0.5f);
        Assert.Null(Game.Find("TitleDirector"));
        Assert.NotNull(Game.Find("GameDirector2"));
        Assert.True(Game.Overlay(0) > 0.7f);
        // By 1.9 s in total the fade is done and the overlay is gone.
        Simulation.Run(1f);
        Assert.Null(Game.Overlay(0));
        Assert.True(fade == SingletonMonoBehaviour<FadeManager>.Instance);
    }

    [Fact]
    public void TitleArtDriftsAndTheCharactersSlideInTurn()
    {
        Game.Load("Title");
        Transform back = Game.Find("title_image_back").transform;
        Transform[] chars = { Game.Find("title_image_character01").transform, Game.Find("title_image_character02").transform, Game.Find("title_image_character03").transform };
        float place2 = chars[1].localPosition.x, place3 = chars[2].localPosition.x;
        Assert.Equal(12.5f, chars[0].localPosition.x, 2);

        // Run times add up: character02 holds still until 5.9 s, and by 7.5 s character01 is near
        // 6.25.
        Simulation.Run(5.9f);
        Assert.Equal(place2, chars[1].localPosition.x, 3);
        Simulation.Run(1.6f);
        Assert.Equal(6.25f, chars[0].localPosition.x, 1);
        Assert.InRange(chars[1].localPosition.x, 11f, 12.5f);
        Simulation.Run(2.4f);
        Assert.Equal(place3, chars[2].localPosition.x, 3);
        Simulation.Run(0.2f);
        Assert.InRange(chars[2].localPosition.x, 11.5f, 12.5f);
        Simulation.Run(5.3f);
        Assert.InRange(chars[0].localPosition.x, 11f, 12.5f);

        // At 60 s in total the background is near 6.5, and by 120.2 s it is near 0.
        Simulation.Run(44.6f);
        Assert.Equal(6.5f, back.localPosition.x, 1);
        Simulation.Run(60.2f);
        Assert.InRange(back.localPosition.x, 0f, 0.2f);
    }
}
