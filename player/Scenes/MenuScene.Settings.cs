/*
 * Builds the settings controls at run time and binds each one to its handler. Settings creates a
 * UI_AudioVolume on the permanent canvas, then the menu's settings panel with volume sliders, two
 * toggles, a sound on/off pair and a reset that asks first. It adds a second pair of sliders in a
 * submenu of the permanent canvas, and finally the camera mover. VolumeSlider, SettingsToggle,
 * StyledButton and SubMenuButton are the shared builders, and both slider pairs feed the same
 * SetMusicLevel and SetSfxLevel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The menu's settings panel (volume sliders, push notifications, quality, sound on and off, the
    /// reset behind a submenu that asks first), the level settings of the permanent canvas and the
    /// camera mover. Every control calls the method the game has for it.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>
        /// Reads globals.ui_managerMenu, ui_perm and menu.cameraRooms, so these must be set before
        /// it runs.
        /// </summary>
        static partial void Settings(Globals globals)
        {
            UI_ManagerMenu menu = globals.ui_managerMenu;
            UI_Permanent perm = globals.ui_perm;
            UI_AudioVolume volume = perm.ui_volume = Player.Build.Add<UI_AudioVolume>("ui_volume", perm.transform);
            // Music and jetpack both use the single mixer from Wire.Mixer.
            volume.MusicMixer = volume.JetpackMixer = Wire.Mixer;

            // The assignment stores the new panel on the menu and keeps its transform for the
            // children below.
            Transform panel = (menu.ui_SettingsPanel = Player.Build.Object("ui_SettingsPanel", menu.transform)).transform;
            menu.ui_settingsBackground = Player.Build.Button("ui_settingsBackground", panel);
            Player.Build.Text("SettingsHeader", panel, "Settings");
            volume.MusicSlider = VolumeSlider("MusicSlider", panel, "Music", volume.SetMusicLevel);
            volume.SFXSlider = VolumeSlider("SFXSlider", panel, "Sound effects", volume.SetSfxLevel);
            // Notifications start from the saved PersistantData.UsePushNotifications value; high
            // quality always starts on.
            menu.PushNotificationsToggle = SettingsToggle("PushNotificationsToggle", panel, "Notifications", PersistantData.UsePushNotifications, menu.TogglePushNotifications);
            menu.HQ_Toggle = SettingsToggle("HQ_Toggle", panel, "High quality", true, menu.ToggleQuality);

            // Sound on and off: the one chosen is highlighted.
            UI_ButtonStyleSwitch soundOn = StyledButton("SoundOn", panel, "Sound on", globals), soundOff = StyledButton("SoundOff", panel, "Sound off", globals);
            // Each click switches the sound through globals first, then sets both highlights so
            // exactly one of the pair is highlighted.
            soundOn.GetComponent<Button>().onClick.AddListener(() => { globals.EnableSound(); soundOn.SetHighlight(true); soundOff.SetHighlight(false); });
            soundOff.GetComponent<Button>().onClick.AddListener(() => { globals.DisableSound(); soundOn.SetHighlight(false); soundOff.SetHighlight(true); });
            // Before any click, Sound on is shown as the chosen one.
            soundOn.SetHighlight(true);
            soundOff.SetHighlight(false);

            // Starting over asks first, in a submenu of the reset button.
            OpenSubMenu reset = SubMenuButton("ResetButton", panel, "Reset game", "ResetConfirm", globals);
            Player.Build.Text("ResetQuestion", reset.subMenu.transform, "Start over? Your progress will be lost.");
            // Yes calls ResetGame and then plays the UI click; No only closes the submenu and
            // plays the click.
            Player.Build.Button("ResetYes", reset.subMenu.transform, globals.ResetGame).onClick.AddListener(globals.PlayUiClick);
            Player.Build.Button("ResetNo", reset.subMenu.transform, reset.CloseSubMenu).onClick.AddListener(globals.PlayUiClick);

            // The levels' own volume sliders, behind a button of the permanent canvas.
            OpenSubMenu levelSettings = SubMenuButton("ui_settingsButton", perm.transform, "Settings", "ui_settings", globals);
            // OpenSubMenu is on the button's own object, so GetComponent finds the button; opening
            // it also calls SetLevelSliders.
            perm.ui_settingsButton = levelSettings.GetComponent<Button>();
            perm.ui_settingsButton.onClick.AddListener(volume.SetLevelSliders);
            perm.ui_settings = levelSettings.subMenu;
            volume.MusicSlider_lvl = VolumeSlider("MusicSlider_lvl", perm.ui_settings.transform, "Music", volume.SetMusicLevel);
            volume.SFXSlider_lvl = VolumeSlider("SFXSlider_lvl", perm.ui_settings.transform, "Sound effects", volume.SetSfxLevel);

            // Camera.main is looked up once here, so the camera tagged MainCamera must already
            // exist.
            UI_CameraMover mover = Player.Build.Add<UI_CameraMover>("CameraMover", menu.transform.parent);
            mover.targetCamera = Camera.main;
            mover.cameraRooms = menu.cameraRooms;
            Wire.Fill(mover);
        }

        /// <summary>A mixer level slider, in decibels, whose fill is tinted by SliderColor.</summary>
        static Slider VolumeSlider(string name, Transform parent, string label, UnityAction<float> setLevel)
        {
            Slider slider = Player.Build.Add<Slider>(name, parent);
            slider.targetGraphic = slider.gameObject.AddComponent<Image>();
            // The range is -80 to 0 dB; at -20 the normalized value is (-20 + 80) / 80 = 0.75,
            // which is what tint.ChangeColor receives.
            slider.minValue = -80f;
            slider.maxValue = 0f;
            slider.fillRect = Player.Build.Image("Fill", slider.transform).rectTransform;
            Player.Build.Text("Label", slider.transform, label);
            SliderColor tint = slider.gameObject.AddComponent<SliderColor>();
            tint.EmptyColor = new Color(0.5f, 0.5f, 0.5f);
            tint.FullColor = new Color(0.4f, 0.8f, 0.3f);
            // setLevel is added before the tint listener, so on each change the mixer is set first
            // and the fill recolored after.
            slider.onValueChanged.AddListener(setLevel);
            slider.onValueChanged.AddListener(_ => tint.ChangeColor(slider.normalizedValue));
            return slider;
        }

        static Toggle SettingsToggle(string name, Transform parent, string label, bool on, UnityAction<bool> changed)
        {
            Toggle toggle = Player.Build.Add<Toggle>(name, parent);
            toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
            toggle.graphic = Player.Build.Image("Checkmark", toggle.transform);
            Player.Build.Text("Label", toggle.transform, label);
            // isOn is set before any listener is added, so the starting value calls neither
            // changed nor SwitchToggle.
            toggle.isOn = on;
            SetControlToggle control = toggle.gameObject.AddComponent<SetControlToggle>();
            toggle.onValueChanged.AddListener(changed);
            toggle.onValueChanged.AddListener(_ => control.SwitchToggle());
            return toggle;
        }

        static UI_ButtonStyleSwitch StyledButton(string name, Transform parent, string label, Globals globals)
        {
            Button button = Player.Build.Button(name, parent, globals.PlayUiClick);
            UI_ButtonStyleSwitch style = button.gameObject.AddComponent<UI_ButtonStyleSwitch>();
            style.TextField = Player.Build.Text("TextField", button.transform, label);
            style.Purple = new Color(0.6f, 0.3f, 0.8f);
            style.Blue = new Color(0.3f, 0.5f, 0.9f);
            return Wire.Fill(style);
        }

        static OpenSubMenu SubMenuButton(string name, Transform parent, string label, string subMenu, Globals globals)
        {
            Button button = Player.Build.Button(name, parent, globals.PlayUiClick);
            Player.Build.Text("Label", button.transform, label);
            OpenSubMenu opener = button.gameObject.AddComponent<OpenSubMenu>();
            // The submenu is a sibling of the button under the same parent, not its child, and
            // starts hidden until openSubMenu runs on a click.
            opener.subMenu = Player.Build.Object(subMenu, parent);
            opener.subMenu.SetActive(false);
            button.onClick.AddListener(opener.openSubMenu);
            return opener;
        }
    }
}
