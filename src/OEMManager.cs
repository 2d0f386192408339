/*
 * Picks a branding variant at Awake by checking for marker .cfg files and then applies its skin:
 * logo, About button action, software name and window title. On a macOS player the files are
 * looked for in the application's MacOS folder, and otherwise in the working directory. Start can
 * then move the menu bar to English for one variant when config.ini3D is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class OEMManager : MonoBehaviour {
	public IdOEM idOem;
	public SceneManager sceneManager;
	public GameObject panelAbout;
	public Button buttonAPropos;
	public GameObject panelAboutSeltator;
	public Image imageLogo;
	public Sprite icone;
	public initNewScene newScene;
	public SkinManager managerSkin;
	public WindowOnTop win;
	public  ConfigManager config;
	public LangueManager langManager;

	// Use this for initialization
	void Awake () {
		Init ();
	
	}
	
	void Start () 
	{
		if(!config.ini3D)		
		{
			if (idOem == IdOEM.OEM_PELBETEC_LIGHTING)
			{
				// getType(0) maps to _Anglais. This call only updates the menu bar and leaves the
				// loaded dictionary as it was.
				langManager.ChangeLangue(langManager.getType(0));
			}

		}
	
	}


	void Init()
	{
		idOem = verifierCleOEM ();
		if (idOem == IdOEM.OEM_NONE)  
		{
			Debug.Log (" pas de cle oem trouvé");
		}
		ModifierSkin ();
	}



	public IdOEM verifierCleOEM()
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.OSXPlayer) 
		{
			path = Application.dataPath + "/MacOS/";
		}

		// Files are checked in a fixed order and the first one found wins, so when several are
		// present the earlier check decides.
		if (System.IO.File.Exists (path+"mirofen.cfg")) 
		{
			return IdOEM.OEM_MIROFEN;
		}
		if (System.IO.File.Exists (path+"vallatra.cfg")) 
		{
			return IdOEM.OEM_VALLATRA;
		}
		if (System.IO.File.Exists (path+"marqlighting.cfg")) 
		{
			return IdOEM.OEM_PELBETEC_LIGHTING;
		}
		return IdOEM.OEM_NONE;

	}

	void ModifierSkin()
	{
		// Every branch adds exactly one About listener. That is why changeSkin's
		// RemoveAllListeners keeps a click from opening two panels.
		switch (idOem) 
		{
		case IdOEM.OEM_MIROFEN:
			ModifierDefault ();
			win.ModifierName ("Studio DMX");
		break;
		case IdOEM.OEM_VALLATRA:
			ModifierVallatra ();
		break;
		case IdOEM.OEM_PELBETEC_LIGHTING:
			ModifierDefault();
			ModifierPelbetecLighting();
		break;
		default:
			ModifierDefault();
		break;

		}
	}

	/// <summary>
	/// Skips the work when the id is unchanged; otherwise the earlier skin's About click listener is
	/// removed before the new skin adds its own.
	/// </summary>
	public void changeSkin(IdOEM id)
	{
		if (id == idOem)
			return;
		idOem = id;
		buttonAPropos.onClick.RemoveAllListeners ();
		ModifierSkin ();
		
	}

	void ModifierDefault()
	{
		buttonAPropos.onClick.AddListener (()=>
			{
				panelAbout.SetActive(true);
				
			});
		
	}

	void ModifierVallatra()
	{
		imageLogo.sprite = icone;
		buttonAPropos.onClick.AddListener (()=>
			{
				panelAboutSeltator.SetActive(true);
				
			});
		sceneManager.nomLogiciel = " Draw Up v";
		sceneManager.renommerLogiciel ();
		win.ModifierName ("Draw Up");
	}
	void ModifierPelbetecLighting()
	{
		sceneManager.nomLogiciel = "SceniQ View 3D v";
		sceneManager.renommerLogiciel ();		
		newScene.piedsParDefaut();		
		// When no SkinManager is assigned, this falls back to a SkinManager component on the same
		// GameObject.
		if (managerSkin == null)
			managerSkin = GetComponent<SkinManager> ();
		managerSkin.GenererSkinPelbetecLighting ();
		win.ModifierName ("SceniQ View 3D");
	}
}
