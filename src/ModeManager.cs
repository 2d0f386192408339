/*
 * Switches the application between simulation and editing views through static state that other
 * classes read: mode, isWindow and bShowBeam. It toggles the glow effect, projector activation and
 * the main camera's projector and InfoDmx culling layers. SceneManager keeps one ambient colour
 * per mode, and the shared slider is rewritten on each mode change so it shows the active one.
 * Start applies the edit ambient and then enters simulation, which immediately replaces it with
 * the simulation ambient.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ModeManager : MonoBehaviour {
	public enum TypeMode 
	{
		_EDITOR,
		_SIMULATOR,
		_CREATOR
	}
	public static TypeMode mode = 	TypeMode._SIMULATOR;
	public static bool isWindow = false;
	public GameObject boutonPlay;
	public GameObject boutonPause;
	public GameObject lesMenus;
	public ObjectManager managerObjet;
	public CameraManager camManager;
	public SceneManager sceneManager;
	public Camera UICamera;
	public PatchManager patchManager;
	public GlowEffect glow;
	public SocketClient client;
	public Slider sliderAmbient;
	public Slider sliderAmbientSim;
	public Toggle ShowAdresseDmx;

	public Toggle patchAutoToggle;
	public bool bPatchAuto = false;
	public static bool bShowBeam = false;
	public Image imageBoutonBeam;
	public Sprite imageBeam;
	public Sprite imageLigne;
	// Use this for initialization
	public void Start () 
	{
		RenderSettings.ambientLight = sceneManager.ambientEdit;
		sliderAmbient.value = sceneManager.ambientEdit.r;

		isWindow = false;
		Simulation ();

		
	}

	/// <summary>
	/// Unlike the bool overload, this entry into simulation leaves the buttons, menus, selection
	/// and camera culling untouched.
	/// </summary>
	public void Simulation()
	{
		isWindow = false;
		managerObjet.sceneManager.CacherPanelObjet ();
		patchManager.ActiverAllProjector();
		glow.enabled = true;
		mode = TypeMode._SIMULATOR;
		ModifierAmbient ();
	}
	private IEnumerator patienter()
	{
		Debug.Log (" ==+> obsolete");
		yield return new WaitForSeconds(5.1f);
	}


	public void Simulation(bool StartSocket)
	{
		mode = TypeMode._SIMULATOR;
		Debug.Log (" ==+> obsolete");
		glow.enabled = true;
		boutonPlay.SetActive (false);
		boutonPause.SetActive (true);
		lesMenus.SetActive (false);
		if(StartSocket)
			client.StartInfoDmx ();
		
		managerObjet.DeSelectionner ();
		managerObjet.sceneManager.CacherPanelObjet ();
		ModifierAmbient ();
		// Setting a bit with |= and clearing one with &= ~ leaves every other culling layer as it
		// was.
		Camera.main.cullingMask |=  1 <<LayerMask.NameToLayer("projector");//on active les proj
		Camera.main.cullingMask &=  ~ (1 <<LayerMask.NameToLayer("InfoDmx"));

		patchManager.ActiverAllProjector ();
	}
	/// <summary>
	/// C# overload resolution binds a call to Edition() with no arguments to this empty method
	/// rather than to the one with a default parameter, so such a call changes nothing.
	/// </summary>
	public void Edition()
	{
		
	}
	public void Edition(bool StopSocket=true)
	{

		Debug.Log (" ==+> obsolete");
		mode = TypeMode._EDITOR;
		glow.enabled = false;
		boutonPlay.SetActive (true);
		boutonPause.SetActive (false);
		lesMenus.SetActive (true);
		ModifierAmbient ();
		// Projectors are deactivated only when the DMX address toggle is on, but the projector
		// layer is hidden either way.
		if (ShowAdresseDmx.isOn)
			patchManager.DesactiverAllProjector ();
		
		Camera.main.cullingMask &=  ~ (1 <<LayerMask.NameToLayer("projector"));
	}
	public void Creation()
	{
		mode = TypeMode._CREATOR;
	}

	/// <summary>
	/// Writes the slider's grey level to the ambient colour of the current mode, where any mode
	/// other than _EDITOR, _CREATOR included, counts as simulation. For example, a slider at 0.5
	/// gives Color(0.5, 0.5, 0.5).
	/// </summary>
	public void changeAmbient()
	{
		if (mode == TypeMode._EDITOR) 
		{
			Debug.Log (" je change l'ambient color edition");
			sceneManager.ambientEdit = new Color (sliderAmbient.value, sliderAmbient.value, sliderAmbient.value);
			RenderSettings.ambientLight = sceneManager.ambientEdit;
		} 
		else 
		{
			sceneManager.ambientSim = new Color(sliderAmbient.value, sliderAmbient.value, sliderAmbient.value);
			RenderSettings.ambientLight = sceneManager.ambientSim;
		}
	}


	/// <summary>
	/// Only the red channel is read back into the slider, which matches the grey colours the change
	/// methods write.
	/// </summary>
	public void ModifierAmbient()
	{
		if (mode == TypeMode._EDITOR) 
		{
			RenderSettings.ambientLight = sceneManager.ambientEdit;
			sliderAmbient.value = sceneManager.ambientEdit.r;
		} 
		else 
		{
			RenderSettings.ambientLight = sceneManager.ambientSim;
			sliderAmbient.value = sceneManager.ambientSim.r;
		}
	}

	public void changeAmbienEdition()
	{
		sceneManager.ambientEdit = new Color (sliderAmbient.value, sliderAmbient.value, sliderAmbient.value);
		RenderSettings.ambientLight = sceneManager.ambientEdit;
	}

	/// <summary>
	/// Stores the simulation ambient without applying it to RenderSettings. The new colour is
	/// applied the next time ModifierAmbient runs outside editor mode.
	/// </summary>
	public void changeAmbienSimulation()
	{
		sceneManager.ambientSim = new Color(sliderAmbientSim.value, sliderAmbientSim.value, sliderAmbientSim.value);
		
	}

	public void AfficherCacherAdresseDmx()
	{
		// Fixtures built later (PatchManager.AjouterProjecteur) read the choice from here.
		ConfigManager.showAdresse = ShowAdresseDmx.isOn;
		patchManager.ChangerAdresseDMX (ShowAdresseDmx.isOn);

	}

	/// <summary>
	/// Flips between beam view and address view using the static bShowBeam, which starts false, so
	/// the first call turns beams on. Turning beams on also forces mode to _SIMULATOR, while
	/// turning them off leaves mode unchanged. The button sprite then switches to the image for the
	/// other view.
	/// </summary>
	public void showBeam()
	{
		if (bShowBeam) 
		{
			if (ShowAdresseDmx.isOn)
				patchManager.DesactiverAllProjector ();
			
			Camera.main.cullingMask &=  ~ (1 <<LayerMask.NameToLayer("projector"));
			Camera.main.cullingMask |=  1 <<LayerMask.NameToLayer("InfoDmx");
			patchManager.DesactiverAllProjector ();
			bShowBeam = false;
			imageBoutonBeam.sprite = imageBeam;
		}
		else 
		{
			mode = TypeMode._SIMULATOR ;

			Camera.main.cullingMask |=  1 <<LayerMask.NameToLayer("projector");//on active les proj
			Camera.main.cullingMask &=  ~( 1 <<LayerMask.NameToLayer("InfoDmx"));
			patchManager.ActiverAllProjector ();
			bShowBeam = true;
			imageBoutonBeam.sprite = imageLigne;
		}
	}

	public void PatchAutomatique()
	{
		ConfigManager.patchAuto = patchAutoToggle.isOn;
	}
}
