/*
 * Drives one fixture in the 3D view: it gives the fixture a DMX address label on the
 * CanvasForAdresse canvas, builds impact and volumetric materials for its Unity Projectors from
 * the Profile, routes DMX values to its channels, and turns zoom, frost, beam opening and lamp
 * power into fields of view, cone shapes and shader intensity. Awake must run before init, which
 * fills the lists and prof3D that Awake creates. init may first let MultiBeam add Projectors to
 * ListeProj, so the material count follows the beam count. ActiverProjector and
 * DesactiverProjector toggle between lit beams and the label and pointers, and Tab on layer 2
 * cycles sub-objects.
 */
using UnityEngine;
using System.Collections.Generic;
using MadLevelManager;

public class Projecteur : MonoBehaviour {
	public Profile profile;
	public Profile3D prof3D;
	public int adresseDmxDepart;
	public int univers;
	public int identif;
	public string nomProj;
	public int indicePrefab;
	public CreateCone CCone;
	public List<Projector> ListeProj;
	public List<Material> listeMatVolumetric;
	public Shader shaderImpact;
	public Shader shaderForVolumetric;
	public GameObject pivotPan;
	public GameObject pivotTilt;
	public List<Effets> listeEffets;
	public List<ChannelData> listeChannel;
	public TypeProjecteur typeproj;
	public Material matForGlow;
	public MeshRenderer lentilleMesh;
	public int indiceMat;
	public List<int> autreIndiceMat;
	public GameObject adresseDmxPrefab;
	public WorldToUi worldUi;
	public LaserRenderer laserRenderer;
	public GameObject gaoForShutter;
	public List<RotationXobjet> listeSousObjet;
	public List<Vector4> coulRGBW;
	public List<Vector3> coulHSV;
	public int chanelTmp;
	public float lastValeur;
	public GameObject prefabPointeur;
	public List<GameObject> autrePointeur;
	public int specific;
	public GizmoSelect selectG;
	public bool bCanalZoom;
	public int indiceForRotation = -1;
	public int idMatrix = -1;
	public bool Clone;

	/// <summary>
	/// Cone components found by init, including inactive ones; modifierAngle fetches them again
	/// when their count differs from ListeProj.
	/// </summary>
	public CreateCone[] cc;
	public int AdresseOriginal = -1;
	public int invTilt = 1;
	public int invPan = 1;
	public int matricePosX;
	public int matricePosY;
	public bool isClone;
	/// <summary>
	/// Goes into the w component of each material's _Position in ActiverProjector.
	/// </summary>
	public float longueurCone = 100 ;
	public float angle = -1;
	/// <summary>
	/// modifierAngle multiplies scaleZoom by scaleFrost into one factor on the minimum zoom angle.
	/// </summary>
	public float scaleZoom = 1;
	public float scaleFrost = 1;
	/// <summary>Last range given to modifierAngle(min, max); -1 until a zoom or frost first changes the beam.</summary>
	public float angleZoomMin = -1;
	public float angleZoomMax = -1;
	public enum TypeProjecteur
	{
		_Beam,
		_Glow,
		_Wash,
		_Other
	}

