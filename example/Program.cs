using System;
using System.Linq;
using HeathenEngineering.SteamApi.PlayerServices.UI;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The Unity player's part: sets up the engine stand-in, loads MainMenu and runs frames of
    /// 1/60 s, reading one command a line: a key to tap, "hold KEY", "release KEY",
    /// "wait SECONDS", "click NAME" or "look". It ends at the end of input or when the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            EngineHost.Reset();
            Game.Setup();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== scene " + scene.name + " ==");
            EngineHost.LoadScene("MainMenu");
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Anything after a # is a comment.
                string[] words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "look")
                    Console.Write(Look());
                else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
                    EngineHost.Run(seconds);
                else if (words[0] == "hold" && words.Length == 2 && TryKey(words[1], out KeyCode held))
                    EngineHost.Press(held);
                else if (words[0] == "release" && words.Length == 2 && TryKey(words[1], out KeyCode released))
                    EngineHost.Release(released);
                else if (words.Length == 1 && TryKey(words[0], out KeyCode key))
                    EngineHost.Tap(key);
                else if (words[0] == "click" && words.Length > 1 && EngineHost.Click(string.Join(" ", words.Skip(1))))
                    continue;
                else
                    Console.WriteLine("? " + line + "  (a key such as Return, A, Escape, UpArrow; hold KEY; release KEY; wait SECONDS; click NAME; look)");
            }
            if (EngineHost.QuitRequested)
                Console.WriteLine("== quit ==");
        }

        private static bool TryKey(string name, out KeyCode key)
        {
            return Enum.TryParse(name, true, out key) && key != KeyCode.None;
        }

        /// <summary>The texts on screen, in scene order: a selected button's label is marked with
        /// ">", an image shows its sprite's name in brackets, settings show their values and a
        /// shown leaderboard its entries.</summary>
        public static string Look()
        {
            var screen = new System.Text.StringBuilder("-- look at " + Time.time.ToString("0.0") + " s"
                + (Time.timeScale != 1 ? ", time x" + Time.timeScale : "") + " --\n");
            foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                string text = (c as Text)?.text ?? (c as TMP_Text)?.text;
                // A button shrunk to nothing hides its label.
                if (c.transform.parent?.GetComponent<UI_Button>()?.GetComponent<RectTransform>().sizeDelta.x == 0)
                    continue;
                if (!string.IsNullOrEmpty(text))
                    screen.Append(c.transform.parent?.GetComponent<UI_Button>()?._isSelected == true ? "  > " : "    ").Append(text).Append('\n');
                else if (c is Image image && image.sprite != null)
                    screen.Append("    [").Append(image.sprite.name).Append("]\n");
                else if (c is Slider slider)
                    screen.Append("    ").Append(c.name).Append(": ").Append(slider.value.ToString("0.00")).Append('\n');
                else if (c is Toggle toggle)
                    screen.Append("    ").Append(c.name).Append(": ").Append(toggle.isOn ? "on" : "off").Append('\n');
                else if (c is SteamworksLeaderboardList board && board.Board != null)
                {
                    screen.Append("    Leaderboard ").Append(board.Board.leaderboardName).Append('\n');
                    foreach (LeaderboardEntry_t entry in board.Entries)
                        screen.Append("      ").Append(entry.m_nGlobalRank).Append(". ").Append(SteamFriends.GetFriendPersonaName(entry.m_steamIDUser))
                            .Append("  ").Append(entry.m_nScore).Append('\n');
                }
            }
            return screen.ToString();
        }
    }
}
