/*
 * Keeps a static undo stack of Actions: Actionner pushes one, and Annuler undoes and removes only
 * the most recent, doing nothing when none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManager : MonoBehaviour {

	public static List<Actions> listeActions;
	
	void Awake()
	{
		listeActions = new List<Actions>();
	}
	
	
	public static void Actionner(Actions act)
	{
		if(listeActions !=null)
			listeActions.Add(act);
	}
	
	public static void Annuler()
	{
		if(listeActions.Count > 0)
		{
			listeActions[listeActions.Count-1].Annuler();
			listeActions.RemoveAt(listeActions.Count-1);
		}
	}
	
	public static void Retablir()
	{

	}
}
