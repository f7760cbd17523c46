/*
 * Drives the game the way a player would and reads back the screen. Within Player, frames run only
 * in Run, Key, Back and Drag, each frame STEP seconds long; Tap calls the click handler without
 * running a frame. Find resolves names for Tap. Report joins the current UI state, the ShownPanels
 * result and the labels changed since the previous Report, so shownTexts keeps its contents across
 * calls.
 */
using System;
using System.Collections.Generic;
using Jalrinor.UI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the game the way a player does: frames at a fixed step, taps, keys, drags, typing;
    /// and tells what the player would see.
    /// </summary>
    public static class Player
    {
        public const float STEP = 0.05f;

        static Dictionary<string, string> shownTexts = new Dictionary<string, string>();
        static HashSet<string> panelNames;

        public static void Run(float seconds)
        {
            // The 0.001 margin keeps float drift from adding a frame, so Run(1.5f) runs 30 frames.
            // A partial step still gets a whole frame: 0.07 runs two frames (0.1 s), and zero or a
            // negative time runs none.
            for (float t = 0f; t < seconds - 0.001f; t += STEP)
            {
                Application.RunFrame(STEP);
            }
        }

        /// <summary>A click on a visible object, named alone or as "parent/child".</summary>
        public static bool Tap(string name)
        {
            GameObject go = Find(name);
            // A missing object, an inactive object or one without a UIEvent gives false; otherwise
            // OnClick is called at once, with no frame.
            UIEvent uiEvent = go == null || !go.active ? null : go.GetComponent<UIEvent>();
            if (uiEvent == null)
            {
                return false;
            }
            uiEvent.OnClick();
            return true;
        }

        public static void Key(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
            Application.RunFrame(STEP);
        }

        public static void Back()
        {
            // Down and up happen in separate frames, so Escape is held for exactly one frame.
            Key(KeyCode.Escape, true);
            Key(KeyCode.Escape, false);
        }

        /// <summary>A finger drag over the screen, in pixels; it turns the player's view.</summary>
        public static void Drag(float dx, float dy)
        {
            // Of the levels Scenes builds, only ShooterPlaying has a GameManager; in the other
            // level the drag is dropped and only a frame passes.
            GameManager manager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
            if (manager != null && manager.inputController != null)
            {
                manager.inputController.OnDrag(null, new Vector2(dx, dy));
            }
            Application.RunFrame(STEP);
        }

        public static GameObject Find(string name)
        {
            // Splits at the first slash only. "weapon_01_panel52/weapon_01_btn31" finds the panel
            // through the pool, then finds that child with Transform.Find.
            string[] path = name.Split(new char[] { '/' }, 2);
            GameObject go = GameObjectPool.Instance.Find(path[0]);
            if (go != null && path.Length > 1)
            {
                Transform child = go.transform.Find(path[1]);
                go = child == null ? null : child.gameObject;
            }
            return go;
        }

        /// <summary>The panels of the UI states that are shown.</summary>
        public static List<string> ShownPanels()
        {
            // Built once: each concrete AbsUIState with a parameterless constructor is created
            // only to read its GoName, and a null GoName is kept as the empty string.
            if (panelNames == null)
            {
                panelNames = new HashSet<string>();
                foreach (Type type in typeof(AbsUIState).Assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(AbsUIState)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        panelNames.Add(((AbsUIState)Activator.CreateInstance(type)).GoName() ?? string.Empty);
                    }
                }
            }
            List<string> panels = new List<string>();
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                GameObject go = (GameObject)o;
                UIPanel panel = go.GetComponent<UIPanel>();
                // A name that doesn't end in "panel", such as "pvp_name_pvpname01", counts only if
                // it matches a state's GoName; "warningpanel" stays out while its UIPanel is
                // disabled.
                if ((go.name.EndsWith("panel") || panelNames.Contains(go.name)) && go.active && (panel == null || panel.enabled))
                {
                    panels.Add(go.name);
                }
            }
            return panels;
        }

        /// <summary>What the screen shows now: the UI state, the panels shown, the labels changed.</summary>
        public static string Report()
        {
            List<string> lines = new List<string>();
            ShooterUIManager manager = (ShooterUIManager)UnityEngine.Object.FindObjectOfType(typeof(ShooterUIManager));
            AbsUIState state = manager == null ? null : manager.currentState;
            lines.Add("state: " + (state == null ? "-" : state.Key()));
            lines.Add("panels: " + string.Join(", ", ShownPanels()));
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
            {
                UILabel label = (UILabel)o;
                string text = label.text ?? string.Empty;
                string old;
                // A hidden label leaves shownTexts untouched, so a change made while it was hidden
                // prints once it is shown. Example: "war_01_hp" prints at "100", is left out while
                // it stays "100", and prints again at "90".
                if (label.gameObject.active && (!shownTexts.TryGetValue(label.name, out old) || old != text))
                {
                    lines.Add("  " + label.name + ": " + text.Replace("\n", " | "));
                    shownTexts[label.name] = text;
                }
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
