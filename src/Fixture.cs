/*
 * Plain data for one patched fixture: address, universe, profile, pan and tilt inversion, and
 * matrix indices that start at -1.
 */
using UnityEngine;

public class Fixture {

	public string name;

	public int adresse;

	public int id;

	public int univers;

	public bool invTilt;

	public bool invPan;

	public string nomProfile;

	public int idMatrice;

	public int indiceXmat = -1;

	public int indiceYmat = -1;


}
