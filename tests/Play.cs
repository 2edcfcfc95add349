using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, in a fresh process's state, and plays typed commands with frames
/// run as fast as they go.
/// </summary>
public static class Play
{
    public const float Frame = 1 / 60f;

    private static string _prefs;

    /// <summary>
    /// A first run with its own PlayerPrefs file, or with keep a restart on the same file.
    /// </summary>
    public static void Start(bool keep = false)
    {
        foreach (var root in Scene.Roots) UnityEngine.Object.Destroy(root);
        Engine.Frame(0);
        ResetStatics();
        if (!keep)
        {
            _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", _prefs);
        }
        Scene.Load();
        Frames(0.1f);
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            float wait = Commands.Execute(command);
            Frames(Math.Max(wait, Frame));
        }
    }

    public static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame) Engine.Frame(Frame);
    }

    // For what the game times by the clock rather than by frames.
    public static void RealTime(float seconds)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            Engine.Frame(Frame);
            System.Threading.Thread.Sleep(10);
        }
    }

    public static string[] Shown() => Output(() => Commands.Execute("show")).Replace("\r", "").Split('\n');

    public static void SkipComic() =>
        Run("scroll Canvas/Comic/Scroll 0.34", "wait 2", "scroll Canvas/Comic/Scroll 0.67", "wait 2", "scroll Canvas/Comic/Scroll 1", "wait 2");

    public static Room Breed(string left = "Cat0", string right = "Cat1", string room = "Room0")
    {
        string shelf = "Canvas/Rooms/" + room + "/Shelf/Items/";
        Run("drag " + shelf + left + " Canvas/Rooms/" + room + "/Basket", "drag " + shelf + right + " Canvas/Rooms/" + room + "/Basket",
            "click Canvas/Rooms/" + room + "/Start");
        return RoomController.Instance.CurrentRoom;
    }

    /// <summary>
    /// Lets the breeding end, then pages through the reward to its summary; Get is left to the caller.
    /// </summary>
    public static RewardScreen OpenReward()
    {
        var room = RoomController.Instance.CurrentRoom;
        room.TimeEnd = DateTime.Now;
        Run("wait 0.5");
        // A new cat may have started a comic; its first drag only sets where the next one starts from.
        if (ScreenController.Instance.comicScreen.gameObject.activeSelf)
        {
            Run("scroll Canvas/Comic/Scroll 0.2", "scroll Canvas/Comic/Scroll 0.5", "wait 2", "scroll Canvas/Comic/Scroll 1", "wait 2");
        }
        Run("click Canvas/Rooms/" + room.name + "/Reward", "wait 1");
        var reward = ScreenController.Instance.rewardScreen;
        while (!reward.FinalRewardPanel.gameObject.activeSelf)
        {
            var panel = reward.transform.Cast<Transform>().Skip(2).Last(child => child.gameObject.activeSelf);
            Run("click Canvas/Reward/" + panel.gameObject.name + "/Next", "wait 1.2");
        }
        Run("wait 6");
        return reward;
    }

    public static string Output(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static T Get<T>(string path) where T : Component => Commands.Find(path).GetComponent<T>();

    // Also finds an inactive object.
    public static T Any<T>(string path) where T : Component
    {
        var names = path.Split('/');
        var found = Scene.Roots.Find(root => root.name == names[0]).transform;
        foreach (var name in names.Skip(1)) found = found.Cast<Transform>().First(child => child.gameObject.name == name);
        return found.GetComponent<T>();
    }

    private static Dictionary<FieldInfo, object> _initialStatics;

    // The game's statics go back to what a new process starts with; a collection starts empty again.
    private static void ResetStatics()
    {
        _initialStatics ??= typeof(GameValues).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));
        foreach (var (field, value) in _initialStatics)
        {
            bool plain = value is null || value is string || value.GetType().IsValueType;
            field.SetValue(null, plain ? value : Activator.CreateInstance(value.GetType()));
        }
        UnityEngine.Purchasing.UnityPurchasing.ConfirmsPurchases = false;
    }
}
