/*
 * Turns one typed command line into simulated input for the running game, then reports what
 * visibly changed. Execute splits the line into words and dispatches on the first one: to Tap,
 * Swipe or SetText, to Host waits and pause changes, or to Press, which finds the first active
 * component of a named type by reflection and calls one of its public methods with the remaining
 * words converted to its parameters. Each command runs inside Guard, so an exception becomes a
 * printed "!" line instead of ending the command loop. PrintChanges then scans the live objects
 * and prints the scene name when it changes, plus any text, picture or skeleton animation that
 * differs from what it recorded last time in shown_; both pieces of state persist between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Example
{
    /// <summary>
    /// The player's side of the console: runs one typed command (a button press, a tap, a swipe,
    /// typing into a field, waiting, pausing) and prints what changed on the screen after it.
    /// </summary>
    public class Player
    {
        /// <summary>Frames run after a button press or a swipe: 0.1 s.</summary>
        public const float AfterPress = 0.1f;

        /// <summary>
        /// Starts null, so the first PrintChanges call always prints the scene name.
        /// </summary>
        private string scene_;
        /// <summary>
        /// The last text recorded for each component. Keys are dropped once their component no
        /// longer turns up in a scan, so a component that vanishes and comes back is treated as
        /// new.
        /// </summary>
        private readonly Dictionary<Component, string> shown_ = new Dictionary<Component, string>();

        /// <summary>Runs one command line and prints the changes it made.</summary>
        public void Execute(string line)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops empty
            // pieces from runs of it, so a blank line gives no words and returns early.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            // rest is the raw line from the second word onward, with inner spacing kept. The
            // search starts past the first word so a copy of the second word inside the first is
            // skipped: for "x.ab ab" it starts at 4 and returns 5.
            string rest = words.Length > 1 ? line.Substring(line.IndexOf(words[1], words[0].Length, StringComparison.Ordinal)) : "";
            Guard(() =>
            {
                switch (words[0])
                {
                    case "tap":
                        Tap();
                        break;
                    case "swipe":
                        if (words.Length != 5)
                        {
                            Print("! usage: swipe X1 Y1 X2 Y2");
                            break;
                        }
                        Swipe(Float(words[1]), Float(words[2]), Float(words[3]), Float(words[4]));
                        break;
                    case "set":
                        // For "set Type.field hello  world", rest minus the target's length,
                        // trimmed, gives "hello  world" with the double space kept. A target with
                        // no text gives an empty string.
                        SetText(words.Length > 1 ? words[1] : "", words.Length > 2 ? rest.Substring(words[1].Length).TrimStart() : "");
                        break;
                    case "wait":
                        // With no number the wait is one second. A word that is not a number
                        // throws in Float, and Guard prints the error.
                        Host.Run(words.Length > 1 ? Float(words[1]) : 1f);
                        break;
                    case "pause":
                        Host.ApplicationPause(true);
                        Host.Step();
                        break;
                    case "resume":
                        Host.ApplicationPause(false);
                        Host.Step();
                        break;
                    default:
                        // Any other first word containing a dot is taken as Type.Method, and the
                        // words after it become arguments.
                        if (words[0].Contains('.'))
                        {
                            Press(words[0], words.Skip(1).ToArray());
                        }
                        else
                        {
                            Print("! unknown command: " + words[0]);
                        }
                        break;
                }
            });
            // Runs even when the command failed or printed usage, so whatever a failing command
            // changed before it threw is still reported.
            PrintChanges();
        }

        /// <summary>Runs an action, printing an exception instead of stopping the program.</summary>
        public void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An exception thrown inside a method called through MethodInfo.Invoke arrives
                // wrapped in TargetInvocationException. Unwrapping it prints the game's own
                // exception type and message.
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Print("! " + e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>One click in the middle of the screen.</summary>
        public static void Tap()
        {
            // The centre in screen pixels: a 1080x1920 screen gives (540, 960).
            var center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            // Press and release each get their own Host.Step, so code that polls the mouse can see
            // the button down and then up on separate steps.
            Host.SetMouse(true, center);
            Host.Step();
            Host.SetMouse(false, center);
            Host.Step();
        }

        /// <summary>A drag in screen pixels: press, ten frames of moving, release.</summary>
        public static void Swipe(float x1, float y1, float x2, float y2)
        {
            Host.SetMouse(true, new Vector3(x1, y1, 0f));
            Host.Step();
            // Ten interpolated positions, the last exactly on the end point: from (0,0) to
            // (100,50), step 3 is at (30,15) and step 10 at (100,50).
            for (int i = 1; i <= 10; i++)
            {
                Host.SetMouse(true, new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0f));
                Host.Step();
            }
            Host.SetMouse(false, new Vector3(x2, y2, 0f));
            Host.Step();
            Host.Run(AfterPress);
        }

        /// <summary>
        /// A button press: calls the public method on the active component of that type, with the
        /// words converted to its parameters, then runs 0.1 s.
        /// </summary>
        public void Press(string target, string[] args)
        {
            // The last dot is used, so "Ns.Type.Method" splits into "Ns.Type" and "Method", and
            // FindType also matches full names. Execute calls Press only when the word contains a
            // dot, so dot is never -1 here.
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            Component component = FindActive(typeName);
            // FindActive has already printed why nothing was found.
            if (component == null)
            {
                return;
            }
            // Overloads are tried fewest-extra-parameters first; the first whose parameters take the words wins.
            var candidates = component.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName)
                .OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length));
            MethodInfo method = null;
            object[] values = null;
            // OrderBy is a stable sort, so overloads at the same distance keep reflection order.
            // With two words, Method(int, int) at distance 0 is tried before Method(string) at
            // distance 1.
            foreach (MethodInfo candidate in candidates)
            {
                values = Arguments(candidate.GetParameters(), args);
                if (values != null)
                {
                    method = candidate;
                    break;
                }
            }
            if (method == null)
            {
                Print("! no public method " + methodName + " taking " + (args.Length == 0 ? "no arguments" : string.Join(" ", args)) + " on " + typeName);
                return;
            }
            // values holds one entry per parameter, defaults included, which is what Invoke needs.
            object result = method.Invoke(component, values);
            // A method returning IEnumerator only does work once it is started as a coroutine. It
            // is started on the same component, so it stops if that component is disabled or
            // destroyed.
            if (result is IEnumerator routine && component is MonoBehaviour behaviour)
            {
                behaviour.StartCoroutine(routine);
            }
            // This lets the press, and any coroutine it started, advance before the changes are
            // printed.
            Host.Run(AfterPress);
        }

        /// <summary>
        /// Types text into the Text, TextMeshProUGUI or InputField held in a serialized field of the
        /// active component ("Type.field" or "Type.field[i]" for an array; an array without an index
        /// takes one word per element).
        /// </summary>
        public void SetText(string target, string text)
        {
            // The type name is everything before the first dot, so namespaced type names cannot be
            // used here as they can with Press.
            int dot = target.IndexOf('.');
            if (dot < 0)
            {
                Print("! usage: set Type.field TEXT");
                return;
            }
            string typeName = target.Substring(0, dot);
            string fieldName = target.Substring(dot + 1);
            int index = -1;
            int bracket = fieldName.IndexOf('[');
            if (bracket >= 0)
            {
                // "names[2]" gives index 2. A non-numeric index throws FormatException, and an
                // out-of-range index makes GetValue throw below; Guard prints both.
                index = int.Parse(fieldName.Substring(bracket + 1).TrimEnd(']'));
                fieldName = fieldName.Substring(0, bracket);
            }
            Component component = FindActive(typeName);
            if (component == null)
            {
                return;
            }
            FieldInfo field = Build.FindField(component.GetType(), fieldName);
            if (field == null)
            {
                Print("! no field " + fieldName + " on " + typeName);
                return;
            }
            // Turns the two-character escapes \n and \t into a real newline and tab, since a typed
            // command line cannot hold them.
            text = text.Replace("\\n", "\n").Replace("\\t", "\t");
            object value = field.GetValue(component);
            if (value is Array array)
            {
                if (index >= 0)
                {
                    TypeInto(array.GetValue(index), text);
                }
                else
                {
                    // Without an index, words go to the elements in order and any extra words or
                    // elements are ignored: "a b c" typed into a two-element array sets elements 0
                    // and 1.
                    string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < words.Length && i < array.Length; i++)
                    {
                        TypeInto(array.GetValue(i), words[i]);
                    }
                }
            }
            else
            {
                TypeInto(value, text);
            }
            Host.Run(AfterPress);
        }

        /// <summary>
        /// What the UI does when the player types and leaves a field: the InputField takes the
        /// text, its end-of-edit handler (InputCheck.Check) runs, and its text component shows it.
        /// </summary>
        public static void TypeInto(object target, string text)
        {
            // A Text whose parent holds an InputField is sent through that InputField, so typing
            // into a field's label still runs its check.
            InputField input = target as InputField;
            if (input == null && target is Text label && label.transform.parent != null)
            {
                input = label.transform.parent.GetComponent<InputField>();
            }
            if (input != null)
            {
                // The order matters: the text is set first, then Check runs and may change
                // input.text, and only then does the shown label copy the result, so the label
                // shows the checked value.
                input.text = text;
                InputCheck check = input.GetComponent<InputCheck>();
                if (check != null)
                {
                    check.Check();
                }
                Text shown = Build.TextOf(input);
                if (shown != null)
                {
                    shown.text = input.text;
                }
                return;
            }
            if (target is Text plain)
            {
                plain.text = text;
            }
            else if (target is TextMeshProUGUI tmp)
            {
                tmp.text = text;
            }
            else
            {
                // Reaches Guard through SetText and Execute and is printed there as an error line.
                throw new InvalidOperationException("that field holds no Text or InputField");
            }
        }

        /// <summary>The first active, enabled component of the named type among the live objects.</summary>
        public Component FindActive(string typeName)
        {
            Type type = FindType(typeName);
            if (type == null)
            {
                Print("! no such component type: " + typeName);
                return null;
            }
            // The order of Host.LiveObjects decides which component wins when several are active.
            foreach (GameObject go in Host.LiveObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.GetComponent(type);
                // Components that are not Behaviours, such as Transform, have no enabled flag and
                // count as enabled.
                if (c != null && (!(c is Behaviour b) || b.enabled))
                {
                    return c;
                }
            }
            Print("! no active " + typeName);
            return null;
        }

        /// <summary>
        /// Keyed by the name exactly as typed, so "Button" and "UnityEngine.UI.Button" are cached
        /// separately. A failed lookup is cached as null, so an unknown name is searched only once.
        /// </summary>
        private static readonly Dictionary<string, Type> types_ = new Dictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (types_.TryGetValue(name, out Type found))
            {
                return found;
            }
            // The game's assembly and the engine's assembly are searched first, then every loaded
            // assembly; Distinct removes the repeats.
            foreach (Assembly assembly in new[] { typeof(HomeScene).Assembly, typeof(GameObject).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // An assembly whose types only partly load still offers the ones that did
                    // load.
                    all = e.Types.Where(t => t != null).ToArray();
                }
                // Only Component subclasses match, by short or full name. The first match wins, so
                // two types sharing a short name resolve to the one whose assembly is searched
                // first.
                found = all.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                if (found != null)
                {
                    break;
                }
            }
            types_[name] = found;
            return found;
        }

        /// <summary>
        /// The words converted to the parameters (defaults for missing optional ones, the rest of the
        /// words joined into a last string parameter), or null when they do not fit.
        /// </summary>
        private static object[] Arguments(ParameterInfo[] parameters, string[] args)
        {
            // A trailing string parameter takes all leftover words, so having more words than
            // parameters is allowed only in that case.
            bool lastTakesRest = parameters.Length > 0 && parameters[parameters.Length - 1].ParameterType == typeof(string);
            if (args.Length > parameters.Length && !lastTakesRest)
            {
                return null;
            }
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Missing words are filled from defaults: Move(int x, int y = 1) with the word "3"
                // gives {3, 1}. A missing word without a default rejects the overload.
                if (i >= args.Length)
                {
                    if (!parameters[i].HasDefaultValue)
                    {
                        return null;
                    }
                    values[i] = parameters[i].DefaultValue;
                }
                else if (i == parameters.Length - 1 && lastTakesRest)
                {
                    // Say(int n, string s) with the words "2 hello there" gives {2, "hello
                    // there"}.
                    values[i] = string.Join(" ", args.Skip(i));
                }
                else
                {
                    try
                    {
                        values[i] = Convert(args[i], parameters[i].ParameterType);
                    }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
                    {
                        // A conversion failure rejects only this overload, so Press goes on to the
                        // next candidate instead of throwing.
                        return null;
                    }
                }
            }
            return values;
        }

        private static object Convert(string word, Type type)
        {
            if (type == typeof(string))
            {
                return word;
            }
            if (type.IsEnum)
            {
                // Enum names match case-insensitively, and a numeric word is also accepted by
                // Enum.Parse.
                return Enum.Parse(type, word, true);
            }
            if (type == typeof(bool))
            {
                // bool.Parse takes "true" or "false" in any case; "1" fails and rejects the
                // overload.
                return bool.Parse(word);
            }
            // Invariant culture makes "1.5" parse the same on any system locale. Types that are
            // not IConvertible make ChangeType throw InvalidCastException, which Arguments treats
            // as a misfit.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        private static float Float(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints the active scene when it changed and every shown text that appeared or changed
        /// since the last call, as "path/to/object: text".
        /// </summary>
        public void PrintChanges()
        {
            Guard(() =>
            {
                string scene = SceneManager.GetActiveScene().name;
                if (scene != scene_)
                {
                    scene_ = scene;
                    Print("[scene] " + scene);
                }

                var seen = new HashSet<Component>();
                // ToList takes a copy to iterate. The null check also catches destroyed objects,
                // which the engine's overloaded equality reports as null.
                foreach (GameObject go in Host.LiveObjects.ToList())
                {
                    if (go == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    Component c;
                    string text;
                    // Each object reports at most one thing, the first found in this order:
                    // InputField, TextMeshProUGUI, Text, picture, skeleton.
                    if ((c = go.GetComponent<InputField>()) != null)
                    {
                        text = ((InputField)c).text;
                    }
                    else if ((c = go.GetComponent<TextMeshProUGUI>()) != null)
                    {
                        text = ((TextMeshProUGUI)c).text;
                    }
                    else if ((c = go.GetComponent<Text>()) != null)
                    {
                        // An input field's own text component is shown as the field.
                        if (go.transform.parent != null && go.transform.parent.GetComponent<InputField>() != null)
                        {
                            continue;
                        }
                        text = ((Text)c).text;
                    }
                    else if ((c = ShownPicture(go)) != null)
                    {
                        text = "[" + PictureOf(c) + "]";
                    }
                    else if ((c = go.GetComponent<Spine.Unity.SkeletonAnimation>()) != null)
                    {
                        text = AnimationOf((Spine.Unity.SkeletonAnimation)c);
                    }
                    else
                    {
                        continue;
                    }
                    text = text ?? "";
                    // Every component found is recorded here, changed or not, so the pruning below
                    // drops only those missing from this scan.
                    seen.Add(c);
                    bool had = shown_.TryGetValue(c, out string before);
                    shown_[c] = text;
                    // An empty text appearing shows nothing; a text emptied is a change.
                    if ((had && before == text) || (!had && text.Length == 0))
                    {
                        continue;
                    }
                    // Line breaks are escaped so each change stays on one output line.
                    Print(PathOf(go) + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
                }
                // The stale keys are copied before removal, because removing entries from a
                // dictionary while enumerating its keys throws.
                foreach (Component gone in shown_.Keys.Where(k => !seen.Contains(k)).ToList())
                {
                    shown_.Remove(gone);
                }
            });
        }

        /// <summary>
        /// An Image or SpriteRenderer showing a picture the game chose: its sprite is not the blank
        /// placeholder named after its own object.
        /// </summary>
        private static Component ShownPicture(GameObject go)
        {
            Image image = go.GetComponent<Image>();
            // A sprite named like its own object is treated as the placeholder: an object "Icon"
            // showing sprite "Icon" is skipped, while one showing "Icon_star" is reported.
            if (image != null && image.sprite != null && image.sprite.name != go.name)
            {
                return image;
            }
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null && renderer.sprite.name != go.name)
            {
                return renderer;
            }
            return null;
        }

        private static string PictureOf(Component c)
        {
            // Called only with what ShownPicture returned, so the component is one of these two
            // types and its sprite is set.
            return c is Image image ? image.sprite.name : ((SpriteRenderer)c).sprite.name;
        }

        /// <summary>A skeleton's animations: the body (track 0), then the face (track 1) when set.</summary>
        private static string AnimationOf(Spine.Unity.SkeletonAnimation skeleton)
        {
            // Body "idle" with face "smile" gives "(idle smile)", face alone gives "(smile)", and
            // neither gives "", which a newly seen skeleton does not print.
            Spine.TrackEntry body = skeleton.state.GetCurrent(0);
            Spine.TrackEntry face = skeleton.state.GetCurrent(1);
            if (body == null && face == null)
            {
                return "";
            }
            return "(" + string.Join(" ", new[] { body, face }.Where(e => e != null).Select(e => e.Animation.Name)) + ")";
        }

        /// <summary>The object's path from its root, by names.</summary>
        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            // Names are collected from the object up to its root and then reversed, giving paths
            // such as "Canvas/Panel/Label".
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                names.Add(t.gameObject.name);
            }
            names.Reverse();
            return string.Join("/", names);
        }

        private static void Print(string line)
        {
            Host.Output(line);
        }
    }
}
