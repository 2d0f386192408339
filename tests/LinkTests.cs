using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

// J8-J14: the link with the controller. SocketClient reads the process's own command line, so the program runs as a
// child process (the start, `0 3 0`: demo licence, Dutch, no OEM) beside the controller stand-in, both on 127.0.0.1;
// typed input goes to the start's stdin, `print` answers and the controller's log are read from their stdout.
public class LinkTests
{
    static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>A child process under mono whose stdout lines are queued; input lines go to its stdin.</summary>
    sealed class Child : IDisposable
    {
        readonly Process p;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly StringBuilder seen = new StringBuilder();

        public Child(string exe, string args, string root = null)
        {
            var si = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + args)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            if (root != null) si.EnvironmentVariables["VISUALISEUR_ROOT"] = root;
            p = new Process { StartInfo = si };
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            p.Start();
            p.BeginOutputReadLine();
            p.StandardInput.AutoFlush = true;
        }

        public void Send(string line) { p.StandardInput.WriteLine(line); }

        /// <summary>The next line that contains text (within 20 s).</summary>
        public string Expect(string text) { return Next(l => l.Contains(text), text); }

        string Next(Func<string, bool> match, string what)
        {
            var end = DateTime.Now.AddSeconds(20);
            string l;
            while (lines.TryTake(out l, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                seen.AppendLine(l);
                if (match(l)) return l;
            }
            throw new TimeoutException("no line with \"" + what + "\" in:\n" + seen);
        }

        /// <summary>Asks (typed input) until the printed value is the expected one (within 20 s).</summary>
        public void Until(string print, string value)
        {
            for (var end = DateTime.Now.AddSeconds(20); ; )
            {
                Send(print);
                if (Next(l => l.StartsWith("> ") || l.StartsWith("! "), "> " + value) == "> " + value) return;
                if (DateTime.Now > end) throw new TimeoutException(print + " never gave " + value + ":\n" + seen);
                Send("wait 0.2");
            }
        }

        public bool Exits() { return p.WaitForExit(20000) && p.ExitCode == 0; }

        public void Dispose()
        {
            if (!p.HasExited) { try { Send("quit"); } catch (IOException) { } }
            if (!p.WaitForExit(3000)) p.Kill();
        }
    }

    static string Root()
    {
        string root = Path.Combine(Path.GetTempPath(), "visualiseur-link-" + Guid.NewGuid().ToString("N"));
        Copy(Run.Data, root);
        return root;
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    static Child Controller(string root)
    {
        var c = new Child("Controleur.exe", "--patch \"" + Path.Combine(root, "Patches", "demo.xml") + "\"");
        c.Expect("listening on 127.0.0.1:8021");
        return c;
    }

    [Fact]
    public void J8_J13_HandshakePatchDmxAndCloseFromTheController()
    {
        string root = Root();
        using (var controller = Controller(root))
        using (var program = new Child("Visualiseur3D.exe", "0 3 0", root))
        {
            // J8, J9: arguments read, GET_IP on loopback answered, DMX off sent back.
            controller.Expect("received GET_IP [1] from 127.0.0.1");
            controller.Expect("received DMX_OFF [8]");
            program.Until("print Config SocketClient.AdresseIPLogiciel", "127.0.0.1");
            program.Until("print Config SocketClient.ModeLocal", "True");
            program.Until("print Config SocketClient.limited", "0");
            program.Until("print Config SocketClient.bufferTotal.Length", "512");
            program.Until("print Managers LangueManager.currentLangue", "_Neerlandais");
            // J12, J11: the program asks, the controller sends the patch in chunks, the program answers DMX on and builds it.
            program.Send("call Managers PatchManager.NouveauPatch");
            controller.Expect("received GET_PATCH [4]");
            controller.Expect("received DMX_ON [7]");
            program.Until("print Managers PatchManager.listeProjecteur.Count", "12");
            // J10, J21: a channel set on the controller reaches bufferTotal and the fixture's channel.
            controller.Send("set 0 5 200");
            program.Until("print Config SocketClient.bufferTotal[4]", "200");
            program.Until("print SpotHead.lib Projecteur.listeChannel[4].valeurDmx", "200");
            // J13: CLOSE from the controller: 3D.ini saved, the program quits.
            controller.Send("close");
            Assert.True(program.Exits());
            Assert.True(File.Exists(Path.Combine(root, "3D.ini")));
        }
        // J9, J10 by the older protocol (no type byte, every byte encoded): its DMX frames reach bufferTotal.
        using (var v1 = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 8021)))
        using (var program = new Child("Visualiseur3D.exe", "0 3 0", root))
        {
            var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            v1.Client.ReceiveTimeout = 20000;
            program.Send("set Config SocketClient.VersionCom 0");
            program.Send("call Managers SceneManager.ouvrirOptions 1");
            program.Send("click Tester");
            while (Encoding.ASCII.GetString(v1.Receive(ref from)) != "3D") { }
            Func<byte[], byte[]> enc = b => Array.ConvertAll(b, x => (byte)(x + 32));
            v1.Send(enc(Encoding.ASCII.GetBytes("127.0.0.1|0|1")), 13, "127.0.0.1", 8022);
            program.Until("print Config SocketClient.AdresseIPLogiciel", "127.0.0.1");
            var frame = new byte[513];
            frame[5] = 200;
            v1.Send(enc(frame), 513, "127.0.0.1", 8022);
            program.Until("print Config SocketClient.bufferTotal[4]", "200");
        }
        Directory.Delete(root, true);
    }

    [Fact]
    public void J13_J14_TestConnectionThenQuitFromTheProgram()
    {
        string root = Root();
        using (var controller = Controller(root))
        using (var program = new Child("Visualiseur3D.exe", "0 3 0", root))
        {
            controller.Expect("received DMX_OFF [8]");
            // J14: the options window shows the link; "test connection" searches again on fresh sockets (S51).
            program.Send("call Managers SceneManager.ouvrirOptions 1");
            program.Until("print Connexion Text.text", "Commnication :<color=#00ff00> On </color>");
            program.Send("set Config SocketClient.IPLogiciel False");   // as Tester leaves it until the controller answers
            program.Send("click Actualiser");
            program.Until("print Connexion Text.text", "Commnication :<color=#ff0000> Off </color>");
            program.Send("click Tester");
            controller.Expect("received GET_IP [1]");
            controller.Expect("received DMX_OFF [8]");
            program.Send("call Managers PatchManager.NouveauPatch");
            controller.Expect("received DMX_ON [7]");
            program.Until("print Managers PatchManager.listeProjecteur.Count", "12");
            // J13: quitting the program sends CLOSE to the controller.
            program.Send("call Config ConfigManager.confirmationQuitterOK");
            controller.Expect("received CLOSE [3]");
            Assert.True(program.Exits());
        }
        Directory.Delete(root, true);
    }
}
