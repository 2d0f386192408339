using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Cette classe permet de changer les textures lorsqu'on dépose une image dans les panels d'environnement
public class DropTexture : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

	public RawImage containerImage;
	public RawImage receivingImage;

	public Color highlightColor = Color.yellow;
	private Color normalColor;

	public Material mat;
	public ReglageScene sceneEnv;
	public MaterialInfos2 matinfos;

	public void Start(){
	}

	// Fonction pour définir la texture par défaut
	public void OnEnable() {
		if (mat != null && mat.mainTexture != null) {
			receivingImage.texture = mat.mainTexture;
		}
		if (containerImage != null) {
			normalColor = containerImage.color;
		}
	}

	// Fonction appelée lors du dépose de l'image
	public void OnDrop(PointerEventData data) {
		// The colour is reset first, so the highlight set on pointer enter clears even when the
		// drop is refused below.
		containerImage.color = normalColor;

		if (receivingImage == null)
			return;

		// On recupere l'image deposée
		Texture dropTexture = GetDropTexture(data);
		if (dropTexture != null) {
			receivingImage.texture = dropTexture;
			if (matinfos != null) {
				matinfos.modifierTex(dropTexture);
			}

			// On redefini les informations de la texture actuelle du materiau
			if (mat != null) {
				// This writes to the Material asset itself, so every renderer that shares mat
				// picks up the new texture.
				mat.mainTexture = dropTexture;
				if (sceneEnv != null) {
					sceneEnv.cacherChiffre (mat.name);
				}
				// The scene is marked as modified only when a material really got the texture, not
				// when only the preview image changed.
				ConfigManager.modifierScene ();
			}
		}
	}

	public void OnPointerEnter(PointerEventData data) {
		if (containerImage == null)
			return;

		Texture dropTexture = GetDropTexture(data);
		if (dropTexture != null) {
			containerImage.color = highlightColor;
		}
	}
	public void OnPointerExit(PointerEventData data) {
		if (containerImage == null)
			return;

		containerImage.color = normalColor;
	}

	// On recupere l'image dropée
	Texture GetDropTexture(PointerEventData data) {
		var originalObj = data.pointerDrag;
		if (originalObj == null)
			return null;

		var dragMe = originalObj.GetComponent<RawImage>();
		if (dragMe == null)
			return null;

		return dragMe.texture;
	}
}
