using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour {

    public SocketClient client;

    public Text Connection;
    public Text adresseIp;
    public GameObject prefabAdresseIp;
    public Slider qualite;

    // Use this for initialization
    void Start ()
    {
        Refresh();
	}

    public void Refresh()
    {
        // When the link is down, adresseIp keeps whatever text it last held; only the status label
        // changes.
        if (client.IPLogiciel)
        {
            Connection.text = "Commnication :<color=#00ff00> On </color>";
            adresseIp.text = client.AdresseIPLogiciel;
        }
        else
        {
            Connection.text = "Commnication :<color=#ff0000> Off </color>";
        }

    }

    public void testerConnexion()
    {
        // Only starts the search; the label stays as it is until Refresh is called again. The
        // sockets of the previous search still hold port 8022: they are closed first, without
        // sending CLOSE to the controller, then the handshake of the protocol in use runs again.
        bool send = client.sendClosed;
        client.sendClosed = false;
        client.fermerClient();
        client.sendClosed = send;
        client.IPLogiciel = false;
        if (client.VersionCom == 1) client.broadcastV2(); else client.broadcast();
    }

    public void AfficherAdresseIpDisponible()
    {
        foreach (string s in client.listeAdresseIp)
        {
            Debug.Log(" adresse ip : " + s);
        }
    }

    public void RefreshAdresseIP()
    {
    }
}
