/*
 * Sends a static 512-byte buffer as UDP datagrams to the local machine on a timer and shows its
 * first byte in a label; Open creates the socket and schedules Envoyer, and Close releases it on
 * quit.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using UnityEngine.UI;

public class SocketServeur : MonoBehaviour {

    public Socket sock;
    public Socket actif;
    public Text labelConnexion;

    
    public static byte[] buffer = new byte[512];


    private IPEndPoint iep;
    public float vitesseRefresh = 0.03333f;

    void Start () {
        for (int i = 0; i < 512; i++)
        {
            buffer[i] = 0;
        }
	}

	void Update () {


	}

    void Open()
    {
        string hostname = Dns.GetHostName();//on recupere le nom de la machine 
        Debug.Log("adresseIp : " + hostname);

        sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        iep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 80);
        labelConnexion.text = " connecté";
        // First send after 3 seconds, then every vitesseRefresh seconds; 0.03333 gives about 30
        // sends per second.
        InvokeRepeating("Envoyer", 3f, vitesseRefresh);

    }

    void Close()
    {
        if (sock != null)
            sock.Close();
    }

    void Envoyer()
    {
        sock.SendTo(buffer, 512, SocketFlags.None, iep);
        labelConnexion.text = buffer[0].ToString();
    }

    void OnApplicationQuit()
    {
        Close();
        Debug.Log("fermeture du serveur");
    }
}
