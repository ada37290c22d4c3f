/*
 * Walks the menu scenes from fresh starts, telling the scene apart by which named objects
 * Host.Find returns. Covered are widget navigation, settings made by host commands and carried
 * into later scenes, settings saved on quit and reloaded from the same data directory, and the
 * audio switch.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The menus, played through the example host from a fresh start.</summary>
public class MenuTests
{
    [Fact]
    public void TheSwitchWalksTheMenusAndBack()
    {
        Start();
        // On Welcome and Settings the third widget goes forward and the first goes back; GameMode
        // shows seven widgets.
        Press(Widgets()[2]);
        Assert.NotNull(Host.Find("Settings"));
        Press(Widgets()[2]);
        Assert.NotNull(Host.Find("GameMode"));
        Assert.Equal(7, Widgets().Count);
        Press(Widgets()[0]);
        Assert.NotNull(Host.Find("Settings"));
        Press(Widgets()[0]);
        Assert.NotNull(Host.Find("Welcome"));
        // Credits is reached by calling the Welcome method directly; its first widget returns.
        Do("call Welcome Credits");
        Assert.Equal("Credits", GameState.actualScene);
        Press(Widgets()[0]);
        Assert.NotNull(Host.Find("Welcome"));
    }

    [Fact]
    public void SettingsSetWithTheMouseHoldForTheNextScenes()
    {
        Start();
        // The name is typed into the Name field, the Ball control is chosen, and the two speeds
        // are set to 3 and 4.
        Do("call Welcome Settings", "type Name Mario", "call Settings Click_Ball",
           "call Settings setRotationSpeed 3", "call Settings setBalloonsSpeed 4");
        Press(Widgets()[2]);
        Assert.Equal(("Mario", GameState.GameControl.Ball, 3, 4),
            (GameState.player1Name, GameState.gameModePlayer, GameState.rotationSpeed, GameState.balloonSpeed));
        Assert.All(Widgets(), w => Assert.Equal("Ball(Clone)", w.name));
        Do("wait 1.1");
        // After 1.1 seconds at speed 3, the first 'o' in the view sits three characters past the
        // five-character prefix, at index 8.
        Assert.Equal(3, View(Widgets()[0]).IndexOf('o') - "ball ".Length);
    }

    [Fact]
    public void AnEmptyNameStartsAsPlayer1()
    {
        Start();
        Do("call Welcome Settings", "call Settings StartGame");
        // With no name typed, StartGame stores Player1.
        Assert.Equal("Player1", GameState.player1Name);
    }

    [Fact]
    public void SettingsSavedOnQuitComeBackAtTheNextStart()
    {
        // Both starts share this directory. It is deleted before Settings opens, so the shown
        // values must have been loaded during Start.
        string data = Directory.CreateDirectory(NewData()).FullName;
        Start(data);
        Do("call Welcome Settings", "type Name Mario", "call Settings Click_Ball",
           "call Settings setRotationSpeed 3", "call Settings setBalloonsSpeed 4", "call Settings StartGame", "escape");
        Assert.True(Engine.quit);
        Start(data);
        Directory.Delete(data, true);
        Do("call Welcome Settings");
        Assert.Equal(new[] { "Mario", "3", "4" }, new[] { "Name", "RotationSpeed", "BalloonSpeed" }.Select(Shown));
        Assert.All(Widgets(), w => Assert.Equal("Ball(Clone)", w.name));
    }

    private static string Shown(string name)
    {
        GameObject o = Host.Find(name);
        // Reads an InputField's text when there is one, otherwise the Text's; it throws if there
        // is neither.
        return o.GetComponent<UnityEngine.UI.InputField>()?.text ?? o.GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void TheAudioWidgetAndIconSwitchTheSound()
    {
        Start();
        // The second Welcome widget toggles audio. The click sound is heard only when audio is on
        // at the press, so the second press, made with audio off, logs none.
        Press(Widgets()[1]);
        Assert.Contains("(sound) click", output.ToString());
        Assert.False(GameState.audioOn);
        Assert.Equal((null, true), (Host.Find("AudioOn"), Host.Find("AudioOff") != null));
        output.GetStringBuilder().Clear();
        Press(Widgets()[1]);
        Assert.DoesNotContain("(sound)", output.ToString());
        Assert.True(GameState.audioOn);
        Assert.Equal((true, null), (Host.Find("AudioOn") != null, Host.Find("AudioOff")));
        // Clicking the icon turns audio off again and sets the listener volume to 0.
        Do("call Welcome OnMouseDown");
        Assert.False(GameState.audioOn);
        Assert.Equal(0f, AudioListener.volume);
    }
}
