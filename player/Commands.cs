/*
 * Typed lines are turned into game actions here. Run splits a line into words and chooses a case
 * by the first word. Frame steps go to PlayerLoop and touches and keys go to Input. Click and
 * Slide look for a live control by its object name. Show prints an indented tree of every loaded
 * scene and of the DontDestroyOnLoad objects, with each object's text and control state. An empty
 * string means there is nothing to print, and null means quit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The typed commands: frames N, click NAME, slider NAME VALUE, touch X Y [FINGER],
    /// release [FINGER], key NAME down|up, show, quit.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs one command and returns what it prints, or null for quit.</summary>
        public static string Run(string line)
        {
            // RemoveEmptyEntries drops the gaps left by repeated spaces, so "  click  Play  Button
            // " gives the words click, Play and Button.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            switch (words[0])
            {
                case "frames":
                    // Without a count, "frames" steps one frame. A count that is not an integer
                    // makes int.Parse throw.
                    PlayerLoop.Step(words.Length > 1 ? int.Parse(words[1]) : 1);
                    return "";
                case "click":
                    // A name can contain spaces, because all the words after the command are
                    // joined again with single spaces.
                    return Click(string.Join(" ", words.Skip(1)));
                case "slider":
                    // The last word is the value and the words in between are the name, so "slider
                    // Music Volume 0.5" sets "Music Volume" to 0.5.
                    return Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words[words.Length - 1]));
                case "touch":
                    // The finger is 0 unless a fourth word gives one, so "touch 3 4" puts finger 0
                    // at (3, 4).
                    Input.SetTouch(words.Length > 3 ? int.Parse(words[3]) : 0, new Vector2(Number(words[1]), Number(words[2])));
                    return "";
                case "release":
                    // Without a finger number, -1 is passed.
                    Input.ReleaseTouch(words.Length > 1 ? int.Parse(words[1]) : -1);
                    return "";
                case "key":
                    // The key name is parsed without regard to case, so "key space" gives
                    // KeyCode.Space. The key is down when there is no third word or the third word
                    // is "down". Any other third word means up.
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length < 3 || words[2] == "down");
                    return "";
                case "show":
                    return Show();
                case "quit":
                    // Null, unlike the empty string, tells the caller to stop reading lines.
                    return null;
                default:
                    return "unknown command: " + words[0];
            }
        }

        /// <summary>
        /// With the invariant culture, "0.5" parses with a dot on any machine locale.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static string Click(string name)
        {
            // FindObjectsOfType returns only active objects. The first interactable Button or
            // Toggle with the exact name is clicked, and a Slider with that name is passed over.
            foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
            {
                if (s.name != name || !s.IsInteractable()) continue;
                if (s is Button || s is Toggle)
                {
                    ((IPointerClickHandler)s).OnPointerClick(new PointerEventData(EventSystem.current));
                    return "";
                }
            }
            // An object with no button of its own passes the click up to the nearest one above it,
            // as Unity's event system does: a town character is clicked through its model.
            GameObject hit = GameObject.Find(name);
            // GetComponentInParent checks the found object first and then its parents, so the
            // nearest Selectable wins.
            Selectable above = hit != null ? hit.GetComponentInParent<Selectable>() : null;
            // A null result fails both type tests, so IsInteractable is never called on null.
            if ((above is Button || above is Toggle) && above.IsInteractable())
            {
                ((IPointerClickHandler)above).OnPointerClick(new PointerEventData(EventSystem.current));
                return "";
            }
            return "no active button or toggle named " + name;
        }

        static string Slide(string name, float value)
        {
            foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
            {
                // The first active, interactable slider with this name is set, and any later one
                // with the same name is left alone.
                if (s.name != name || !s.IsInteractable()) continue;
                s.value = value;
                return "";
            }
            return "no active slider named " + name;
        }

        /// <summary>Prints the loaded scenes and their active objects, with texts and controls.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            // sceneCount covers only loaded scenes, so the kept objects are gathered separately
            // below.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                sb.AppendLine("scene " + scene.name);
                foreach (GameObject root in scene.GetRootGameObjects()) Show(sb, root.transform, 1);
            }
            // Objects kept across loads sit in a scene named "DontDestroyOnLoad", so their active
            // roots are picked out of all active objects by that scene name.
            GameObject[] kept = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null && g.scene.name == "DontDestroyOnLoad").ToArray();
            if (kept.Length > 0) sb.AppendLine("scene DontDestroyOnLoad");
            foreach (GameObject root in kept) Show(sb, root.transform, 1);
            // TrimEnd removes the newline after the last object.
            return sb.ToString().TrimEnd();
        }

        /// <summary>The text, or of a text in pages the page it shows.</summary>
        static string Page(TMP_Text tmp)
        {
            TMP_TextInfo info = tmp.textInfo;
            // A text with fewer than two pages is shown whole. The page data comes from the text's
            // textInfo.
            if (info.pageCount < 2) return tmp.text;
            // pageToDisplay counts from 1 and is clamped to the pages that exist. With 3 pages and
            // pageToDisplay 5, the third entry (index 2) is used.
            TMP_PageInfo page = info.pageInfo[Mathf.Clamp(tmp.pageToDisplay, 1, info.pageCount) - 1];
            // The page's character indices refer to the parsed text, with its tags removed, and
            // both ends are inclusive. A page from 10 to 24 is 15 characters.
            return tmp.GetParsedText().Substring(page.firstCharacterIndex, page.lastCharacterIndex - page.firstCharacterIndex + 1);
        }

        static void Show(StringBuilder sb, Transform t, int depth)
        {
            // An inactive object is skipped, and so is everything under it.
            if (!t.gameObject.activeInHierarchy) return;
            // Each level indents by two spaces, and scene roots start at depth 1.
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            TMP_Text tmp = t.GetComponent<TMP_Text>();
            // Escaping the newlines keeps every object on one output line.
            if (tmp != null && !string.IsNullOrEmpty(tmp.text)) sb.Append(" \"").Append(Page(tmp).Replace("\n", "\\n")).Append('"');
            Text text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            Selectable sel = t.GetComponent<Selectable>();
            if (sel is Button) sb.Append(sel.IsInteractable() ? " [button]" : " [button, disabled]");
            if (sel is Toggle toggle) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            if (sel is Slider slider) sb.Append(" [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
            // An active object scaled to zero on x and y is flagged because it draws nothing.
            if (t.localScale.x == 0f && t.localScale.y == 0f) sb.Append(" (scale 0)");
            // Offsets are reported only for objects under a Canvas, with one decimal, as in
            // "(moved 12.5,-3)".
            if (t.localPosition != Vector3.zero && t.GetComponentInParent<Canvas>() != null)
                sb.Append(string.Format(CultureInfo.InvariantCulture, " (moved {0:0.#},{1:0.#})", t.localPosition.x, t.localPosition.y));
            sb.AppendLine();
            foreach (Transform child in t) Show(sb, child, depth + 1);
        }
    }
}
