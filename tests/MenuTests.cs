/*
 * Checks the main menu scene for a returning player made by GameRun.Returning. Clicks drive the
 * state of the menu manager held by Globals, and each test reads the result back through State,
 * the camera room index, the settings panel's height and the text that Show prints. The sound
 * tests read the values the settings put into the audio mixer through Mixer. Tests about what
 * lasts call Restart on the same folder and run 100 frames before checking what the new start
 * loaded.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and the sound and settings, through the menu scene.</summary>
public class MenuTests
{
    /// <summary>
    /// Room is the index of the camera room the menu moved to; PanelY is the settings panel's
    /// height, 0 when open and -1500 when closed.
    /// </summary>
    static UI_MenuStates State { get { return Globals.GameGlobals.ui_managerMenu.state; } }
    static int Room { get { return GameRun.Find<ProCamera2DRooms>().CurrentRoomIndex; } }
    static float PanelY { get { return Globals.GameGlobals.ui_managerMenu.ui_SettingsPanel.transform.localPosition.y; } }

    /// <summary>
    /// Reads a mixer parameter and fails with the parameter's name when GetFloat reports it was
    /// never set.
    /// </summary>
    static float Mixer(string parameter)
    {
        Assert.True(Wire.Mixer.GetFloat(parameter, out float value), parameter + " was never set");
        return value;
    }

    [Fact]
    public void ReturningPlayerGetsTheMenuAndItsButtonsMoveBetweenScreens()
    {
        using GameRun run = GameRun.Returning(frames: 100);
        // A returning player's start stays in the CharacterSelect scene, with the main menu object
        // shown and the levels object hidden.
        Assert.Equal("CharacterSelect", run.Scene);
        Assert.Equal(UI_MenuStates.MainMenu, State);
        Assert.True(Globals.GameGlobals._MainMenuObject.activeSelf);
        Assert.False(Globals.GameGlobals._LevelsObject.activeSelf);
        string show = run.Show();
        Assert.Contains("ui_Play [button]", show);
        Assert.Contains("HomeText \"Home\"", show);
        Assert.DoesNotContain("ui_SettingsPanel", show);
        Assert.Equal("Music_Town", GameRun.Find<MusicManager>().musicSource.clip.name);
        Assert.Equal("Ambient_Forest", GameRun.Find<MusicManager>().ambientSource.clip.name);
        Assert.True(GameRun.Find<SocialManager>().TriedtoConnect);

        // Opening the settings slides the panel to 0 and shrinks the settings button to scale 0.
        run.Do("click ui_Settings", "frames 40");
        Assert.Equal(UI_MenuStates.Settings, State);
        Assert.Equal(0f, PanelY);
        Assert.Contains("MusicSlider [slider 0]", run.Show());
        Assert.Contains("ui_Settings [button] (scale 0)", run.Show());

        run.Do("click ui_Back", "frames 40");
        Assert.Equal(UI_MenuStates.MainMenu, State);
        Assert.Equal(-1500f, PanelY);
        Assert.Contains("ui_Back [button] (scale 0)", run.Show());
        // Each screen has its own camera room: main menu 0, level select 1, character select 2 and
        // shop 3.
        run.Do("click Btn_Bank", "frames 40");
        Assert.Equal(UI_MenuStates.Shop, State);
        Assert.Equal(3, Room);
        run.Do("click Btn_LevelSelect", "frames 40");
        Assert.Equal(UI_MenuStates.LevelSelect, State);
        Assert.Equal(1, Room);
        Assert.Contains("ui_backText \"Characters\"", run.Show());
        run.Do("click ui_Back", "frames 40");
        Assert.Equal(UI_MenuStates.CharacterSelect, State);
        Assert.Equal(2, Room);
        run.Do("click Btn_Home", "frames 40");
        Assert.Equal(UI_MenuStates.MainMenu, State);
        Assert.Equal(0, Room);
        run.Do("click ui_Play", "frames 40");
        Assert.Equal(UI_MenuStates.CharacterSelect, State);
        run.Do("click ui_Bank", "frames 40");
        Assert.Equal(UI_MenuStates.Shop, State);
        Assert.Empty(PlayerLoop.Errors);
    }

    /// <summary>
    /// Each row is the screen button, the control that closes the settings, and the state that
    /// follows: from character select and level select the menu returns there, but from the bank it
    /// returns to the main menu.
    /// </summary>
    [Theory]
    [InlineData("Btn_PipSelect", "ui_Back", UI_MenuStates.CharacterSelect)]
    [InlineData("Btn_LevelSelect", "ui_settingsBackground", UI_MenuStates.LevelSelect)]
    [InlineData("Btn_Bank", "ui_Back", UI_MenuStates.MainMenu)]
    public void LeavingTheSettingsGoesBackToTheScreenThatOpenedThem(string screenButton, string closeButton, UI_MenuStates back)
    {
        using GameRun run = GameRun.Returning();
        run.Do("click " + screenButton, "frames 40", "click ui_Settings", "frames 40");
        Assert.Equal(UI_MenuStates.Settings, State);
        run.Do("click " + closeButton, "frames 40");
        Assert.Equal(back, State);
        Assert.Equal(-1500f, PanelY);
    }

    [Fact]
    public void AClickOnTheScreenThatIsStillOpeningIsIgnored()
    {
        using GameRun run = GameRun.Returning();
        // After 10 frames the panel has not reached 0; a second click on ui_Settings is then
        // ignored, so the panel still arrives and ui_Back returns to character select.
        run.Do("click Btn_PipSelect", "frames 40", "click ui_Settings", "frames 10");
        Assert.NotEqual(0f, PanelY);
        run.Do("click ui_Settings", "frames 30");
        Assert.Equal(0f, PanelY);
        run.Do("click ui_Back", "frames 40");
        Assert.Equal(UI_MenuStates.CharacterSelect, State);
    }

    [Fact]
    public void TheCreatorsMessageFollowsTheProgressAndIsMarkedNewUntilRead()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveLevelData(new LevelData_Save { Level = 1, LevelFinished = 1 }));
        // With level 1 finished, the mailbox marks a new message.
        Assert.Contains("NewMessage_text \"New message\"", run.Show());
        // The messages open only from the main menu.
        run.Do("click ui_Settings", "frames 40", "click MessagesButton", "frames 60");
        Assert.Equal(UI_MenuStates.Settings, State);
        Assert.False(UI_Dialog.Instance.DialogIsActive());

        // From the main menu, the mailbox hides the menu and shows Messages[2] in the dialog; 300
        // more frames close the dialog and bring the menu back.
        run.Do("click ui_Back", "frames 40", "click MessagesButton", "frames 150");
        Assert.Equal(UI_MenuStates.Hidden, State);
        Assert.Equal(GameRun.Find<UI_Messages>().Messages[2], UI_Dialog.Instance.TextField.text);
        Assert.DoesNotContain("NewMessage_text", run.Show());
        run.Do("frames 300");
        Assert.False(UI_Dialog.Instance.DialogIsActive());
        Assert.Equal(UI_MenuStates.MainMenu, State);

        // The return value is not kept because Do and Show go through the static Commands; the
        // read mark lasts through the restart, and the using on run deletes the same folder.
        run.Restart();
        run.Do("frames 100");
        Assert.DoesNotContain("NewMessage_text", run.Show());
    }

    [Fact]
    public void PastTheLastMessageTheMailboxOpensNothingAndTheMenuStays()
    {
        using GameRun run = GameRun.Returning(() => SaveLoad.SaveLevelData(new LevelData_Save { Level = 3, LevelFinished = 1 }));
        // With level 3 finished no message is left: two clicks on the mailbox leave the menu in
        // MainMenu with no dialog.
        run.Do("click MessagesButton", "frames 60", "click MessagesButton", "frames 60");
        Assert.Equal(UI_MenuStates.MainMenu, State);
        Assert.False(UI_Dialog.Instance.DialogIsActive());
    }

    /// <summary>
    /// Each row is the frames waited after the last slider change, whether ui_Back is clicked, and
    /// whether the volumes last through a restart: 70 frames is enough on its own, while 20 frames
    /// is enough only with leaving.
    /// </summary>
    [Theory]
    [InlineData(70, false, true)]
    [InlineData(20, false, false)]
    [InlineData(20, true, true)]
    public void TheVolumesAreSavedASecondAfterTheLastChangeOrOnLeaving(int frames, bool leave, bool saved)
    {
        using GameRun run = GameRun.Returning();
        Assert.Equal(0f, Mixer("musicVol"));
        run.Do("click ui_Settings", "frames 40", "slider MusicSlider -20", "slider SFXSlider -35.5");
        // The music slider also sets ambientVol, and the SFX slider sets jetpackVol.
        Assert.Equal(-20f, Mixer("ambientVol"));
        Assert.Equal(-35.5f, Mixer("jetpackVol"));
        // The fill is tinted from empty at -80 towards full at 0.
        Slider music = GameObject.Find("MusicSlider").GetComponent<Slider>();
        SliderColor tint = music.GetComponent<SliderColor>();
        // -20 on a range from -80 to 0 is (-20 + 80) / 80 = 0.75 of the way from EmptyColor to
        // FullColor.
        Assert.Equal(Color.Lerp(tint.EmptyColor, tint.FullColor, 0.75f), music.fillRect.GetComponent<Image>().color);
        run.Do("frames " + frames);
        if (leave) run.Do("click ui_Back");

        run.Restart();
        run.Do("frames 100");
        // The new start puts the saved volumes into the mixer, and both the menu's sliders and the
        // level sliders behind ui_settingsButton show them; when nothing was saved, all show 0.
        Assert.Equal(saved ? -20f : 0f, Mixer("musicVol"));
        Assert.Equal(saved ? -35.5f : 0f, Mixer("sfxVol"));
        run.Do("click ui_Settings", "frames 40");
        Assert.Contains(saved ? "MusicSlider [slider -20]" : "MusicSlider [slider 0]", run.Show());
        run.Do("click ui_settingsButton", "frames 40");
        Assert.Contains(saved ? "MusicSlider_lvl [slider -20]" : "MusicSlider_lvl [slider 0]", run.Show());
        Assert.Contains(saved ? "SFXSlider_lvl [slider -35.5]" : "SFXSlider_lvl [slider 0]", run.Show());
    }

    [Fact]
    public void PushNotificationsAreSavedAndQualityHalvesTheResolution()
    {
        using GameRun run = GameRun.Returning();
        // One notification is scheduled first, so turning push notifications off can be seen to
        // clear the list.
        StandInNotifications.Scheduled.Add(new StandInNotifications.Notification(9, "t", "m", 60));
        run.Do("click ui_Settings", "frames 40", "click PushNotificationsToggle", "click HQ_Toggle");
        Assert.False(PersistantData.UsePushNotifications);
        Assert.Empty(StandInNotifications.Scheduled);
        // Turning HQ off halves the screen width from 1920 to 960, and turning it on again
        // restores 1920.
        Assert.Equal(960, Screen.width);
        run.Do("click HQ_Toggle");
        Assert.Equal(1920, Screen.width);

        run.Restart();
        run.Do("frames 100");
        Assert.False(PersistantData.UsePushNotifications);
        Assert.Empty(StandInNotifications.Scheduled);
        run.Do("click ui_Settings", "frames 40");
        Assert.Contains("PushNotificationsToggle [toggle off]", run.Show());
    }

    [Fact]
    public void SoundTurnsOffAndOnWithTheChosenButtonHighlighted()
    {
        using GameRun run = GameRun.Returning();
        AudioSource sfx = GameRun.Find<GartenixAudioManager>().sfxSource;
        // After 30 more frames the sfx source is idle, so its playing right after SoundOff comes
        // from that click.
        run.Do("click ui_Settings", "frames 40", "frames 30");
        Assert.False(sfx.isPlaying);
        run.Do("click SoundOff");
        Assert.True(sfx.isPlaying);
        // SoundOff mutes the listener, its text turns Purple and SoundOn's turns Blue; SoundOn
        // then restores volume 1 and swaps the colors.
        Assert.Equal(0f, AudioListener.volume);
        UI_ButtonStyleSwitch on = GameObject.Find("SoundOn").GetComponent<UI_ButtonStyleSwitch>();
        UI_ButtonStyleSwitch off = GameObject.Find("SoundOff").GetComponent<UI_ButtonStyleSwitch>();
        Assert.Equal(off.Purple, off.TextField.color);
        Assert.Equal(on.Blue, on.TextField.color);
        run.Do("click SoundOn");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(on.Purple, on.Line.color);
        Assert.Equal(off.Blue, off.Icon.color);
    }
}
