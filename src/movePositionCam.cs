/*
 * Moves a camera object from its current pose to one of several preset views around the world
 * origin, keeping its current distance from the origin. changeCamera, called on mouse release or
 * from elsewhere, picks the target position and rotation for camDestination, records the start
 * pose and time, and locks the camera manager. FixedUpdate then interpolates the camera position,
 * camera rotation and gizmo rotation over duree seconds, snapping to the target and unlocking once
 * the fraction passes 0.98.
 */
using UnityEngine;

public class movePositionCam : MonoBehaviour {

	public enum PositionCam{vue_face, vue_dos, vue_dessus, vue_dessous,vue_gauche, vue_droite, vue_perspective, vue_autre};
	public PositionCam positionActuel = PositionCam.vue_autre;
	public PositionCam camDestination = PositionCam.vue_autre;
	public GameObject cam;
	public GameObject gizmos;
	public float duree = 3.0f;
	private float vitesse = 1.0f;
	public float hauteurCam = 3.0f;

	public bool changePositionCam;
	private float temps;
	private float distance;
	public Vector3 depart;
	public Vector3 destination;
	public Quaternion rotationDepart;
	public Quaternion rotationDestination;
	public Quaternion rotationDepartforGizmo;
	
	private CameraManager managerCam;
	
	void Start () {
		managerCam = cam.GetComponent<CameraManager>();
	}

	void FixedUpdate () {
		if (changePositionCam) {
			// With vitesse at 1 this is elapsed seconds, so with duree 3 a value of 1.5 s gives
			// fracdist 0.5.
			float distcourue = (Time.time - temps)*vitesse;
			float fracdist = distcourue/duree;
			
			cam.transform.position = Vector3.Lerp (depart, destination, fracdist);
			cam.transform.rotation = Quaternion.Lerp (rotationDepart, rotationDestination, fracdist);
			// The gizmo ends at the inverse of the camera's target rotation, so it turns opposite
			// to the camera.
			gizmos.transform.localRotation = Quaternion.Lerp (rotationDepartforGizmo, Quaternion.Inverse(rotationDestination), fracdist);
			
			// The snap sets the exact end pose and clears the lock slightly before duree has fully
			// elapsed.
			if(fracdist > 0.98f)
			{
				cam.transform.position = destination;
				cam.transform.rotation = rotationDestination;
				gizmos.transform.localRotation=Quaternion.Inverse(rotationDestination);
				changePositionCam = false;
				managerCam.locker = false;
			}
		}
	}

	public void changeCamera(){
		
		bool validation = false;
		
		// Measured before the switch, so each preset's offset along its axis equals this radius;
		// views that add hauteurCam end slightly farther away.
		distance = Vector3.Distance(cam.transform.position, Vector3.zero);
		rotationDepartforGizmo = gizmos.transform.localRotation;
		
		switch(camDestination)
		{
			case PositionCam.vue_face :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(0.0f, hauteurCam, -distance);
				rotationDestination = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_dos :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(0.0f, hauteurCam, distance);
				rotationDestination = Quaternion.Euler(0.0f, 180.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_dessus :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(0.0f, distance, 0.0f);
				rotationDestination = Quaternion.Euler(90.0f, 0.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_dessous :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(0.0f, -distance, 0.0f);
				rotationDestination = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_gauche :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(-distance, hauteurCam, -0.0f);
				rotationDestination = Quaternion.Euler(0.0f, 90.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_droite :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				destination = new Vector3(distance, hauteurCam, 0.0f);
				rotationDestination = Quaternion.Euler(0.0f, -90.0f, 0.0f);
				validation = true;
				break;
			
			case PositionCam.vue_perspective :
				depart = cam.transform.position;
				rotationDepart = cam.transform.rotation;
				// Dividing each axis by 1.732, roughly the square root of 3, keeps the point at
				// the same distance from the origin, e.g. distance 10 gives about (5.77, 5.77,
				// -5.77).
				destination = new Vector3(distance/1.732f, distance/1.732f, -distance/1.732f);
				rotationDestination = Quaternion.Euler(45.0f, -45.0f, 0.0f);
				validation = true;
				break;
			
			// vue_autre leaves validation false, so no move starts and the lock is untouched.
			default :
				break;
		}
		
		if(validation){
			managerCam.locker = true;
			positionActuel = camDestination;
			temps = Time.time;
			changePositionCam = true;
            ConfigManager.modifierScene();
		}
	}
	
	/// <summary>
	/// Unity calls this when a mouse click is released over this object's collider.
	/// </summary>
	public void OnMouseUp () {
		changeCamera();
	}
}
