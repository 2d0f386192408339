using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of the fixture types (profiles) read from the patch; a repatch registers them again
/// and the newest registration under a name replaces the older one.
/// </summary>
public class ProfileManager : MonoBehaviour {

	public List<Profile> listeProfile = new List<Profile> ();

	public void AjouterProfile(Profile p){
		listeProfile.RemoveAll (x => x.nomProfile == p.nomProfile);
		listeProfile.Add (p);
	}

	/// <summary>
	/// The caller passes the LPName cut at its last '.', so each stored name is cut the same way
	/// before comparing; the newest match wins, an unknown key gives null.
	/// </summary>
	public Profile GetProfile(string key){
		for (int i = listeProfile.Count - 1; i >= 0; i--) {
			string nom = listeProfile [i].nomProfile;
			int point = nom.LastIndexOf ('.');
			if ((point < 0 ? nom : nom.Substring (0, point)) == key) {
				return listeProfile [i];
			}
		}
		return null;
	}
}
