// One run of the game under the host: the scenes, the player loop and the typed commands. The tests drive
// the game through it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public class Session
    {
        /// <summary>Simulated time the loop runs after each command, so replies, coroutines and tweens settle.</summary>
        public const float SettleSeconds = 2f;

        /// <summary>A fresh game: empty PlayerPrefs (then what prepare sets), the first scene loaded, GameSparks online.</summary>
        public static Session Start(Action prepare = null)
        {
            Player.Reset();
            GS.StandInReset();
            prepare?.Invoke();
            Scenes.Register();
            SceneManager.StandInLoadNow(Scenes.First);
            Player.Run(SettleSeconds);
            GS.StandInConnect();
            Player.Run(SettleSeconds);
            return new Session();
        }

        public string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length).Trim() : "";
            string output = "";
            switch (words[0])
            {
                case "click":
                    output = Click(words[1], words.Length > 2 ? words[2] : "");
                    break;
                case "type":
                    output = Type(words[1], words.Length > 2 ? words[2] : "");
                    break;
                case "wait":
                    Player.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return "";
                case "show":
                    return Show();
                case "message":
                    GS.StandInDeliverMessage(rest);
                    break;
                default:
                    throw new ArgumentException("unknown command '" + words[0] + "'");
            }
            Player.Run(SettleSeconds);
            return output;
        }

        /// <summary>The scene's active component whose type is named so; "Type#2" is the second one.</summary>
        public static Component Find(string target)
        {
            string[] parts = target.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            Component[] found = Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == parts[0]).ToArray();
            if (index >= found.Length)
                throw new ArgumentException("no active " + target + " in the scene");
            return found[index];
        }

        /// <summary>
        /// What a tap does: a handler that the editor wired to a Button (or Toggle) presses it, which a switched-off or
        /// hidden one refuses (the refusal's line is returned); another handler is called with the given args.
        /// </summary>
        public string Click(string target, string args)
        {
            int dot = target.LastIndexOf('.');
            Component component = Find(target.Substring(0, dot));
            string methodName = target.Substring(dot + 1);
            string[] words = args.Length == 0 ? new string[0] : args.Split(' ');
            Selectable[] wired = Player.RootObjects.SelectMany(r => r.GetComponentsInChildren<Selectable>(true))
                .Where(s => (s is Button b && b.onClick.StandInCalls(component, methodName)) || (s is Toggle t && t.onValueChanged.StandInCalls(component, methodName)))
                .OrderBy(s => Refusal(s) != null).ToArray();
            string refusal = wired.Length > 0 ? Refusal(wired[0]) : null;
            if (refusal != null)
                return refusal;
            // Unity delivers its mouse messages (OnMouseDown...) to private methods too.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (methodName.StartsWith("OnMouse") ? BindingFlags.NonPublic : 0);
            MethodInfo method = component.GetType().GetMethods(flags)
                .Where(m => m.Name == methodName)
                .OrderBy(m => Math.Abs(m.GetParameters().Length - words.Length)).FirstOrDefault();
            if (method == null)
                throw new ArgumentException("no public " + methodName + " on " + target.Substring(0, dot));
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                string word = i == parameters.Length - 1 && words.Length > parameters.Length ? string.Join(" ", words.Skip(i)) : (i < words.Length ? words[i] : null);
                values[i] = word == null ? (parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null) : Convert(word, parameters[i].ParameterType);
            }
            try
            {
                if (wired.Length == 0)
                    method.Invoke(component, values);
                else if (wired[0] is Toggle toggle)
                    toggle.isOn = values.Length > 0 ? (bool)values[0] : !toggle.isOn;
                else
                    ((Button)wired[0]).onClick.Invoke();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return "";
        }

        /// <summary>Why a player can't use this control now (a line to print), or null.</summary>
        static string Refusal(Selectable control)
        {
            if (!control.gameObject.activeInHierarchy)
                return "host: " + PathOf(control.transform) + " is hidden\n";
            if (!control.interactable || !control.enabled)
                return "host: " + PathOf(control.transform) + " is switched off\n";
            return null;
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        static object Convert(string word, System.Type type)
        {
            if (type == typeof(string))
                return word;
            if (type.IsEnum)
                return Enum.Parse(type, word);
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets an InputField's text as a player types it, then ends the edit; a switched-off or hidden one refuses.</summary>
        public string Type(string target, string text)
        {
            int dot = target.LastIndexOf('.');
            object member = SceneBuilder.Member(Find(target.Substring(0, dot)), target.Substring(dot + 1));
            InputField input = member as InputField ?? (member as GameObject)?.GetComponent<InputField>();
            if (input == null)
                throw new ArgumentException("no InputField " + target);
            string refusal = Refusal(input);
            if (refusal != null)
                return refusal;
            input.text = text;
            input.StandInSubmit();
            return "";
        }

        /// <summary>Every active Text (TextMeshPro's too; but empty ones) and InputField: its object's path and its text, in scene order.</summary>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Player.RootObjects)
                Show(root.transform, root.name, sb);
            return sb.ToString();
        }

        static void Show(Transform t, string path, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                    sb.Append(path).Append(": ").AppendLine(text.text);
                else if (c is TMPro.TextMeshProUGUI tmp && tmp.enabled && tmp.text.Length > 0)
                    sb.Append(path).Append(": ").AppendLine(tmp.text);
                else if (c is InputField input)
                    sb.Append(path).Append(" [input]: ").AppendLine(input.text);
            }
            foreach (Transform child in t)
                Show(child, path + "/" + child.name, sb);
        }
    }
}
