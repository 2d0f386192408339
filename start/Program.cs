// The engine's part for the program: culture, data path, screen, scene, frame loop at real time and
// typed input from standard input (see Commands.cs).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>Starts the visualiser: builds the scene under &lt;root&gt; and runs frames until Application.Quit.</summary>
public static class Program
{
    public static int Main()
    {
        // Scene and patch files write and parse floats with the current culture (GAPS.md 9.14).
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // The scripts read their arguments themselves (Environment.GetCommandLineArgs: licence level, language, OEM).
        // This project runs in demo mode only (licence level 0 or below), and without arguments the handshake would be
        // broadcast on the network (GAPS.md 9.16): both are refused.
        string[] args = Environment.GetCommandLineArgs();
        int level;
        if (args.Length < 4 || !int.TryParse(args[1], out level) || level > 0)
        {
            Console.Error.WriteLine("usage: Visualiseur3D.exe <licence level: 0 or below> <language code> <OEM number>");
            return 2;
        }
        string root = Path.GetFullPath(Environment.GetEnvironmentVariable("VISUALISEUR_ROOT") ?? Path.Combine(Directory.GetCurrentDirectory(), "data"));
        EngineLoop.log = Console.Out;
        EngineLoop.SetScreen(1280, 720);
        EngineLoop.frameTime = 0.02f;
        Console.WriteLine("Visualiseur3D: root " + root);
        var scene = Scene.Build(root);
        var commands = new Commands();

        var lines = new ConcurrentQueue<string>();
        var reader = new Thread(() =>
        {
            string l;
            while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l);
        }) { IsBackground = true };
        reader.Start();

        var clock = Stopwatch.StartNew();
        long frames = 0;
        while (EngineLoop.running)
        {
            string line;
            // Input is read between frames, as the engine does in Update: the first frame (Start) runs before any.
            while (frames > 0 && !commands.Busy && EngineLoop.running && lines.TryDequeue(out line)) commands.Execute(line);
            if (!EngineLoop.running) break;
            EngineLoop.Frame();
            commands.FrameDone();
            frames++;
            long ahead = (long)(frames * EngineLoop.frameTime * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
        Console.WriteLine("Visualiseur3D: stopped after " + frames + " frames, " + EngineLoop.errors.Count + " error(s)");
        Console.Out.Flush();
        // The controller link's receive threads may still be blocked: end the process like the player does.
        Environment.Exit(0);
        return 0;
    }
}
