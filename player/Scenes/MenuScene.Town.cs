/*
 * Builds the town room in two halves. Town makes a second canvas holding UIManager, with the
 * character info bar, the unlock panel and the debug cheats, then the CharacterManagerTown lineup
 * and the sun with its clock. TownLife adds the house and one CharacterUnlocker per catalog entry.
 * Town relies on two things made earlier in MenuScene.Build: the ModalConfirmPanel and the shop
 * stored on ui_managerMenu. Pip builds a full character object that is used twice per character,
 * once as the CharacterManager's prefab and once as the unlocker's live character.
 */
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
    /// <summary>
    /// The town in the menu scene's town room: CharacterManagerTown lines up a CharacterTown for each
    /// character to tap (a locked one wears a price tag too), the sun's DayNightCycle with the clock,
    /// and the town's UI under UIManager: the character info bar, the unlock sheet, the debug panel with
    /// the cheats. Town life beside it: a house whose Occupants give places to sit and sleep, and a
    /// CharacterUnlocker per character holding its living Character (Brain, movement, animation);
    /// CharacterManager keeps their prefabs.
    /// </summary>
    public static partial class MenuScene
    {
        static partial void Town(Globals globals)
        {
            // Both the town objects and the TownCanvas are children of the MainMenu object, so
            // they belong to the menu root rather than the level root.
            Transform town = Player.Build.Object("Town", globals._MainMenuObject.transform).transform;
            Transform canvas = Player.Build.Add<Canvas>("TownCanvas", globals._MainMenuObject.transform).transform;
            // This finds the panel that ShopAndEnergy made through ModalPanel. Build calls Town
            // after ShopAndEnergy; if the panel were absent, modal would be null and reading
            // modal.gameObject would throw.
            ModalConfirmPanel modal = Object.FindObjectOfType<ModalConfirmPanel>();

            UIManager ui = Player.Build.Add<UIManager>("UIManager", canvas);
            ui.ConfirmPanel = modal.gameObject;
            CharacterInfoPanel info = Player.Build.Add<CharacterInfoPanel>("CharacterInfoPanel", ui.transform);
            ui.CharacterInfoPanel = info.gameObject;
            // The info bar is the panel's own GameObject, the same object UIManager keeps as
            // CharacterInfoPanel.
            info.CharacterInfoBar = info.gameObject;
            // The backpack slot becomes a prefab built from an unparented object. The unlock panel
            // below reuses this same prefab rather than making its own.
            info.backpackSlot = Player.Build.Prefab(Player.Build.Object("BackpackSlot"));
            info.Btn_ActiveCharacter = Player.Build.Button("Btn_ActiveCharacter", info.transform, info.OpenCharacterInfoSheet);
            Wire.Fill(info);

            ui.unlockPanel = Player.Build.Add<UnlockPanel>("UnlockPanel", ui.transform);
            ui.unlockPanel.PanelObject = ui.unlockPanel.gameObject;
            ui.unlockPanel.backpackSlot = info.backpackSlot;
            Player.Build.Button("UnlockClose", ui.unlockPanel.transform, ui.unlockPanel.ClosePanel);
            Wire.Fill(ui.unlockPanel);
            // ActivateButton is never set by hand, so this line relies on Wire.Fill having
            // assigned it. The button starts out non-interactable.
            ui.unlockPanel.ActivateButton.interactable = false;

            Player.Build.Button("DebugButton", ui.transform, ui.OpenDebugPanel);
            ui.DebugPanel = Player.Build.Object("DebugPanel", ui.transform);
            Transform debug = ui.DebugPanel.transform;
            // The three cheat buttons call methods on Globals, not on UIManager. Only the close
            // button talks back to UIManager.
            Player.Build.Button("Cheat_SoftCurrency", debug, globals.CHEAT_SoftCurreny);
            Player.Build.Button("Cheat_HardCurrency", debug, globals.CHEAT_HardCurreny);
            Player.Build.Button("Cheat_UnlockAllLevels", debug, globals.UnlockAllLevels);
            Player.Build.Button("DebugClose", debug, ui.CloseDebugPanel);
            // The panel is deactivated after its children are built, so it starts hidden until
            // OpenDebugPanel runs.
            ui.DebugPanel.SetActive(false);
            // This copies the shop that ShopAndEnergy stored, which is one more reason
            // ShopAndEnergy must run before Town.
            ui.shop = globals.ui_managerMenu.ui_shop;

            CharacterManagerTown lineup = Player.Build.Add<CharacterManagerTown>("CharacterManagerTown", town);
            lineup.characterCatalog = GameData.Characters;
            lineup.UImanager = ui;
            lineup.CharacterLocation = Player.Build.Object("CharacterLocation", town);
            // The lineup's location is placed at (8, 4, 0) in world space, and offSet is set to
            // (4, 0).
            lineup.CharacterLocation.transform.position = new Vector3(8f, 4f, 0f);
            lineup.offSet = new Vector2(4f, 0f);
            lineup.characterHighlighter = Player.Build.Object("Highlighter", town);
            // The highlighter starts inactive.
            lineup.characterHighlighter.SetActive(false);
            // The CharacterTown template is built unparented and only then turned into a prefab.
            GameObject prefab = Player.Build.Object("CharacterTown");
            CharacterTown character = prefab.AddComponent<CharacterTown>();
            character.CostText = Player.Build.Add<TextMeshPro>("CostText", prefab.transform);
            // The price tag button is a child of the world-space cost text and calls the same
            // SelectCharacter as tapping the character.
            Player.Build.Button("PriceTag", character.CostText.transform, character.SelectCharacter);
            // Tapping the character itself picks it too, locked or not.
            prefab.AddComponent<Image>();
            prefab.AddComponent<Button>().onClick.AddListener(character.SelectCharacter);
            // The lineup keeps the CharacterTown component taken from the prefab that Build.Prefab
            // returns, not the local character variable.
            lineup.characterTown = Player.Build.Prefab(prefab).GetComponent<CharacterTown>();

            DayNightCycle sun = Player.Build.Add<DayNightCycle>("Sun", town);
            sun.sunLight = sun.gameObject.AddComponent<Light>();
            // The clock goes on TownCanvas, not under the sun. It is filled before the sun so that
            // the sun's Fill sees a finished TimeOfDay.
            sun.timeOfDay = Player.Build.Add<TimeOfDay>("TimeOfDay", canvas);
            Wire.Fill(sun.timeOfDay);
            Wire.Fill(sun);

            // The unlock panel is passed along so every CharacterUnlocker points at the one panel
            // made above.
            TownLife(town, ui.unlockPanel);
        }

        static void TownLife(Transform town, UnlockPanel unlockPanel)
        {
            Transform life = Player.Build.Object("TownLife", town).transform;
            Occupants house = Player.Build.Add<Occupants>("House", life);
            // The house is placed in world space. With the house's default scale and rotation, the
            // sit place lands at (28, 4, 0) and the sleep place at (32, 5, 0).
            house.transform.position = new Vector3(30f, 4f, 0f);
            List<GameObject> places = new List<GameObject> { Player.Build.Object("Place_Sit", house.transform), Player.Build.Object("Place_Sleep", house.transform) };
            places[0].transform.localPosition = new Vector3(-2f, 0f, 0f);
            places[1].transform.localPosition = new Vector3(2f, 1f, 0f);
            // places is handed over by name through Wire.Set rather than by a field assignment.
            Wire.Set(house, "places", places);

            CharacterManager manager = Player.Build.Add<CharacterManager>("CharacterManager", life);
            manager.CharacterCatalog = new List<GameObject>();
            manager.CharacterContainer = Player.Build.Object("CharacterContainer", life);
            // The same index i serves as the catalog position, CharacterID and the Character.ID
            // that Pip sets, so the three agree for each character.
            for (int i = 0; i < GameData.Characters.CharacterInfos.Count; i++)
            {
                CharacterInfo info = GameData.Characters.CharacterInfos[i];
                // The catalog entry is an unparented Pip turned into a prefab, separate from the
                // live Pip the unlocker holds.
                manager.CharacterCatalog.Add(Player.Build.Prefab(Pip(info, i, null)));

                CharacterUnlocker unlocker = Player.Build.Add<CharacterUnlocker>("Unlocker_" + info.CharacterName, life);
                // Unlockers are spaced 3 apart along x starting at 20; for example, i = 2 puts one
                // at (26, 2, 0).
                unlocker.transform.position = new Vector3(20f + 3f * i, 2f, 0f);
                unlocker.CharacterID = i;
                unlocker.DefaultOn = info.DefaultUnlocked;
                unlocker.unlockPanel = unlockPanel;
                unlocker.CharacterLocked = Player.Build.Object("Locked", unlocker.transform);
                unlocker.localCharacter = Pip(info, i, unlocker.transform).GetComponent<Character>();
                // The unlocked state is the live character's own object, while the locked state is
                // an empty child made above.
                unlocker.CharacterUnlocked = unlocker.localCharacter.gameObject;
                Wire.Fill(unlocker);
            }
            // The manager is filled only after the loop, so its catalog already holds every
            // prefab.
            Wire.Fill(manager);
        }

        /// <summary>A character living in the town: its graphic, the icon of its routine, its Brain.</summary>
        static GameObject Pip(CharacterInfo info, int id, Transform parent)
        {
            // A null parent makes a root object, which is how the prefab copy is built; a
            // transform places the Pip under its unlocker.
            GameObject pip = Player.Build.Object(info.CharacterName, parent);
            SkeletonAnimation graphic = Player.Build.Add<SkeletonAnimation>("Graphic", pip.transform);
            // This takes the skeleton data from the first SkeletonAnimation found under the model,
            // so the model must have one. It takes the starting skin from skins[0], so skins must
            // not be empty.
            graphic.skeletonDataAsset = info._model.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset;
            graphic.initialSkinName = info.skins[0].skin;
            IconManager icon = Player.Build.Add<IconManager>("Icon", pip.transform);
            icon.iconRenderer = icon.gameObject.AddComponent<SpriteRenderer>();
            // The array has one slot per RoutineIcon value. Casting index i back to RoutineIcon
            // assumes the values run 0, 1, 2 and so on without gaps; index 0 then loads the sprite
            // named after the value 0.
            icon.icons = new Sprite[System.Enum.GetValues(typeof(Routine.RoutineIcon)).Length];
            for (int i = 0; i < icon.icons.Length; i++) icon.icons[i] = Player.Build.Sprite(((Routine.RoutineIcon)i).ToString());

            Character character = pip.AddComponent<Character>();
            character.characterInfo = info;
            character.ID = id;
            character.graphic = graphic.gameObject;
            character.flightSettings = info.FlightSettings;
            pip.AddComponent<Brain>().icon = icon;
            pip.AddComponent<CharacterMovement>().maxSpeed = 4f;
            // CharacterAnimation is filled before Character, and Brain and CharacterMovement get
            // one field each by hand.
            Wire.Fill(pip.AddComponent<CharacterAnimation>());
            Wire.Fill(character);
            return pip;
        }
    }
}
