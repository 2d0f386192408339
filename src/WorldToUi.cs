/*
 * Keeps a UI label pinned over a world object: each frame it projects objet through the main
 * camera into screen space and moves its RectTransform there, or parks it aside once the object is
 * behind the camera. visible records which side the object was last on, so the parking move
 * happens only when that changes. Awake fills missing rect and image references from the same
 * GameObject and sets the starting visibility. Deplacer retargets the label and places it at once;
 * adresser and indexer set its text, and ModifierUnivers tints the background by universe number.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldToUi : MonoBehaviour {
	public GameObject objet;
	public Text labelAdresse;	
	public RectTransform rect;
	public int univers;
	public bool visible = true;
	public Image image;	

	// Use this for initialization
	public void Awake ()
    {
		if (rect == null)
        {
			rect = GetComponent<RectTransform>();
		}
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        // Without a target, visible is left as it was.
        if (objet != null)
        {
            Vector3 objDir = Vector3.Normalize(objet.transform.position - Camera.main.transform.position);
            // check if the dot product of vCam.forward and d is larger than 0
            if (Vector3.Dot(objDir, Camera.main.transform.forward) > 0)
            {
                visible = true;
            }
            else
            {
                visible = false;
            }
        }
        
	}   

    public void adresser(int adresse)
    {
        labelAdresse.text = "@" + adresse;
    }
    public void indexer(int index)
    {
        labelAdresse.text = "#" + index;
    }
    public void Deplacer(GameObject gao)
    {
        objet = gao;
        Vector3 newPosi = Camera.main.WorldToScreenPoint(objet.transform.position);       
        // The y used is the screen y minus Screen.height; for example, a point 300 px up on a
        // 1080-high screen gives -780.
        rect.anchoredPosition = new Vector2(newPosi.x,-Screen.height+newPosi.y);
    }
    public void ModifierUnivers(int univ)
    {
        univers = univ;
        // Universe 0 and any number outside 1 to 9, negatives included, get the same grey-green
        // tint; every tint has alpha 0.6.
        switch (univers)
        {
            case 0 :
                image.color = new Color(0.54f, 0.66f, 0.6f,0.6f);
                break;
            case 1:
                // brun     
                image.color = new Color(0.067f, 0.72f, 0.6f,0.6f);
                break;
            case 2:
                // marron     
                image.color = new Color(0.04f, 0.67f, 0.39f,0.6f);
                break;
            case 3:
                // vert     
                image.color = new Color(0.117f, 0.88f, 0.157f,0.6f);
                break;
            case 4:
                // jaune     
                image.color = new Color(0.965f, 0.93f, 0.21f,0.6f);
                break;
            case 5:
                // orange     
                image.color = new Color(1f, 0.77f, 0.098f,0.6f);
                break;
            case 6:
                // rouge     
                image.color = new Color(0.82f, 0.137f, 0.164f,0.6f);
                break;
            case 7:
                // rose     
                image.color = new Color(0.96f, 0.39f, 0.5f,0.6f);
                break;
            case 8:
                // violet     
                image.color = new Color(0.46f, 0.1f, 0.4f,0.6f);
                break;
            case 9:
                // bleu     
                image.color = new Color(0.137f, 0.25f, 0.55f,0.6f);
                break;
            default :
                // gris     
                image.color = new Color(0.54f, 0.66f, 0.6f,0.6f);
                break;
        }
    }

	// Update is called once per frame
	public void Update ()
    {
        // Without a target nothing moves, so the label stays where it was last placed.
        if (objet != null)
        {
            Vector3 objDir = Vector3.Normalize(objet.transform.position - Camera.main.transform.position);

            // check if the dot product of vCam.forward and d is larger than 0
            if (Vector3.Dot(objDir, Camera.main.transform.forward) > 0)
            {
                if (!visible)
                {
                    visible = true;
                }
                Vector3 newPosi = Camera.main.WorldToScreenPoint(objet.transform.position);
                rect.anchoredPosition = new Vector2(newPosi.x, -Screen.height + newPosi.y);

            }
            else
            {
                if (visible)
                {
                    // The label is parked at (-250, 100) only when visibility flips to false, and
                    // it is not moved again while the object stays behind the camera.
                    rect.anchoredPosition = new Vector2(-250, 100);
                    visible = false;
                }
            }
        }
		
	}
}
