/*
 * Steers the camera object from mouse and keyboard. LateUpdate switches an activation flag from
 * mouse buttons and, while it is set and a target exists, orbits around the target. It also zooms
 * with the wheel, pans with the arrow keys, and zooms with plus and minus when the SceneManager
 * reports the keyboard active. Update spins the camera around the world origin while auto-rotation
 * is on. Most view changes call ConfigManager.modifierScene, and the static lockWheel flag blocks
 * both wheel zoom and arrow panning.
 */
using UnityEngine;

[AddComponentMenu("Infinite Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour {

    public Transform target;
    public float distance;  
    
    float x = 0.0f;
    float y = 0.0f;

    public float xSpeed = 12f;
    public float ySpeed = 12f;
    public float scrollSpeed = 10f;
    public Vector3 position;
    public bool isActivated = false;

    public float zoomMin = 1f;
    public float zoomMax = 20f;

    public float moveSpeed = 5.0f;

    public static bool lockWheel = false;

    public GameObject gizmo;
    
    public bool bAutoRotate;
    public float angleY;

    public SceneManager sceneManager;

    void Update()
    {
        
        if(bAutoRotate)
        {
            // At 60 frames per second deltaTime is about 0.0167, which gives about 0.17 degrees
            // per frame, or 10 degrees per second around the vertical axis through the origin.
            angleY = 10 * Time.deltaTime;
            transform.RotateAround(new Vector3(0, 0, 0), Vector3.up, angleY);
        }
    }

    void LateUpdate()
    {
        //checker l'activation de la camera
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS players, Control plus left click also turns orbiting on, and releasing the
            // left button turns it off.
            if (Input.GetMouseButtonDown(0) && Input.GetKey(KeyCode.LeftControl))
            {
                isActivated = true;
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            isActivated = true;
        }

        //checker la désactivation de la camera
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Input.GetMouseButtonUp(0))
            {
                isActivated = false;
            }
        }

        if (Input.GetMouseButtonUp(1))
        {
            isActivated = false;
        }
       

        if (target && isActivated)
        {
            //pour la rotation de la camera
            x += Input.GetAxis("Mouse X") * xSpeed;
            y -= Input.GetAxis("Mouse Y") * ySpeed;

            // Rotating about the camera's own up and right axes through the target keeps the
            // distance to the target unchanged.
            transform.RotateAround(target.position, transform.up, x);
            transform.RotateAround(target.position, transform.right, y);

            Vector3 angles = transform.localEulerAngles;
            // Clearing the roll keeps the horizon level after the two rotations.
            angles.z = 0;

            transform.localEulerAngles = angles;

            gizmo.transform.localRotation =Quaternion.Inverse(transform.rotation);

            ConfigManager.modifierScene();

            // Resetting the angles means each frame rotates only by that frame's mouse movement,
            // with nothing carried over.
            x = 0;
            y = 0;

            
        }

        //pour zoomer
        if (Input.GetAxis("Mouse ScrollWheel") != 0 && !lockWheel && ! ModeManager.isWindow)
        {
            // Wheel zoom is skipped while lockWheel is set or a window mode is open.
            if (Camera.main.isOrthoGraphic)
            {
                // Scrolling up gives a positive axis value, which shrinks the size: a value of 0.1
                // with scrollSpeed 10 lowers the size by 0.25, zooming in.
                float sizeChange = -Input.GetAxis("Mouse ScrollWheel") * scrollSpeed * 0.25f;
                Camera.main.orthographicSize = Camera.main.orthographicSize + sizeChange;
            }
            else
            {
                // In perspective, the camera moves along its own forward axis; a value of 0.1
                // times 10 moves it one unit forward.
                transform.Translate(0, 0, Input.GetAxis("Mouse ScrollWheel") * scrollSpeed, Space.Self);
                
            }

            ConfigManager.modifierScene();
        }



        if (!lockWheel){

        // Arrow keys pan the camera in its own plane at moveSpeed units per second; with lockWheel
        // set, they are ignored as well.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.position += transform.up * moveSpeed * Time.deltaTime;
            ConfigManager.modifierScene();
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.position -= transform.up * moveSpeed * Time.deltaTime;
            ConfigManager.modifierScene();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += transform.right * moveSpeed * Time.deltaTime;
            ConfigManager.modifierScene();
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.position -= transform.right * moveSpeed * Time.deltaTime;
            ConfigManager.modifierScene();
        }

        }
        // Keyboard zoom runs on every frame a key is held, so the 0.1 step applies per frame, not
        // per second.
        if (sceneManager.clavierActif)
        {
            if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus))
            {
                zoomer(-0.1f);
            }
            
            if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Plus))
            {
                zoomer(0.1f);
            }
        }
    }

   /// <summary>
   /// A positive val zooms in for both camera kinds: it shrinks the orthographic size or moves the
   /// camera forward by val units.
   /// </summary>
   public void zoomer(float val)
    {
        if (Camera.main.isOrthoGraphic)
        {
            Camera.main.orthographicSize -= val;
        }
        else
        {
            transform.Translate(0, 0, val, Space.Self);
        }
    }

    /// <summary>
    /// These four public methods repeat the arrow-key pans, moving one frame's worth of distance
    /// per call.
    /// </summary>
    public void tournerHaut()
    {
        transform.position += transform.up * moveSpeed * Time.deltaTime;
        ConfigManager.modifierScene();
    }

    public void tournerBas()
    {
        transform.position -= transform.up * moveSpeed * Time.deltaTime;
        ConfigManager.modifierScene();
    }

    public void tournerDroit()
    {
        transform.position += transform.right * moveSpeed * Time.deltaTime;
        ConfigManager.modifierScene();
    }

    public void tournerGauche()
    {
        transform.position -= transform.right * moveSpeed * Time.deltaTime;
        ConfigManager.modifierScene();
    }

    /// <summary>
    /// Flips the flag that Update reads to spin the camera around the origin.
    /// </summary>
    public void AutoRotate()
    {
        bAutoRotate = !bAutoRotate;
    }
    
    /// <summary>
    /// Clamps dist into the range from min to max: 25 with a range of 1 to 20 returns 20, and 0.5
    /// returns 1. If min exceeds max, max wins.
    /// </summary>
    public static float ZoomLimit(float dist, float min, float max)
    {
        if (dist < min) dist = min;
        if (dist > max) dist = max;
        return dist;
    }

}
