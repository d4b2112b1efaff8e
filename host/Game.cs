// The host's part of Unity: registers the scenes and resources, boots at build index 0 and carries out typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WitchThief;

namespace GameHost
{
    public static class Game
    {
        /// <summary>
        /// Set on the first Boot only, so later Boot calls restart the host without registering the
        /// prefabs, scene builders and execution order a second time.
        /// </summary>
        static bool registered;

        public static bool Quit { get { return UnityEngine.Host.QuitRequested; } }

        public static void Boot()
        {
            if (!registered)
            {
                registered = true;
                Prefabs.Register();
                SceneBuilders.Register();
                // Project Settings > Script Execution Order: the screenshot camera runs after the player, who would otherwise
                // read the L that leaves screenshot mode again in that frame and enter it anew.
                UnityEngine.Host.SetExecutionOrder(typeof(ScreenShotCameraControl), 100);
            }
            UnityEngine.Host.Boot();
        }

        // Carries out one command; returns what it prints (Debug.Log lines print as they come).
        public static string Execute(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of
            // spaces, so a blank line yields no words and returns an empty string. A command
            // missing an argument throws IndexOutOfRangeException, and an unreadable number throws
            // FormatException.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            switch (w[0])
            {
                case "frames": UnityEngine.Host.RunFrames(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
                // Seconds become whole frames: the time is divided by the frame time and then
                // rounded. For example, with a frame time of 0.02, "seconds 0.5" runs 25 frames.
                case "seconds": UnityEngine.Host.RunFrames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / UnityEngine.Host.FrameTime)); break;
                case "hold": Rewired.ReInput.SetButton(w[1], true); break;
                case "release": Rewired.ReInput.SetButton(w[1], false); break;
                // The button is held for exactly one frame. The release comes after that frame, so
                // scripts see it on the next frame that runs.
                case "press":
                    Rewired.ReInput.SetButton(w[1], true);
                    UnityEngine.Host.RunFrames(1);
                    Rewired.ReInput.SetButton(w[1], false);
                    break;
                case "axis": Rewired.ReInput.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                case "key":
                    // Key names are matched ignoring case, so "l" and "L" both give KeyCode.L. An
                    // unknown name throws ArgumentException.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                    UnityEngine.Host.SetKey(key, true);
                    UnityEngine.Host.RunFrames(1);
                    UnityEngine.Host.SetKey(key, false);
                    break;
                case "spawn": return Spawn(w[1], new Vector3(F(w[2]), F(w[3]), F(w[4])));
                case "click": return Click(w[1]);
                case "set": return Set(w[1], w[2]);
                case "show": return Show();
                case "quit": Application.Quit(); break;
                default: return "Unknown command: " + w[0] + "\n";
            }
            return "";
        }

        /// <summary>
        /// Invariant culture keeps "1.5" meaning one and a half, whatever the machine's locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // Places a prefab registered in Prefabs at a point, as the editor places a piece in a scene.
        static string Spawn(string name, Vector3 at)
        {
            // Resources.Load returns null for a name with no registered prefab under Prefabs.Path,
            // which the next line reports.
            UnityEngine.Object prefab = Resources.Load(Prefabs.Path + name);
            if (prefab == null) return "No prefab " + name + "\n";
            // The new instance is recorded so that show can describe it.
            Inspector.Placed(UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity));
            return "";
        }

        static T Active<T>(string name) where T : Component
        {
            // FindObjectsOfType returns only active objects. When several share a name, the first
            // one found wins.
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        }

        static string Click(string name)
        {
            Button b = Active<Button>(name);
            // A button that is not interactable counts as absent, so a click a player could not
            // make is refused.
            if (b == null || !b.interactable) return "No active button " + name + "\n";
            b.onClick.Invoke();
            return "";
        }

        static string Set(string name, string value)
        {
            Toggle t = Active<Toggle>(name);
            Slider s = Active<Slider>(name);
            Dropdown d = Active<Dropdown>(name);
            LangaugeSetter l = Active<LangaugeSetter>(name); // its inspector field
            // A language setter with that name takes precedence; after it come toggle, slider and
            // dropdown, in that order.
            if (l != null) { l.currentSelectedLanguage = (LangaugeSetter.AvailableLanguages)Enum.Parse(typeof(LangaugeSetter.AvailableLanguages), value, true); return ""; }
            // "1", "true" or "on" (in any case) switches the toggle on; any other value switches
            // it off.
            if (t != null) t.isOn = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("on", StringComparison.OrdinalIgnoreCase);
            else if (s != null) s.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (d != null) d.value = int.Parse(value, CultureInfo.InvariantCulture);
            else return "No active toggle, slider or dropdown " + name + "\n";
            return "";
        }

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneManager.GetActiveScene().name + "  state: " + WitchThiefBehaviour.currentState);
            Player p = UnityEngine.Object.FindObjectOfType<Player>();
            if (p != null)
                sb.AppendLine("player: " + WitchThiefBehaviour.currentPlayerSelection + " at " + p.transform.position + "  lives " + WitchThiefBehaviour.currentLives
                    + "  bombs " + p.bombCount + "  weapon " + (p.weaponCurrentEquipped != null ? p.weaponCurrentEquipped.name : "none") + " grade " + p.weaponCurrentGrade);
            sb.AppendLine("score: " + WitchThiefBehaviour.currentScore);
            Boss boss = WitchThiefBehaviour.currentBoss;
            if (boss != null) sb.AppendLine("boss: " + boss.entityName + "  HP " + boss.HP + "  stage " + boss.currentBossStage);
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text) && Visible(t.transform)) sb.AppendLine("  [" + t.name + "] " + t.text);
            foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
                if (Visible(s.transform)) sb.AppendLine("  [" + s.name + "] " + s.value.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
                if (i.enabled && i.sprite != null && i.color.a > 0f && Visible(i.transform)) sb.AppendLine("  [" + i.name + "] " + i.sprite.name);
            // Only achievements reported as unlocked are listed.
            sb.Append("steam: achievements"); // the Steam stand-in's unlocked achievements and the stats that were set
            foreach (steamAchievements a in Enum.GetValues<steamAchievements>())
                if (Steamworks.SteamUserStats.GetAchievement(a.ToString(), out bool got) && got) sb.Append(" " + a);
            sb.Append("  stats");
            foreach (steamStats stat in Enum.GetValues<steamStats>())
                if (Steamworks.SteamUserStats.GetStat(stat.ToString(), out int v) && v != 0) sb.Append(" " + stat + "=" + v);
            sb.AppendLine();
            // Inspector.Show returns an empty string when nothing has been spawned, so the report
            // then ends with the steam line.
            sb.Append(Inspector.Show());
            return sb.ToString();
        }

        // Not faded out by a CanvasGroup above it.
        static bool Visible(Transform t)
        {
            // Walks from the object up through every ancestor. Any CanvasGroup with an alpha of
            // zero or less hides it; a parent at alpha 0.5 still counts as visible.
            for (; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha <= 0f) return false;
            return true;
        }
    }
}
