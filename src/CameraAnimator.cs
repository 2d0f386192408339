/*
 * Records a list of camera key poses, shows each one as a thumbnail in a horizontal UI strip, and
 * plays Camera.main back through them. Adding a key runs the updateImage coroutine, which stores
 * the current pose and two durations read from the input fields, grabs a screenshot through
 * capture, and appends matching entries to listeKey and listeUIkey. The two lists must keep the
 * same length and order, because an index into one is used on the other. decalx tracks the next
 * free x position in the strip. Play starts the moving coroutine by name, and Play, Stop and
 * reinit stop it by that same name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CameraAnimator : MonoBehaviour
{
	public captureEcran capture;
	//1 . recuperer les positions de key 
	public List<TransfoCam> listeKey ;
	/// <summary>
	/// Thumbnails in the same order as listeKey; element i displays key i.
	/// </summary>
	public List<GameObject> listeUIkey ;

	Vector3 positionDepart;
	Vector3 positionDestination ;
	
	Quaternion rotationDepart;
	Quaternion rotationDestination ;
	
	public float temps;
	public float progress;
	public bool loop=false;
	public Toggle toggleBoucle;
	
	public bool enregistrement = false;
	public Toggle toggleEnreg;

	public bool MovingEnCours = false;
	public GameObject prefabInfosCam;
	
	public GameObject parentForInfos;
	public InputField inputDuree;
	public InputField inputAttente;
	
	private float decalx = 0f;
	public GameObject panelCamera;
	public ResizeScrollBar scroll;
	/// <summary>
	/// Index of the key playback is heading toward; capturer works on the key before it, wrapping
	/// to the last key when this is 0.
	/// </summary>
	private int indiceCourant=0;
	/// <summary>
	/// -1 means no key is selected, and ModifierDuree and ModifierAttente then do nothing.
	/// </summary>
	public int indiceSelected=-1;
	public GameObject buttonAnimation;
	public GameObject  buttonAnimation2;
	public SceneManager sceneManag;
	public Button buttonAdd;
 
	public Image buttonPlay;
	public Sprite imageStop;
	public Sprite imagePlay;

	public GameObject camSelected;
	/// <summary>
	/// Multiplies elapsed time in moving: at 1 playback runs normally and at 0 the current
	/// transition freezes. Pause switches between the two.
	/// </summary>
	public float speed=1.0f;
	public Texture2D texDefault;
	public ScreenshotMovie movie;
	public FFMpeg videoCapturer;
	/// <summary>
	/// Left margin used by refreshIndice and replacerUI to lay out slots. chargerKey, updateImage
	/// and AjouterElementUI start from decalx instead, which reinit resets to 0.
	/// </summary>
	private int decal = 5;
	void Start ()
	{
		listeKey = new List<TransfoCam> ();
		listeUIkey = new List<GameObject> ();
		scroll.refresh();
	}

	public void LateUpdate()
	{
		if (Input.GetKeyDown (KeyCode.Space) && sceneManag.clavierActif) {
			Play();
		} 
	}
	 
	public void reinit()
	{ 
		// Stop runs first so that a running playback coroutine is halted before the lists it
		// indexes are cleared.
		Stop ();
		camSelected.SetActive(false);
		foreach (GameObject go in listeUIkey)
		{
			DestroyImmediate(go);
		}
		listeKey.Clear ();
		listeUIkey.Clear ();
		indiceSelected=-1;
		indiceCourant=0;
		decalx = 0f;
		// Shrinks the strip content back to zero width, keeping the height of 140, before the
		// scroll bar is refreshed.
		parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2 (decalx,140);
		scroll.refresh();
		buttonPlay.sprite=imagePlay;
	}

	public void afficherCameraAnimator()
	{
		panelCamera.SetActive(!panelCamera.activeSelf);
		panelCamera.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,70F+sceneManag.decalageBarreEtat);		
			
			
			// Opening the panel also closes the object panel and the scene through sceneManag.
			// Closing it only hides it.
			if(panelCamera.activeSelf)
			{ 
				sceneManag.CacherPanelObjet();
				sceneManag.FermerScene();
			}
		
		
	}
	
	public void cacherCameraAnimator()
	{
		if(panelCamera.activeSelf)
		{
			panelCamera.SetActive(false);
			buttonAnimation.SetActive(false);
			buttonAnimation2.SetActive(false);
		}
	}



	public void Ajouter()
	{
		AjouterPoints ();
	}

	public void Play()
	{ 
		// Acts as a toggle. While already moving, or with fewer than two keys, it falls into the
		// stop branch, which only resets the button state when nothing is playing.
		if(!MovingEnCours && listeKey.Count>1)
		{
			speed=1;

			// Adding keys stays disabled for the whole run. The else branch, Stop and the end of
			// moving each re-enable it.
			buttonAdd.enabled=false;
			StartCoroutine ("moving");
			buttonPlay.sprite=imageStop;
			if(enregistrement)
			{
				// When recording, the panel moves to y = -200 and the movie recording is switched
				// on. Every path that ends recorded playback turns it off and moves the panel back
				// to y = 95.
				panelCamera.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,-200);
				movie.activer(true);
			}
		}
		else
		{
			speed=1;
			
			StopCoroutine ("moving");
			MovingEnCours =false;
			buttonPlay.sprite=imagePlay;
			buttonAdd.enabled=true;
			if(enregistrement)
			{
				movie.activer(false);
				panelCamera.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,95);
			}
		}
	}

	public void Stop()
	{
		if (MovingEnCours) 
		{
			buttonAdd.enabled=true;
			StopCoroutine ("moving");
			MovingEnCours =false;
			if(enregistrement)
			{
				movie.activer(false);
				panelCamera.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,95);
			}
		}
	}

	public void Pause()
	{
		if (MovingEnCours) 
		{	
			// The 0.5 threshold makes Pause flip speed between 0 and 1. Outside playback it does
			// nothing.
			if(speed>0.5f)
			{
				speed=0.0f;
			}
			else
				speed=1;
		}
	}

	public void AjouterPoints()
	{
		StartCoroutine ("updateImage"); 
	}

	public void chargerKey()
	{
		// Builds a strip entry whose TransfoCam keeps its default pose and durations. textureOk is
		// false, so playback captures a thumbnail for this key when it reaches it.
		GameObject uiKey = (GameObject)Instantiate(prefabInfosCam);
		TransfoCam tr=uiKey.AddComponent<TransfoCam>();
		tr.indice = listeKey.Count;
		tr.textureOk=false;
		listeKey.Add (tr);
		
		uiKey.transform.SetParent( parentForInfos.transform,false); 
		uiKey.GetComponent<RectTransform>().anchoredPosition=new Vector2(decalx,-5);
		// Each entry advances decalx by one 105-unit slot, and the content width follows decalx so
		// the scroll range covers every thumbnail.
		decalx += 105f;
		uiKey.GetComponent<InfosCamera>().tr = tr;
		listeUIkey.Add(uiKey);
		parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2 (decalx,140);
		// Read through InfosCamera: a key loaded with the camera panel closed sits in an inactive
		// hierarchy, where GetComponentInChildren finds nothing.
		RawImage im = uiKey.GetComponent<InfosCamera>().image;
		if(im != null)
		{
			im.texture = texDefault;
		}
		scroll.refresh();
	}

	public IEnumerator capturer()
	{
		// moving increments indiceCourant before starting this coroutine, so the key just reached
		// is the one before it. After a loop wrap to 0, that key is the last one.
		int index = indiceCourant-1;
		if(index < 0 )
			index = listeKey.Count-1;
		capture.capturerImage();
		yield return new WaitForSeconds(0.3f);
		// capture.screenShot2 is read only after the 0.3 second wait that follows capturerImage.
		listeKey[index].visu = capture.screenShot2;
		listeKey[index].textureOk = true;
		InfosCamera infos= listeUIkey[index].GetComponent<InfosCamera>();
		// Unity's implicit bool check skips the update when the thumbnail has no InfosCamera.
		if(infos)
		{
			infos.image.texture = listeKey[index].visu;
		}
		yield return null;
	}

	IEnumerator updateImage()
	{

		GameObject uiKey = (GameObject)Instantiate(prefabInfosCam);
		TransfoCam tr=uiKey.AddComponent<TransfoCam>();
		tr.init (Camera.main.transform.position,Camera.main.transform.rotation);
		tr.indice = listeKey.Count;
		
		float duree = 1f;
		// float.TryParse sets the out value to 0 when parsing fails, so an empty or invalid field
		// gives 0 rather than the initial 1 or 0.
		float.TryParse(inputDuree.text,out duree);
		float att = 0f;
		float.TryParse(inputAttente.text,out att);
		tr.TempsTransition = duree;
		tr.TempsAttente = att;
		capture.capturerImage();
		yield return new WaitForSeconds(0.3f);
		tr.visu = capture.screenShot2;
		
		// indice was taken from listeKey.Count before the wait, so it matches the slot that this
		// Add fills.
		listeKey.Add (tr);
		
		uiKey.transform.SetParent( parentForInfos.transform,false); 
		uiKey.GetComponent<RectTransform>().anchoredPosition=new Vector2(decalx,-5);
		decalx += 105f;
		uiKey.GetComponent<InfosCamera>().tr = tr;
		listeUIkey.Add(uiKey);
		parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2 (decalx,140);
		RawImage im = uiKey.GetComponentInChildren<RawImage> ();
		im.texture = tr.visu;
		tr.textureOk=true;
		scroll.refresh();
		
		ConfigManager.modifierScene();
		yield return null;
	}

	public void AjouterPoints(float temps,float attente)
	{
		StartCoroutine ("updateImage"); 
	}
	public void AjouterPoints(float temps,float attente,int index)
	{
		StartCoroutine ("updateImage"); 
	}

	public void RetirerPoints(int indice)
	{
		// Removes the key and its thumbnail at the same index. refreshIndice then renumbers the
		// remaining keys and lays out the strip again from decal, which closes the gap.
		listeKey.RemoveAt (indice);
		Destroy (listeUIkey [indice]);
		listeUIkey.RemoveAt (indice);
		refreshIndice ();
		camSelected.SetActive(false);
		scroll.refresh();
	}
	/// <summary>
	/// Converts an x position inside the strip to a slot index, 105 units per slot; for example x =
	/// 320 gives slot 3. The result is clamped to 0..Count-1, the slot of the last key.
	/// </summary>
	int GetIndexImage(Vector2 pos)
	{
		int indice = (int)(pos.x / 105);
		
		if (indice < 0)
						indice = 0;
		// With no keys, this clamp yields -1.
		if (indice > listeKey.Count-1)
						indice = listeKey.Count-1;

		return indice;
	}
	public void Deplacer(Vector2 posDepart, Vector2 posDest)
	{ 
		int indiceOrigine = GetIndexImage (posDepart);
		//on recalcule en mettant a droite de l'endroit ou on deplace l'image si on deplace a droite
		int indiceDest = GetIndexImage (posDest + new Vector2(-140,0));
		
		// replacerUI must run before the lists are reordered, because it reads listeUIkey in its
		// old order.
		replacerUI( indiceOrigine,  indiceDest);

		// RemoveAt then Insert at indiceDest puts the element in its target slot. For example,
		// moving 1 to 3 in [a,b,c,d] gives [a,c,d,b], which matches the shifts replacerUI applied.
		GameObject go =listeUIkey [indiceOrigine];
		listeUIkey.RemoveAt (indiceOrigine);
		listeUIkey.Insert(indiceDest,go);
		TransfoCam tr = listeKey[indiceOrigine];

		listeKey.RemoveAt (indiceOrigine);
		listeKey.Insert(indiceDest,tr);

		recalculerIndice();
	}
	/// <summary>
	/// Apres avoir change la liste, remet l'index dans les infos de position pour correspondre.
	/// </summary>
	private void recalculerIndice()
	{
		int indice = 0;
		foreach (TransfoCam tr in listeKey) 
		{
			tr.indice = indice;
			indice++;
		}
	}

	private void replacerUI(int origine,int dest)
	{
		RectTransform rect = listeUIkey [origine].GetComponent<RectTransform>();
		// The moved thumbnail goes straight to x = decal + 105 * dest, so dest 2 gives 215. The
		// thumbnails between its old and new slots each shift one slot toward the gap it left.
		rect.anchoredPosition = new Vector2 (decal+(105f*dest), -5f);
		
		if (origine > dest) {
			for (int i=dest; i<origine;i++) {
				RectTransform rect2 = listeUIkey [i].GetComponent<RectTransform>();
				rect2.anchoredPosition+= new Vector2 (105f, 0f);
			}
		}
		if (dest > origine) {
			for (int i=origine+1; i<=dest;i++) {
				RectTransform rect2 = listeUIkey [i].GetComponent<RectTransform>();
				rect2.anchoredPosition+= new Vector2 (-105f, 0f);
			}
		}
	}

	public void AjouterElementUI(TransfoCam tr)
	{

		GameObject uiKey = (GameObject)Instantiate(prefabInfosCam);
		// Builds only the thumbnail for an existing TransfoCam. It neither adds tr to listeKey nor
		// refreshes the scroll, so the caller must keep the lists parallel. Assigning parent keeps
		// the world position, and anchoredPosition overrides it right after.
		uiKey.transform.parent = parentForInfos.transform; 
		uiKey.GetComponent<RectTransform>().anchoredPosition=new Vector2(decalx,-5);
		decalx += 105f;
		uiKey.GetComponent<InfosCamera>().tr = tr;
		listeUIkey.Add(uiKey);
		parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2 (decalx,140);
		RawImage im = uiKey.GetComponentInChildren<RawImage> ();
		im.texture = tr.visu;
	}

	public IEnumerator moving()
	{
		// Needs at least two keys, which Play checks. indiceCourant is the destination of each
		// leg, and the departure pose is copied before the leg starts.
		indiceCourant = 0;

		positionDepart =listeKey[indiceCourant].position;
		rotationDepart =listeKey[indiceCourant].rotation;
		
		activerSelection(indiceCourant);
		indiceCourant++;
		if(!listeKey[indiceCourant-1].textureOk)
			StartCoroutine("capturer");
		
		
		positionDestination =  listeKey[indiceCourant].position;
		rotationDestination =  listeKey[indiceCourant].rotation;

		
		temps = 0;

		
		while(true) 
		{
			MovingEnCours = true; 
			temps += Time.deltaTime * speed;
			// progress is scaled time over the destination key's TempsTransition. A leg into a key
			// with TempsTransition 2 reaches 1 after 2 seconds at speed 1.
			progress = temps/listeKey[indiceCourant].TempsTransition;
			// Lerp and Slerp clamp progress at 1, so a frame that overshoots lands exactly on the
			// key.
			Camera.main.transform.position = Vector3.Lerp(positionDepart,positionDestination,progress);
			Camera.main.transform.rotation = Quaternion.Slerp(rotationDepart,rotationDestination,progress);

			if(progress >= 1)
			{
				// If a later key remains, the coroutine holds for the reached key's TempsAttente
				// and then starts the next leg from it.
				if(indiceCourant < listeKey.Count-1)
				{
					yield return new WaitForSeconds(listeKey[indiceCourant].TempsAttente);
					positionDepart =listeKey[indiceCourant].position;
					rotationDepart =listeKey[indiceCourant].rotation;
					activerSelection(indiceCourant);
					indiceCourant++;
					if(!listeKey[indiceCourant-1].textureOk)
						StartCoroutine("capturer");
					
					
					positionDestination =  listeKey[indiceCourant].position;
					rotationDestination =  listeKey[indiceCourant].rotation;
					temps = 0.0f;
					progress=0.0f;
				}
				else
					if(loop)
				{
					// In loop mode it waits at the last key and then heads back to key 0. The
					// capture check uses the last key because capturer maps index 0 to it.
					yield return new WaitForSeconds(listeKey[indiceCourant].TempsAttente);
					positionDepart =listeKey[indiceCourant].position;
					rotationDepart =listeKey[indiceCourant].rotation;
					activerSelection(indiceCourant);
					indiceCourant=0;
					positionDestination =  listeKey[indiceCourant].position;
					rotationDestination =  listeKey[indiceCourant].rotation;
					temps = 0;
					progress=0;

					if(!listeKey[listeKey.Count-1].textureOk)
						StartCoroutine("capturer");
				}
				else
				{
					// Ends without looping: it clears the running flag and restores the buttons.
					// When recording, it also stops the movie and calls videoCapturer.Encode, the
					// only place Encode is called.
					MovingEnCours = false; 
					activerSelection(indiceCourant);
					indiceCourant=0;
					buttonPlay.sprite=imagePlay;
					buttonAdd.enabled=true;
					
					if(!listeKey[listeKey.Count-1].textureOk)
						StartCoroutine("capturer");
					if(enregistrement)
					{
						movie.activer(false);
						panelCamera.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,95);
						videoCapturer.Encode();
					}
					break;
				}
			}
			yield return null;
		}
		yield return null;
	}

	private void refreshIndice()
	{
		// Places key i at x = decal + 105 * i and leaves decalx at the next free slot. The content
		// width follows.
		decalx = decal;
		for (int i=0; i<listeKey.Count;i++) 
		{
			listeKey[i].indice = i;
			listeUIkey[i].GetComponent<RectTransform>().anchoredPosition=new Vector2(decalx,-5);
			decalx += 105f;
		}
			
		
		parentForInfos.GetComponent<RectTransform>().sizeDelta = new Vector2 (decalx,140);



	}
	public void ModifierDuree()
	{
		if(indiceSelected!=-1 && indiceSelected < listeKey.Count)
		{
			float duree =1.0f;
			// The key's value changes only when TryParse succeeds, so invalid text leaves the
			// stored duration as it was.
			if(float.TryParse(inputDuree.text,out duree))
			listeKey[indiceSelected].TempsTransition = duree;
		}
	}
	public void ModifierAttente()
	{
		if(indiceSelected!=-1 && indiceSelected < listeKey.Count)
		{
			float attente =1.0f;
			if(float.TryParse(inputAttente.text,out attente))
			listeKey[indiceSelected].TempsAttente = attente;
		}
	}

	public void boucler()
	{
		loop = toggleBoucle.isOn;
	}
	public void enregistrer()
	{
		enregistrement = toggleEnreg.isOn;
		
		// Recording forces looping off and locks the toggle. Only the non-looping end of moving
		// encodes the video.
		if(enregistrement)
		{
			toggleBoucle.isOn=false;
		}
		toggleBoucle.interactable = !enregistrement;
	}
	public void activerSelection(int indice)
	{
	if(!camSelected.activeSelf)
		camSelected.SetActive(true);
	
	// Moves the selection marker to the thumbnail's world position and orders it after its
	// siblings.
	camSelected.transform.SetAsLastSibling();
	camSelected.transform.position = listeUIkey[indice].transform.position;
	}
}
