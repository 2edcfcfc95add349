using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the scene, runs the frame loop in real time and takes typed commands
/// between frames, one a frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        double last = 0;
        double waitUntil = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            if (now >= waitUntil)
            {
                if (lines.TryTake(out var line))
                {
                    float wait = Commands.Execute(line);
                    if (wait < 0) break;
                    waitUntil = now + wait;
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
            Thread.Sleep(15);
        }
    }
}
