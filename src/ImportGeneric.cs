/*
 * Runs a Unity import panel that browses the local file system, loads a 3D model or built-in shape
 * into an off-screen preview near y = -200, lets the user resize it, and then copies it into the
 * scene. Navigation calls change directoryInfo and strPath together and rebuild the button column
 * through UpdateListe; a file button leads to chargement, which picks the OBJ or DAE loader, an
 * internal prefab or a procedural primitive. Every path leaves the preview in theGameObject and
 * sets chargerOk once the preview is ready; for files, chargerOBJ and chargerDAE only set up a
 * loader component that points back here, and chargementFini later sizes the result. importer
 * clones theGameObject quantiteAjout times into objetManager and then destroys the preview. The
 * size fields scale the preview relative to GizmoSelect.dimDepart, so that value must be set
 * before any size edit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using System.IO;

public class ImportGeneric : MonoBehaviour {
	/// <summary>
	/// Only _Models leads to listing and loading here; _Texture only fills the extension filter,
	/// and no branch tests _Gobos.
	/// </summary>
	public enum TypeImport{_Texture,_Models,_Gobos}
	public TypeImport typeImport;
	/// <summary>
	/// Folder shown in the browser; every navigation method updates it together with strPath so
	/// that file names resolve against the same folder.
	/// </summary>
	public DirectoryInfo directoryInfo;
	public GameObject gaoFichier,prefabBoutonForFichier;
	public Scrollbar scrollFichier;
	public GameObject gaoDossier,prefabBoutonForDossier;
	public Scrollbar scrollDossier;

	/// <summary>
	/// Copied from strPath when model browsing starts; charger loads from this value, not from its
	/// argument.
	/// </summary>
	private string path;
	public Material texPreviewForTexture;
	public Material texPreviewForModels;
	public GameObject cible;
	public List<string> listeExtension;
	/// <summary>
	/// Holds only the folder buttons made by ajouterButton; file buttons are not recorded here and
	/// are removed by ViderListeDossier instead.
	/// </summary>
	private  List<GameObject> listeBouton=new List<GameObject>();
	public Texture2D thetexture;
	public ReglageScene regScene;
	public GameObject theGameObject;
	public ObjectManager objetManager;
	public GameObject prefabMesh;
	public Camera cameraPreview;
	public bool chargerOk;
	public float angle,vitesse=5f;
	public GameObject spriteChargement;
	public bool chargementEnCours;
	/// <summary>
	/// Number of copies importer creates; it is set back to 1 after every import attempt that
	/// reaches the end of importer.
	/// </summary>
	public int quantiteAjout=1;
	public List<GameObject> listePrefab;
	public List<GameObject> listeObjetInterne;
	public GameObject prefabDisqueDur;
	public GameObject gaoPanel;
	public RectTransform rectDD;
	public InputField nbElement;
	public InputField dimX;
	public InputField dimY;
	public InputField dimZ;
	public RectTransform RectDossier,RectFichier;
	public ResizeScrollBar scrollResizeDossier,scrollResizeFichier;
	public Toggle isEmitter;

	public string[] nametex3D;
	public OBJ ObjScript;

	private DAE DaeScript;
	public ZoomForPreview zooom;
	/// <summary>
	/// Scale given to primitives by the Create methods; initScale resets it to (1,1,1), and
	/// modifierScale overwrites it with the typed sizes.
	/// </summary>
	public Vector3 dim=new Vector3(1.0f,1.0f,1.0f);
	//------------------- Chargement -----------------

	public string strPath=string.Empty;
	public float vitesseRot=1f;
	public float angleX,angleY;
	public GameObject fenetreDemo;

	/// <summary>
	/// On the macOS player one more "/.." is inserted, so the folder resolves one level higher than
	/// on other platforms; for example, a data path of "/X/App/Contents" gives
	/// "/X/App/Contents/../../System/Objects3D/", which is "/X/System/Objects3D/". Zooming stays
	/// off until modifierAlpha shows a preview.
	/// </summary>
	public void OnEnable(){
		string strTemp = string.Empty;
		if (Application.platform == RuntimePlatform.OSXPlayer) {
			strTemp = "/..";
		}
		strPath=Application.dataPath+strTemp+"/../System/Objects3D/";
		zooom.actif2 = false;
	}
	/// <summary>
	/// With strPath empty, a load started before OnEnable runs again resolves the bare file name
	/// against the process working directory.
	/// </summary>
	public void OnDisable(){
		strPath=string.Empty;
	}
	/// <summary>
	/// Removes the folder buttons of the last listing and refills the extension filter for the
	/// current typeImport. This must happen before the listing, because UpdateListe filters files
	/// against listeExtension. It then adds one button per logical drive.
	/// </summary>
	public void afficherImporter(){
		foreach (GameObject g in listeBouton) {
			DestroyImmediate(g);
		}
		listeBouton.Clear();
		listeExtension.Clear();
		remplirListe();
		createDisqueDur();
	}
	/// <summary>
	/// In _Models mode it also points the browser at strPath and lists it. In _Texture mode only
	/// the filter is filled, so nothing is listed until a navigation call.
	/// </summary>
	private void remplirListe(){
		

		if (typeImport==TypeImport._Texture) {
			listeExtension.Add(".png");
			listeExtension.Add(".jpg");
			listeExtension.Add(".jpeg");
			listeExtension.Add(".giff");
			listeExtension.Add(".bmp");
			listeExtension.Add(".dds");
		}
		if (typeImport == TypeImport._Models) {
			listeExtension.Add(".obj");
			listeExtension.Add(".dae");
		    path=strPath;
			directoryInfo = new DirectoryInfo(strPath);
			UpdateListe();
		}

	}
	/// <summary>
	/// The new button gets s as both its label and its GameObject name. AllerA reads the name to
	/// build the path, so the two must stay equal to the folder name. The click handler captures
	/// this button. The nomFonction argument is not read.
	/// </summary>
	private void ajouterButton(string s,GameObject prefab,GameObject parent,string nomFonction,float h){
		GameObject temp=(GameObject)Instantiate(prefab);
		listeBouton.Add(temp);
		temp.name=s;
		temp.transform.SetParent(parent.transform,false);
		temp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		Text txt=temp.GetComponentInChildren<Text>();
		temp.GetComponent<RectTransform> ().anchoredPosition=new Vector2(0,h);
		txt.text=s;
		var bouton=temp.GetComponent<Button>();
		UnityEngine.Events.UnityAction act=()=>{
			AllerA(temp);
		};
		bouton.onClick.AddListener(act);
	}
	/// <summary>
	/// Placed under gaoDossier, like the folders, so files continue the same column below them. A
	/// click hands the button (its name is the file name) to chargement.
	/// </summary>
	private void ajouterButtonFichier(string s,float h){
		GameObject temp=(GameObject)Instantiate(prefabBoutonForFichier);
		temp.name=s;
		temp.transform.SetParent(gaoDossier.transform,false);
		temp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		Text txt=temp.GetComponentInChildren<Text>();
		temp.GetComponent<RectTransform> ().anchoredPosition=new Vector2(0,h);
		txt.text=s;
		var bouton=temp.GetComponent<Button>();
		UnityEngine.Events.UnityAction act=()=>{
			chargement(temp);
		};
		bouton.onClick.AddListener(act);
	}
	/// <summary>
	/// Drive buttons are laid out in a row: the first is at x = 2 and each next one is 35 further
	/// (2, 37, 72, …), while rectDD grows 32 wide per drive. Backslashes in the name become
	/// slashes, for example "C:\" becomes "C:/", which AllerRacine then uses as the path.
	/// </summary>
	public void createDisqueDur(){
		float startPos=2.0f;
		foreach (string s in Directory.GetLogicalDrives()) {
			var temp=(GameObject)Instantiate(prefabDisqueDur);
			temp.transform.SetParent(gaoPanel.transform,false);
			temp.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			Text txt=temp.GetComponentInChildren<Text>();
			temp.GetComponent<RectTransform> ().anchoredPosition=new Vector2(startPos,0);
			rectDD.sizeDelta+=new Vector2(32.0f,0);
			temp.name=s.Replace("\\","/");
			txt.text=s;
			var bouton=temp.GetComponent<Button>();
			UnityEngine.Events.UnityAction act=()=>{
				AllerRacine(temp);
			};
			bouton.onClick.AddListener(act);
			startPos+=35;
		}
	}
	/// <summary>
	/// Rows are 25 apart. h starts at -25, folders are placed first, and files continue from where
	/// the folders stopped; with 3 folders the first file sits at h = -100. The content height
	/// grows by 25 per row, starting from the 25 that ViderListeDossier sets.
	/// </summary>
	public void UpdateListe(){
		ViderListeDossier();
		ViderListeFichier();
		float h=-25.0f;
		foreach (System.IO.DirectoryInfo dd in directoryInfo.GetDirectories()) {
			ajouterButton(dd.Name,prefabBoutonForDossier,gaoDossier,"AllerA",h);
			gaoDossier.GetComponent<RectTransform>().sizeDelta+=new Vector2(0,25);
			h-=25.0f;
		}
		// Setting the value to 1 scrolls the list back to its top after a rebuild.
		scrollDossier.value=1.0f;
		foreach (System.IO.FileInfo ff in directoryInfo.GetFiles()) {
			// An empty extension list lets every file through. Path.GetExtension includes the dot;
			// it is lowered so that "MODEL.OBJ" matches ".obj".
			if (listeExtension.Count==0 || listeExtension.Contains(Path.GetExtension(ff.Name).ToLower())) {
				ajouterButtonFichier(ff.Name,h);
				gaoDossier.GetComponent<RectTransform>().sizeDelta+=new Vector2(0,25);
				h-=25.0f;
			}
		}
		scrollResizeDossier.refresh();
	}
	/// <summary>
	/// Resets the content to 150 by 25 and destroys every child button except the one named
	/// "ButtonParent". That button stays through every rebuild.
	/// </summary>
	private void ViderListeDossier(){
		RectDossier.sizeDelta=new Vector2(150.0f,25.0f);
		Button [] listeButton=gaoDossier.GetComponentsInChildren<Button>();
		foreach (Button b in listeButton) {
			if(!b.name.Equals("ButtonParent"))
				DestroyImmediate(b.gameObject);	
		}
	
	}
	private void ViderListeFichier(){
		RectFichier.sizeDelta=new Vector2(150.0f,0.0f);
		Button [] listeButton=gaoFichier.GetComponentsInChildren<Button>();
		foreach (Button b in listeButton) {
			DestroyImmediate(b.gameObject);
		}
	}
	/// <summary>
	/// Appends the clicked folder name to both the DirectoryInfo and strPath; strPath
	/// ".../Objects3D/" with folder "Chairs" becomes ".../Objects3D/Chairs/". The trailing slash
	/// lets loaders append a file name directly.
	/// </summary>
	public void AllerA(GameObject g){
		string st=directoryInfo.ToString()+"/";
		directoryInfo=new DirectoryInfo(st+g.name);
		strPath+=g.name+"/";
		UpdateListe();
	}
	/// <summary>
	/// strPath takes the drive button's name, such as "C:/", which already ends in a slash.
	/// </summary>
	public void AllerRacine(GameObject g){
		directoryInfo=new DirectoryInfo(g.name);
		strPath=g.name;
		UpdateListe();
	}
	/// <summary>
	/// strPath is not trimmed; "../" is appended instead, so ".../Objects3D/Chairs/../" still names
	/// Objects3D. At a root, Parent is null and neither field changes.
	/// </summary>
	public void AllerParent(){
		if (directoryInfo.Parent!=null) {
			directoryInfo=directoryInfo.Parent;
			strPath+="../";
			UpdateListe();
		}
	}
	/// <summary>
	/// Rebuilds the same default folder as OnEnable and lists it.
	/// </summary>
	public void allerHome(){
		string strTemp = string.Empty;
		if (Application.platform == RuntimePlatform.OSXPlayer) {
			strTemp = "/..";
		}
		strPath=Application.dataPath+strTemp+"/../System/Objects3D/";
		directoryInfo = new DirectoryInfo(strPath);
		UpdateListe();
	}
	/// <summary>
	/// The old preview is destroyed first, so the panel keeps a single preview; outside _Models
	/// mode the click only does that.
	/// </summary>
	public void chargement(GameObject g){
		detruire();

		if (typeImport == TypeImport._Models) {
			chargementGeneric(g.name);
		}
	}

	/// <summary>
	/// Only the text before the first dot is compared, so "Chair.obj" matches an internal object
	/// named "Chair". A name with no dot is compared whole.
	/// </summary>
	private bool IsInterne(string name){
		string [] tabName=name.Split('.');
		foreach (GameObject g in listeObjetInterne) {
			if (g.name.Equals(tabName[0]) ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The file loaders run only for a name that is not internal and exists under strPath. Any
	/// other name, including a missing file, goes to chargementInterne. Formats are matched by the
	/// extension appearing anywhere in the lower-cased name.
	/// </summary>
	public void chargementGeneric(string name,bool coll = true){
		string strPathName=strPath+name;

		if (!IsInterne(name) && System.IO.File.Exists(strPathName)) {
			if (name.ToLower ().Contains (".obj")) {
					chargerOBJ (name, coll);
				}
			if (name.ToLower ().Contains (".dae")) {
					chargerDAE (name, coll);
				}
		} else {
			chargementInterne(name,true);
		}
		
	}
	public void chargementObj(GameObject g){
		chargerOBJ(g.name);
	}


	/// <summary>
	/// Same format dispatch as chargementGeneric, but without the internal-name and file-existence
	/// checks.
	/// </summary>
	public void ChargerObjet3D(string name,bool coll=true){
		if (name.ToLower().Contains(".obj")) {
			chargerOBJ(name,coll);
		}
		if (name.ToLower().Contains(".dae")) {
			chargerDAE(name,coll);
		}
	}

	/// <summary>
	/// When the scene already holds an object whose GizmoSelect.nomObjet equals name, that object
	/// is cloned instead of reading the file again. The clone is reset to the preview spot, scale 1
	/// and no rotation, made opaque and marked ready at once. Otherwise an empty GameObject gets an
	/// OBJ loader aimed at strPath + name, and chargerOk stays false here.
	/// </summary>
	public void chargerOBJ(string name,bool coll=true){
		GameObject g=existeDeja(name);
		if (g==null) {
			theGameObject=new GameObject();
            
			theGameObject.name = name;
            theGameObject.AddComponent<TmpTexture>();
            ObjScript = theGameObject.AddComponent<OBJ>();
            ObjScript.objPath =strPath + name;
            ObjScript.gaotmpT=theGameObject;
			ObjScript.MakeCollider = coll;
            ObjScript.SaveToProject=false;
			// Gives the loader a reference back to this panel's GameObject.
			ObjScript.importGeneric=gameObject;
			theGameObject.transform.position=new Vector3(0,-200,0);
		}else{
			theGameObject=(GameObject)Instantiate(g);
			theGameObject.name=name;
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			modifierAlpha(1);
			chargerOk = true;
		}
	}




	/// <summary>
	/// A BoxCollider is added on every call. For OBJ its centre is raised by half the height, so a
	/// size.y of 2 gives a centre y of 1; a DAE supplies its centre itself. dimDepart is taken only
	/// while it is still near zero, so a model cloned from the scene keeps its first reference
	/// size. strPath is then made absolute with Path.GetFullPath and stored on the GizmoSelect.
	/// </summary>
	public void chargementFini(){
		GizmoSelect gs=theGameObject.GetComponent<GizmoSelect>();
		if (gs==null) {
			gs=theGameObject.AddComponent<GizmoSelect>();
		}

		BoxCollider col=theGameObject.AddComponent<BoxCollider>();
		if (col==null) {
			Debug.Log("boxCollider est vraiment null");
		}
		OBJ o=theGameObject.GetComponent<OBJ>();
		if (o == null) {
			DAE d=theGameObject.GetComponent<DAE>();
            if (d != null)
            {
                col.center = d.center;
                col.size = d.size;
            }
		} else {
			col.center=new Vector3(0.0f,o.size.y*0.5f,0.0f);
			col.size=o.size;
		}


		if (gs && col) {
			// The near-zero test treats (0.05, 0.05, 0.05), whose sqrMagnitude is 0.0075, as
			// unset.
			if (gs.dimDepart.sqrMagnitude<0.01f) {
				gs.dimDepart=col.size;
				gs.dimActuel=col.size;
			}
			dimX.text=ConvertisseurManager.Get(gs.dimActuel.x,2);
			dimY.text=ConvertisseurManager.Get(gs.dimActuel.y,2);
			dimZ.text=ConvertisseurManager.Get(gs.dimActuel.z,2);
            strPath = Path.GetFullPath(strPath);
			gs.path=strPath;
			gs.initmaterial();
		}
		modifierAlpha(1);
		chargerOk = true;
	}


	/// <summary>
	/// Needs an exact, whole-name match, unlike IsInterne, which compares only the part before the
	/// first dot.
	/// </summary>
	public GameObject getPrefab(string s){
		foreach (GameObject g in listeObjetInterne) {
			if (g.name.Equals(s)) {
				return g;
			}
		}
		Debug.Log(" je retourne null pour :"+s);
		return null;
	}
	
	/// <summary>
	/// Works like chargerOBJ with a DAE loader; its clone branch does not call modifierAlpha.
	/// </summary>
	public void chargerDAE(string name,bool coll=true){
		GameObject g=existeDeja(name);
		
		if (g==null) {
			theGameObject=new GameObject();
			theGameObject.name=name;
			DaeScript=theGameObject.AddComponent<DAE>();
			DaeScript.importGeneric=gameObject;
            DaeScript.objPath = strPath + name;
            DaeScript.MakeCollider = coll;
            DaeScript.SaveToProject=false;
			theGameObject.transform.position=new Vector3(0,-200,0);

		}else{
			theGameObject=(GameObject)Instantiate(g);
			theGameObject.name=name;

			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}
	}
	/// <summary>
	/// Coroutine version of the size measure. It zeroes each mesh's local rotation for one frame,
	/// reads the mesh bounds, then restores the rotation. Each extreme is the mesh bound times the
	/// child's local scale only, so a child's position is not added. The running extremes start at
	/// ±100000, and a new BoxCollider is added on every run.
	/// </summary>
	public IEnumerator computeBox(){
		Debug.Log(" computeBox ...........");
		float minX=100000.0f;
		float minY=100000.0f;
		float minZ=100000.0f;
		float maxX=-100000.0f;
		float maxY=-100000.0f;
		float maxZ=-100000.0f;
		MeshFilter [] mfilter=theGameObject.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter m in mfilter) {
			Vector3 LocalAngle=m.gameObject.transform.localEulerAngles;
			m.gameObject.transform.localEulerAngles=Vector3.zero;
			yield return new WaitForEndOfFrame();


			// For example, a bounds.min.x of -0.5 on a child with scale.x 2 counts as -1.
			float tmpx=m.sharedMesh.bounds.min.x*m.gameObject.transform.localScale.x;
			float tmpy=m.sharedMesh.bounds.min.y*m.gameObject.transform.localScale.y;
			float tmpz=m.sharedMesh.bounds.min.z*m.gameObject.transform.localScale.z;
			float tmpx2=m.sharedMesh.bounds.max.x*m.gameObject.transform.localScale.x;
			float tmpy2=m.sharedMesh.bounds.max.y*m.gameObject.transform.localScale.y;
			float tmpz2=m.sharedMesh.bounds.max.z*m.gameObject.transform.localScale.z;
			if (minX>tmpx) {
				minX=tmpx;
			}
			if (minY>tmpy) {
				minY=tmpy;
			}
			if (minZ>tmpz) {
				minZ=tmpz;
			}
			if (maxX<tmpx2) {
				maxX=tmpx2;
			}
			if (maxY<tmpy2) {
				maxY=tmpy2;
			}
			if (maxZ<tmpz2) {
				maxZ=tmpz2;
			}

			m.gameObject.transform.localEulerAngles=LocalAngle;
		}
		BoxCollider box=theGameObject.AddComponent<BoxCollider>();
		box.center=new Vector3((minX+maxX)*0.5f,(minY+maxY)*0.5f,(minZ+maxZ)*0.5f);
		box.size=new Vector3(maxX-minX,maxY-minY,maxZ-minZ);
		yield return null;
	}
	/// <summary>
	/// Same measure as computeBox without the rotation reset. It reuses an existing BoxCollider and
	/// seeds the GizmoSelect reference size only while that size is near zero.
	/// </summary>
	private  void getSize(){
		float minX=100000.0f;
		float minY=100000.0f;
		float minZ=100000.0f;
		float maxX=-100000.0f;
		float maxY=-100000.0f;
		float maxZ=-100000.0f;
		MeshFilter [] mfilter=theGameObject.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter m in mfilter) {
			float tmpx=m.sharedMesh.bounds.min.x*m.gameObject.transform.localScale.x;
			float tmpy=m.sharedMesh.bounds.min.y*m.gameObject.transform.localScale.y;
			float tmpz=m.sharedMesh.bounds.min.z*m.gameObject.transform.localScale.z;
			float tmpx2=m.sharedMesh.bounds.max.x*m.gameObject.transform.localScale.x;
			float tmpy2=m.sharedMesh.bounds.max.y*m.gameObject.transform.localScale.y;
			float tmpz2=m.sharedMesh.bounds.max.z*m.gameObject.transform.localScale.z;
			if (minX>tmpx) {
				minX=tmpx;
			}
			if (minY>tmpy) {
				minY=tmpy;
			}
			if (minZ>tmpz) {
				minZ=tmpz;
			}
			if (maxX<tmpx2) {
				maxX=tmpx2;
			}
			if (maxY<tmpy2) {
				maxY=tmpy2;
			}
			if (maxZ<tmpz2) {
				maxZ=tmpz2;
			}
		}

		BoxCollider box = theGameObject.GetComponent<BoxCollider> ();
		if (box == null) {
			box = theGameObject.AddComponent<BoxCollider> ();
		}
		box.center=new Vector3((minX+maxX)*0.5f,(minY+maxY)*0.5f,(minZ+maxZ)*0.5f);
		box.size=new Vector3(maxX-minX,maxY-minY,maxZ-minZ);

		GizmoSelect gs=theGameObject.GetComponent<GizmoSelect>();
		if (gs) {
			if (gs.dimDepart.sqrMagnitude<0.01f) {
				gs.dimDepart=box.size;
				gs.dimActuel=box.size;
			}
		} else {
			Debug.LogWarning(" pas de GizmoSelect sur "+theGameObject);
		}
	}
	/// <summary>
	/// The six built-in names are tested before the underscore is stripped; otherwise
	/// "Plane_Double" would become "PlaneDouble". For other names, underscores and ".dae"/".obj"
	/// are removed, so "Table_Ronde.obj" becomes "TableRonde". That name is looked up first in the
	/// scene, then among the internal prefabs. An unknown name returns with no new preview.
	/// </summary>
	public void chargementInterne(string name,bool coll=true){
        if (name.Equals("Cube") || name.Equals("Cylinder") || name.Equals("Sphere") || name.Equals("Cone")
            || name.Equals("Plane_Double") || name.Equals("pyramide"))
        {
            creationObjet3D(name);
        }
        else
        {
            name = name.Replace("_", string.Empty);

			name=name.Replace(".dae",string.Empty);
			name=name.Replace(".obj",string.Empty);
			GameObject g=existeDeja(name);
			if (g==null) {
				GameObject prefab=getPrefab(name);
				if(prefab==null){
					return;
				}
				theGameObject=(GameObject)Instantiate(prefab);
				theGameObject.name=name;

				GizmoSelect gs=theGameObject.GetComponent<GizmoSelect>();
				if (gs==null) {
					gs=theGameObject.AddComponent<GizmoSelect>();
				}
				// With coll false no measure runs, so the collider read next must come from the
				// prefab itself.
				if(coll)
					getSize();

				BoxCollider col=theGameObject.GetComponent<BoxCollider>();

				// The prefab is lowered by its collider centre so the box centre lands at y =
				// -200; a centre y of 0.5 gives a position y of -200.5.
				float srcY=col.center.y;
				theGameObject.transform.position=new Vector3(0,-200-srcY,0);
				chargerOk = true;
			}else{
				theGameObject=(GameObject)Instantiate(g);
				theGameObject.name=name;
				theGameObject.transform.position=new Vector3(0,-200,0);
				theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
				theGameObject.transform.rotation=Quaternion.identity;
				chargerOk = true;
			}

			GizmoSelect gs2=theGameObject.GetComponent<GizmoSelect>();
			if (gs2) {
				dimX.text=ConvertisseurManager.Get(gs2.dimActuel.x,2);
				dimY.text=ConvertisseurManager.Get(gs2.dimActuel.y,2);
				dimZ.text=ConvertisseurManager.Get(gs2.dimActuel.z,2);
			}
			modifierAlpha(1);
        }
	}

	//---------------------------- MODIFICATION D'ALPHA ------------------------------------------
	public void modifierAlpha(float val){
		zooom.actif2 = true;
		ReinitCam();
		MeshRenderer [] listeMesh=theGameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in listeMesh){
			foreach(Material m in mr.materials){
				if (!m.shader.name.Contains("Transparent")) {
					Color c=m.color;
					c.a=val;
					m.color=c;
				}
			}
		}
	}

	//-------------------------- GENERATION OBJET INTERNE ----------------------------------------
	public void creationObjet3D(string name){
		if (name.Equals("Cube")) {
			theGameObject=(GameObject)Instantiate(listePrefab[0]);
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}
		if (name.Equals("Sphere")) {
			theGameObject=(GameObject)Instantiate(listePrefab[1]);
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}
		if (name.Equals("Cylinder")) {
			theGameObject=(GameObject)Instantiate(listePrefab[2]);
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}
		if (name.Equals("Cone")) {
			theGameObject=(GameObject)Instantiate(listePrefab[3]);
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}
        if (name.Equals("pyramide"))
        {
            CreatePyramide(4);
            theGameObject.transform.position = new Vector3(0, -200, 0);
            theGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            theGameObject.transform.rotation = Quaternion.identity;
            chargerOk = true;
        }
        if (name.Equals("Plane_Double")) {
			theGameObject=(GameObject)Instantiate(listePrefab[5]);
			theGameObject.transform.position=new Vector3(0,-200,0);
			theGameObject.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			theGameObject.transform.rotation=Quaternion.identity;
			chargerOk = true;
		}


	}




	//----------------------  Dit si l'objet existe deja dans la liste d'objet de la scene ------

	public GameObject existeDeja(string name){
		foreach (GameObject g in objetManager.listeObjets) {
			GizmoSelect gz=g.GetComponent<GizmoSelect>();
			if (gz != null && gz.nomObjet.Equals(name)) {
				return g;
			}
		}
		return null;
	}


	//------  PLACER CAMERA  ---------

	private void PlacerCamera(Vector3 v){
		Debug.Log("obsolete");
		float taille=Mathf.Max(v.x,v.y);
		taille=Mathf.Max(taille,v.z);
		Vector3 pos=new Vector3(0.0f,-200+v.y*0.5f,-10.0f);
		cameraPreview.orthographicSize=taille;
		cameraPreview.gameObject.transform.localPosition=pos;
		angle=0.0f;
		chargerOk = true;
	}

	//---------- NORMALE CHARGEMENT IMAGE -------------------
	public IEnumerator charger(string nom){
			WWW www = new WWW (path);
			yield return www;
		
		texPreviewForTexture.mainTexture=www.texture;
		texPreviewForTexture.mainTexture.name=path;
	
		yield return null;
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so theGameObject can still be cloned during
	/// the current frame. chargerOk is cleared so the preview counts as not ready.
	/// </summary>
	public void detruire(){
		chargerOk = false;
		if(theGameObject!= null)
			Destroy(theGameObject);
	}

	//-------------------- IMPORTER  ---------------------------------

	public void importer(){
		if (theGameObject == null) {
			return;
		}
		if (typeImport == TypeImport._Models) {
			// With limited at 1 or more there is no count check. Otherwise the current count plus
			// the new copies must fit Limit.nbObjet; 8 objects plus 3 copies against a limit of 10
			// gives 11, which is refused and shows the demo window.
			if (SocketClient.limited >= 1 || (SocketClient.limited <= 0 && objetManager.getNbObjets () + quantiteAjout <= SocketClient.Limit.nbObjet)) {
				// The preview takes the scene's alpha 0 (as GizmoSelect gives non-transparent materials)
				// before cloning, so the copies inherit it.
				modifierAlpha (0);
				Vector3 offsetBbox=Vector3.zero;
				// detruire runs inside the loop, but destruction is deferred to the end of the
				// frame, so later iterations can still clone theGameObject.
				for (int i = 0; i < quantiteAjout; i++) {
					GameObject g = (GameObject)Instantiate (theGameObject);
					BoxCollider box=g.GetComponent<BoxCollider>();
					if(box==null){
						box=g.AddComponent<BoxCollider>();
					}
					Vector3 dimBox=box.size;
					Vector3 center=box.center;
					g.name = theGameObject.name;
					g.transform.localScale=theGameObject.transform.localScale;
					// Lifts each copy by half its box height minus the box centre; a centre of 0
					// with a height of 2 gives 1, and a centre of 1 with a height of 2 gives 0.
					offsetBbox.y=-center.y+dimBox.y*0.5f;
					// The texture paths are written onto the copy before objetManager receives it.
					initTexture(g);
					if(isEmitter.isOn)
						objetManager.AjouterProjecteur(g,false,false);
					else
					    objetManager.ImporterNewObjet(g, offsetBbox);
					detruire();
					// Copies are laid out side by side along X, spaced by the box width times
					// the scale; with a width of 2 and a scale of 1.5, each step is 3.
					offsetBbox.x+=dimBox.x*g.transform.localScale.x;
				}
			} else {
				Debug.Log("==> limited nbobjet ");
				if (fenetreDemo)
					fenetreDemo.SetActive(true);

			}
	    }
		quantiteAjout=1;
		nbElement.text="1";
		objetManager.DeSelectionner();
	}
	public void initTexture(GameObject objet){
		GizmoSelect gs=objet.GetComponent<GizmoSelect>();
		if (objet.name.ToLower().Contains(".obj")) {
			// Only the loader of the current preview lists its textures; a copy of a model already in the
			// scene keeps the names copied with it.
			if (ObjScript != null && ObjScript.gameObject == theGameObject && ObjScript.strTextures != null) {
				gs.nametexture= new string[ObjScript.strTextures.Length];
				for (int i=0; i<ObjScript.strTextures.Length; i++) {
					string noFile=ObjScript.strTextures[i].Replace("file://",string.Empty);
					string nameTex=Path.GetFullPath(noFile);
					gs.nametexture[i]=nameTex;
				}
			}
		}
		if (objet.name.ToLower().Contains(".dae")) {
			if (DaeScript != null && DaeScript.strTextures != null) {
				gs.nametexture = new string[DaeScript.strTextures.Length];
				for (int i=0;i<DaeScript.strTextures.Length;i++) {
						string s=Path.GetFullPath(DaeScript.strTextures[i]);
					Debug.Log(" texture name : " + s);
	                    gs.nametexture [i] =s;
				}
			}
		} 
	}




	//------------------------ CREATION ---------------------
	public void CreateCube(){
		detruire();
		typeImport=TypeImport._Models;
		initScale();
		theGameObject=(GameObject)Instantiate(listePrefab[0]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		modifierAlpha(1);
	}
	public void CreateCylindre(){
		detruire();
		typeImport=TypeImport._Models;
		theGameObject=(GameObject)Instantiate(listePrefab[2]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		initScale();
		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		modifierAlpha(1);
	}
	public void CreateSphere(){
		detruire();
		typeImport=TypeImport._Models;
		theGameObject=(GameObject)Instantiate(listePrefab[1]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		initScale();
		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		modifierAlpha(1);
	}
	/// <summary>
	/// A GizmoSelect is added and getSize runs, so dimDepart is measured before the size fields
	/// divide by it.
	/// </summary>
	public void CreatePlan(){
		detruire();
		typeImport=TypeImport._Models;
		theGameObject=(GameObject)Instantiate(listePrefab[5]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		initScale();

		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		theGameObject.AddComponent<GizmoSelect>();
		getSize();
		modifierAlpha(1);
	}
	public void CreateCone(){
		detruire();
		typeImport=TypeImport._Models;
		theGameObject=(GameObject)Instantiate(listePrefab[3]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		initScale();
		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		theGameObject.AddComponent<GizmoSelect>();
		getSize();
		modifierAlpha(1);
	}
	public void CreatePyramide(){
		detruire();
		typeImport=TypeImport._Models;

		theGameObject=(GameObject)Instantiate(listePrefab[4]);
		theGameObject.transform.position=new Vector3(0,-200,0);
		initScale();
		theGameObject.transform.localScale=dim;
		theGameObject.transform.rotation=Quaternion.identity;
		chargerOk = true;
		theGameObject.AddComponent<GizmoSelect>();
		getSize();
		modifierAlpha(1);
	}


	/// <summary>
	/// Builds a cone mesh whose top radius is 0, so every top point is the apex; with 4 sides it is
	/// a square pyramid. The 20 vertices for 4 sides are: 0, the bottom centre; 1–4, the bottom rim
	/// at 90° steps ending at 360°; 5, the apex centre; 6–9, the top rim; 10–17, four top/bottom
	/// pairs for the walls starting at angle 0; and 18–19, a copy of the first pair that closes the
	/// seam with its own UV.
	/// </summary>
	public void CreatePyramide(int sides){
		
		theGameObject=new GameObject("pyramide");
		theGameObject.AddComponent<MeshRenderer>();
		BoxCollider box=theGameObject.AddComponent<BoxCollider>();
		box.size=new Vector3(1.0f,1.0f,1.0f);
		MeshFilter mf=theGameObject.AddComponent<MeshFilter>();
		Mesh m=mf.mesh;
		m.Clear();
		float radius=1f;
		float bottomradius=1f;
		float topradius=0f;
		int noSides=sides;		// nombre de triangle en partant du centre
		int heightSegments = 1;	// nb ligne de quad sur la hauteur
		int nbBase=noSides+1;
		// For 4 sides: 5 + 5 + 4·2 + 2 = 20 vertices.
		int vsize=nbBase+nbBase+heightSegments*noSides*2+2;
		
		Vector3[] vertices=new Vector3[vsize];
		int vert = 0;
		float _2pi = Mathf.PI * 2f;
		int k=0;
		// bas cone
		vertices[vert++] = new Vector3( 0f, 0f, 0f );
		while( vert <= noSides ) {
			float rad = (float)vert / (float)noSides * _2pi;
			vertices[vert] = new Vector3( Mathf.Cos (rad) * bottomradius, 0f, Mathf.Sin (rad) * bottomradius );
			vert++;
		}
		//haut cone
		vertices[vert++] = new Vector3( 0f, radius, 0f );
		while( vert <= noSides*2+1 ) {
			float rad = (float)(vert-noSides-1) / (float)noSides * _2pi;
			vertices[vert] = new Vector3( Mathf.Cos (rad) * topradius, radius, Mathf.Sin (rad) * topradius );
			vert++;
		}
		k=0;
		while( vert <= vertices.Length - 4 ) {
			float rad = (float)k / (float)noSides * _2pi;
			
			vertices[vert]=new Vector3(Mathf.Cos (rad) * topradius, radius, Mathf.Sin (rad) * topradius);
			vertices[vert+1]  = new Vector3( Mathf.Cos (rad) * bottomradius, 0, Mathf.Sin (rad) * bottomradius );
			
			vert+=2;
			k++;
		}
		// The seam pair repeats the positions of the first wall pair, at indices noSides*2+2 and
		// noSides*2+3, so the wall UVs can run from u = 0 to u = 1.
		vertices[vert] = vertices[noSides * 2 + 2];
		vertices[vert + 1] = vertices[noSides * 2 + 3];
		
		Vector3[] normales = new Vector3[vertices.Length];
		vert = 0;
		while( vert <= noSides ) {
			normales[vert++] = Vector3.down;
		}
		while( vert <= noSides*2+1 ) {
			normales[vert++] = Vector3.up;
		}
		k=0;
		while( vert <= vertices.Length - 4 ) {
			float rad = (float)k / (float)noSides * _2pi;
			float cos = Mathf.Cos( rad );
			float sin = Mathf.Sin( rad );
			normales[vert] = new Vector3( cos, 0f, sin );
			normales[vert + 1] = normales[vert];
			vert += 2;
			k++;
		}
		normales[vert] = normales[noSides * 2 + 2];
		normales[vert + 1] = normales[noSides * 2 + 3];
		
		Vector2[] uv= new Vector2[vertices.Length];
		int uvcount = 0;
		
		// Disc UVs lie inside a circle centred at (0.5, 0.5) with radius 0.5; a vertex at angle 0
		// maps to (1, 0.5).
		uv[uvcount++] = new Vector2( 0.5f, 0.5f );
		while( uvcount <= noSides ) {
			float rad = (float)uvcount / (float)noSides * _2pi;
			uv[uvcount] = new Vector2( Mathf.Cos (rad) * .5f + .5f, Mathf.Sin (rad) * .5f + .5f );
			uvcount++;
		}
		uv[uvcount++] = new Vector2( 0.5f, 0.5f );
		while( uvcount <= noSides*2+1 ) {
			float rad = (float)uvcount / (float)noSides * _2pi;
			uv[uvcount] = new Vector2( Mathf.Cos (rad) * .5f + .5f, Mathf.Sin (rad) * .5f + .5f );
			uvcount++;
		}
		int v=0;
		while( uvcount <= uv.Length-4 ) {
			// Wall UVs step u by 1/noSides (0, 0.25, 0.5, 0.75 for 4 sides), with v = 1 at the top
			// and v = 0 at the bottom.
			float t = (float)v / (float)noSides;
			uv[uvcount] = new Vector3( t, 1f );
			uv[uvcount + 1] = new Vector3( t, 0f );
			uvcount += 2;
			v++;
		}
		uv[uvcount] = new Vector2( 1f, 1f );
		uv[uvcount + 1] = new Vector2( 1f, 0f );
		
		int nbTriangles=noSides+noSides+noSides*2;

		int [] Triangle=new int[nbTriangles*3+3];
		
		int i = 0;
		int idx = 0;
		
		// bas
		while( i < noSides-1 ) {
			Triangle[idx]=0;//c
			Triangle[idx+1]=i+1;
			Triangle[idx+2]=i+2;
			i++;
			idx+=3;
		}
		Triangle[idx]=0;
		Triangle[idx+1]=i+1;
		Triangle[idx+2]=1;
		i++;
		idx+=3;
		
		// haut
		while( i < noSides*2 ) {
			Triangle[idx]=i+2;
			Triangle[idx+1]=i+1;
			Triangle[idx+2]=nbBase;
			i++;
			idx+=3;
		}
		Triangle[idx]=nbBase+1;
		Triangle[idx+1]=i+1;
		Triangle[idx+2]=nbBase;
		i++;idx+=3;
		i++;
		// quad autour
		while( i <= nbTriangles ) {
			Triangle[idx]=i+2;
			Triangle[idx+1]=i+1;
			Triangle[idx+2]=i;
			
			i++;
			idx+=3;
			
			Triangle[idx]=i+1;
			Triangle[idx+1]=i+2;
			Triangle[idx+2]=i;
			
			i++;
			idx+=3;
		}
				
		m.vertices = vertices;
		m.normals = normales;
		m.uv=uv;
		m.triangles = Triangle;
		// Bounds are recalculated after the triangles are set.
		m.RecalculateBounds();
		m.Optimize();
	}

	/// <summary>
	/// Reads the field first so typed text counts; "4" becomes 5 and is written back. Text that
	/// does not parse leaves both the count and the field unchanged.
	/// </summary>
	public void AjouterQuantite(){
		int nb=0;
		bool res=int.TryParse(nbElement.text,out nb);
		if (res) {
			quantiteAjout=nb;
			quantiteAjout++;
			nbElement.text=quantiteAjout.ToString();
		}
	}
	/// <summary>
	/// Does not go below 1: "1" stays 1. Parsed text of 0 or less is copied into quantiteAjout
	/// unchanged.
	/// </summary>
	public void retirerQuantite(){
		int nb=0;
		bool res=int.TryParse(nbElement.text,out nb);
		if (res) {
			quantiteAjout=nb;
			if(quantiteAjout>1){
				quantiteAjout--;
				nbElement.text=quantiteAjout.ToString();
			}
		}
	}
	/// <summary>
	/// Takes any parsed integer, including 0 or a negative number; text that does not parse leaves
	/// quantiteAjout as it was.
	/// </summary>
	public void UpdateQuantite(){
		int nb=1;
		bool res=int.TryParse(nbElement.text,out nb);
		if (res) {
			quantiteAjout=nb;
		}
	}
	//----------------- Gestion du rescale  ------------------

	public void initScale(){
		dimX.text=ConvertisseurManager.Get(1.0f,1);
		dimY.text=ConvertisseurManager.Get(1.0f,1);
		dimZ.text=ConvertisseurManager.Get(1.0f,1);
		dim=new Vector3(1.0f,1.0f,1.0f);
	}
	/// <summary>
	/// Applies only when the InputFieldEvent either does not require focus or currently has it. The
	/// scale is the converted value over dimDepart: with dimDepart.x 2, a value of 3 gives a
	/// scale.x of 1.5, and dimActuel.x records 3.
	/// </summary>
	public void modifierSizeX(){
		InputFieldEvent ifc=dimX.gameObject.GetComponent<InputFieldEvent>();
		if (!ifc.necessiteFocus || (ifc.necessiteFocus && ifc.focus)) {
			float nb = 0;
			bool res = float.TryParse(dimX.text, out nb);
			if (res) {
				nb = ConvertisseurManager.Convert(nb);
				Vector3 depart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				theGameObject.transform.localScale = new Vector3(nb / depart.x, theGameObject.transform.localScale.y, theGameObject.transform.localScale.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.x = nb;
			}
		}
	}

	public void modifierSizeY(){
		InputFieldEvent ifc=dimY.gameObject.GetComponent<InputFieldEvent>();
		if (!ifc.necessiteFocus || (ifc.necessiteFocus && ifc.focus)) {
			float nb = 0;
			bool res = float.TryParse(dimY.text, out nb);
			if (res) {
				nb = ConvertisseurManager.Convert(nb);
				Vector3 depart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, nb / depart.y, theGameObject.transform.localScale.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.y = nb;
			}
		}
	}

	public void modifierSizeZ(){
		InputFieldEvent ifc=dimZ.gameObject.GetComponent<InputFieldEvent>();
		if (!ifc.necessiteFocus || (ifc.necessiteFocus && ifc.focus)) {
			float nb = 0;
			bool res = float.TryParse(dimZ.text, out nb);
			if (res) {
				nb = ConvertisseurManager.Convert(nb);
				Vector3 depart = theGameObject.GetComponent<GizmoSelect>().dimDepart;
				theGameObject.transform.localScale = new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, nb / depart.z);
				theGameObject.GetComponent<GizmoSelect>().dimActuel.z = nb;
			}
		}
	}

	/// <summary>
	/// The value must be above 0.1 after conversion, so it stays positive: 0.15 goes to 0.05 and
	/// 0.1 is left alone. Unlike modifierSizeX, no focus check is made, and the field is rewritten
	/// with the new value.
	/// </summary>
	public void modifierSizeXmoins(){
		float nb=0;
		bool res=float.TryParse(dimX.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res && nb>0.1f) {
			nb-=0.1f;
			dimX.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(nb/depart.x,theGameObject.transform.localScale.y,theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.x=nb;
		}
	}
	/// <summary>
	/// Adds 0.1 with no upper bound: 1.0 becomes 1.1, and the scale is that value over dimDepart.x.
	/// </summary>
	public void modifierSizeXplus(){
		float nb=0;
		bool res=float.TryParse(dimX.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res) {
			nb+=0.1f;
			dimX.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(nb/depart.x,theGameObject.transform.localScale.y,theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.x=nb;
		}
	}
	public void modifierSizeYmoins(){
		float nb=0;
		bool res=float.TryParse(dimY.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res && nb>0.1f) {
			nb-=0.1f;
			dimY.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(theGameObject.transform.localScale.x, nb/depart.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.y=nb;
		}
	}
	public void modifierSizeYplus(){
		float nb=0;
		bool res=float.TryParse(dimY.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res) {
			nb+=0.1f;
			dimY.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(theGameObject.transform.localScale.x, nb/depart.y, theGameObject.transform.localScale.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.y=nb;
		}
	}
	
	public void modifierSizeZmoins(){
		float nb=0;
		bool res=float.TryParse(dimZ.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res && nb>0.1f) {
			nb-=0.1f;
			dimZ.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, nb/depart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.z=nb;
		}
	}
	public void modifierSizeZplus(){
		float nb=0;
		bool res=float.TryParse(dimZ.text,out nb);
		nb=ConvertisseurManager.Convert(nb);
		if (res) {
			nb+=0.1f;
			dimZ.text=ConvertisseurManager.Get(nb,2);
			Vector3 depart=theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(theGameObject.transform.localScale.x, theGameObject.transform.localScale.y, nb/depart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel.z=nb;
		}
	}
	/// <summary>
	/// Sets all three axes at once, without ConvertisseurManager.Convert, and also stores the sizes
	/// in dim. Typed 2, 1, 1 with a dimDepart of (1, 0.5, 1) gives a scale of (2, 2, 1). Nothing
	/// changes unless all three fields parse.
	/// </summary>
	public void modifierScale(){
		float x,y,z;
		bool res1=float.TryParse(dimX.text,out x);
		bool res2=float.TryParse(dimY.text,out y);
		bool res3=float.TryParse(dimZ.text,out z);
		if (res1 && res2 && res3) {
			dim=new Vector3(x,y,z);
			Vector3 depart= theGameObject.GetComponent<GizmoSelect>().dimDepart;
			theGameObject.transform.localScale=new Vector3(x/depart.x,y/depart.y,z/depart.z);
			theGameObject.GetComponent<GizmoSelect>().dimActuel=dim;
		}
	}
	//------------ camera preview ----------------------

	public void TournerCamHaut(){
		// Each call orbits the camera around the preview spot (0, -200, 0) by vitesseRot × 0.05
		// degrees, which is 0.05° with the default speed. Haut and Bas use opposite signs on the
		// same axis.
		angleX=-vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0.0f,-200 ,-0.0f),Vector3.left,angleX);
	}
	public void TournerCamDroite(){
		angleY=-vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0.0f,-200 ,-0.0f),Vector3.up,angleY);
	}
	public void TournerCamBas(){
		angleX=vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0.0f,-200 ,-0.0f),Vector3.left,angleX);
	}
	public void TournerCamGauche(){
		angleY=vitesseRot*0.05f;
		cameraPreview.transform.RotateAround(new Vector3(0.0f,-200 ,-0.0f),Vector3.up,angleY);
	}
	public void ReinitCam(){
		// Places the camera 0.5 above and 3 behind the preview spot and tilts it 10° down;
		// modifierAlpha calls this for each new preview.
		cameraPreview.transform.localPosition=new Vector3(0, -199.5f,  -3.0f);
		cameraPreview.transform.localRotation=Quaternion.Euler(new Vector3(10.0f,0.0f,0.0f));
	}
}
