/*
 * Handles view controls driven by the keyboard and the mouse position each frame. While keyboard
 * input is enabled, F1 to F7 choose a preset view on moveCam and F8 toggles between perspective
 * and orthographic. With the pointer near the top edge, the AfficherMenu coroutine slides the menu
 * bar in. Below limiteHaute, CacherMenu slides it out unless the bar is locked, and the
 * bAfficherMenu and bCacherMenu flags let each slide stop the other. tournerAutour runs a
 * turntable capture that writes 128-pixel frames side by side into one PNG.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour 
{
	public GameObject gizmos;
	public float positionXGizmo=0.95f;
	public float positionYGizmo=0.95f;
	public Camera cam;
	public Camera cam2;
	public bool GizmosVisible = false;
	
	
	public GameObject pourAfficherMenu;
	public RectTransform rectWindow;
	public float hauteurDepart;
	public bool panelFichierVisible=false;
	
	public MenuBarController menuBar;
	public bool locker =false;
	
	
	public int sizeXFenetre;
	public int sizeYFenetre;

	public movePositionCam moveCam;
	public int nbImages=16;
	public float limiteHaute = 40f;
	private Texture2D screenShotForCapture ;
	private int indice=0;
	private bool bAfficherMenu =false;
	private bool bCacherMenu=false;

	void Awake()
	{
		rectWindow = pourAfficherMenu.GetComponent<RectTransform>();
		hauteurDepart = rectWindow.localPosition.y;
		
	}

	void Start () 
	{
		initGizmo();
	}
	
	void initGizmo()
	{
		sizeXFenetre = Screen.width;
		sizeYFenetre = Screen.height;
	}
	
	void LateUpdate()
	{
		if (menuBar.sceneManager.clavierActif) {
			if(Input.GetKeyDown(KeyCode.F1))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_perspective;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F2))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_face;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F3))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_droite;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F4))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_dos;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F5))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_gauche;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F6))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_dessus;
				moveCam.changeCamera();
			}
			if(Input.GetKeyDown(KeyCode.F7))
			{
				moveCam.camDestination = movePositionCam.PositionCam.vue_dessous;
				moveCam.changeCamera();
			}
			if(Input.GetKeyUp(KeyCode.F8))
			{
				ChangeModeCamera();
			} 
		}
		// The bar shows within 30 pixels of the top but hides only below Screen.height -
		// limiteHaute (40 by default). In the band between them, the current state is kept.
		if(Input.mousePosition.y > Screen.height - 30)
		{
			if(!panelFichierVisible)
			{
				panelFichierVisible=true;
				if(bCacherMenu){
					StopCoroutine("CacherMenu");
					bCacherMenu =false;
				}
				StartCoroutine("AfficherMenu");
			}

		}
		else
			if(Input.mousePosition.y < Screen.height - limiteHaute){
				if(panelFichierVisible && !menuBar.VerrousBarre)
				{
					panelFichierVisible=false;
					if(bAfficherMenu)
					{
						StopCoroutine("AfficherMenu");
						bAfficherMenu = false;
					}
					StartCoroutine("CacherMenu");
					// After a hide, any limiteHaute above 200 is brought down to 150.
					if(limiteHaute > 200)
					{
						limiteHaute = 150;
					}
					
				}
				else if(menuBar.VerrousBarre && panelFichierVisible)
				{
					menuBar.verifierPanelManuel();
				}
				
				
			}
		// In simulator mode, GizmosVisible is true while the pointer is in the top-right corner,
		// 100 by 120 pixels. Leaving the corner clears it unless locker is set.
		if(ModeManager.mode==ModeManager.TypeMode._SIMULATOR)
		{
			if(Input.mousePosition.x > (Screen.width-100) && Input.mousePosition.y > (Screen.height-120))
			{
				if(!GizmosVisible)
				{
					GizmosVisible=true;
				}
			}	
			else
			{
				if(!locker)
				{
					if(GizmosVisible==true)
					{
						GizmosVisible=false;
						
						
					}
				}					
			}
		}
			
	}
	


	public void ChangeModeCamera()
	{
		// Both cameras switch together, to orthographic size 8 or back to a 60 degree field of
		// view. ChangeModeCameraOrtho and ChangeModeCameraPersp each do one direction and do not
		// call ConfigManager.modifierScene.
		if(cam.isOrthoGraphic==false)
		{
			cam.orthographic=true;
			cam.orthographicSize=8;
			cam2.orthographic = true;
			cam2.orthographicSize=8;
			menuBar.changeCouleurModeCam(true);
		}
		else
		{
			cam.orthographic=false;
			cam.fieldOfView = 60f;
			cam2.orthographic =false;
			cam2.fieldOfView = 60f;
			menuBar.changeCouleurModeCam(false);
		}
		ConfigManager.modifierScene();
	}

	public void ChangeModeCameraOrtho()
	{
		if(cam.isOrthoGraphic==false)
		{ 
			cam.orthographic=true;
			cam.orthographicSize=8;
			cam2.orthographic = true;
			cam2.orthographicSize=8;
			menuBar.changeCouleurModeCam(true);
		}

	}
	public void ChangeModeCameraPersp()
	{
	
		if(cam.isOrthoGraphic==true)
		{
			cam.orthographic=false;
			cam.fieldOfView = 60f;
			cam2.orthographic =false;
			cam2.fieldOfView = 60f;
			menuBar.changeCouleurModeCam(false);
		}
	}

	[ContextMenu("tournerAutour&Capture")]
	public void tournerAutour()
	{
		indice = 0;
		// The strip holds 15 frames across, 1920 by 128, and capturerDiapo2 writes frame indice at
		// x = 128 * indice.
		screenShotForCapture= new Texture2D(128*15, 128, TextureFormat.RGB24, false);
		StartCoroutine ("waitForCapture");
	}

	IEnumerator waitForCapture()
	{
		float angle = 0;
		// Runs nbImages - 1 passes, 15 with the default of 16, which matches the 15 frames that
		// trigger the file write. The first frame uses the starting angle, because angle is 0 on
		// the first pass. Each later pass rotates 24 more degrees around the world Y axis, one
		// pass per second.
		for(int i=0; i < nbImages-1;i++)
		{
			cam.transform.RotateAround(new Vector3(0, 0, 0), new Vector3(0, 1, 0),angle);
			capturerDiapo2();
			angle  = 24;
			Debug.Log(" capturation de  l'angle : "+angle);
			yield return new WaitForSeconds(1);
		}
		yield return null;
	}
	public void capturerDiapo2()
	{
		int width =128;
		int height =128;
		
		RenderTexture rt= new RenderTexture(width,height,24);
		
		// Renders this GameObject's Camera into a temporary 128 by 128 RenderTexture and copies it
		// into the strip. It then clears targetTexture and RenderTexture.active before destroying
		// the texture.
		camera.targetTexture = rt;
		camera.Render();
		RenderTexture.active = rt;
		int decal = indice*128;
		screenShotForCapture.ReadPixels(new Rect(0, 0, width, height),decal,0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		indice++;
		// After the fifteenth frame, the strip is encoded to PNG and written relative to
		// Application.dataPath, going up one more directory on OSXPlayer.
		if(indice == 15)
		{
			byte[] bytes = screenShotForCapture.EncodeToPNG();
			
			string ajoutChemin = string.Empty;
			if( Application.platform == RuntimePlatform.OSXPlayer){
				ajoutChemin = "/..";
			}
			
			
			string filename = Application.dataPath + ajoutChemin+ "/../Media/Screenshots3D/screen.png";
			System.IO.File.WriteAllBytes(filename, bytes);
			Debug.Log(string.Format("Took screenshot to: {0}", filename));
			
		}
	}
	
	public IEnumerator AfficherMenu()
	{
		yield return null;
		bAfficherMenu = true;
		float vitesse = -120;
		// Moves the menu by 120 times deltaTime each frame until its anchored y reaches 0, then
		// snaps it to exactly 0.
		while(rectWindow.anchoredPosition .y >0 ){
			rectWindow.Translate(0, Time.deltaTime *vitesse,0);
			yield return null;
		}
		rectWindow.anchoredPosition = new Vector2(0,0);
		panelFichierVisible = true;
		bAfficherMenu =false;
		yield return null;
	}
	
	public IEnumerator CacherMenu()
	{
		menuBar.CacherPanel();
		bCacherMenu =true;
		yield return null;
		float vitesse = 120;
		// Moves the other way until the anchored y reaches 50, with no final snap. menuBar's panel
		// is hidden first.
		while(rectWindow.anchoredPosition .y <50 ){
			rectWindow.Translate(0, Time.deltaTime *vitesse,0);
			yield return null;
		}
		panelFichierVisible = false;
		bCacherMenu =false;
		yield return null;
	}
}
