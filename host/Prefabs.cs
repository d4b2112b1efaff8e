// The assets that the game loads from Resources or that scenes hand to it (prefabs, the mixer, sprites); no art:
// sprites are blank placeholders.
using ControllerMap = Rewired.ControllerMap;
using Pole = Rewired.Pole;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using WitchThief;

namespace GameHost
{
    public static partial class Prefabs
    {
        // Where the prefabs that `spawn` places are registered under Resources.
        public const string Path = "Prefabs/";

        public static void Add(string name, System.Func<Object> create) { UnityEngine.Host.AddResource(Path + name, create); }

        // Each area registers its own prefabs in its own file.
        static partial void RegisterCombat();
        static partial void RegisterBosses();
        static partial void RegisterStagePieces();

        public static void Register()
        {
            RegisterCombat();
            RegisterBosses();
            RegisterStagePieces();
            UnityEngine.Host.AddResource("SteamManager", () => new GameObject("SteamManager").AddComponent<SteamManager>());
            UnityEngine.Host.AddResource("GameMixer", () => new AudioMixer { name = "GameMixer" });
            UnityEngine.Host.AddResource("UI-CursorHighlight", () =>
            {
                GameObject go = new GameObject("UI-CursorHighlight", typeof(RectTransform));
                go.AddComponent<Image>();
                return go.AddComponent<UICursorHighlight>();
            });
            foreach (string sprite in new[] { "Sprites/", "Sprites/SwordMaidenBase", "Sprites/BishopBase", "Sprites/DollMaker-Base", "Sprites/GrimoireBook-Base" })
                UnityEngine.Host.AddResource(sprite, () => new Sprite { name = sprite });
            foreach (string character in new[] { "Witch", "Wizard", "SwordMaiden", "DollMaker" })
                UnityEngine.Host.AddResource("Characters/" + character, () => Character(character));
        }

        // The keyboard bindings that the Rewired Input Manager holds as its defaults.
        public static ControllerMap DefaultKeyboardMap()
        {
            return new ControllerMap("Default", "Default")
                .Add("MoveHorizontal", KeyCode.D).Add("MoveHorizontal", KeyCode.A, Pole.Negative)
                .Add("MoveVertical", KeyCode.W).Add("MoveVertical", KeyCode.S, Pole.Negative)
                .Add("LookHorizontal", KeyCode.RightArrow).Add("LookHorizontal", KeyCode.LeftArrow, Pole.Negative)
                .Add("LookVertical", KeyCode.UpArrow).Add("LookVertical", KeyCode.DownArrow, Pole.Negative)
                .Add("ZoomCamera", KeyCode.PageUp).Add("ZoomCamera", KeyCode.PageDown, Pole.Negative)
                .Add("Shoot", KeyCode.J).Add("Focus", KeyCode.LeftShift).Add("Dodge", KeyCode.Space)
                .Add("Bomb", KeyCode.X).Add("Spell", KeyCode.X).Add("Menu", KeyCode.Escape).Add("Tutorial", KeyCode.Tab)
                .Add("UISubmit", KeyCode.Return).Add("UICancel", KeyCode.Backspace)
                .Add("UITabLeft", KeyCode.Q).Add("UITabRight", KeyCode.E)
                .Add("UIHorizontal", KeyCode.RightArrow).Add("UIHorizontal", KeyCode.LeftArrow, Pole.Negative);
        }

        // The gamepad (XInput) bindings that it holds as its defaults, on Unity's joystick buttons: 0 A, 1 B, 2 X, 3 Y,
        // 4 Left Shoulder, 5 Right Shoulder, 6 Back, 7 Start (8 and 9, the stick buttons, are free).
        public static ControllerMap DefaultJoystickMap()
        {
            return new ControllerMap("Default", "Default")
                .Add("Shoot", KeyCode.JoystickButton5).Add("Focus", KeyCode.JoystickButton4).Add("Dodge", KeyCode.JoystickButton2)
                .Add("Bomb", KeyCode.JoystickButton3).Add("Spell", KeyCode.JoystickButton3).Add("Menu", KeyCode.JoystickButton7)
                .Add("Tutorial", KeyCode.JoystickButton6).Add("UISubmit", KeyCode.JoystickButton0)
                .Add("UICancel", KeyCode.JoystickButton1).Add("UITabLeft", KeyCode.JoystickButton4).Add("UITabRight", KeyCode.JoystickButton5);
        }
    }
}
