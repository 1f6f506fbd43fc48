using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// The start: runs the game in real time, a frame every Engine.FrameStep, and carries out one command
// from standard input a frame. When the input ends it runs three seconds more and exits.
static class Program
{
    static void Main()
    {
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = System.Console.ReadLine()) != null;) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host.Start();
        var clock = Stopwatch.StartNew();
        float waiting = 0f, ending = 3f;
        for (long frame = 1; ending > 0f; frame++)
        {
            if (waiting > 0f) waiting -= Engine.FrameStep;
            else if (commands.TryTake(out string command)) waiting = Host.Run(command);
            else if (commands.IsCompleted) ending -= Engine.FrameStep;
            Engine.RunFrame();
            long ahead = (long)(frame * Engine.FrameStep * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
    }
}
