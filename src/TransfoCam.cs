/*
 * Stores one camera key: its pose, its transition and hold times in seconds, its list index, and a
 * thumbnail with a captured flag. init without a pose sets the hold to 0, and init with a pose
 * sets it to 1.
 */
using UnityEngine;

public class TransfoCam : MonoBehaviour 
{
	public Vector3 position;
	public Quaternion rotation;
	public float TempsTransition;
	public float TempsAttente;
	public int indice ;
	public Texture2D visu;
	public bool textureOk;
	
	public void init()
	{
		position = Vector3.zero;
		rotation = Quaternion.identity;
		TempsTransition = 1;
		TempsAttente = 0;
	}
	public void init(Vector3 pos,Quaternion q)
	{
		position = pos;
		rotation = q;
		TempsTransition = 1;
		TempsAttente = 1;
	}
	
	public void init(Vector3 pos,Quaternion q,float transition,float attente)
	{
		position = pos;
		rotation = q;
		TempsTransition=transition;
		TempsAttente=attente;
	}
}
