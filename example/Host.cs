/*
 * Drives the game from typed commands, with no device involved. The constructor clears the game's
 * static object references, opens the two stores and builds the scene. Execute then turns each
 * command into the matching player action and steps the engine. Tap, Touch and Hit share the
 * inFlight field: a tap that fires the shooter's weapon, or a touch that makes the Thrower add an
 * axe, records the weapon now moving, and a later hit moves that weapon onto a named object. The
 * contact field keeps the last pair so the next hit can end it first. Named resolves the names
 * that tap, set and hit take.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BeatTheFood.Example
{
    // Does Unity's part for the game's scripts: builds the scene, runs the frames and takes typed commands as
    // the player's touches (tap, set, touch, hit, wait, pause, show, quit).
    public class Host
    {
        /// <summary>
        /// Every reply goes here, and the constructor points the game's Debug output at the same
        /// writer.
        /// </summary>
        private readonly TextWriter output;
        /// <summary>
        /// The weapon that the last successful throw set moving. Hit reads it and never clears it,
        /// so several hits can follow one throw.
        /// </summary>
        private GameObject inFlight;
        /// <summary>
        /// The weapon and target pair last passed to Engine.Contact, with the weapon at index 0. It
        /// is null until the first hit.
        /// </summary>
        private Collider2D[] contact;

        // dataFolder holds the PlayerPrefs and the game server's state; null keeps them in memory.
        public Host(string dataFolder, TextWriter output)
        {
            this.output = output;
            Debug.Output = output;
            Engine.Reset();
            Advertisement.Reset();
            // Reports the network as reachable, so the game's scripts find a connection when they
            // check for one.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Sets every static field of a UnityEngine.Object type in the game's assembly to null.
            // This way references held from an earlier Host in the same process do not point at
            // objects of an old scene.
            foreach (FieldInfo f in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                // Constants are skipped, because SetValue cannot write them.
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !f.IsLiteral)
                {
                    f.SetValue(null, null);
                }
            }
            if (dataFolder != null)
            {
                // Only a given folder is created; CreateDirectory leaves an existing one as it is.
                Directory.CreateDirectory(dataFolder);
            }
            // Each store gets its own JSON file in the folder.
            PlayerPrefs.Open(dataFolder == null ? null : Path.Combine(dataFolder, "PlayerPrefs.json"));
            GS.Open(dataFolder == null ? null : Path.Combine(dataFolder, "GameServer.json"));
            // The stores are open before the scene is built. One Engine.Step follows, so the first
            // command meets a scene that has already run a frame.
            new Scene().Build();
            Engine.Step();
        }

        // Runs one command; false once the game has quit.
        public bool Execute(string line)
        {
            // Splitting with empty entries removed lets commands carry extra spaces. A blank line
            // yields no words and is ignored.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // Only missing arguments (IndexOutOfRangeException) and unparsable numbers
            // (FormatException) become the Bad command reply below. Any other exception leaves
            // Execute.
            try
            {
                switch (words[0])
                {
                    case "tap":
                        Tap(words[1]);
                        break;
                    case "set":
                        // The value is cut from the raw line rather than from words, so spaces
                        // inside it survive. For "set NameField Ann Lee", rest is "NameField Ann
                        // Lee" and the value is "Ann Lee". "set NameField" alone gives an empty
                        // value.
                        string rest = line.TrimStart().Substring(3).TrimStart();
                        SetControl(words[1], rest.Length > words[1].Length ? rest.Substring(words[1].Length + 1) : string.Empty);
                        break;
                    case "touch":
                        // Numbers use the invariant culture, so a dot is always the decimal mark.
                        // Two numbers press and release at one point. With four, the second pair
                        // is where the release happens, and a lone third number is ignored.
                        float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                        Touch(new Vector2(p[0], p[1]), p.Length >= 4 ? new Vector2(p[2], p[3]) : new Vector2(p[0], p[1]));
                        break;
                    case "hit":
                        Hit(words[1]);
                        break;
                    case "wait":
                        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "pause":
                        // OnApplicationPause(true) goes to every active object, then one frame
                        // runs so the game can react.
                        Send("OnApplicationPause", true);
                        Engine.Step();
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        // Only the quit message is sent; no frame runs after it, and false tells
                        // the caller to stop reading.
                        Send("OnApplicationQuit", null);
                        return false;
                    default:
                        output.WriteLine("Unknown command: " + words[0] + " (tap, set, touch, hit, wait, pause, show, quit)");
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                output.WriteLine("Bad command: " + line + " (tap <button>, set <control> <value>, touch <x> <y> [<x2> <y2>], hit <object>, wait <seconds>)");
            }
            return true;
        }

        /// <summary>
        /// Rounds to the nearest whole number of frames and steps that many times. Math.Round sends
        /// exact halves to the even count, so 2.5 frames gives 2. A wait under half a frame, or a
        /// zero or negative one, runs none.
        /// </summary>
        public void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.FrameLength);
            for (int i = 0; i < frames; i++)
            {
                Engine.Step();
            }
        }

        // "name" or "name#n": the n-th active object of that name (a clone's "(Clone)" may be left out).
        public static IEnumerable<GameObject> Named(string name)
        {
            // Example: "Wrapper#3" skips the first two matches, so a caller taking the first
            // result gets the third, in Engine.AllSceneObjects order. An index of 0 or less skips
            // nothing. A non-number after # throws FormatException, which Execute reports as a bad
            // command.
            string[] parts = name.Split('#');
            IEnumerable<GameObject> found = Engine.AllSceneObjects().Where(go => go.activeInHierarchy && (go.name == parts[0] || go.name == parts[0] + "(Clone)"));
            return parts.Length > 1 ? found.Skip(int.Parse(parts[1]) - 1) : found;
        }

        private void Tap(string name)
        {
            // The first matching object that has a Button is used, even if an earlier match with
            // the same name has none.
            Button button = Named(name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null)
            {
                output.WriteLine("No active button " + name);
                return;
            }
            Image image = button.GetComponent<Image>();
            // A button counts as pressable only if it is interactable and, when it has an Image,
            // that Image takes raycasts. Describe applies the same test when it prints ": off".
            if (!button.interactable || (image != null && !image.raycastTarget))
            {
                output.WriteLine(name + " can't be pressed");
                return;
            }
            // The shooter's weapon is checked before and after the click. inFlight is set only
            // when a fired weapon exists afterwards that is a different object or was not yet
            // fired before. A tap that launches nothing keeps the earlier inFlight.
            GameObject knife = Shooter.Instance.weapon;
            bool wasFired = knife != null && knife.GetComponent<Weapon>().isFired;
            button.onClick.Invoke();
            GameObject now = Shooter.Instance.weapon;
            if (now != null && now.GetComponent<Weapon>().isFired && !(now == knife && wasFired))
            {
                inFlight = now;
            }
            // One frame runs after each tap that reaches the button; the early returns run none.
            Engine.Step();
        }

        private void SetControl(string name, string value)
        {
            // Only the first active match is used, whatever controls it carries.
            GameObject go = Named(name).FirstOrDefault();
            if (go == null)
            {
                output.WriteLine("No active control " + name);
                return;
            }
            // After the value is stored, onValueChanged is raised by hand with it. This runs
            // listeners such as the name field's error clearing and the language dropdown's change
            // that Scene adds.
            if (go.GetComponent<InputField>() != null)
            {
                go.GetComponent<InputField>().text = value;
                go.GetComponent<InputField>().onValueChanged.Invoke(value);
            }
            else if (go.GetComponent<Dropdown>() != null)
            {
                // The dropdown index is parsed with the current culture, unlike the slider's
                // invariant float.
                go.GetComponent<Dropdown>().value = int.Parse(value);
                go.GetComponent<Dropdown>().onValueChanged.Invoke(int.Parse(value));
            }
            else if (go.GetComponent<Slider>() != null)
            {
                go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                // The event gets the slider's value as read back after the assignment.
                go.GetComponent<Slider>().onValueChanged.Invoke(go.GetComponent<Slider>().value);
            }
            // An object with none of the three controls is left as it is, but a frame still runs.
            Engine.Step();
        }

        private void Touch(Vector2 from, Vector2 to)
        {
            // The press goes to Input first. OnPointerDown then reaches each enabled handler on an
            // active object. The handler list is copied by ToArray before any handler runs, so
            // objects the handlers create or change do not disturb the loop.
            Input.Press(from);
            // Comparing the Thrower's weapon count before and after shows whether the touch threw
            // one. If so, the newest entry's first child becomes inFlight; for the Axe prefab
            // built in Scene that child is AxeHead, which carries the collider.
            int axes = Thrower.Instance.weapons.Count;
            foreach (IPointerDownHandler handler in Engine.AllSceneObjects().Where(go => go.activeInHierarchy).SelectMany(ComponentsOf<IPointerDownHandler>).ToArray())
            {
                Engine.Guard(() => handler.OnPointerDown(new PointerEventData { position = from }));
            }
            if (Thrower.Instance.weapons.Count > axes)
            {
                inFlight = Thrower.Instance.weapons[Thrower.Instance.weapons.Count - 1].transform.GetChild(0).gameObject;
            }
            // The press and the release fall in separate frames, with one Step after each.
            Engine.Step();
            Input.Release(to);
            Engine.Step();
        }

        /// <summary>
        /// Yields the component or nothing, so SelectMany can flatten the results. A disabled
        /// Behaviour counts as absent.
        /// </summary>
        private static IEnumerable<T> ComponentsOf<T>(GameObject go)
        {
            T found = go.GetComponent<T>();
            return found == null || (found is Behaviour b && !b.enabled) ? Enumerable.Empty<T>() : new[] { found };
        }

        private void Hit(string name)
        {
            if (inFlight == null)
            {
                output.WriteLine("Nothing is in flight");
                return;
            }
            Collider2D weapon = inFlight.GetComponent<Collider2D>();
            // A weapon whose collider starts disabled, like AxeHead's, gets up to 120 frames to
            // enable it. The loop stops early once inFlight is null, and does not run if the
            // collider is already enabled or missing.
            for (int i = 0; i < 120 && weapon != null && !weapon.enabled && inFlight != null; i++)
            {
                Engine.Step();
            }
            // Parts of the flying weapon itself are skipped, so a name that also matches one of
            // its children finds the other object. The target needs an enabled Collider2D.
            Collider2D target = Named(name).Where(go => !IsInside(go, inFlight)).Select(go => go.GetComponent<Collider2D>()).FirstOrDefault(c => c != null && c.enabled);
            if (inFlight == null || weapon == null || target == null)
            {
                output.WriteLine("Nothing in flight meets " + name);
                return;
            }
            // Only one contact is held at a time: the previous pair is ended before the new one
            // begins.
            if (contact != null)
            {
                Engine.EndContact(contact[0], contact[1]);
            }
            contact = new[] { weapon, target };
            // The weapon is moved onto the target's position before the contact is reported, then
            // one frame runs.
            inFlight.transform.position = target.transform.position;
            Engine.Contact(weapon, target);
            Engine.Step();
        }

        /// <summary>
        /// Walks up from go through its parents. go counts as inside itself, so go equal to root
        /// returns true.
        /// </summary>
        private static bool IsInside(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Active objects are collected before any message is sent, so changes made by the
        /// receivers do not alter who gets it.
        /// </summary>
        private static void Send(string message, object value)
        {
            foreach (GameObject go in Engine.AllSceneObjects().Where(go => go.activeInHierarchy).ToArray())
            {
                go.SendMessage(message, value);
            }
        }

        // The active screens with their texts, fills and buttons, then the play field.
        public void Show()
        {
            // Only active direct children of Canvas are listed as screens. Each gets a bracketed
            // header, with its own text if it has one. Then each active descendant that Describe
            // can name follows, in Engine.AllSceneObjects order.
            GameObject canvas = Scene.Find("Canvas");
            foreach (Transform screen in canvas.transform)
            {
                if (!screen.gameObject.activeSelf)
                {
                    continue;
                }
                output.WriteLine("[" + screen.name + "]" + (screen.GetComponent<Text>() != null ? " " + screen.GetComponent<Text>().text : ""));
                foreach (GameObject go in Engine.AllSceneObjects().Where(g => g.activeInHierarchy && g != screen.gameObject && IsInside(g, screen.gameObject)))
                {
                    string line = Describe(go);
                    if (line != null)
                    {
                        output.WriteLine("  " + line);
                    }
                }
            }
            // The play field line appears only while the game screen is active.
            if (ScreenManager.Instance.gameScreen.gameObject.activeSelf)
            {
                GamePlayManager play = GamePlayManager.Instance;
                string field = "Play field: lives " + play.player.lifeCount + ", score " + play.player.score + ", stage " + play.activeStage;
                if (play.food != null && play.food.GetComponent<Food>() != null)
                {
                    Food food = play.food.GetComponent<Food>();
                    // activeStage is used as 1-based: stage 1 reads StageData[0]. Pieces and bombs
                    // are told apart by object name among the food's active entries.
                    field += ", food " + play.food.name + " (" + food.foodsPieces.Count(f => f.activeInHierarchy && f.name == "Piece") + " pieces, " + food.foodsPieces.Count(f => f.activeInHierarchy && f.name == "Bomb") + " bombs, turning " + play.level.StageData[play.activeStage - 1].RotatingDirection + ")";
                }
                // The first object with a Boss component is reported; this lookup has no activity
                // filter.
                Boss boss = Engine.AllSceneObjects().Select(go => go.GetComponent<Boss>()).FirstOrDefault(b => b != null);
                if (boss != null)
                {
                    field += ", boss " + boss.name + " health " + boss.health;
                }
                output.WriteLine(field);
            }
            // The cat and the four turning objects are printed whether or not a game is on screen.
            // Each name is an object that Scene builds, and angles and speeds are shown to one
            // decimal.
            output.WriteLine("Cat: " + GamePlayManager.Instance.catAnimator.state + ", skin " + Scene.Find("Cat").GetComponent<Spine.Unity.SkeletonMecanim>().skeleton.SkinName);
            foreach (string name in new[] { "Wheel", "RotationFreezer", "Rotator", "Tweener" })
            {
                Transform turning = Scene.Find(name).transform;
                Tweener spinner = turning.GetComponent<Tweener>();
                output.WriteLine(name + ": angle " + turning.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture) + (spinner != null ? ", speed " + spinner.rotationSpeed.ToString("0.0", CultureInfo.InvariantCulture) : ""));
            }
            Vector3 scale = Scene.Find("FullScreenSprite").transform.localScale;
            output.WriteLine("FullScreenSprite: scale " + scale.x.ToString(CultureInfo.InvariantCulture) + " x " + scale.y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins: Button, Text, InputField,
        /// Dropdown, Image, then a Spine skeleton. An object with none returns null, and Show skips
        /// it. So a button's own Image is never shown as a fill, and the settings toggles (Buttons
        /// with a Slider) print as buttons with a value.
        /// </summary>
        private static string Describe(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                Image image = go.GetComponent<Image>();
                bool pressable = button.interactable && (image == null || image.raycastTarget);
                WeaponShopElement element = go.GetComponent<WeaponShopElement>();
                // Shop elements add their weapon data. An element scaled above 1 on x is reported
                // as selected.
                string weapon = element == null ? "" : " weapon " + element.weaponID + ", price " + element.price + (element.weaponData.isUnlocked ? ", unlocked" : "") + (go.transform.localScale.x > 1 ? ", selected" : "");
                return "(" + go.name + (pressable ? "" : ": off") + ")" + weapon + (go.GetComponent<Slider>() != null ? " value " + go.GetComponent<Slider>().value : "");
            }
            if (go.GetComponent<Text>() != null)
            {
                return go.name + ": " + go.GetComponent<Text>().text;
            }
            if (go.GetComponent<InputField>() != null)
            {
                return go.name + ": \"" + go.GetComponent<InputField>().text + "\"";
            }
            if (go.GetComponent<Dropdown>() != null)
            {
                return go.name + ": option " + go.GetComponent<Dropdown>().value;
            }
            if (go.GetComponent<Image>() != null)
            {
                Image image = go.GetComponent<Image>();
                // The fill shows two decimals. Alpha 0 reads as hidden; otherwise a red channel
                // below 1 reads as dim.
                return go.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + (image.color.a == 0 ? " (hidden)" : image.color.r < 1 ? " (dim)" : "");
            }
            Spine.Unity.SkeletonMecanim skeleton = go.GetComponent<Spine.Unity.SkeletonMecanim>();
            if (skeleton != null)
            {
                // The spot is the sibling nearest to the skeleton's object. For example, MapCat in
                // MapContent reports the closest waypoint or level button by name.
                Transform spot = go.transform.parent.Cast<Transform>().Where(t => t != go.transform).OrderBy(t => Vector3.Distance(t.position, go.transform.position)).First();
                return go.name + " at " + spot.name + ", skin " + skeleton.skeleton.SkinName;
            }
            return null;
        }
    }
}
