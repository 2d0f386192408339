/*
 * Hands out the smallest free integer id below 65000 from one static list shared by all callers
 * and takes ids back; reInit frees every id at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Identifiant : MonoBehaviour {
	public static List<int> listeIdentifiant = new List <int>();

    public static void reInit() {
		listeIdentifiant.Clear ();
	}

	public static int getIdentifiant(){
		for (int i = 0; i < 65000; i++) {
			if(!listeIdentifiant.Contains(i)){
				listeIdentifiant.Add(i);
				return i;
			}
		}
        // Reached only when all 65000 ids are taken; the caller gets -1.
        Debug.LogWarning("On doit jamais rentré ici  getIdentifiant !!!!!!!!!!!!!!!!!!!");
		return -1;
	}

	public static void supprimerIdentifiant(int id){
		if (listeIdentifiant.Contains (id)) {
			listeIdentifiant.Remove(id);
		}
	}
}
