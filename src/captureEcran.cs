using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Screenshots. Ctrl+K writes a full-screen PNG, capturerImage fills screenShot2 with a centred
/// square crop, and capturerDiapo writes 128-pixel thumbnails.
/// </summary>
public class captureEcran : MonoBehaviour {

  public int resWidth = 4096;
  public int resHeight = 2232;
  public int indice = 0;
  public Texture2D screenShot2;
  public CanvasGroup parenUI;

  public bool captation = false;

  public bool captation2 = false;

    void Start()
    {

        string maVal = null;
        ConfigManager.infoGlobal.TryGetValue("captureX", out maVal);
        bool ok = int.TryParse(maVal, out resWidth);

        if (ok == false)
        {
            resWidth = 1024;
        }

        maVal = null;
        ConfigManager.infoGlobal.TryGetValue("captureY", out maVal);
        ok = int.TryParse(maVal, out resHeight);

        if (ok == false)
        {
            resHeight = 768;

        }

        resWidth = Screen.width;
        resHeight = Screen.height;

       
    }

  void LateUpdate()
  {
    // capture
      // touches du clavier
      if (Input.GetKeyDown("k"))
      {

          // la touche crtl
          if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
          {
              // fonction de capture
              capturer();
          }
      }

      // capturerImage hides the UI and sets this flag. The crop is taken on the following
      // LateUpdate, then the UI is shown again.
      if (captation == true)
      {
          captation = false;

          resWidth = Screen.width;
          resHeight = Screen.height;

          // The square's side is the shorter screen edge. For example, 1920x1080 gives 1080, read
          // from x 420, y 0.
          int size = Mathf.Min(resWidth, resHeight);

          // rend texture
          RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
          camera.targetTexture = rt;
          screenShot2 = new Texture2D(size, size, TextureFormat.RGB24, false);

          // capture
          camera.Render();


          // ReadPixels reads from RenderTexture.active, so it must be set before reading.
          RenderTexture.active = rt;

          // ecrire 
          screenShot2.ReadPixels(new Rect((int)((resWidth - size) * 0.5f), (int)((resHeight - size) * 0.5f), size, size), 0, 0);
          screenShot2.Apply();


          // The texture is detached from the camera and from the active slot before it is
          // destroyed.
          camera.targetTexture = null;
          RenderTexture.active = null;
          Destroy(rt);

          parenUI.alpha = 1.0f;
      }
  }
    
      
  public void capturer()
  {    
      StartCoroutine("Capturer2");
  }

  public IEnumerator Capturer2() {

      // We should only read the screen buffer after rendering is complete
      resWidth = Screen.width;
      resHeight = Screen.height;

      // Create a render texture
      RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
      camera.targetTexture = rt;
      Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

      // Render the camera's view.
      camera.Render();


      RenderTexture.active = rt;

      // Make a new texture and read the active Render Texture into it.

      yield return new WaitForEndOfFrame();
      screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

      camera.targetTexture = null;
      RenderTexture.active = null;
      Destroy(rt);
      

      // Encode texture into PNG
      byte[] bytes = screenShot.EncodeToPNG();
      Destroy(screenShot);

      string ajoutChemin = string.Empty;
      // On macOS, Application.dataPath points inside the app bundle, so one more level is climbed
      // to reach the folder beside the application.
      if (Application.platform == RuntimePlatform.OSXPlayer)
      {
          ajoutChemin = "/..";
      }
      string dossier = Application.dataPath + ajoutChemin + "/../Media/Screenshots3D";

      if (!Directory.Exists(dossier))
      {
          Directory.CreateDirectory(dossier);
      }


      // The name is timestamped to the second, so two captures within the same second write to the
      // same file.
      string filename = Application.dataPath + ajoutChemin + "/../Media/Screenshots3D/screen" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
      System.IO.File.WriteAllBytes(filename, bytes);
      Debug.Log(string.Format("Took screenshot to: {0}", filename));
  }


  public void capturerImage()
  {
      parenUI.alpha = 0.0f;    
      captation = true;
  }

  public IEnumerator capturer3()
  {
      // We should only read the screen buffer after rendering is complete
      resWidth = Screen.width;
      resHeight = Screen.height;

      // Create a render texture
      RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
      camera.targetTexture = rt;
      screenShot2 = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

      // Render the camera's view.
      camera.Render();


      RenderTexture.active = rt;

      // Make a new texture and read the active Render Texture into it.

      yield return new WaitForEndOfFrame();
      screenShot2.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
      screenShot2.Apply();

      camera.targetTexture = null;
      RenderTexture.active = null;
      Destroy(rt);

      yield return null;
  }

  public void capturerDiapo()
  {
      // Fixed 128x128 size; this also overwrites resWidth and resHeight for any later user of
      // those fields.
      resHeight = resWidth = 128;

      // Create a render texture
      RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
      camera.targetTexture = rt;
      Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

      // Render the camera's view.
      camera.Render();
      RenderTexture.active = rt;

      // Make a new texture and read the active Render Texture into it.
      screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

      camera.targetTexture = null;
      RenderTexture.active = null;
      Destroy(rt);



      // Encode texture into PNG
      byte[] bytes = screenShot.EncodeToPNG();
      Destroy(screenShot);

      string ajoutChemin = string.Empty;
      if (Application.platform == RuntimePlatform.OSXPlayer)
      {
          ajoutChemin = "/..";
      }

      // Files are numbered from the current indice. The Media/screenshots folder must already
      // exist, because it is not created here.
      string filename = Application.dataPath + ajoutChemin + "/../Media/screenshots/screen_" + indice + ".png";
      System.IO.File.WriteAllBytes(filename, bytes);
      Debug.Log(string.Format("Took screenshot to: {0}", filename));

      indice++;
  }
 
}
