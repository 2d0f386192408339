// Stands in for the DMX controller program that launches the visualiser and feeds it (an outside
// program, not rebuilt). It speaks the visualiser's UDP protocol (src/SocketClient.cs, V2) on the
// loopback only: it listens on 127.0.0.1:8021 and sends to the visualiser at 127.0.0.1:8022.
//   Controleur.exe [--patch FILE] [--lang N] [--oem N]
// Standard input, one command a line: patch FILE | send-patch | set UNIVERSE CHANNEL VALUE |
// frame UNIVERSE | close | quit. Every log line goes to stdout, prefixed "controller: ".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

static class Controleur
{
    const byte GET_IP = 1, SEND_IP = 2, CLOSE = 3, GET_PATCH = 4, SEND_PATCH = 5, SEND_DMX = 6, DMX_ON = 7, DMX_OFF = 8;
    // Characters of patch text per [5] packet; the visualiser appends the chunks in arrival order.
    const int TailleMorceau = 1024;

    static readonly IPEndPoint visualiseur = new IPEndPoint(IPAddress.Loopback, 8022);
    static readonly object verrou = new object();
    static readonly Dictionary<int, byte[]> univers = new Dictionary<int, byte[]>();
    static UdpClient udp;
    static string fichierPatch;
    static int langue, oem;
    static bool patchDemande;
    static volatile bool fini;

    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--patch") fichierPatch = args[i + 1];
            else if (args[i] == "--lang") langue = int.Parse(args[i + 1]);
            else if (args[i] == "--oem") oem = int.Parse(args[i + 1]);
            else { Log("unknown option " + args[i]); return 2; }
        }
        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8021));
        udp.Client.ReceiveTimeout = 200;
        Log("listening on 127.0.0.1:8021, sending to 127.0.0.1:8022; patch " + (fichierPatch ?? "(none)")
            + ", lang " + langue + ", oem " + oem);
        Thread ecoute = new Thread(Ecouter);
        ecoute.Start();

        string ligne;
        while ((ligne = Console.ReadLine()) != null)
        {
            string[] mots = ligne.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (mots.Length == 0) continue;
            if (mots[0] == "quit") break;
            try { Commande(mots, ligne); }
            catch (Exception e) { Log("error: " + e.Message); }
        }
        Log("quit");
        // The receive loop wakes every 200 ms; the socket is closed once it has stopped (closing
        // it under a blocked Receive can abort Mono at exit).
        fini = true;
        ecoute.Join();
        udp.Close();
        return 0;
    }

    static void Commande(string[] mots, string ligne)
    {
        lock (verrou)
        {
            switch (mots[0])
            {
                case "patch":
                    if (mots.Length < 2) { Log("usage: patch FILE"); break; }
                    fichierPatch = ligne.Trim().Substring(5).Trim();
                    Log("patch file is now " + fichierPatch);
                    if (patchDemande) EnvoyerPatch();
                    break;
                case "send-patch":
                    EnvoyerPatch();
                    break;
                case "set":
                    if (mots.Length != 4) { Log("usage: set UNIVERSE CHANNEL VALUE"); break; }
                    int u = int.Parse(mots[1]), canal = int.Parse(mots[2]), valeur = int.Parse(mots[3]);
                    if (u < 0 || u > 255 || canal < 1 || canal > 512 || valeur < 0 || valeur > 255)
                    {
                        Log("out of range: universe 0-255, channel 1-512, value 0-255");
                        break;
                    }
                    Trame(u)[canal - 1] = (byte)valeur;
                    Log("universe " + u + " channel " + canal + " = " + valeur);
                    EnvoyerTrame(u);
                    break;
                case "frame":
                    int uf;
                    if (mots.Length != 2 || !int.TryParse(mots[1], out uf) || uf < 0 || uf > 255) { Log("usage: frame UNIVERSE (0-255)"); break; }
                    EnvoyerTrame(uf);
                    break;
                case "close":
                    Envoyer(new[] { CLOSE });
                    Log("sent CLOSE [3]");
                    break;
                default:
                    Log("unknown command: " + ligne.Trim());
                    break;
            }
        }
    }

    // Receive loop. The visualiser sends from an ephemeral port and listens on 8022 only, so the
    // sender's endpoint is logged and every reply goes to 127.0.0.1:8022.
    static void Ecouter()
    {
        while (!fini)
        {
            IPEndPoint de = null;
            byte[] paquet;
            try { paquet = udp.Receive(ref de); }
            catch (SocketException) { continue; }
            if (paquet.Length == 0) continue;
            lock (verrou)
            {
                switch (paquet[0])
                {
                    case GET_IP:
                        Log("received GET_IP [1] from " + de);
                        string reponse = "127.0.0.1|0|" + langue + "|" + oem;
                        Envoyer(Paquet(new[] { SEND_IP }, Encoding.UTF8.GetBytes(reponse)));
                        Log("sent SEND_IP [2] " + reponse);
                        break;
                    case GET_PATCH:
                        patchDemande = true;
                        Log("received GET_PATCH [4] from " + de);
                        try { EnvoyerPatch(); }
                        catch (IOException e) { Log("error: " + e.Message); }
                        break;
                    case DMX_ON: Log("received DMX_ON [7]"); break;
                    case DMX_OFF: Log("received DMX_OFF [8]"); break;
                    case CLOSE: Log("received CLOSE [3]: the visualiser closed"); break;
                    default: Log("received unknown packet type " + paquet[0] + " (" + paquet.Length + " bytes)"); break;
                }
            }
        }
    }

    // [5][index hi][index lo][encoded chunk], chunks in order from index 0. Without a patch file
    // the empty patch is sent, which the visualiser reads as "no fixtures".
    static void EnvoyerPatch()
    {
        string texte = fichierPatch == null ? "<Patch3D Version=\"1.0\"/>" : File.ReadAllText(fichierPatch);
        int n = 0;
        for (int debut = 0; debut < texte.Length; debut += TailleMorceau, n++)
        {
            string morceau = texte.Substring(debut, Math.Min(TailleMorceau, texte.Length - debut));
            Envoyer(Paquet(new[] { SEND_PATCH, (byte)(n >> 8), (byte)(n & 0xFF) }, Encoding.UTF8.GetBytes(morceau)));
            Thread.Sleep(1);
        }
        Log("sent SEND_PATCH [5] " + (fichierPatch ?? "(empty patch)") + ": " + n + " packets, " + texte.Length + " characters");
    }

    // [6][universe][512 encoded bytes]
    static void EnvoyerTrame(int u)
    {
        Envoyer(Paquet(new[] { SEND_DMX, (byte)u }, Trame(u)));
        Log("sent DMX [6] universe " + u);
    }

    static byte[] Trame(int u)
    {
        byte[] t;
        if (!univers.TryGetValue(u, out t)) univers[u] = t = new byte[512];
        return t;
    }

    // The header bytes go as they are; every data byte is encoded (b + 32) % 256, the inverse of
    // SocketClient.decrypter.
    static byte[] Paquet(byte[] entete, byte[] donnees)
    {
        byte[] p = new byte[entete.Length + donnees.Length];
        entete.CopyTo(p, 0);
        for (int i = 0; i < donnees.Length; i++) p[entete.Length + i] = (byte)((donnees[i] + 32) % 256);
        return p;
    }

    static void Envoyer(byte[] p) { udp.Send(p, p.Length, visualiseur); }

    static void Log(string s) { lock (Console.Out) Console.WriteLine("controller: " + s); }
}
