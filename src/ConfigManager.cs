/*
 * Loads and saves the application's settings in a key:value text file beside the program, applies
 * them to the UI, screen, scene and window, and holds back quitting while a scene or patch is
 * unsaved. Awake reads the file into the static infoGlobal dictionary and, only when the file
 * existed, applies it through updateParam; Start then reopens the last scene and patch. SauverINI
 * copies the current state into the same dictionary and rewrites the file, and the quit methods
 * call it. The static unsaved flags and the infosBarre text are shared by the modifier, star and
 * save methods, which put a star after an unsaved name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConfigManager : MonoBehaviour {

	/// <summary>
	/// Settings from 3D.ini keyed by name, with every value kept as a string; recreated by
	/// ChargerINI and written out whole by SauverINI.
	/// </summary>
	public static Dictionary<string,string> infoGlobal;
	
	/// <summary>
	/// Windowed size to return to when leaving fullscreen; set at startup, from the ini in
	/// updateParam, and just before switchFenetre goes fullscreen.
	/// </summary>
	int widthCurrent;
	
	int heightCurrent;

	public int qualite;

	public Slider sliderQualite;

	public LangueManager langManager;
	  
	public Toggle pleinEcran;

	public enum TypeFenetre
	{
		_Fullscreen=0,_Windowed
	};

	public TypeFenetre typefenetre = TypeFenetre._Windowed;

	public MenuBarController menubar;

	public CameraManager camManager;

	public List<Image> listeBackground;

	public bool windowTransparente = true;

	public Toggle transparence;

	public GameObject barreEtat;

	public Toggle toggleBarreEtat;

	public SceneManager sceneManager;

	public GameObject windowConfirmation;

	/// <summary>
	/// Both flags start true, meaning nothing is unsaved; modifierScene and modifierPatch clear
	/// them, sauverScene or sauverPatch set them again, and quitting asks for confirmation while
	/// either is false.
	/// </summary>
	public static bool dejaSauvegarderScene = true;

	public static bool dejaSauvegarderPatch = true;

	/// <summary>
	/// Set only by confirmationQuitterOK or quitterViaSoft; while it is false, OnApplicationQuit
	/// cancels a quit that has unsaved work.
	/// </summary>
	bool allowQuitting;

	public Image[] imageColor;

	/// <summary>
	/// Seconds the confirmation coroutine waits before treating the dialog as cancelled.
	/// </summary>
	public float showSplashTimeout = 25.0f;

	/// <summary>
	/// Status text of the form "scene.csd | patch.cfx", with a star after a name that has unsaved
	/// changes; the static star methods edit it in place.
	/// </summary>
	public static Text infosBarre;

	public GameObject gaoinfosBarre;

	public static bool showAdresse = true;

	public static bool patchAuto = true;

	public ModeManager modemanager;

	public SocketClient client;

	/// <summary>
	/// True only when 3D.ini existed at startup; it gates both updateParam and the reopening of the
	/// last save.
	/// </summary>
	public bool ini3D = false;

	public WindowOnTop window = null;

	public GameObject fenetreTexture;
	


	/// <summary>
	/// infosBarre is bound first because the static status methods use it, and ChargerINI must run
	/// before updateParam, which reads the dictionary it fills. Off the Windows player, window is
	/// cleared, so SauverINI stores no position and positionnerWindow does nothing.
	/// </summary>
	public void Awake()
	{
		infosBarre = gaoinfosBarre.GetComponent<Text>();
		SystemCompatible();
		widthCurrent = Screen.width;
		heightCurrent = Screen.height;
		Screen.SetResolution(widthCurrent, heightCurrent, false);
		ChargerINI();
		if(ini3D==true)
			updateParam();

		if(Application.platform != RuntimePlatform.WindowsPlayer)
			window = null;
	}

	public void SystemCompatible()
	{
		Debug.Log ("-----------------------------------------");
		Debug.Log(" Carte graphique : "+SystemInfo.graphicsDeviceName);
		Debug.Log(" lib graphique   : "+SystemInfo.graphicsDeviceVersion);
		Debug.Log(" shader  \t    : "+SystemInfo.graphicsShaderLevel);
		Debug.Log(" Nb processeur   : "+SystemInfo.processorCount);
		Debug.Log(" RenderToTexture : "+SystemInfo.supportsRenderTextures);
		Debug.Log ("-----------------------------------------");
	}

	public void Start()
	{
		if(ini3D)
			StartCoroutine("lancerLastSave");
	}

	/// <summary>
	/// Waits a second, then reopens the saved scene or builds the default environment. The saved
	/// patch is loaded only when the scene did not bring its own, with an empty name when none was
	/// saved. A final sauverScene after a short wait clears the unsaved flags and stars that
	/// loading set. The file must contain saveName and patchName, since the indexer throws on a
	/// missing key.
	/// </summary>
	public IEnumerator lancerLastSave()
	{
		yield return new WaitForSeconds(1.0f);
		if(infoGlobal["saveName"].Length > 0)
		{
			sceneManager.chargementScene(infoGlobal["saveName"]);
			
		}
		else
		{
			environementDefault();
		}
		
		if(infoGlobal["patchName"].Length > 0)
		{
			if(!sceneManager.SceneWithPatch)
				sceneManager.chargerPatch(infoGlobal["patchName"]);
		}
		else
		{
			if(!sceneManager.SceneWithPatch)
				sceneManager.chargerPatch(string.Empty);
		}
		yield return new WaitForSeconds(0.2f);
		sauverScene();
		yield return null;
	}

	/// <summary>
	/// Stores the windowed size before switching to the monitor's resolution, so unticking the
	/// toggle returns to that size; fenetreTexture is hidden while fullscreen.
	/// </summary>
	public void switchFenetre()
	{
		if(pleinEcran.isOn)
		{
			widthCurrent = Screen.width;
			heightCurrent= Screen.height;
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			typefenetre = TypeFenetre._Fullscreen;
			activerFenetre(false);
		}
		else
		{
			Screen.SetResolution(widthCurrent, heightCurrent, false);
			typefenetre = TypeFenetre._Windowed;
			activerFenetre(true);
		}
	}

	public void activerFenetre(bool actif)
	{
		fenetreTexture.SetActive(actif);
	}

	public void ChargerINI()
	{
		string adddata = string.Empty;
		if(Application.platform == RuntimePlatform.OSXPlayer)
			adddata="/..";
		// On macOS dataPath points inside the .app bundle, so one more level up is added; on both
		// platforms the file then sits beside the application.
		string path = Application.dataPath+adddata+"/../3D.ini";
		infoGlobal = new Dictionary<string,string>();
		if(File.Exists(path))
		{
			// lire le fichier
			StreamReader sr = new StreamReader(path);
			string line = string.Empty;
			while((line = sr.ReadLine()) != null)
			{
				// Each line is key:value, and colons after the first stay in the value. "a:b:c"
				// gives key "a" and value "b:c". A line without ':' is skipped, and a repeated
				// key keeps its last value.
				string[] tab = line.Split(':');
				if(tab.Length<2)
					continue;
				string val = tab[1];
				if(tab.Length>2)
				{
					for(int i=2; i< tab.Length;i++)
					{
						val+=":"+tab[i];
					}
				}
				infoGlobal[tab[0]]=val;
			}
			// Keys absent from the file get defaults here; SauverINI updates these three only when
			// the key already exists, so without this they would never be written.
			if(!infoGlobal.ContainsKey("epingle"))
				infoGlobal.Add("epingle","True");
			if(!infoGlobal.ContainsKey("showAdresse"))
				infoGlobal.Add("showAdresse",showAdresse.ToString());
			if(!infoGlobal.ContainsKey("patchAuto"))
				infoGlobal.Add("patchAuto",patchAuto.ToString());
			ini3D = true;
			sr.Close();
		}
		else
		{
			// Without a file no setting is applied: transparency is turned off, the default indoor
			// scene is built, and ini3D stays false.
			transparence.isOn = false;
			environementDefault();
		}
		
		

	}

	/// <summary>
	/// Sets up an empty indoor scene through the scene manager and menu bar, with the bar forced
	/// into its locked state.
	/// </summary>
	void environementDefault()
	{
		sceneManager.interieur=true;
		sceneManager.sceneReg.interieurEnv =true;
		menubar.newScene();
		menubar.verrouillerBarreForcing();
	}

	/// <summary>
	/// Reads the language from ProDmx.ini, or from LPP.ini when the first is missing, in the same
	/// folder as 3D.ini.
	/// </summary>
	void ChargerIniSoftware()
	{
		Debug.Log(" obsolete");
		string adddata = string.Empty;
		if(Application.platform == RuntimePlatform.OSXPlayer)
			adddata="/..";
		string path = Application.dataPath+adddata+"/../";
		if(File.Exists(path+"ProDmx.ini"))
		{
			loadFileIni(path+"ProDmx.ini");
		}
		else if(File.Exists(path+"LPP.ini"))
		{
			loadFileIni(path+"LPP.ini");
		}
	}

	/// <summary>
	/// Unlike 3D.ini this file uses '=' separators; only a Language=n line is used, n goes through
	/// getType, and a non-numeric n makes int.Parse throw.
	/// </summary>
	void loadFileIni(string path)
	{
		// LECTURE INI -----------------
		StreamReader sr = new StreamReader(path);
		string line = string.Empty;
		while((line = sr.ReadLine()) != null)
		{
			string[] tab = line.Split('=');
			
			if(tab.Length > 1 && tab[0] == "Language")
			{
				langManager.ChangeLangue(langManager.getType(int.Parse(tab[1])));
			}
		} // --------------------
	}

	/// <summary>
	/// Refreshes the dictionary from the live UI and scene state, then rewrites the whole file, so
	/// keys read at startup but not touched here are kept. An empty dictionary, as left when no
	/// file existed, skips epingle, showAdresse and patchAuto but still gets every other key.
	/// </summary>
	public void SauverINI()
	{
		infoGlobal["resolutionX"] = Screen.width.ToString();
		infoGlobal["resolutionY"] = Screen.height.ToString();
		infoGlobal["langue"] = LangueManager.current.ToString();
		infoGlobal["qualite"] = qualite.ToString();
		

		string adddata = string.Empty;
		if(Application.platform == RuntimePlatform.OSXPlayer)
			adddata="/..";
		string path = Application.dataPath+adddata+"/../3D.ini";
		if(transparence.isOn)
			infoGlobal["transparence"] = "True";
		else
			infoGlobal["transparence"] = "False";

		infoGlobal["saveName"] = sceneManager.nomScene;
		infoGlobal["patchName"] = sceneManager.nomPatch;


		
		int i;
		// Exactly five colour slots are saved as "r|g|b|a" floats, the form updateParam splits
		// back on '|'; imageColor must hold at least five images.
		for(i = 0; i < 5; i++)
		{
			
			infoGlobal["color"+i] = imageColor[i].color.r + "|" + imageColor[i].color.g +"|"+imageColor[i].color.b +"|"+imageColor[i].color.a;
		}
		if(sceneManager.gaoImageGizmo.activeSelf)
			infoGlobal["gizmo"] = "True";
		else
			infoGlobal["gizmo"] = "False";
		if(menubar.gaoImageFlecheCam1.activeSelf)
			infoGlobal["fleche"] = "True";
		else
			infoGlobal["fleche"] = "False";

		if(toggleBarreEtat.isOn)
			infoGlobal["barreEtat"] = "True";
		else
			infoGlobal["barreEtat"] = "False";

		if(menubar.VerrousBarre)
			infoGlobal["verrous"] = "True";
		else
			infoGlobal["verrous"] = "False";

		if(ModeManager.bShowBeam)
			infoGlobal["beam"] = "True";
		else
			infoGlobal["beam"] = "False";

		if(infoGlobal.ContainsKey("epingle"))
		{
			infoGlobal["epingle"] = menubar.bWindowTop ? "True" : "False";
		}

		if(infoGlobal.ContainsKey("showAdresse"))
		{
			infoGlobal["showAdresse"] = modemanager.ShowAdresseDmx.isOn ? "True" : "False";
		}

		if(infoGlobal.ContainsKey("patchAuto"))
		{
			infoGlobal["patchAuto"] = modemanager.patchAutoToggle.isOn ? "True" : "False";
		}

		// A window position is written only on the Windows player, where window is kept.
		if(window != null)
		{
			if(infoGlobal.ContainsKey("posX"))
			{
				infoGlobal["posX"] = window.getposX().ToString();
			}
			else
			{
				infoGlobal.Add("posX",window.getposX().ToString());
			}
			
			if(infoGlobal.ContainsKey("posY"))
			{
				infoGlobal["posY"] = window.getposY().ToString();
			}
			else
			{
				infoGlobal.Add("posY",window.getposY().ToString());
			}
		}

		// ecrire fichier ini ---------------------------
		StreamWriter sw = new StreamWriter(path);
		try
		{	
			foreach(KeyValuePair<string,string> item in infoGlobal)
			{
				sw.WriteLine(item.Key+":"+item.Value);
			}
		}
		finally
		{
			if (sw != null)
				sw.Dispose();
		}
		//-----------------------------------------------
		
	}

	/// <summary>
	/// Applies each stored setting to the UI. qualite, langue, resolutionX, resolutionY,
	/// transparence, color0 to color4, gizmo, fleche, barreEtat, verrous and beam must all be
	/// present, since each is read with the indexer and a missing key throws; int.Parse likewise
	/// throws on a malformed number.
	/// </summary>
	public void updateParam()
	{
		qualite = int.Parse(infoGlobal["qualite"]);
		ModifierQualite();
		// SauverINI writes the enum value (1-7); other values are read as controller codes.
		int langue = int.Parse(infoGlobal["langue"]);
		langManager.ChangeLangue(langue >= (int)LangueManager.TypeLangue._Francais && langue <= (int)LangueManager.TypeLangue._Neerlandais ? (LangueManager.TypeLangue)langue : langManager.getType(langue));
		widthCurrent = int.Parse(infoGlobal["resolutionX"]);
		heightCurrent = int.Parse(infoGlobal["resolutionY"]);
		
		Screen.SetResolution(widthCurrent, heightCurrent, false);
		if(infoGlobal["transparence"] == "True")
		{
			transparence.isOn = true;
			
		}
		else
		{
			transparence.isOn = false;
		}
		
		
		int i;
		for(i = 0; i < 5; i++)
		{
			// A colour is applied only when it has exactly four parts; anything else keeps the
			// image's current colour.
			string[] tab = infoGlobal["color"+i].Split('|');
			if(tab.Length == 4)
			{
				imageColor[i].color = new Color(float.Parse(tab[0]),float.Parse(tab[1]),float.Parse(tab[2]),float.Parse(tab[3]));
				infoGlobal["color"+i] = imageColor[i].color.ToString();
			}
		}
		
		if(infoGlobal["gizmo"] == "True")
		{
			sceneManager.gaoImageGizmo.SetActive(true);
			sceneManager.gaoImageGizmo2.SetActive(true);
			sceneManager.GizmoCanvas.SetActive(false);
			sceneManager.AfficherPanelRaccourci();
		}
		else
		{
			sceneManager.gaoImageGizmo.SetActive(false);
			sceneManager.gaoImageGizmo2.SetActive(false);
			sceneManager.GizmoCanvas.SetActive(true);
			sceneManager.AfficherPanelRaccourci();
		}
		
		if(infoGlobal["fleche"] == "True")
		{
			menubar.gaoImageFlecheCam1.SetActive(true);
			menubar.gaoImageFlecheCam2.SetActive(true);
			menubar.panelButtonCam.SetActive(false);
			menubar.showButtonCam();
		}
		else
		{
			menubar.gaoImageFlecheCam1.SetActive(false);
			menubar.gaoImageFlecheCam2.SetActive(false);
			menubar.panelButtonCam.SetActive(true);
			menubar.showButtonCam();
		}
		if(infoGlobal["barreEtat"] == "True")
		{
			toggleBarreEtat.isOn = true;
			afficherBarreEtat();
		}
		else
		{
			toggleBarreEtat.isOn = false;
			afficherBarreEtat();
		}
		if(infoGlobal["verrous"] == "True")
		{
			// For verrous, beam and epingle the flag is set to the opposite of the saved value
			// before the menu or mode method is called; a saved "True" sets VerrousBarre to false.
			menubar.VerrousBarre = false;
			menubar.verrouillerBarre();
			camManager.StartCoroutine("AfficherMenu");
		}
		else
		{
			menubar.VerrousBarre = true;
			menubar.verrouillerBarre();
		}
		if(infoGlobal["beam"] == "True")
		{
			ModeManager.bShowBeam = false;
			modemanager.showBeam();
		}
		else
		{
			ModeManager.bShowBeam = true;
			modemanager.showBeam();
		}

		if(infoGlobal.ContainsKey("epingle"))
		{

			menubar.bWindowTop = infoGlobal["epingle"] == "True" ? false : true;
			menubar.EpinglerWindows();
		}
		else
		{
			Debug.Log(" pas trouvé epingle  :"+menubar.bWindowTop);
			menubar.bWindowTop = true;
			menubar.EpinglerWindows();
		}

		if(infoGlobal.ContainsKey("showAdresse"))
		{
			if(infoGlobal["showAdresse"]=="True")
			{
				modemanager.ShowAdresseDmx.isOn = true;
				showAdresse = true;
			}
			else
			{
				modemanager.ShowAdresseDmx.isOn = false;
				showAdresse = false;
			}
		}
		
		if(infoGlobal.ContainsKey("patchAuto"))
		{
			if(infoGlobal["patchAuto"]=="True")
			{
				modemanager.patchAutoToggle.isOn = true;
			}
			else
			{
				modemanager.patchAutoToggle.isOn = false;
			}
		}

		// Positioning waits in a coroutine and starts only when a position was saved.
		if(infoGlobal.ContainsKey("posX"))
		{
			StartCoroutine("positionnerWindow");
		}


		
	}

	/// <summary>
	/// After half a second, places the window at the saved position, using the saved resolution as
	/// its size; posY falls back to 0 when absent.
	/// </summary>
	IEnumerator positionnerWindow()
	{
		yield return new WaitForSeconds(0.5f);
		if(window != null)
		{
			int posX = int.Parse(infoGlobal["posX"]);
			int posY = 0;
			if(infoGlobal.ContainsKey("posY"))
				posY = int.Parse(infoGlobal["posY"]);
			int sizeX = int.Parse(infoGlobal["resolutionX"]);
			int sizeY = int.Parse(infoGlobal["resolutionY"]);
			window.SetPosition(posX,posY,sizeX,sizeY);
		}
		yield return null;
	}

	/// <summary>
	/// Applies the level to Unity's quality settings and mirrors it on the slider; the value is an
	/// index into the project's quality levels.
	/// </summary>
	public void ModifierQualite()
	{
		QualitySettings.SetQualityLevel(qualite, true);
		sliderQualite.value = qualite;
		switch(qualite)
		{
			case 0:
			break;
			case 1:
			break;
			case 2:
			break;
			case 3:
			break;
			case 4:
			break;
			case 5:
			break;
			default:
			break;
		}
	}

	public void modifierSliderQualite()
	{
		qualite = (int)sliderQualite.value;
		ModifierQualite();
	}

	/// <summary>
	/// With an unsaved scene or patch, records quitting as the scene manager's next action and
	/// opens the confirmation window instead of quitting.
	/// </summary>
	public void quitterSiConfirmation()
	{
		if(!dejaSauvegarderScene || !dejaSauvegarderPatch)
		{
			sceneManager.initActionSuivante(SceneManager.ActionSuivante._Quitter);
			windowConfirmation.SetActive(true);
		}
		else
		{
			quitter();
		}
	}

	/// <summary>
	/// Closes the client connection and saves the settings before asking Unity to quit.
	/// </summary>
	public void quitter()
	{
		client.fermerClient();
		SauverINI();
		Application.Quit();
	}

	/// <summary>
	/// Unity calls this on a quit request. With unsaved work and no confirmation yet, the coroutine
	/// runs up to its first wait, which opens the dialog, and is stopped at once, so no timeout
	/// follows; CancelQuit then keeps the application running. Once allowQuitting is set, the quit
	/// goes ahead.
	/// </summary>
	void OnApplicationQuit()
	{
		if(!dejaSauvegarderScene || !dejaSauvegarderPatch)
		{
			StartCoroutine("showConfirmation");
			if(!allowQuitting)
			{
				StopCoroutine("showConfirmation");
				Application.CancelQuit();
			}
		}
		else
		{
			quitter();
		}
	}

	/// <summary>
	/// Opens the confirmation dialog and, if quitting is still not confirmed after
	/// showSplashTimeout seconds, treats the dialog as cancelled.
	/// </summary>
	public IEnumerator showConfirmation()
	{
		sceneManager.initActionSuivante(SceneManager.ActionSuivante._Quitter);
		windowConfirmation.SetActive(true);
		yield return new WaitForSeconds(showSplashTimeout);
		if(!allowQuitting)
			confirmationQuitterCancel();
	}

	public void confirmationQuitterOK()
	{
		client.fermerClient();
		SauverINI();
		allowQuitting = true;
		Application.Quit();
	}

	public void quitterViaSoft()
	{
		
		SauverINI();
		allowQuitting = true;
		Application.Quit();
	}

	public void confirmationQuitterCancel()
	{
		StopCoroutine("showConfirmation");
		allowQuitting = false;
	}

	/// <summary>
	/// Works like confirmationQuitterCancel but also resets the scene manager's pending action to
	/// _None.
	/// </summary>
	public void confirmationCancel()
	{
		StopCoroutine("showConfirmation");
		allowQuitting = false;
		sceneManager.actionNext = SceneManager.ActionSuivante._None;
	}

	/// <summary>
	/// Background images keep their RGB; only alpha changes, to 1 for opaque or 0.3 for
	/// transparent.
	/// </summary>
	public void ModifierWindowTransparent()
	{
		Debug.Log("tranparence : "+transparence.isOn);
		if(!transparence.isOn)
		{
			foreach(Image img in listeBackground)
			{
				img.color = new Color(img.color.r, img.color.g, img.color.b, 1.0f);
			}
			windowTransparente = false;
		}
		else
		{
			foreach(Image img in listeBackground)
			{
				img.color = new Color(img.color.r, img.color.g, img.color.b, 0.3f);
			}
			windowTransparente = true;
		}
	}

	/// <summary>
	/// Shows or hides the status bar and shifts the scene layout by 25 units for it, or by 0 when
	/// hidden.
	/// </summary>
	public void afficherBarreEtat()
	{
		if(toggleBarreEtat.isOn)
		{
			barreEtat.SetActive(true);
			sceneManager.decalerBarreEtat(25f);
		}
		else
		{
			barreEtat.SetActive(false);
			sceneManager.decalerBarreEtat(0f);
		}
	}

	/// <summary>
	/// Builds the status text from the file names only, adding .csd or .cfx when missing. Example:
	/// nomScene "C:/show/salle" and nomPatch "p.cfx", with the scene unsaved and the patch saved,
	/// give "salle.csd* | p.cfx". When the scene holds the patch, only the scene part is shown,
	/// starred if either is unsaved.
	/// </summary>
	public static void modifierName(string nomScene, string nomPatch,bool sceneWithPatch=false)
	{
		string sceneName = Path.GetFileName(nomScene);
		string patchName = Path.GetFileName(nomPatch);
		if(sceneName.Length>0 && !sceneName.EndsWith(".csd"))
			sceneName+=".csd";
		if(patchName.Length>0 && !patchName.EndsWith(".cfx"))
			patchName+=".cfx";
		
		string etoileScene = string.Empty;
		string etoilePatch = string.Empty;

		if(sceneName.Length > 0)
		{
			if(!dejaSauvegarderScene || (sceneWithPatch && !dejaSauvegarderPatch))
				etoileScene="*";
		}
		
		if(patchName.Length>0 && !dejaSauvegarderPatch)
			etoilePatch="*";

		
		if(sceneWithPatch)
		{
			infosBarre.text = sceneName+etoileScene+" |";
		}
		else
		{
			infosBarre.text = sceneName+etoileScene+" | "+patchName+etoilePatch;
		}


	}

	/// <summary>
	/// Marks the scene unsaved once; later calls do nothing until sauverScene. Trace: "salle.csd |
	/// p.cfx" splits into "salle.csd " and " p.cfx", the trailing space is dropped, and the text
	/// becomes "salle.csd* | p.cfx".
	/// </summary>
	public static void modifierScene()
	{
		if(dejaSauvegarderScene)
		{
			dejaSauvegarderScene = false;
			string[] tab = infosBarre.text.Split('|');
			if(tab[0].Length == 0)
				return;
			tab[0]=tab[0].Remove(tab[0].Length-1);
			if(tab[0].Length > 1)
			{
				if(!tab[0].Contains("*"))
				{
					if(tab.Length == 2)
						infosBarre.text = tab[0]+"* |"+tab[1];
					else
						infosBarre.text = tab[0]+"* |";
				}
			}
		}
	}

	/// <summary>
	/// Inserts a star right after the first ".csd", unless the text already contains any star.
	/// </summary>
	public static void ajouterEtoileScene()
	{
		if(infosBarre.text.Contains("*"))
			return;
		int index = infosBarre.text.IndexOf(".csd");
		if(index >= 0)
			infosBarre.text = infosBarre.text.Insert(index+4,"*");
	}

	/// <summary>
	/// Stars the patch name after ".cfx"; without a patch name the star goes on the scene instead.
	/// </summary>
	public static void ajouterEtoilePatch()
	{
		int index = infosBarre.text.IndexOf(".cfx");
		if(index >= 0)
			infosBarre.text = infosBarre.text.Insert(index+4,"*");
		else
			ajouterEtoileScene();
	}

	/// <summary>
	/// The bounds check keeps text that ends in ".csd" from being read past its end.
	/// </summary>
	public static void removeEtoileScene()
	{
		int index = infosBarre.text.IndexOf(".csd");
		if(index >= 0 && index+4 < infosBarre.text.Length && infosBarre.text[index+4] == '*')
			infosBarre.text = infosBarre.text.Remove(index+4,1);
	}

	public static void removeEtoilePatch()
	{
		int index = infosBarre.text.IndexOf(".cfx");
		if(index >= 0 && index+4 < infosBarre.text.Length && infosBarre.text[index+4] == '*')
			infosBarre.text = infosBarre.text.Remove(index+4,1);
	}

	/// <summary>
	/// Marks the patch unsaved once. A non-empty patch part gets a star at the end, so "salle.csd |
	/// p.cfx" becomes "salle.csd | p.cfx*"; when there is no patch part, the star goes after
	/// ".csd".
	/// </summary>
	public static void modifierPatch()
	{
		if(dejaSauvegarderPatch)
		{
			dejaSauvegarderPatch = false;
			string[] tab = infosBarre.text.Split('|');
			if(tab.Length == 2)
			{
				if(tab[1].Length > 1)
				{
					if(!tab[1].Contains("*"))
						infosBarre.text+="*";
				}
				else
				{
					if(!infosBarre.text.Contains("*"))
					{
						int index = infosBarre.text.IndexOf(".csd");
						if(index >= 0)
							infosBarre.text = infosBarre.text.Insert(index+4,"*");
					}	
				}		
			}
			else
			{
				if(!tab[0].Contains("*"))
				{
					int index = infosBarre.text.IndexOf(".csd");
					if(index >= 0)
						infosBarre.text = infosBarre.text.Insert(index+4,"*");
				}
			}
		}
	}

	/// <summary>
	/// Clears both unsaved flags and strips stars from the scene part only: "salle.csd* | p.cfx*"
	/// becomes "salle.csd | p.cfx*". Text without exactly one '|' is left as is.
	/// </summary>
	public static void sauverScene()
	{
		dejaSauvegarderScene = true;
		dejaSauvegarderPatch = true;
		string[] tab = infosBarre.text.Split('|');
		tab[0]=tab[0].Remove(tab[0].Length-1);
		tab[0]=tab[0].Replace("*",string.Empty);
		if(tab.Length == 2)
			infosBarre.text = tab[0]+" |"+tab[1];
	}

	/// <summary>
	/// Clears the patch flag and removes the final star only when the text has a patch part ending
	/// in one.
	/// </summary>
	public static void sauverPatch()
	{
		dejaSauvegarderPatch = true;
		string[] tab = infosBarre.text.Split('|');
		if(tab.Length == 2)
		{
			if(tab[1].EndsWith("*"))
				infosBarre.text = infosBarre.text.Remove(infosBarre.text.Length-1);
		}
	}
}
