/*
 * Plain data for fixtures: Profile describes a fixture model, with its effects, channels and beam
 * positions, while Profile3D holds the per-instance opening, pan/tilt range and timing and lamp
 * power that Projecteur fills from a Profile or another Profile3D.
 */
using UnityEngine;
using System.Collections.Generic;

public class Profile  {
	public enum TypeProjecteur
	{
		_Lyre,
		_Scan,
		_Trad,
		_Led,
		_Laser,
		_Autre
	}
	public enum lpFixtType
	{
		LP_FX_LED,
		LP_FX_TRAD,
		LP_FX_SCAN,
		LP_FX_HEAD,
		LP_FX_LASER,
		LP_FX_OTHER,
	}
	public enum lpShapeType
	{
		LP_SH_RECT,
		LP_SH_CIRCLE,
		LP_SH_HEXA,
		LP_SH_TRIANGLE
	}
	public string nomProfile;
	public string FilePath;
	public List<Effets> listeEffets;
	public int puissanceLampe = 5;

	public int nbCanaux;
	public TypeProjecteur type;
	public lpFixtType fixtType;
	public lpShapeType shapeType;
	public int Picture;
	public int BeamOpening;
	public int AmpliPan;
	public int AmpliTilt;
	public int TimePan;
	public int TimeTilt;
	public Color laserColor;
	public float m_fBeamPosMaxX;
	public float m_fBeamPosMaxY;
	public List<Vector2> beamPosArray;
	public List<Channel>  listeChannel;
	public int nbChannel;
	public const int LP_NB_FIXT_TYPE = 6;

	public string typeObjet3D;
	public Vector3 size;
	public int dim;
	public int nbBeam, nbBeam3D;

	/// <summary>
	/// Leaves every list null; only Profile(string) creates them, and AjouterChannel needs
	/// listeChannel.
	/// </summary>
	public Profile(){
	}
		
	public Profile(string nom){
		nomProfile = nom;
		listeEffets = new List<Effets> ();
		beamPosArray = new List<Vector2> ();
		listeChannel = new List<Channel> ();
	}

	/// <summary>
	/// nbChannel stays equal to the list size only while channels are added through this method.
	/// </summary>
	public void AjouterChannel(Channel c){
		listeChannel.Add (c);
		nbChannel++;
	}
		
}

public class Profile3D{
	public int BeamOpening;
	public int AmpliPan;
	public int AmpliTilt;
	public int TimePan;
	public int TimeTilt;
	public bool ParamValide;
	public int puissanceLampe = 5;
	public int index;// l’index de chaque projecteur dans le decor
	/// <summary>
	/// ParamValide stays false until Projecteur.init copies values in from a Profile.
	/// </summary>
	public Profile3D(){
		ParamValide = false;
		BeamOpening = 12;
		AmpliPan = 180;
		AmpliTilt = 180;
		TimePan = 1000;
		TimeTilt = 1000;
		puissanceLampe =5 ;
	}
	/// <summary>
	/// Copies every field except index.
	/// </summary>
	public void copy(Profile3D p){
		ParamValide = p.ParamValide;
		BeamOpening = p.BeamOpening;
		AmpliPan = p.AmpliPan;
		AmpliTilt = p.AmpliTilt;
		TimePan = p.TimePan;
		TimeTilt = p.TimeTilt;
		puissanceLampe = p.puissanceLampe;
	}
}