	public void Awake(){
		 listeChannel = new List<ChannelData>();
		listeEffets = new List<Effets> ();
		autrePointeur = new List<GameObject> ();
		listeMatVolumetric = new List<Material> ();
		coulHSV = new List<Vector3> ();
		coulRGBW = new List<Vector4> ();
		if (shaderImpact == null) {
			Debug.Log (" le shader est null");
		}
		// Each fixture gets its own label instance; SetParent with false below keeps its local
		// layout, and SetAsFirstSibling draws it before the canvas's other children.
		adresseDmxPrefab =  Instantiate(Resources.Load("modele/Prefab/panelAdresse") as GameObject) as GameObject;
		if (adresseDmxPrefab == null) {
			Debug.Log ("==> adresseDmxPrefab  est null");
		}
		worldUi = adresseDmxPrefab.GetComponent<WorldToUi> ();
		if (worldUi == null) {
			Debug.Log ("==> adresseDmxPrefab  worldUi est null");
		}
		GameObject g = GameObject.Find("CanvasForAdresse");
		adresseDmxPrefab.transform.SetParent (g.transform, false);
		adresseDmxPrefab.transform.SetAsFirstSibling ();
		adresseDmxPrefab.transform.localScale = new Vector3 (1, 1, 1);
		adresseDmxPrefab.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-100, 100);
		// Created here with defaults so that init can write into it.
		prof3D = new Profile3D ();
		selectG = GetComponent<GizmoSelect> ();
		if(selectG == null)
			Debug.Log(" GizmoSelect introuvable sur projecteur");
		// A Glow fixture writes its pixel texture, dimmer, intensity and shutter on its surface's own material
		// (a drawn surface is its own surface).
		if (matForGlow != null)
			matForGlow = (gaoForShutter ? gaoForShutter : gameObject).GetComponent<Renderer> ().material;
	}

	/// <summary>
	/// With no prf, prof3D takes its values from profile and ParamValide becomes true; with prf,
	/// all of prf is copied and only BeamOpening is written back to profile. When profile is null,
	/// it returns before prof3D or cc are touched.
	/// </summary>
	public void init(Profile3D prf = null){
		if (profile != null) {
			// MultiBeam appends Projectors to ListeProj, so it must run before ListeProj.Count is
			// tested below.
			if (profile.nbBeam3D > 1) {
				MultiBeam multiB = GetComponent<MultiBeam> ();
				if (multiB) {
					multiB.init (profile.nbBeam3D);
				}

			}
			// With several Projectors, each one gets its own volumetric and impact material, and
			// one HSV and one RGBW slot.
			if (ListeProj.Count > 1) {
				for (int i = 0; i < ListeProj.Count; i++) {
					Material mat = new Material (shaderForVolumetric);
					mat.name = "volumetricMat" + i;
					if (typeproj == TypeProjecteur._Wash) {
						mat.SetTexture ("_ShadowTex", TextureManager.washTex);
						mat.SetTexture ("_FalloffTex", TextureManager.fallOffTex);
					} 
					mat.SetVector ("_Position", ListeProj [i].gameObject.transform.position);
					listeMatVolumetric.Add (mat);
					Material matImpact = new Material (shaderImpact);

					matImpact.SetTexture ("_ShadowTex", TextureManager.washTex);
					matImpact.SetTexture ("_FalloffTex", TextureManager.fogTex);
					ListeProj [i].material = matImpact;
					coulHSV.Add (Vector3.zero);
					coulRGBW.Add (Vector4.zero);
				}
			}
			else
			{
				if (ListeProj.Count == 1) {
					/****** Shader volumetric ******/
					Material mat = new Material (shaderForVolumetric);
					mat.name = "volumetricMat";
					if (typeproj == TypeProjecteur._Wash) {
						mat.SetTexture ("_ShadowTex", TextureManager.washTex);
						mat.SetTexture ("_FalloffTex", TextureManager.fallOffTex);
						mat.SetVector ("_Position", ListeProj [0].gameObject.transform.position);
					}
					else if(typeproj == TypeProjecteur._Beam){
						mat.SetTexture ("_FalloffTex", TextureManager.fallOffTex);
						mat.SetTexture ("_ShadowTex", TextureManager.washTex);
						mat.SetTexture ("_ShadowTex2", TextureManager.washTex);
						mat.SetTexture ("_NoiseTex", TextureManager.washTex);
						mat.SetTexture ("_NoiseTex2", TextureManager.washTex);
						mat.SetVector ("_Position", ListeProj [0].gameObject.transform.position);
					}
					// When a laserRenderer exists, its first material becomes the volumetric
					// material and mat is not kept.
					if (laserRenderer == null)
						listeMatVolumetric.Add (mat);
					else
						listeMatVolumetric.Add (laserRenderer.renderer.materials [0]);
					/****** Shader impact ******/
					Material matImpact = new Material (shaderImpact);
					if (typeproj == TypeProjecteur._Wash) {
						matImpact.SetTexture ("_ShadowTex", TextureManager.washTex);
						matImpact.SetVector ("_Position", ListeProj [0].gameObject.transform.position);
					} 
					else if(typeproj == TypeProjecteur._Beam){
						// specific 1 or 2 puts an alternate texture on both the impact and the
						// volumetric material.
						if (specific == 1) {
							matImpact.SetTexture ("_ShadowTex", TextureManager.Tex6 );
							mat.SetTexture ("_ShadowTex", TextureManager.Tex6);
						}
						else if (specific == 2) {
							matImpact.SetTexture ("_ShadowTex", TextureManager.Tex5);
							mat.SetTexture ("_ShadowTex", TextureManager.Tex5);
						}
						else
							matImpact.SetTexture ("_ShadowTex", TextureManager.washTex);
						matImpact.SetTexture ("_FalloffTex", TextureManager.fogTex);
						matImpact.SetVector ("_Position", ListeProj [0].gameObject.transform.position);
					}
					// All projectors share matImpact, so an intensity change applies to every one of
					// them at once.
					for (int t = 0; t < ListeProj.Count; t++) {
						ListeProj [t].material = matImpact;
						// For example, lamp power 6 gives 0.5; modifierIntensite later in init
						// overwrites this value.
						ListeProj [t].material.SetFloat ("_Intensite",  profile.puissanceLampe / 12.0f);
					}
				}
				// This branch also runs when ListeProj is empty, which still adds one colour slot.
				coulHSV.Add (Vector3.zero);
				coulRGBW.Add (Vector4.zero);
			}
			// lastValeur is the base field of view that ModifierOpenBeam divides by.
			if(ListeProj.Count>0)
				lastValeur = ListeProj [0].fieldOfView;
			// ActiverProjector writes into the materials, so it runs only after they are built.
			if (ModeManager.bShowBeam)
				ActiverProjector ();
		} else {
			Debug.Log(" le profile du projecteur est null");
			return;
		}
		if (prf == null) {
			prof3D.BeamOpening = profile.BeamOpening;
			prof3D.AmpliPan = profile.AmpliPan;
			prof3D.AmpliTilt = profile.AmpliTilt;
			prof3D.TimePan = profile.TimePan;
			prof3D.TimeTilt = profile.TimeTilt;
			prof3D.puissanceLampe = profile.puissanceLampe;
			prof3D.ParamValide = true;
			modifierIntensite ();
		} else {
			if (prf != null) {
				prof3D.copy (prf);
				profile.BeamOpening = prf.BeamOpening;
			}
			modifierIntensite ();
		}
		cc = GetComponentsInChildren<CreateCone> (true);
	}

	public void LateUpdate(){
		// Tab steps only when the fixture sits on layer 2, the built-in Ignore Raycast layer.
		if (Input.GetKeyDown (KeyCode.Tab)&& gameObject.layer == 2) {
			ActiverNextFils ();
		}
	}

	/***** methodes pour rotations successives *****/
	public void ActiverNextFils(){
		// The index cycles -1, 0 … Count-1, then back to -1, where no sub-object is active; with
		// Count 2 it goes -1→0→1→-1.
		desactiverFils ();
		indiceForRotation++;
		if (indiceForRotation >= listeSousObjet.Count) {
			indiceForRotation = -1;
		}
		activerFils ();
	}
	public void desactiverFils(){
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Desactiver ();
		}
	}
	/// <summary>
	/// Unlike desactiverFils, this also resets the index to -1, but only when it was in range.
	/// </summary>
	public void desactiverAllFils(){
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Desactiver ();
			indiceForRotation = -1;
		}
	}
	public void activerFils(){
		if (indiceForRotation >= 0 && indiceForRotation < listeSousObjet.Count) {
			listeSousObjet [indiceForRotation].Activer ();
		}
	}

	public void initMultibeam(){
	
	}
	/// <summary>
	/// Converts an absolute channel into an offset from the fixture's zero-based start address; for
	/// example, univers 1, adresseDmxDepart 10 and canal 525 give 525-512-10 = 3, so
	/// listeChannel[3] is updated. Out-of-range offsets return false and change nothing.
	/// </summary>
	public bool AffecterDmx(int canal, int valeur){
		chanelTmp = canal - univers * 512 - adresseDmxDepart;
		if (chanelTmp > listeChannel.Count - 1 || chanelTmp < 0) {
			return false;
		}
		listeChannel [chanelTmp].modifierValeurDMX (valeur);
		return true;
	}

	/// <summary>
	/// Applies scaleZoom and scaleFrost again to the last zoom range (Frost changes scaleFrost);
	/// before any zoom the range is the beam's field of view at the first call.
	/// </summary>
	public void modifierAngle(){
		if (angleZoomMin < 0) {
			angleZoomMin = angleZoomMax = ListeProj [0].fieldOfView;
		}
		modifierAngle (angleZoomMin, angleZoomMax);
	}

	/// <summary>
	/// Only angleMin sets the field of view, while angleMax goes to the cones alone; for example,
	/// angleMin 20 with scaleZoom 1.5 and scaleFrost 1 gives 30°.
	/// </summary>
	public void modifierAngle(float angleMin, float angleMax){
		angleZoomMin = angleMin;
		angleZoomMax = angleMax;
		float sc = scaleZoom * scaleFrost;
		foreach (Projector p in ListeProj) {
			p.fieldOfView = angleMin * sc;
		}
		lastValeur = ListeProj [0].fieldOfView;
		if(cc.Length != ListeProj.Count){
			cc = GetComponentsInChildren<CreateCone> (true);
		}
		foreach (CreateCone c in cc) {
			c.ZoomCylTr (sc,angleMin,angleMax);
		}
	}

	/// <summary>
	/// The cone factor is relative to lastValeur, which this method does not update; with
	/// lastValeur 12 and alpha 24 the factor is 2. BeamOpening is truncated to an int.
	/// </summary>
	public void ModifierOpenBeam(float alpha)
	{
		prof3D.BeamOpening = (int)alpha;
		if(ListeProj.Count > 0)
		{
			foreach( Projector p in ListeProj )
			{
				p.fieldOfView = alpha;
			}
			angle = ListeProj [0].fieldOfView;
			float facteur = alpha / lastValeur;
			if (CCone != null) {
				CCone.nouveauAngle (facteur);
			}
			foreach (CreateCone c in cc) {
				c.nouveauAngle (facteur);
			}
		}
	}
	/// <summary>
	/// Shows the address label (only while the fixture is active) and the pointers again;
	/// projectors and materials are left unchanged.
	/// </summary>
	public void DesactiverProjector()
	{
		if (gameObject.activeSelf) {
			worldUi.gameObject.SetActive (true);
		}
		if (prefabPointeur != null) {
			prefabPointeur.SetActive (true);
		}
		foreach (GameObject g in autrePointeur) {
			g.SetActive (true);
		}
	}

	public void ActiverProjector()
	{
		// Gives each impact material, and the volumetric material at the same index if there is
		// one, the Projector's world position with w = longueurCone. listeMatVolumetric can be
		// shorter than ListeProj, hence the index check.
		for (int i = 0; i < ListeProj.Count; i++) {
			Vector4 pos = ListeProj[i].gameObject.transform.position;
			pos.w = longueurCone;
			if (ListeProj [i].material != null) {
				ListeProj [i].material.SetVector ("_Position", pos);
			}
			if (i<listeMatVolumetric.Count && listeMatVolumetric [i] != null) {
				listeMatVolumetric [i].SetVector ("_Position", pos);
			}
		}

		worldUi.gameObject.SetActive (false);
		if (prefabPointeur != null) {
			prefabPointeur.SetActive (false);
		}
		foreach(GameObject g in autrePointeur){
			g.SetActive (false);
		}
	}
	/// <summary>
	/// Shows either the one-based DMX address or identif.
	/// </summary>
	public void showAdresse(bool showAdresseDMX){
		if (showAdresseDMX) {
			worldUi.adresser (adresseDmxDepart + 1);
		} else {
			worldUi.indexer (identif);
		}
	}

	public void ActiverCone(bool activation)
	{
		// Does nothing unless the beam is visible on the GizmoSelect and CCone is set.
		if(selectG.BeamVisible && CCone){
			if (activation) {
				if (!CCone.gameObject.activeSelf) {
					CCone.gameObject.SetActive (true);
				}
			} else {
				CCone.gameObject.SetActive (false);
			}
		}	// fin if stage Mode i.e bBeamVisible
	}
	public void modifierIntensite(){
		if(profile != null){
			if(typeproj == TypeProjecteur._Glow){
				// Glow uses a flatter curve: lamp power 5 gives 4/25+0.2 = 0.36, while other types
				// give 4/15+0.3 ≈ 0.57.
				float val = (prof3D.puissanceLampe - 1.0f) / 25.0f+0.2f;
				matForGlow.SetFloat ("_Intensite", val);
			}else{
				float val = (prof3D.puissanceLampe - 1.0f) / 15.0f +0.3f;
				for (int i = 0; i < ListeProj.Count; i++) {
					ListeProj [i].material.SetFloat ("_Intensite", val);
				}
				if (laserRenderer != null) {
					if (listeMatVolumetric.Count > 0) {
						for (int i = 0; i < listeMatVolumetric.Count; i++) {
							listeMatVolumetric [i].SetFloat ("_Intensite", val);
						}
					}
				}
				else if (listeMatVolumetric.Count > 0) {
					foreach (Material m in listeMatVolumetric) {
						m.SetFloat ("_Intensite", val);
					}
				}
			}
		}
	}

	public void modifierParametre(){
		if (profile != null) {

			// Copies prof3D back into profile, except BeamOpening, and then reapplies the
			// intensity.
			profile.AmpliPan =  prof3D.AmpliPan;
			profile.AmpliTilt =  prof3D.AmpliTilt;
			profile.TimePan =  prof3D.TimePan;
			profile.TimeTilt =  prof3D.TimeTilt;
			profile.puissanceLampe =  prof3D.puissanceLampe;
			modifierIntensite ();
		} else {
			Debug.LogWarning(" le profile est null pour modifier parametre");
		}
	}
}
