using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared beam textures (wash cookie, fall-off ramp, fog noise, two specific cookies) and the
/// cache of gobo images loaded from the install folder, found again by file name.
/// </summary>
public static class TextureManager {

	public static Texture2D washTex = vierge ("washTex");
	public static Texture2D fallOffTex = vierge ("fallOffTex");
	public static Texture2D fogTex = vierge ("fogTex");
	public static Texture2D Tex5 = vierge ("Tex5");
	public static Texture2D Tex6 = vierge ("Tex6");
	public static List<Texture2D> listeTexture = new List<Texture2D> ();

	// Blank placeholder for an engine-asset texture.
	static Texture2D vierge(string nom){
		Texture2D t = new Texture2D (8, 8);
		t.name = nom;
		return t;
	}

	/// <summary>
	/// The cached texture named like the file of path (folder and extension dropped), else null.
	/// </summary>
	public static Texture2D ajouterTexture2(string path){
		string nom = path.Substring (path.LastIndexOf ("/") + 1);
		foreach (Texture2D t in listeTexture) {
			if (t.name == nom) {
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// Loads &lt;root&gt;/path.png (path without extension, relative to the install folder), names it
	/// after its file and caches it; an image already cached is returned as it is.
	/// </summary>
	public static Texture2D ajouterTexture(string path){
		Texture2D tex = ajouterTexture2 (path);
		if (tex != null) {
			return tex;
		}
		// On macOS the data folder sits one level deeper inside the app bundle.
		string racine = Application.dataPath + (Application.platform == RuntimePlatform.OSXPlayer ? "/../.." : "/..");
		WWW www = new WWW ("file://" + racine + "/" + path + ".png");
		tex = www.texture;
		tex.name = path.Substring (path.LastIndexOf ("/") + 1);
		tex.wrapMode = TextureWrapMode.Clamp;
		listeTexture.Add (tex);
		return tex;
	}

	/// <summary>
	/// A blurred copy (5 x 5 box blur) of the image of path, named like it; it is not cached, so the
	/// sharp image stays the one found by name.
	/// </summary>
	public static Texture2D ajouterTextureFlou(string path){
		Texture2D src = ajouterTexture (path);
		int w = src.width, h = src.height, r = 2;
		Color[] px = src.GetPixels ();
		Color[] flou = new Color[px.Length];
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				Color somme = new Color (0, 0, 0, 0);
				int n = 0;
				for (int j = Mathf.Max (0, y - r); j <= Mathf.Min (h - 1, y + r); j++) {
					for (int i = Mathf.Max (0, x - r); i <= Mathf.Min (w - 1, x + r); i++) {
						somme += px [j * w + i];
						n++;
					}
				}
				flou [y * w + x] = somme * (1f / n);
			}
		}
		Texture2D tex = new Texture2D (w, h);
		tex.SetPixels (flou);
		tex.Apply ();
		tex.name = src.name;
		tex.wrapMode = TextureWrapMode.Clamp;
		return tex;
	}
}
