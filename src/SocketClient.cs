/*
 * Links this Unity scene to a control program over UDP. It finds the program's address, then
 * receives DMX channel values into bufferTotal and the patch XML in fragments, and it reacts to
 * close requests. Awake picks one of two protocols: the newer one puts a one-byte message type at
 * the start of every datagram, and the older one does not. Start or StartV2 reads the command
 * line, then broadcast or broadcastV2 sends a request to port 8021 and starts a thread that waits
 * on port 8022. An accepted reply starts the DMX thread through StartInfoDmx, and the worker
 * threads only raise flags that Update applies on the main thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class SocketClient : MonoBehaviour
{
    /// <summary>
    /// Channel count used when the session is not limited; 32768 channels is 64 universes of 512.
    /// </summary>
    public int nbCanauxMax = 32768;
    /// <summary>
    /// Channel count in use, set by the address-wait threads from Limit.nbCanaux or nbCanauxMax; it
    /// sizes bufferTotal.
    /// </summary>
    public int nbCanaux = 32768;
    /// <summary>
    /// Last datagram received, shared between the receive loops and modifierPatch, which decodes
    /// this field instead of taking a parameter, so it must be read before the next Receive
    /// replaces it.
    /// </summary>
    public byte[] buffer;
    /// <summary>
    /// All received universes laid end to end, universe n at offset n * 512, allocated when the
    /// address reply arrives at Math.Max(512, nbCanaux) bytes.
    /// </summary>
    public byte[] bufferTotal;
    public PatchManager managerPatch;
    public ModeManager modeManager;
    public ConfigManager config;
    public Socket sock;
    public bool serveurOk;

    /// <summary>
    /// Patch XML being assembled from fragments; cleared by a fragment holding the opening tag and
    /// after a complete or empty patch is handed over.
    /// </summary>
    public string profileXml = string.Empty;

    public bool ModeLocal = true;
    private IPEndPoint groupEP;
    private UdpClient client;
    private UdpClient clientReception;
    /// <summary>
    /// Set once a reply's address passes verifierAdresseIp; the address-wait loops stop calling
    /// Receive while it is true.
    /// </summary>
    public bool IPLogiciel;
    public string AdresseIPLogiciel;
    private int nbEssaiConnexion;
    public bool readSocket;
    private Thread startIP;
    private Thread dmxThread;
    public bool PatchOK;
    public static Limitation Limit;
    public GameObject DemoUi;
    public List<string> listeAdresseIp;
    public IPAddress adress;
    /// <summary>
    /// Raised by the DMX thread on a close message; Update then calls config.quitterViaSoft on the
    /// main thread.
    /// </summary>
    public bool bClose;
    public int langueViaSoft;
    public LangueManager langManager;
    public InputField inputIP;
    /// <summary>
    /// Handoff from the address-wait thread to Update: 1 shows DemoUi, 2 hides it, 0 means nothing
    /// pending.
    /// </summary>
    private int verifLimited;
    public bool sendClosed = true;
    public byte[] bufTmp;
    public int nbpacket;
    public int indexPacket;
    public List<string> tabStr;
    public int VersionCom;
    public IdOEM identifOEM;
    public OEMManager managerOEM;
    public FileBinaire fichiercfg;
    public Text texteForDemo;

    /// <summary>
    /// Message types carried in the first byte of every datagram of the newer protocol.
    /// </summary>
    private byte MSG_TYPE_GET_IP = 1;
    private byte MSG_TYPE_SEND_IP = 2;
    private byte MSG_TYPE_CLOSE = 3;
    private byte MSG_TYPE_GET_PATCH = 4;
    private byte MSG_TYPE_SEND_PATCH = 5;
    private byte MSG_TYPE_SEND_DMX = 6;
    private byte MSG_TYPE_DMX_ON = 7;
    private byte MSG_TYPE_DMX_OFF = 8;
    private int lastindex = -1;

    void Awake()
    {
        tabStr = new List<string>();
        // VersionCom stays 0, the older protocol, unless this check holds.
        if (config.sceneManager.isSuperieur(1, 0, 6))
        {
            VersionCom = 1;
        }
        else
        {

        }
    }
    /// <summary>
    /// Session limit from the command line or the address reply: 0 or less is limited (demo UI
    /// shown, Limit.nbCanaux channels), above 0 is full; the config-file check raises it to 2.
    /// </summary>
    public static int limited = 0;

    void Start()
    {
        verifLimited = 0;
        listeAdresseIp = new List<string>();
        Limit = new Limitation();
        if (VersionCom == 1)
        {
            StartV2();
            return;
        }

        string[] list = System.Environment.GetCommandLineArgs();
        if (list.Length > 1)
        {
            if (list[1] == "127.0.0.1")
            {
                ModeLocal = true;
                if (list.Length > 2)
                {
                    langueViaSoft = int.Parse(list[2]);
                    langManager.ChangeLangue(langManager.getType(langueViaSoft));
                }
            }
            else
            {
                ModeLocal = false;
                AdresseIPLogiciel = list[1];
                if (list.Length > 2)
                {
                    langueViaSoft = int.Parse(list[2]);
                    langManager.ChangeLangue(langManager.getType(langueViaSoft));
                }
            }
        }
        else
        {
            Debug.Log("Studio DMX n'a pas été lancé par le logiciel de controle");
        }

        broadcast();


    }

    /// <summary>
    /// Newer command line: index 1 is the limit, 2 the language, 3 the OEM id. With any arguments
    /// the program counts as local and discovery goes to loopback; with none, discovery is
    /// broadcast.
    /// </summary>
    void StartV2()
    {
        string[] list = System.Environment.GetCommandLineArgs();
        if (list.Length > 1)
        {
            if (list.Length > 1)
            {
                limited = int.Parse(list[1]);
                fichiercfg.readFile();
                // A config file whose two messages match these fixed values lifts the limit to 2,
                // overriding the argument.
                if (fichiercfg.msg1 == "modefullinterne" && fichiercfg.msg2 == "3D mirofen")
                {
                    limited = 2;
                }
            }
            if (list.Length > 2)
            {
                langueViaSoft = int.Parse(list[2]);
                langManager.ChangeLangue(langManager.getType(langueViaSoft));
            }
            if (list.Length > 3)
            {
                identifOEM = (IdOEM)int.Parse(list[3]);

                managerOEM.changeSkin(identifOEM);

                if (identifOEM == IdOEM.OEM_VALLATRA)
                {
                    managerOEM.changeSkin(identifOEM);
                }
                else if (identifOEM == IdOEM.OEM_PELBETEC_LIGHTING)
                {
                    // For this OEM the limit sets the channel cap: -1 gives 192 channels, 0 gives
                    // 512, and other values leave Limit unchanged.
                    if (limited == -1)
                    {
                        Limit.nbCanaux = 192;
                        texteForDemo.gameObject.GetComponent<MyLocalization>().enabled = false;
                        texteForDemo.text = "limited : 192 Ch. ; 20 Fx. ; 20 Obj. max";
                    }
                    else if (limited == 0)
                    {
                        Limit.nbCanaux = 512;
                        texteForDemo.gameObject.GetComponent<MyLocalization>().enabled = false;
                        texteForDemo.text = "limited : 512 Ch. ; 20 Fx. ; 20 Obj. max";
                    }
                }
            }


            ModeLocal = true;
            broadcastV2();
            
        }
        else
        {
            ModeLocal = false;
            broadcastV2();
        }
    }

    /// <summary>
    /// Applies on the main thread what the receive threads only flag: the demo panel through
    /// verifLimited, the OEM channel cap again since a reply may change limited or identifOEM, and
    /// a quit through bClose. Each flag is reset so it acts once.
    /// </summary>
    void Update()
    {
        if (verifLimited > 0)
        {
            if (verifLimited == 1)
            {
                DemoUi.SetActive(true);
            }
            if (verifLimited == 2)
            {
                DemoUi.SetActive(false);
            }
            if (identifOEM == IdOEM.OEM_PELBETEC_LIGHTING)
            {
                if (limited == -1)
                {
                    Limit.nbCanaux = 192;
                    texteForDemo.gameObject.GetComponent<MyLocalization>().enabled = false;
                    texteForDemo.text = "limited : 192 Ch. ; 20 Fx. ; 20 Obj. max";
                }
                else if (limited == 0)
                {
                    Limit.nbCanaux = 512;
                    MyLocalization loc = texteForDemo.gameObject.GetComponent<MyLocalization>();
                    loc.enabled = false;
                    texteForDemo.text = "limited : 512 Ch. ; 20 Fx. ; 20 Obj. max";
                }
                
            }
            
            verifLimited = 0;
        }

        if (bClose)
        {
            config.quitterViaSoft();
            bClose = false;
        }
    }

    /// <summary>
    /// Windows player only. The text CLOSE is what the older protocol expects, while fermerClient
    /// sends the one-byte MSG_TYPE_CLOSE. Closing clientReception makes a blocked Receive throw,
    /// which the loop's catch logs.
    /// </summary>
    void OnApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if(sendClosed)
            {
            IPEndPoint ep = new IPEndPoint(adress, 8021);
            byte[] close = Encoding.UTF8.GetBytes("CLOSE");
            client.Send(close, 5, ep);
            }
            readSocket = false;
            serveurOk = false;
            if (startIP.ThreadState == ThreadState.Running)
            {
                startIP.Abort();
            }
            if (dmxThread != null && dmxThread.ThreadState == ThreadState.Running)
            {
                dmxThread.Abort();
            }
            client.Close();
            clientReception.Close();
        }
    }
    [ContextMenu("close")]
    public void fermerClient()
    {
        // Sends the close message only once discovery has chosen an address; every later step
        // checks for null, so this can run before any connection.
        if(sendClosed && adress != null && adress.ToString().Length > 0)
        {
        IPEndPoint ep = new IPEndPoint(adress, 8021);

        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_CLOSE;
        client.Send(mess1, 1, ep);
        }
        readSocket = false;
        serveurOk = false;
        if (startIP != null && startIP.ThreadState == ThreadState.Running)
        {
            startIP.Abort();
        }
        if (dmxThread != null && dmxThread.ThreadState == ThreadState.Running)
        {
            dmxThread.Abort();
        }
        if (client != null)
        {
            client.Close();
        }
        if (clientReception != null)
        {
            clientReception.Close();
        }
    }

    /// <summary>
    /// Sends a one-byte MSG_TYPE_GET_IP to port 8021 on loopback (local) or the broadcast address,
    /// then starts attenteAdresseIPV2. It binds port 8022, so it runs once until fermerClient
    /// closes that client.
    /// </summary>
    public void broadcastV2()
    {

        client = new UdpClient();
        clientReception = new UdpClient(8022);
        client.EnableBroadcast = true;
        if (ModeLocal)
        {
            adress = IPAddress.Loopback;
        }
        else
        {
            adress = IPAddress.Broadcast;
        }
        IPEndPoint ep = new IPEndPoint(adress, 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_GET_IP;
        client.Send(mess1, 1, ep);
        readSocket = true;
        serveurOk = false;

        startIP = new Thread(new ThreadStart(attenteAdresseIPV2));
        startIP.Start();
    }

    /// <summary>
    /// Older discovery with the same ports and thread pattern as broadcastV2, but the request is
    /// the two ASCII bytes 3D; DemoUi is set from limited as it stands before any reply.
    /// </summary>
    public void broadcast()
    {
        client = new UdpClient();
        clientReception = new UdpClient(8022);
        client.EnableBroadcast = false;
        if (ModeLocal)
        {
            adress = IPAddress.Loopback;

        }
        else
        {
            adress = IPAddress.Broadcast;
        }
        IPEndPoint ep = new IPEndPoint(adress, 8021);
        byte[] mess1 = Encoding.UTF8.GetBytes("3D");
        client.Send(mess1, 2, ep);
        readSocket = true;
        serveurOk = false;

        startIP = new Thread(new ThreadStart(attenteAdresseIP));
        startIP.Start();
        



        if (limited <= 0)
        {

            DemoUi.SetActive(true);

        }
        else
        {
            DemoUi.SetActive(false);
        }
        Debug.Log("limited :" + limited);
    }

    /// <summary>
    /// Requests the patch from every host on port 8021; MSG_TYPE_SEND_PATCH fragments are then
    /// handled by attenteInfoDmxV2.
    /// </summary>
    [ContextMenu("Demande de patch")]
    public void EnvoiDemandePatch()
    {
        IPEndPoint ep = new IPEndPoint(IPAddress.Broadcast, 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_GET_PATCH;
        client.Send(mess1, 1, ep);
    }

    /// <summary>
    /// Sends only when AdresseIPLogiciel is 1 to 16 characters long; each call also counts as a
    /// connection attempt.
    /// </summary>
    public void EnvoiDemandePatchCible()
    {

        if (verifierAdresseIp())
        {
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(AdresseIPLogiciel), 8021);
            byte[] mess1 = new byte[1];
            mess1[0] = MSG_TYPE_GET_PATCH;
            client.Send(mess1, 1, ep);
        }
    }

    /// <summary>
    /// Coroutine: after 2 seconds, requests the patch from AdresseIPLogiciel; IPAddress.Parse
    /// throws if no valid address is set yet.
    /// </summary>
    public IEnumerator EnvoiDemandePatchCo()
    {

        yield return new WaitForSeconds(2f);
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(AdresseIPLogiciel), 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_GET_PATCH;
        client.Send(mess1, 1, ep);
        yield return null;
    }
    /// <summary>
    /// Coroutine: after 2 seconds, refreshes DemoUi from limited, then requests the patch from
    /// adress, loopback or broadcast as chosen at discovery.
    /// </summary>
    public IEnumerator EnvoiDemandePatchCoAll()
    {

        yield return new WaitForSeconds(2f);

            if (limited <= 0)
            {

                DemoUi.SetActive(true);

            }
            else
            {
                DemoUi.SetActive(false);
            }
        
        IPEndPoint ep = new IPEndPoint(adress, 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_GET_PATCH;
        client.Send(mess1, 1, ep);
        yield return null;
    }

    /// <summary>
    /// Asks the control program to start sending DMX once a full patch is in; a failing Send is
    /// logged, but IPAddress.Parse sits outside the try.
    /// </summary>
    public void SendDmxOn()
    {
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(AdresseIPLogiciel), 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_DMX_ON;
        try
        {
            client.Send(mess1, 1, ep);
        }
        catch
        {
            Debug.LogError(" error send startInfoDmx");
        }
    }

    public void SendDmxOff()
    {
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(AdresseIPLogiciel), 8021);
        byte[] mess1 = new byte[1];
        mess1[0] = MSG_TYPE_DMX_OFF;
        try
        {
            client.Send(mess1, 1, ep);
        }
        catch
        {
            Debug.LogError(" error send startInfoDmx");
        }
    }

    public void StartInfoDmx()
    {
        serveurOk = true;

        // Each protocol reads its own packets: the older one (attenteAdresseIP) has no type byte.
        dmxThread = new Thread(new ThreadStart(VersionCom == 1 ? (ThreadStart)attenteInfoDmxV2 : attenteInfoDmx));
        dmxThread.Start();
    }

    /// <summary>
    /// Checks only the length, 1 to 16 characters, without parsing, and counts every call in
    /// nbEssaiConnexion.
    /// </summary>
    private bool verifierAdresseIp()
    {
        nbEssaiConnexion++;
        if (AdresseIPLogiciel.Length < 1 || AdresseIPLogiciel.Length > 16)
        {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Older reply: the whole datagram is encoded text address|limit, and a missing limit keeps the
    /// current value. An accepted address starts the DMX thread and break ends this loop.
    /// </summary>
    public void attenteAdresseIP()
    {
        try
        {
            while (readSocket)
            {

                if (!IPLogiciel)
                {
                    buffer = clientReception.Receive(ref groupEP);

                    byte[] by = decrypter(buffer);
                    string chaine = Encoding.Default.GetString(by);
                    Debug.Log(" adresse ip  : " + chaine);
                    string[] adresseMachines = chaine.Split('|');
                    if (adresseMachines.Length > 0)
                    {
                        AdresseIPLogiciel = adresseMachines[0];

                    }
                    if (adresseMachines.Length > 1)
                    {
                        // A non-numeric field throws; the catch below logs it and the wait ends.
                        limited = int.Parse(adresseMachines[1]);
                    }
                    if (limited <= 0)
                    {
                        fichiercfg.readFile();
                        if (fichiercfg.msg1 == "modefullinterne" && fichiercfg.msg2 == "3D mirofen")
                        {
                            limited = 2;
                        }
                    }
                    if (limited <= 0)
                    {
                        verifLimited = 1;
                        nbCanaux = Limit.nbCanaux;
                    }
                    else
                    {
                        verifLimited = 2;
                        nbCanaux = nbCanauxMax;
                    }
                    // Always at least one universe: with Limit.nbCanaux at 192, bufferTotal still
                    // gets 512 bytes.
                    int tailleBuUfferT = Math.Max(512, nbCanaux);
                    Debug.Log(" obsolete !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    bufferTotal = new byte[tailleBuUfferT];
                    if (verifierAdresseIp())
                    {
                        IPLogiciel = true;
                        AdresseIPLogiciel = adresseMachines[0];
                        StartInfoDmx();
                        break;
                    }
                }

            }

        }
        catch (Exception e)
        {
            Debug.LogError("Error receive " + e);
        }
    }

    /// <summary>
    /// Accepts only MSG_TYPE_SEND_IP datagrams. The rest decodes to address|limit|language|OEM:
    /// fields 0 to 2 are required, since a missing one throws and the catch ends the wait, while
    /// the OEM field is optional.
    /// </summary>
    public void attenteAdresseIPV2()
    {
        try
        {
            while (readSocket)
            {

                if (!IPLogiciel)
                {
                    
                    buffer = clientReception.Receive(ref groupEP);
                    if (buffer[0] == MSG_TYPE_SEND_IP)
                    {
                        byte[] trun = new byte[buffer.Length - 1];
                        Buffer.BlockCopy(buffer, 1, trun, 0, buffer.Length - 1);

                        byte[] by = decrypter(trun);
                        string chaine = Encoding.Default.GetString(by);
                        string[] adresseMachines = chaine.Split('|');
                        AdresseIPLogiciel = adresseMachines[0];
                        Debug.Log("=====> adresse ip :" + AdresseIPLogiciel);
                        limited = int.Parse(adresseMachines[1]);
                        if (adresseMachines.Length > 3)
                            identifOEM = (IdOEM)int.Parse(adresseMachines[3]);
                        if (limited <= 0)
                        {
                            fichiercfg.readFile();
                            if (fichiercfg.msg1 == "modefullinterne" && fichiercfg.msg2 == "3D mirofen")
                            {
                                limited = 2;
                            }
                        }
                        // Example: limited 0 sets verifLimited 1 and nbCanaux to Limit.nbCanaux;
                        // limited 3 sets verifLimited 2 and nbCanaux 32768, so bufferTotal is
                        // 32768 bytes.
                        if (limited <= 0)
                        {
                            verifLimited = 1;
                            nbCanaux = Limit.nbCanaux;
                        }
                        else
                        {
                            verifLimited = 2;
                            nbCanaux = nbCanauxMax;
                        }
                        int tailleBuUfferT = Math.Max(512, nbCanaux);
                        bufferTotal = new byte[tailleBuUfferT];
                        if (verifierAdresseIp())
                        {
                            // Connected: the options window shows the link On (OptionsManager.Refresh).
                            IPLogiciel = true;
                            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(AdresseIPLogiciel), 8021);
                            byte[] mess1 = new byte[1];
                            // DMX stays off from here until SendDmxOn runs after a complete patch.
                            mess1[0] = MSG_TYPE_DMX_OFF;
                            client.Send(mess1, 1, ep);
                            langueViaSoft = int.Parse(adresseMachines[2]);
                            StartInfoDmx();
                            break;
                        }
                    }
                }

            }

        }
        catch (Exception e)
        {
            Debug.LogError("Error receive " + e);
        }
    }

    public void islimited()
    {
        if (limited <= 0)
        {

            DemoUi.SetActive(true);

        }
        else
        {
            DemoUi.SetActive(false);
        }

    }

    /// <summary>
    /// Older DMX loop that decodes each datagram whole. CLOSE stops reading and flags bClose;
    /// otherwise a first decoded byte below 100 is a universe index before 512 channel values, and
    /// 100 or more marks a patch fragment for modifierPatch.
    /// </summary>
    public void attenteInfoDmx()
    {
        Debug.Log(" obsoleteeeeeeeee");
        try
        {
            while (readSocket)
            {
                if (serveurOk)
                {
                    buffer = clientReception.Receive(ref groupEP);

                    byte[] decrypte = decrypter(buffer);
                    string chaine = Encoding.Default.GetString(decrypte);
                    if (chaine == "CLOSE")
                    {
                        readSocket = false;
                        serveurOk = false;
                        bClose = true;
                        break;
                    }


                    if (decrypte.Length == 0)
                    {
                        continue;
                    }

                    if (decrypte[0] >= 0 && decrypte[0] < 100)// on est entre 0 et 99 alors c'est une trame dmx.
                    {
                        // Example: first byte 3 gives offset 1536, so the frame is copied only if
                        // the datagram has at least 513 bytes and bufferTotal at least 2048;
                        // otherwise it is dropped.
                        int offsetDmx = decrypte[0] * 512;
                        if (decrypte.Length >= 1 + 512 && offsetDmx + 512 <= bufferTotal.Length)
                        {
                            Buffer.BlockCopy(decrypte, 1, bufferTotal, offsetDmx, 512);
                        }
                    }
                    else if (decrypte[0] >= 100 && decrypte.Length > 0) //sinon on a recu un patch du client.
                    {
                        modifierPatch();
                    }
                }
            }

        }
        catch (Exception e)
        {
            Debug.Log("Error receive " + e);
        }

    }

    /// <summary>
    /// Newer DMX loop: the raw first byte is the type and only payloads are decoded. Close flags
    /// bClose, DMX frames fill bufferTotal, patch fragments go to ModifierPatchV2, and other types
    /// are ignored.
    /// </summary>
    public void attenteInfoDmxV2()
    {
        try
        {

            while (readSocket)
            {
                if (serveurOk)
                {
                    buffer = clientReception.Receive(ref groupEP);

                    if (buffer.Length == 0)
                    {
                        continue;
                    }

                    if (buffer[0] == MSG_TYPE_CLOSE)
                    {
                        Debug.Log(" je recois un close");
                        readSocket = false;
                        serveurOk = false;
                        bClose = true;
                        break;
                    }

                    if (buffer[0] == MSG_TYPE_SEND_DMX)
                    {
                        // Layout: type, universe index, then 512 encoded bytes. Example: universe
                        // 2 lands at offset 1024, and with a 512-byte bufferTotal only universe 0
                        // fits.
                        if (buffer.Length >= 2 + 512)
                        {
                            int indexInfo = buffer[1] * 512;
                            if (indexInfo + 512 <= bufferTotal.Length)
                            {
                                byte[] dataTronc = new byte[512];
                                Buffer.BlockCopy(buffer, 2, dataTronc, 0, 512);
                                byte[] decrypte = decrypter(dataTronc);

                                Buffer.BlockCopy(decrypte, 0, bufferTotal, indexInfo, 512);
                            }
                        }
                    }

                    if (buffer[0] == MSG_TYPE_SEND_PATCH && buffer.Length >= 3)
                    {
                        Debug.Log(" je recois un patch");
                        // Layout: type, index high byte, index low byte, then encoded text; shifts
                        // bind before |, so bytes 1 and 4 give index 260. A three-byte datagram
                        // yields an empty fragment.
                        byte[] trun = new byte[buffer.Length - 3];
                        Buffer.BlockCopy(buffer, 3, trun, 0, buffer.Length - 3);
                        indexPacket = buffer[2] | buffer[1] << 8;
                        nbpacket++;
                        byte[] decrypte = decrypter(trun);
                        string chaine = Encoding.Default.GetString(decrypte);
                        ModifierPatchV2(indexPacket, chaine);
                    }
                }
            }

        }
        catch (Exception e)
        {
            Debug.Log("Error receive " + e);
        }
    }

    private void testIndex(int ind)
    {
        Debug.Log("  index : " + ind);
    }

    public void ModifierPatchV3(int index, byte[] buff)
    {

    }

    /// <summary>
    /// Stores fragments by index. An index equal to the count appends; a larger one pads tabStr
    /// first; a smaller one overwrites its slot, and these last two rebuild profileXml through
    /// concatener. Example: with 2 slots, index 4 adds empty slots 2 and 3, then the fragment.
    /// </summary>
    public void ModifierPatchV2WithIndex(int index, string chaine)
    {
        // In the append case the fragment then starts profileXml afresh, while a rebuild through
        // concatener still joins every stored slot.
        if (chaine.Contains("<Patch3D"))
        {
            profileXml = string.Empty;
        }

        int count = tabStr.Count;
        if (index == count)
        {
            tabStr.Add(chaine);
            profileXml += chaine;
        }

        if (index > count)
        {
            for (int i = count; i < index; i++)
            {
                tabStr.Add(string.Empty);
            }
            tabStr.Add(chaine);
            concatener();
        }

        if (index < count)
        {
            tabStr[index] = chaine;
            concatener();
        }

        // The self-closing Patch3D element means no patch: the file name is cleared, and a reload
        // is flagged only if managerPatch.listeProjecteur is not empty.
        if (profileXml.Contains("<Patch3D Version=\"1.0\"/>"))
        {
            Debug.Log(" PAS DE PATCH ");
            managerPatch.fichierName = string.Empty;
            profileXml = string.Empty;
            tabStr.Clear();
            if (managerPatch.listeProjecteur.Count > 0)
            {
                managerPatch.necessiteUpdatePatch = true;
            }
            
            return;

        }

        // Completion is the closing tag anywhere in the assembled text: the XML goes to
        // managerPatch, DMX is switched on, and both stores reset for the next patch.
        if (profileXml.Contains("</Patch3D>"))
        {
            verifierIndex();
            managerPatch.fichierName = profileXml;
            managerPatch.necessiteUpdatePatch = true;
            SendDmxOn();
            profileXml = string.Empty;
            tabStr.Clear();
        }
    }

    /// <summary>
    /// Counts empty slots, fragments never received, and only logs the number.
    /// </summary>
    private void verifierIndex()
    {
        int nbIndexVide = 0;
        for (int i = 0; i < tabStr.Count; i++)
        {
            if (tabStr[i] == string.Empty)
            {
                nbIndexVide++;
            }
        }
        Debug.Log(" verifier index  : " + nbIndexVide);
    }

    /// <summary>
    /// concatene toutes les chaines du tableau
    /// </summary>
    private void concatener()
    {
        profileXml = string.Empty;
        for (int i = 0; i < tabStr.Count; i++)
        {
            profileXml += tabStr[i];
        }
    }

    /// <summary>
    /// Appends fragments in arrival order, with the same start, empty-patch and completion rules as
    /// ModifierPatchV2WithIndex but no slot table.
    /// </summary>
    public void ModifierPatchV2(int index, string chaine)
    {
        if (chaine.Contains("<Patch3D"))
        {
            profileXml = string.Empty;
        }

        profileXml += chaine;



        if (profileXml.Contains("<Patch3D Version=\"1.0\"/>"))
        {
            Debug.Log(" PAS DE PATCH ");
            managerPatch.fichierName = string.Empty;
            profileXml = string.Empty;
            if (managerPatch.listeProjecteur.Count > 0)
            {
                managerPatch.necessiteUpdatePatch = true;
            }
            
            return;
        }

        if (profileXml.Contains("</Patch3D>"))
        {
            managerPatch.fichierName = profileXml;
            managerPatch.necessiteUpdatePatch = true;
            SendDmxOn();
            profileXml = string.Empty;
        }
    }

    //ancienne methode pour recuperer le patch.
    public void modifierPatch()
    {
        byte[] decrypte = decrypter(buffer);
        string chaine = Encoding.Default.GetString(decrypte);
        if (chaine.Contains("<Patch3D"))
        {
            profileXml = string.Empty;
        }

        // Remove throws on an empty string, but attenteInfoDmx skips empty datagrams before
        // calling here.
        profileXml += chaine.Remove(0, 1);

        if (profileXml.Contains("<Patch3D Version=\"1.0\"/>"))
        {
            Debug.Log(" PAS DE PATCH ");
            managerPatch.fichierName = string.Empty;
            profileXml = string.Empty;
            if (managerPatch.listeProjecteur.Count > 0)
            {
                managerPatch.necessiteUpdatePatch = true;
            }
            return;
        }

        if (profileXml.Contains("</Patch3D>"))
        {
            managerPatch.fichierName = profileXml;
            managerPatch.necessiteUpdatePatch = true;
            profileXml = string.Empty;
        }
    }

    /// <summary>
    /// Adds 32 to each byte modulo 256 into a new array of equal length; decrypter undoes it.
    /// Example: 250 encodes to 26.
    /// </summary>
    public byte[] crypter(byte[] data)
    {
        int numBytesRead = data.Length;
        byte[] frameBytes = new byte[numBytesRead];

        for (int i = 0; i < numBytesRead; i++) //on crypte la trame
        {
            frameBytes[i] = (byte)((data[i] + 32) % 256);
        }
        return frameBytes;
    }

    /// <summary>
    /// Subtracts 32 modulo 256, with 256 added first to keep the sum non-negative. Example: 26
    /// gives (26 + 224) % 256 = 250.
    /// </summary>
    public byte[] decrypter(byte[] result)
    {
        int numBytesRead = result.Length;
        byte[] frameBytes = new byte[numBytesRead];
        for (int i = 0; i < numBytesRead; i++)
        {
            frameBytes[i] = (byte)((result[i] + 256 - 32) % 256);
        }

        return frameBytes;
    }
}
