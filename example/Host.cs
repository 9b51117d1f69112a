// The engine player's part: loads scene 0, runs frames at 60 a second of game time and carries out typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any machine locale. Every number parse and
    /// the status format use it.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // A fresh world with scene 0 loaded and PlayerPrefs kept in prefsPath.
    public static void Start(string prefsPath)
    {
        // The engine is reset before the controller fake, the prefs file and the scene
        // registration are set. The scene is registered before LoadNow(0), which needs that entry.
        Engine.Reset();
        Application.quitRequested = false;
        // The controller starts connected and facing straight ahead (identity) until "controller"
        // or "look" changes it.
        GvrControllerInput.State = GvrConnectionState.Connected;
        GvrControllerInput.Orientation = Quaternion.identity;
        PlayerPrefs.UseFile(prefsPath);
        SceneManager.Register(0, "Main", global::Scene.Build);
        SceneManager.LoadNow(0);
    }

    // Carries out one command line; returns what it prints (null for nothing), or throws on a bad command.
    public static string Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs of
        // spaces, so "  frames   10 " gives ["frames", "10"].
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        switch (w[0])
        {
            // A missing argument throws IndexOutOfRangeException at w[1], and a non-number throws
            // FormatException.
            case "frames": Engine.Frames(int.Parse(w[1], Inv)); return null;
            // Seconds become frames at 60 a second, rounded: "seconds 1.5" gives 90 frames, and
            // "seconds 0.01" gives 0.6, which rounds to 1.
            case "seconds": Engine.Frames((int)Math.Round(float.Parse(w[1], Inv) * 60f)); return null;
            // The key name is matched ignoring case, so "key space" is KeyCode.Space. One frame
            // runs after the press.
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); return null;
            // A tap spans two frames. The first has the click pressed and held plus a Mouse0
            // press, and the second has only the release flag. Each flag is cleared after its
            // frame, so each edge is seen for exactly one frame.
            case "tap":
                GvrControllerInput.ClickButtonDown = GvrControllerInput.ClickButton = true;
                Input.Press(KeyCode.Mouse0);
                Engine.Frame();
                GvrControllerInput.ClickButtonDown = GvrControllerInput.ClickButton = false;
                GvrControllerInput.ClickButtonUp = true;
                Engine.Frame();
                GvrControllerInput.ClickButtonUp = false;
                return null;
            // The app button uses the same two-frame press and release as "tap", with no mouse
            // press.
            case "back":
                GvrControllerInput.AppButtonDown = GvrControllerInput.AppButton = true;
                Engine.Frame();
                GvrControllerInput.AppButtonDown = GvrControllerInput.AppButton = false;
                GvrControllerInput.AppButtonUp = true;
                Engine.Frame();
                GvrControllerInput.AppButtonUp = false;
                return null;
            case "look":
                // "look YAW PITCH": w[1] turns about Y and w[2] about X, with no roll. No frame
                // runs here, so the new orientation is only seen by the next command that runs
                // frames.
                GvrControllerInput.Orientation = Quaternion.Euler(float.Parse(w[2], Inv), float.Parse(w[1], Inv), 0f);
                return null;
            // Words after the method name are rejoined with single spaces into one argument, so
            // "call A/B SetName Big Star" passes "Big Star". With no words the argument is null.
            case "call": return Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
            case "controller":
                // The state name is matched ignoring case. Any further words become the error
                // details, otherwise an empty string.
                GvrControllerInput.State = (GvrConnectionState)Enum.Parse(typeof(GvrConnectionState), w[1], true);
                GvrControllerInput.ErrorDetails = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
                return null;
            case "status": return Status();
            default: throw new ArgumentException("unknown command: " + w[0]);
        }
    }

    // What a wired button does: the public METHOD on a component of the active object at PATH.
    static string Call(string path, string method, string arg)
    {
        // GameObject.Find only returns active objects.
        GameObject target = GameObject.Find(path);
        if (target == null) throw new ArgumentException("no active object at " + path);
        // Components are tried in GetComponents order, and the first one with a fitting method is
        // the one called.
        foreach (Component c in target.GetComponents<Component>())
        {
            // A method fits if its name matches and its required parameters number at most 1 with
            // an argument, or 0 without. With an argument it must also take at least one
            // parameter. So with "7", Foo(int a, bool b = false) fits but Foo() does not.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1)
                    && x.GetParameters().Length >= (arg == null ? 0 : 1));
            if (m == null) continue;
            // Only the first parameter takes the converted argument; every other parameter gets
            // its declared default. With no argument, all parameters get their defaults.
            object[] args = m.GetParameters().Select((p, i) => i == 0 && arg != null ? Argument(arg, p.ParameterType) : p.DefaultValue).ToArray();
            // An exception thrown inside the called method is logged, not rethrown, and "called
            // ..." is still returned.
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return "called " + c.GetType().Name + "." + method;
        }
        throw new ArgumentException("no public " + method + " on " + path);
    }

    static object Argument(string arg, Type type)
    {
        // The argument is never empty, since it comes from split words. Text that contains "/" or
        // starts with a non-digit is tried as an object path, so "3" or "2.5" skip the lookup.
        GameObject go = arg.Contains("/") || !char.IsDigit(arg[0]) ? GameObject.Find(arg) : null;
        if (go != null)
        {
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
        }
        else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("no active object at " + arg);
        // Plain values: a string is passed as is, an enum is parsed ignoring case, and anything
        // else goes through Convert.ChangeType with the invariant culture, e.g. "2.5" to a float.
        if (type == typeof(string)) return arg;
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        return Convert.ChangeType(arg, type, Inv);
    }

    public static string Status()
    {
        // The "state" field is read by name through SceneKit. "-" stands in while a manager
        // instance is absent.
        object state = GameStateManager.instance != null ? SceneKit.Get(GameStateManager.instance, "state") : "-";
        object menu = MyMenuHandler.instance != null ? MyMenuHandler.instance.menuState : "-";
        // The level is shown 1-based; 0 means there is no LevelManager.
        int level = LevelManager.instance != null ? LevelManager.instance.currentLevelIndex + 1 : 0;
        // Distance is truncated by the int cast, so 12.9 shows as 12.
        return string.Format(Inv, "state={0} menu={1} level={2} distance={3} stars={4} score={5} totalStars={6} highscore={7} paused={8} over={9}",
            state, menu, level, (int)LevelController.distanceTravelled, LevelController.starsCollected, LevelController.totalScore,
            GameController.totalStars, GameController.highscore, LevelController.gamePaused, LevelController.gameOver);
    }
}
