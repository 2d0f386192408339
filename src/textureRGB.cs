/*
 * Splits a gobo image into three layers for three lights. The red, green and blue of each pixel
 * become the alpha of three Alpha8 cookies, which are set on lightRouge, lightVert and lightBleu,
 * and each light's colour is tinted by lightCouleur. Start builds the image through melangeTexture
 * from gobos1Tex, multiplied by gobos2Tex when present; both are read with GetPixel, so they must
 * be readable.
 */
using UnityEngine;

public class textureRGB : MonoBehaviour {

    
    public Light lightRouge;
    public Light lightVert;
    public Light lightBleu;
    public Color lightCouleur = Color.white;
    public Texture2D original;
    public int tailleImage = 128;

    public Texture2D gobos1Tex;
    public Texture2D gobos2Tex;

	// Use this for initialization
	void Start () {
       

        // Alpha8 stores only alpha, so the white RGB written below is dropped and each cookie
        // holds one channel value.
        Texture2D rougeTex = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);
        Texture2D vertTex = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);
        Texture2D bleuTex = new Texture2D(tailleImage, tailleImage, TextureFormat.Alpha8, false);
        // Clamp repeats the edge pixels instead of tiling the cookie.
        rougeTex.wrapMode = TextureWrapMode.Clamp;
        vertTex.wrapMode = TextureWrapMode.Clamp;
        bleuTex.wrapMode = TextureWrapMode.Clamp;

        original = new Texture2D(tailleImage, tailleImage, TextureFormat.ARGB32, false);

        // Filled from gobos1Tex, times gobos2Tex when there is one.
        melangeTexture();

        for (int i = 0; i < tailleImage; i++)
            for (int j = 0; j < tailleImage; j++)
            {

                Color colorProcced = original.GetPixel(i, j);
                // E.g. a pixel (1, 0.5, 0) passes the red light fully, the green at half and
                // blocks the blue.
                rougeTex.SetPixel(i, j, new Color(1f, 1f, 1f, colorProcced.r));
                vertTex.SetPixel(i, j, new Color(1f, 1f, 1f, colorProcced.g));
                bleuTex.SetPixel(i, j, new Color(1f, 1f, 1f, colorProcced.b));
            }
        rougeTex.Apply();
        vertTex.Apply();
        bleuTex.Apply();
        
        // Each light's own colour is multiplied by the tint, e.g. red (1, 0, 0) times (1, 0.5,
        // 0.5) stays (1, 0, 0).
        lightRouge.color = lightRouge.color * lightCouleur;
        lightVert.color = lightVert.color * lightCouleur;
        lightBleu.color = lightBleu.color * lightCouleur;

        lightRouge.cookie = rougeTex;
        lightVert.cookie = vertTex;
        lightBleu.cookie = bleuTex;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void melangeTexture() {

        if (gobos1Tex != null) {
            for (int i = 0; i < tailleImage; i++)
                for (int j = 0; j < tailleImage; j++) {
                    // Per-channel product, e.g. (1, 0.5, 0) times (0.5, 0.5, 1) gives (0.5, 0.25,
                    // 0); without gobos2Tex, gobos1Tex alone.
                    original.SetPixel(i, j, gobos1Tex.GetPixel(i, j) * (gobos2Tex != null ? gobos2Tex.GetPixel(i, j) : Color.white));
                }
            original.Apply();
        }


    }
}
