using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class GizmoSelect : MonoBehaviour 
{
	private Gizmo gizmoControl;


	// identifiant du parent
	public GroupeManager parent;
	//Nom de l'objet
	public string nomObjet;

	// On inidque si l'objet va affecter ou pas les objets
	public bool AffecterParLight;
	public bool Selectionnable = true;
	
	[HideInInspector]
	// Objet de rendu 
	public MeshRenderer[] arrayRenderer;
	
	[HideInInspector]
	// couleur de definition
	public List<Color> couleurParDefaut;
	
	[HideInInspector]
	// liste des materiaux
	public List<string> matParDefaut;
	
	// panneau de selection
	public panelSelection selection;
	
	// indique l'etat selectionner ou pas
	public bool isSelected=false;
	
	// indique si les parametres shape de taille doit etre verrouille pour changement automatique 
	public bool lockSize=false;
	
	// tmaille de depart lors de la creation pour les objets tel que les trees
	public Vector3 dimDepart;
	
	// taille actuel
	public Vector3 dimActuel;
	
	// nom de la texture original 
	public string[] nametexture;
	
	// valeur de la texture 
	public List<Texture2D> textDefault;
	
	// visibilte du beam pour les projecteurs
	public bool BeamVisible = true;
	
	// nom du layer
	public string layerObjet = "Default";
	public string layerDefault = "Import";
	
	// chemin pour le teleargegement
	public string path="Resources";
	
	//# Classe gestion des pactchs
	[HideInInspector]
	public PatchManager managerPatch;

	//++++++++++++++++++++++++++++++++++++++ COULEUR DE DEFINITION ++++++++++++++++++++++
	public Color couleurSelected= new Color(0,1,0,1);
	
	
	private void Awake()
	{
		couleurParDefaut = new List<Color>();
		matParDefaut = new List<string>();
		
		// On initialise le layer
		this.gameObject.layer = LayerMask.NameToLayer(layerDefault);
		
		// On initialise tous les enfants
		Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform t in trans)
		{
			// Projector and glow children keep their own layers here and in changeLayer and
			// Unselect2.
			if(t.gameObject.layer!= LayerMask.NameToLayer("projector")  &&   t.gameObject.layer!= LayerMask.NameToLayer("glow") ) {
				t.gameObject.layer = LayerMask.NameToLayer(layerDefault);
			}
		}
		// On recupere Le gizmoManager
		gizmoControl = GameObject.Find("Gizmo").GetComponent<Gizmo>();
		selection = GameObject.Find("BackgroundSelection").GetComponent<panelSelection>();
		
		// on Renomme l'objet
		this.gameObject.name = this.gameObject.name.Replace("(Clone)",string.Empty);
		nomObjet = this.gameObject.name;
		
		parent = null;
		// Alpha 0 here, so opaque materials take the selection colour with alpha 0. Transparent
		// ones get 1 added to alpha in SelectionCouleur.
		couleurSelected = new Color(0,1,0,0);
		this.initmaterial();
		this.StartCoroutine("patienter");
	}
	
	public IEnumerator patienter()
	{
		yield return new WaitForSeconds(1.2f);
		this.initmaterial();
		yield return null;
	}
	
	public void initmaterial()
	{
		// Runs only while no default colours are stored, so the delayed call in patienter does
		// work only if the call from Awake found no materials.
		if(this.couleurParDefaut.Count>0){ return;}
		this.arrayRenderer =  this.GetComponentsInChildren<MeshRenderer>();
		textDefault = new List<Texture2D>();
		foreach (MeshRenderer rend in arrayRenderer) {
			foreach (Material m in rend.materials) {
				if (rend.gameObject.layer != LayerMask.NameToLayer ("projector")) {
					float v = m.color.a;
					if (rend.gameObject.layer == LayerMask.NameToLayer ("glow")) {
				
						v = m.color.a;
					}
			
			
					if (m.shader.name.Equals ("Transparent/Diffuse")) {
						m.color = new Color (m.color.r, m.color.g, m.color.b, v);
					} else {
						// Materials not using Transparent/Diffuse get alpha 0. Later selection and
						// restore colours follow the same alpha rule.
						m.color = new Color (m.color.r, m.color.g, m.color.b, 0);
					}
					// Glow materials add neither colour nor texture, as ReInitTexture counts
					// only the other materials.
					if (rend.gameObject.layer != LayerMask.NameToLayer ("glow")) {
						this.couleurParDefaut.Add (m.color);
						this.matParDefaut.Add (m.name);
						textDefault.Add(m.mainTexture as Texture2D);
					}
				}
			}
		}

	}



	//++++++++++++++++++++++++++++++++
	
	
	private void OnMouseDown()
	{
		if(ModeManager.isWindow==false)
		{
			// cas d'envoie dmx
			if( Input.GetKey(KeyCode.RightShift )  || Input.GetKey(KeyCode.LeftShift ))
			{

				// Shift-click on anything not tagged LIGHT does nothing.
				if(this.gameObject.tag =="LIGHT")
				{
					Projecteur projecteur = this.GetComponent<Projecteur>();

					if(this.managerPatch ==null)
					{
						this.managerPatch = GameObject.Find("Managers").GetComponent<PatchManager>();
					}

					if(this.managerPatch!=null)
					{
						this.managerPatch.selectionner(projecteur.profile);
					}
					// Kept false from mouse down until OnMouseUp sets it back.
					this.selection.Selectionnable= false;

				}
			}
				else
			{
				this.Select();
				this.selection.Selectionnable= false;
			}
		}
	}


	private void OnMouseUp()
	{
		this.selection.Selectionnable = true;
	}
	
	// selection de l'objet
	public void Select()
	{
		
		if(this.parent==null)
		{
			this.gizmoControl.IsObjet();
			this.Select2();
		}else{
			this.gizmoControl.IsGroupe();
			// alors il fait faire des choses relatives au parent
			if(this.gizmoControl.multiSelect==false){
				// Without multi-select, the group replaces the current selection.
				this.gizmoControl.ClearSelection();
			}
			// Forced on while the group selects its members, then set to false whatever its
			// earlier value was.
			this.gizmoControl.multiSelect=true;
			this.parent.Selectionner();
			this.gizmoControl.multiSelect=false;
		}
		this.gizmoControl.necessiteUpdate=true;
	}
	
	public void Select2()
	{
		if(this.gizmoControl!=null && this.Selectionnable == true)
		{
			if(this.isSelected==false)
			{
				this.gizmoControl.Show();
				// Ajout a la selection
				this.gizmoControl.SelectObject(this.transform);
				
				// Layer 2 is Unity's built-in Ignore Raycast layer and is set on the root only.
				// Unselect2 puts it back.
				this.gameObject.layer = 2;
				this.isSelected=true;
				
				// chagement de la couleur pour la sleection				
				this.SelectionCouleur();
			}else{
				// A single click on an already selected object leaves it selected. Only
				// multi-select removes it.
				if(this.gizmoControl.multiSelect==true)
				{		
					// Enlever de la selection
					this.gizmoControl.UnSelectObject(this.transform);
					this.Unselect();
				}

			}
		}
	}
	
	public void Unselect()
	{
		if(this.parent==null)
		{
			this.Unselect2();
		}
		else{
			// alors il fait faire des choses relatives au parent
			this.parent.DeSelectionner();
		}
	}
	
	
	
	public void Unselect2()
	{
		this.selection.Selectionnable=true;
		Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform t in trans)
		{
			if(t.gameObject.layer!= LayerMask.NameToLayer("projector") && t.gameObject.layer!= LayerMask.NameToLayer("glow") ) {
				if(AffecterParLight){
					t.gameObject.layer = LayerMask.NameToLayer(layerObjet );
				}
				else{
					
					t.gameObject.layer = LayerMask.NameToLayer(layerDefault);
				}
			}
		}
		this.DeSelectionCouleur();
		
		
		Projecteur proj = this.gameObject.GetComponent<Projecteur>();
		if(proj){
			proj.desactiverAllFils();
		}
		
		
		this.isSelected=false;
		
		
		
	}
	
	// Changement de couleur sur les stratux
	public void SelectionCouleur()
	{
		if(this.arrayRenderer.Length==0){
			this.initmaterial();	
		}
		for(int i=0; i < arrayRenderer.Length; i++)
		{
			if(arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("projector") && arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("glow") )
			{
				foreach(Material m in  arrayRenderer[i].materials)
				{
					if(m.shader.name.Equals("Transparent/Diffuse")){
						m.color = couleurSelected+ new Color(0,0,0,1);}
					else{
						m.color = couleurSelected;
					}
				}
			}
		}
	}
	
	// retour a la couleur par defaut
	public void DeSelectionCouleur()
	{
		int numCouleur=0;
		for(int i=0; i < arrayRenderer.Length; i++)
		{
			if(arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("projector")  && arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("glow"))
			{
				foreach(Material m in  arrayRenderer[i].materials)
				{
					// Walks renderers and materials in the same order and with the same layer
					// filter as initmaterial, so each material gets back the colour stored for it.
					// This holds only if the renderers' layers have not moved into or out of
					// projector or glow since then.
					m.color = this.couleurParDefaut[numCouleur];
					numCouleur++;
				}
			}
		}
	}
	
	/// <summary>
	/// Changement des layers diffrents si on place le truc en plateau
	/// *false => position inflluemment direct le light
	/// </summary>
	public void changeLayer(bool etat)
	{
		if(etat)
		{
			AffecterParLight = true;
			this.layerObjet = "Default";
		}else{
			AffecterParLight = false;
			this.layerObjet = "Import";
		}
		Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform t in trans)
		{
			if(t.gameObject.layer!= LayerMask.NameToLayer("projector") && t.gameObject.layer!= LayerMask.NameToLayer("glow") ) {
				t.gameObject.layer = LayerMask.NameToLayer(this.layerObjet );
			}
		}
	}
	
	public void changeSelection(bool b)
	{
		this.Selectionnable = b;
		BoxCollider box = this.GetComponent<BoxCollider>();
		if(box)
		{
			// With the collider off, OnMouseDown no longer fires for this object.
			box.enabled = b;
		}else{
			Debug.Log("######## Box Collider est null");
		}
	}
	// change la visibilité du beam pour un projecteur
	public void changeBeamVisible(bool etat)
	{
		this.BeamVisible = etat;
		
		Projecteur p = this.GetComponent<Projecteur>();
		if(p!=null && p.CCone!=null)
		{
			p.CCone.gameObject.SetActive(etat);
		}
	}
	
	// Reinitialisation de la texture 
	public Texture2D ReInitTexture(int indice)
	{
		int numTexture=0;
		for(int i=0; i < this.arrayRenderer.Length; i++)
		{
			if(arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("projector")  && arrayRenderer[i].gameObject.layer!= LayerMask.NameToLayer("glow"))
			{
				foreach(Material m in  arrayRenderer[i].materials)
				{
					// indice counts materials outside the projector and glow layers, in renderer
					// order. Example: renderer A has 2 materials and B has 1, so indice 2 is B's
					// first material. Out of range returns null and changes nothing.
					if(numTexture==indice && indice>=0 && indice< this.textDefault.Count){
						m.SetTexture(0,this.textDefault[indice]);				
						return this.textDefault[indice];
					}
					numTexture++;
				}
			}
		}
		return null;
	}
}
