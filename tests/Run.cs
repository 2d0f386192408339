using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// One run of the program for a test: a fresh copy of data/ as &lt;root&gt;, the start's own scene
/// (Scene.Build) and its typed input (Commands), frames run as the start runs them.
/// In the test host the scripts read the host's command line (`--port ...`), which SocketClient.Start
/// cannot parse: the link stays closed and the licence level stays 0 (demo).
/// </summary>
public sealed class Run : IDisposable
{
    public readonly string root;
    public readonly Scene scene;
    public readonly StringWriter log = new StringWriter();
    readonly Commands commands = new Commands();

    public static readonly string Data = FindData();

    public Run(string ini = null, Action<string> prepare = null)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        root = Path.Combine(Path.GetTempPath(), "visualiseur-test-" + Guid.NewGuid().ToString("N"));
        Copy(Data, root);
        if (ini != null) File.WriteAllText(Path.Combine(root, "3D.ini"), ini);
        prepare?.Invoke(root);
        EngineLoop.log = log;
        commands.output = log;
        scene = Scene.Build(root);
        Frames(1);
        if (SocketClient.limited > 0) throw new InvalidOperationException("licence level above 0: tests run in demo mode only");
    }

    /// <summary>Executes typed input lines, running frames while a command waits; returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        int start = log.GetStringBuilder().Length;
        foreach (var line in lines)
        {
            commands.Execute(line);
            while (commands.Busy && EngineLoop.running) Frames(1);
        }
        return log.GetStringBuilder().ToString(start, log.GetStringBuilder().Length - start);
    }

    /// <summary>The value printed by `print object member` (the text after "> ").</summary>
    public string Print(string obj, string member)
    {
        string printed = Do("print " + obj + " " + member);
        return printed.Split('\n').First(l => l.StartsWith("> ")).Substring(2).TrimEnd('\r');
    }

    /// <summary>A patch (a file of data/Patches or the XML itself) handed over as SocketClient's receive path does
    /// (fichierName, necessiteUpdatePatch), then auto-patch (1.5 s) and the DMX feed (0.2 s later).</summary>
    public PatchManager Patch(string fileOrXml)
    {
        var pm = scene.patchManager;
        if (scene.socketClient.bufferTotal.Length == 0) scene.socketClient.bufferTotal = new byte[512];
        pm.fichierName = fileOrXml.StartsWith("<") ? fileOrXml : File.ReadAllText(Path.Combine(root, "Patches", fileOrXml));
        pm.necessiteUpdatePatch = true;
        Do("wait 2");
        return pm;
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n && EngineLoop.running; i++)
        {
            EngineLoop.Frame();
            commands.FrameDone();
        }
    }

    public string Log => log.ToString();

    public void Dispose()
    {
        if (EngineLoop.running) scene.socketClient.fermerClient();
        EngineLoop.Reset();
        EngineLoop.log = Console.Out;
        try { Directory.Delete(root, true); } catch (IOException) { }
    }

    /// <summary>data/ of the repository this file was compiled from.</summary>
    static string FindData([CallerFilePath] string here = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "data"));
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from))
            if (!new[] { "Media", "Visualiseur3D_Data" }.Contains(Path.GetFileName(d))) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }
}
