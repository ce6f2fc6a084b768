using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh: the scene emptied, PlayerPrefs deleted, the game's static fields as the
/// process began and the scenes registered. What the game prints is kept in log, and a script's
/// exception fails the test.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly Dictionary<FieldInfo, object> statics = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
        Scenes.Register();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    // The game starts in the menu, whose Purchaser sets the bought multipliers that a level reads.
    protected static void Load(string level)
    {
        foreach (string name in new[] { "intro_fly", level }.Distinct())
        {
            Application.LoadLevel(name);
            Engine.Run(2 * Engine.frameTime);
        }
    }

    protected static GameObject Player { get { return GameManager.player; } }

    protected static PlayerController Controller { get { return Player.GetComponent<PlayerController>(); } }

    // A finger held still on the plane for this long.
    protected static void Hold(float seconds)
    {
        Engine.Touch(Camera.main.WorldToScreenPoint(Player.transform.position));
        Engine.Run(seconds);
    }

    protected static float Width(Component bar) { return ((RectTransform)bar.transform).sizeDelta.x; }

    protected static int Active(Pool pool) { return pool.getPool().Count(o => o.activeSelf); }

    // An object with that component, built as a scene builds it: setup runs before Awake.
    protected static T Spawn<T>(float x = 0, float y = 0, Action<T> setup = null) where T : Component
    {
        T component = null;
        Engine.Build(() =>
        {
            component = new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>();
            component.transform.position = new Vector3(x, y, 0);
            if (setup != null) setup(component);
        });
        return component;
    }

    protected static GameObject Template(string tag, params Type[] components)
    {
        GameObject go = null;
        Engine.Build(() => go = Engine.Prefab(new GameObject(tag, components) { tag = tag }));
        return go;
    }
}
