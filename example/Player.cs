// The player's part: pointer, keys and time, fed to the engine frame by frame.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Every action hands its input to the host and then steps at least one frame, so the game's
    /// scripts see it in their next Update. The shared pointer field keeps the last screen
    /// position, which lets Move and Release carry on from where Press or the previous Move left
    /// off.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// One frame at 60 fps. Launcher and Program step frames of this same length.
        /// </summary>
        public const float FrameStep = 1f / 60f;
        static Vector2 pointer;

        /// <summary>Runs the given seconds of 60 fps frames.</summary>
        public static void Wait(float seconds)
        {
            // Seconds are rounded to whole frames, with a minimum of one. Wait(0.5) runs 0.5 /
            // (1/60) = 30 frames, and Wait(0) still runs one. The loop stops early once the game
            // asks to quit.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
            for (int i = 0; i < frames && !Host.QuitRequested; i++)
                Host.Step(FrameStep);
        }

        /// <summary>
        /// Turns a world point at z 0 into screen pixels through the main camera. With no main
        /// camera the coordinates are taken as pixels already.
        /// </summary>
        static Vector2 Screen(float x, float y)
        {
            var camera = Camera.main;
            if (camera == null)
                return new Vector2(x, y);
            Vector3 p = camera.WorldToScreenPoint(new Vector3(x, y, 0));
            return new Vector2(p.x, p.y);
        }

        public static void Press(float x, float y)
        {
            // Stored so that a following Move or Release starts from this point.
            pointer = Screen(x, y);
            Host.SetPointer(pointer, true);
            Host.Step(FrameStep);
        }

        /// <summary>Moves the held (or free) pointer to a world point over the given seconds.</summary>
        public static void Move(float x, float y, float seconds = 0.3f, bool held = true)
        {
            // Counting from 1 makes the first frame already move and the last frame land exactly
            // on the target. With 0.3 s there are 18 frames, and frame 9 is halfway.
            Vector2 from = pointer, to = Screen(x, y);
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
            for (int i = 1; i <= frames; i++)
            {
                pointer = Vector2.Lerp(from, to, (float)i / frames);
                Host.SetPointer(pointer, held);
                Host.Step(FrameStep);
            }
        }

        public static void Release()
        {
            // Lets go at the last position, so the release happens where the press or move ended.
            Host.SetPointer(pointer, false);
            Host.Step(FrameStep);
        }

        /// <summary>
        /// Two frames, press then release, with no movement between them.
        /// </summary>
        public static void Tap(float x, float y)
        {
            Press(x, y);
            Release();
        }

        public static void Drag(float x1, float y1, float x2, float y2, float seconds = 0.5f)
        {
            Press(x1, y1);
            Move(x2, y2, seconds);
            Release();
        }

        /// <summary>A vertical swipe across the middle of the screen.</summary>
        public static void Swipe(bool up)
        {
            // Works in screen pixels directly rather than through Screen. At 1920×1080, x = 960, y
            // = 540 and d = 270, so an upward swipe starts at y 270 and ends at y 810 (screen y
            // grows upward).
            float x = UnityEngine.Screen.width / 2f, y = UnityEngine.Screen.height / 2f, d = UnityEngine.Screen.height / 4f;
            pointer = new Vector2(x, up ? y - d : y + d);
            Host.SetPointer(pointer, true);
            Host.Step(FrameStep);
            for (int i = 1; i <= 6; i++)
            {
                // pointer is not updated inside the loop, so each offset is measured from the
                // start: frame i is 2d·i/6 along, and frame 6 reaches the far end.
                Host.SetPointer(new Vector2(x, pointer.y + (up ? d : -d) * 2 * i / 6), true);
                Host.Step(FrameStep);
            }
            // The release at the end point is the eighth frame of the swipe.
            pointer = new Vector2(x, up ? y + d : y - d);
            Host.SetPointer(pointer, false);
            Host.Step(FrameStep);
        }

        public static void Key(KeyCode key)
        {
            Host.PressKey(key);
            Host.Step(FrameStep);
        }

        public static void Scroll(float delta)
        {
            Host.Scroll(delta);
            Host.Step(FrameStep);
        }

        /// <summary>The active object of that name, or the active control whose label says it; only what a tap could reach.</summary>
        static GameObject FindActive(string name)
        {
            // Keeps only objects active in the hierarchy that Reachable passes. An exact object
            // name wins over a Selectable whose child Text shows that label.
            var active = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy && Reachable(g.transform)).ToList();
            return active.FirstOrDefault(g => g.name == name)
                ?? active.FirstOrDefault(g => g.GetComponent<Selectable>() != null && g.GetComponentsInChildren<Text>().Any(t => t.text == name));
        }

        /// <summary>Not scaled to zero and, for a UI rect (screen pixels), not wholly off the screen.</summary>
        static bool Reachable(Transform t)
        {
            Vector3 scale = t.lossyScale, p = t.position;
            // A zero scale hides an object, as with the "+5" sign that starts at scale zero.
            if (scale.x == 0 || scale.y == 0)
                return false;
            if (!(t is RectTransform rt))
                return true;
            Rect r = rt.rect;
            // The rect's corners are taken from the position plus the scaled rect, so position
            // must be in screen pixels. Min and max cover a negative scale that swaps the corners.
            float x1 = p.x + r.x * scale.x, x2 = p.x + (r.x + r.width) * scale.x, y1 = p.y + r.y * scale.y, y2 = p.y + (r.y + r.height) * scale.y;
            // Any overlap with the screen counts. A rect spanning x 1920 to 2040 on a 1920-wide
            // screen fails, because its minimum is not below 1920.
            return Math.Max(x1, x2) > 0 && Math.Min(x1, x2) < UnityEngine.Screen.width && Math.Max(y1, y2) > 0 && Math.Min(y1, y2) < UnityEngine.Screen.height;
        }

        /// <summary>Clicks the UI control (Button, Toggle or pointer-click handler) on the active object of that name.</summary>
        public static bool Click(string name)
        {
            // Returns false only when nothing matches. A match with no click handlers still steps
            // a frame and returns true.
            var target = FindActive(name);
            if (target == null)
                return false;
            // Handlers are called directly, with no raycast, so overlapping UI does not block
            // them. An exception is reported and the remaining handlers still run.
            foreach (var handler in target.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList())
            {
                try { handler.OnPointerClick(new PointerEventData(EventSystem.current)); }
                catch (Exception e) { Host.Report(e); }
            }
            Host.Step(FrameStep);
            return true;
        }

        /// <summary>An object's active state, position and its scripts' fields.</summary>
        public static string Show(string name)
        {
            // Unlike Click, this search includes inactive objects, so hidden panels can be
            // inspected. The first name match is used.
            var target = UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
            if (target == null)
                return ShowStatics(name);
            var text = $"{name}: active={target.activeInHierarchy} position={target.transform.position} rotation={target.transform.rotation.eulerAngles.z}";
            if (target.GetComponent<Camera>() is Camera camera)
                text += $" orthographicSize={camera.orthographicSize}";
            if (target.GetComponent<Text>() is Text label)
                text += $" text=\"{label.text}\"";
            if (target.GetComponent<Image>() is Image image)
                text += $" sprite={Describe(image.sprite)} fillAmount={image.fillAmount}";
            // Scripts from the host's own assembly are left out, so only the game's scripts are
            // listed.
            foreach (var script in target.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly != typeof(Host).Assembly))
            {
                text += "\n  " + script.GetType().Name + ":";
                // Walks each base class up to MonoBehaviour with DeclaredOnly, so every field,
                // private or inherited, appears exactly once.
                for (var type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        text += $" {field.Name}={Describe(field.GetValue(script))}";
            }
            return text;
        }

        /// <summary>The static fields of the game's type of that name (values no scene object shows).</summary>
        static string ShowStatics(string name)
        {
            // Matches the simple type name in the game's assembly and takes the first if several
            // share it.
            var type = typeof(OBTAVEL.OBTAVELSettings).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
            if (type == null)
                return name + ": not found";
            var text = name + ":";
            // Constants are skipped. Dictionaries are printed in full, while other collections
            // show only their count through Describe.
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
            {
                var value = field.GetValue(null);
                text += $" {field.Name}=" + (value is System.Collections.IDictionary map
                    ? "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => k + ": " + map[k])) + "}"
                    : Describe(value));
            }
            return text;
        }

        /// <summary>
        /// The UnityEngine.Object case uses Unity's bool test, so a destroyed object prints "null".
        /// Collections print only their size, so a list of three gives "[3]".
        /// </summary>
        static string Describe(object value) => value switch
        {
            null => "null",
            UnityEngine.Object o => o ? o.name : "null",
            string s => "\"" + s + "\"",
            System.Collections.ICollection c => "[" + c.Count + "]",
            _ => value.ToString()
        };
    }
}
