// Stand-in for Rewired (input): the user data store, keeping the player's keyboard and joystick bindings in PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;

namespace Rewired.Interfaces
{
    /// <summary>
    /// Only Save and Load are declared here, while Rewired's IUserDataStore also declares
    /// per-controller and per-map load and save methods.
    /// </summary>
    public interface IUserDataStore
    {
        void Save();
        void Load();
    }
}

namespace Rewired
{
    // One PlayerPrefs key for each keyboard and joystick map, its bindings as "action:pole:key;..." (by action name).
    internal class PlayerPrefsUserDataStore : Interfaces.IUserDataStore
    {
        static readonly ControllerType[] types = { ControllerType.Keyboard, ControllerType.Joystick };

        static string Key(ControllerType type, ControllerMap map) { return "Rewired." + type + "." + map.categoryName + "." + map.layoutName; }

        public void Save()
        {
            foreach (ControllerType type in types)
            foreach (ControllerMap map in ReInput.player.Maps(type))
            {
                PlayerPrefs.SetString(Key(type, map), string.Join(";", map.elementMaps.Select(m =>
                    ReInput.actions[m.actionId].name + ":" + m.axisContribution + ":" + m.keyCode)));
            }
        }

        public void Load()
        {
            foreach (ControllerType type in types)
            foreach (ControllerMap map in ReInput.player.Maps(type))
            {
                if (!PlayerPrefs.HasKey(Key(type, map))) continue;
                map.elementMaps.Clear();
                foreach (string entry in PlayerPrefs.GetString(Key(type, map)).Split(';'))
                {
                    string[] f = entry.Split(':');
                    if (f.Length != 3) continue;
                    InputAction action = ReInput.FindAction(f[0]);
                    if (action == null || !Enum.TryParse(f[1], out Pole pole) || !Enum.TryParse(f[2], out KeyCode key)) continue;
                    map.AddElementMap(action.id, key, pole);
                }
            }
        }
    }
}
