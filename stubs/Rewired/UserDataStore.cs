// Stand-in for Rewired (input): the user data store, keeping the player's keyboard bindings in PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;

namespace Rewired.Interfaces
{
    public interface IUserDataStore
    {
        void Save();
        void Load();
    }
}

namespace Rewired
{
    // One PlayerPrefs key for each keyboard map, its bindings as "action:pole:key;..." (by action name).
    internal class PlayerPrefsUserDataStore : Interfaces.IUserDataStore
    {
        static string Key(ControllerMap map) { return "Rewired.Keyboard." + map.categoryName + "." + map.layoutName; }

        public void Save()
        {
            foreach (ControllerMap map in ReInput.player.keyboardMaps)
            {
                PlayerPrefs.SetString(Key(map), string.Join(";", map.elementMaps.Select(m =>
                    ReInput.actions[m.actionId].name + ":" + m.axisContribution + ":" + m.keyCode)));
            }
        }

        public void Load()
        {
            foreach (ControllerMap map in ReInput.player.keyboardMaps)
            {
                if (!PlayerPrefs.HasKey(Key(map))) continue;
                map.elementMaps.Clear();
                foreach (string entry in PlayerPrefs.GetString(Key(map)).Split(';'))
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
