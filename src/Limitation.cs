/// <summary>
/// Demo caps on objects, fixtures and DMX channels, used while SocketClient.limited is 0 or less.
/// </summary>
public class Limitation {
	public int nbObjet = 20;
	public int nbProj = 20;
	public int nbCanaux = 512;
}
