/*
 * Holds a group of GizmoSelect children and acts on them together. It selects or deselects each
 * child, moves the group's own transform to the children's average position, classifies the
 * children by tag and removes a child by its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupeManager : MonoBehaviour {

	public List<GizmoSelect> listeFils;
	public enum TypeContenu
	{
		_Undef,
		_Objet,
		_Light,
		_Both,
	}
	public TypeContenu type;
	public int id=-1;
	// Use this for initialization
	void Awake () {
		listeFils = new List<GizmoSelect> ();
		GenererId ();
	}

	public void GenererId()
	{
		id = Identifiant.getIdentifiant ();
	}
	/// <summary>
	/// Sets type from the children's tags, and a group holding both an OBJET child and a LIGHT
	/// child gets _Both. If neither tag is found, type keeps whatever value it already had instead
	/// of going back to _Undef.
	/// </summary>
	public void setType()
	{
		bool ob = false;
		bool li = false;
		foreach (GizmoSelect gs in listeFils) 
		{
			if (gs.gameObject.tag == "LIGHT") 
			{
				li = true;
			}
			if (gs.gameObject.tag == "OBJET") 
			{
				ob = true;
			}
		}
		if (ob && li) 
		{
			type = TypeContenu._Both;
		} 
		else if (ob) 
		{
			type = TypeContenu._Objet;
		} else if (li) {
			type = TypeContenu._Light;
		}
	}
	public void Selectionner()
	{
		foreach (GizmoSelect gs in listeFils) 
		{
			gs.Select2 ();
		}
	}
	public void DeSelectionner()
	{
		foreach (GizmoSelect gs in listeFils) 
		{
			gs.Unselect2 ();
		}
	}

	/// <summary>
	/// Places the group at the mean child position, so children at x=0 and x=4 put it at x=2. An
	/// empty list returns early, which avoids dividing by zero and leaves the group where it is.
	/// </summary>
	public void ReCalculerCentre()
	{
		if (listeFils.Count == 0)
			return;
		Vector3 pos = Vector3.zero;
		foreach (GizmoSelect gs in listeFils) 
		{
			pos += gs.transform.position;
		}
		transform.position = pos/listeFils.Count;
	}

	public void RetirerFils(GameObject gao)
	{
		int idx = -1;
		for (int i = 0; i < listeFils.Count; i++) 
		{
			// Only the first matching entry is removed, and GetComponent is looked up again on
			// each pass.
			if (listeFils[i] == gao.GetComponent <GizmoSelect> ()) 
			{
				idx = i;
				break;
			}
		}
		if (idx >= 0)
			listeFils.RemoveAt (idx);
	}
}
