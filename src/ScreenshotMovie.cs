using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Records the frames of a camera path for FFMpeg: while on, each frame is saved as img_0001.png,
/// img_0002.png... in folder, the directory FFMpeg encodes from, at a fixed 25 frames per second
/// of game time.
/// </summary>
public class ScreenshotMovie : MonoBehaviour {
	public FFMpeg encodeur;
	public string folder = string.Empty;

	int numero;
	Texture2D image;

	public void activer(bool on){
		if (on) {
			// After FFMpeg.Start, TempPath is "<folder>img_"; the frames go in that folder.
			folder = encodeur.TempPath.Substring (0, encodeur.TempPath.LastIndexOf ('/') + 1);
			// A new recording starts from an empty folder and from frame 1.
			if (Directory.Exists (folder)) {
				Directory.Delete (folder, true);
			}
			Directory.CreateDirectory (folder);
			numero = 0;
			image = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
			Time.captureFramerate = 25;
			StartCoroutine ("enregistrer");
		} else {
			StopCoroutine ("enregistrer");
			Time.captureFramerate = 0;
		}
	}

	IEnumerator enregistrer(){
		while (true) {
			yield return new WaitForEndOfFrame ();
			image.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
			image.Apply ();
			numero++;
			File.WriteAllBytes (folder + "img_" + numero.ToString ("0000") + ".png", image.EncodeToPNG ());
		}
	}
}
