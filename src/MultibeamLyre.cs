/*
 * Builds a light fixture made of a grid of spots when the scene starts. Awake sets the spot
 * spacing and scale from the chosen size, then lays out either a matrix of spots with lenses or a
 * single row. Copies of the template spot and lens are placed around the head center, and the
 * frame, arm and head parts are moved and stretched to fit the grid using the same spacing. The
 * parts are then merged into a few combined meshes on gaoTete, gaoLentille and gaobras, and the
 * source pieces are hidden. Placement must come first, because fusionner bakes each part's current
 * world transform into the merged vertices.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultibeamLyre : MonoBehaviour {


    public enum SizeSpot
    {
        _Petit,
        _Moyen,
        _Grand,
        /// <summary>
        /// _Defaut has no case in Awake, so the inspector values of sizeSpotX, sizeSpotY and the
        /// template scales are kept.
        /// </summary>
        _Defaut
    }

    /// <summary>
    /// _Matrix builds an nbColonne by nbLigne grid with lenses and full arms; _Barre builds one row
    /// of nbColonne spots that share one texture strip.
    /// </summary>
    public enum TypeProj
    {
        _Barre,
        _Matrix
    }

    //taille des spots
    public SizeSpot size = SizeSpot._Grand;

    public TypeProj type = TypeProj._Matrix;

    //nb spots
    public int nbColonne;
    /// <summary>
    /// Read only in matrix mode; bar mode uses nbColonne alone.
    /// </summary>
    public int nbLigne;

    //parties du mesh à positionner
    public GameObject centreBras;
    public GameObject coudeBrasGauche;
    public GameObject coudeBrasDroit;
    public GameObject AvantBrasGauche;
    public GameObject AvantBrasDroit;
    public GameObject boutBrasGauche;
    public GameObject boutBrasDroit;
    public GameObject basTete;
    public GameObject hautTete;
    public GameObject gaucheTete;
    public GameObject droiteTete;
    public GameObject basGaucheTete;
    public GameObject basDroiteTete;
    public GameObject hautGaucheTete;
    public GameObject hautDroiteTete;

    /// <summary>
    /// Template spot and lens. They become item 0 of the lists, and every other spot and lens is
    /// cloned from them after Awake has scaled them.
    /// </summary>
    public GameObject spot;
    public GameObject lentille;

    //taille du spot avant positionnement
    public float sizeSpotX;
    /// <summary>
    /// Center-to-center spot spacing, set by Awake from size; it also drives the frame and arm
    /// placement.
    /// </summary>
    public float sizeSpotY;

    //mesh tete fusionné pour l'optimisation
    public GameObject gaoTete;

    //mesh lentille fusionné pour l'optimisation
    public GameObject gaoLentille;

    //listes de spots et lentilles
    public List<GameObject> listeSpot;
    /// <summary>
    /// Row-major: item l * nbColonne + c is row l, column c, with row 0 at the top.
    /// </summary>
    public List<GameObject> listeLentille;

    //mesh bras fusionnés pour l'optimisation
    public GameObject gaobras;

    //matériau du rig
    public Material mat;

    //texture du spot
    public Texture2D texForLight;


    private void Awake()
    {

        // init taille des spots
        switch (this.size)
        {
            // Each size keeps the Y spacing at 0.9 of X and scales the template by X / 0.1; for
            // example, _Petit gives 0.06 spacing and 0.6 scale.
            case SizeSpot._Petit:
                sizeSpotX = 0.06f;
                sizeSpotY = 0.054f;
                spot.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                lentille.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                break;
            case SizeSpot._Moyen:
                sizeSpotX = 0.08f;
                sizeSpotY = 0.072f;
                spot.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                lentille.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                break;
            case SizeSpot._Grand:
                sizeSpotX = 0.1f;
                sizeSpotY = 0.09f;
                spot.transform.localScale = new Vector3(1, 1, 1);
                lentille.transform.localScale = new Vector3(1, 1, 1);
                break;
        }

        // Runs after the sizes are set, since both builders read sizeSpotX and the template scale.
        if (type == TypeProj._Matrix)
        {
            InitMatrixLyre();
        }
        else if (type == TypeProj._Barre)
        {
            InitBarreLed();
        }

    }

    /// <summary>
    /// Adds MeshFilter and MeshRenderer components to the target objects on each call, so it is
    /// meant to run once per fixture.
    /// </summary>
    public void InitMatrixLyre()
    {
        //creation des spots
        int cnt = this.nbColonne * this.nbLigne;
        // Capacity is the full grid. The template counts as the first item, so the loop makes cnt
        // - 1 clones; a grid of 0 or 1 holds only the template.
        listeSpot = new List<GameObject>(cnt);
        listeSpot.Add(spot);

        listeLentille = new List<GameObject>(cnt);
        listeLentille.Add(lentille);

        for (int i = 1; i < cnt; i++)
        {
            //spot 
            GameObject obj = GameObject.Instantiate(spot) as GameObject;
            obj.name = "spot_" + i;
            // Clones go under gaoTete so they move with the head when it is shifted later.
            obj.transform.SetParent(gaoTete.transform);
            listeSpot.Add(obj);

            //lentille
            GameObject objL = GameObject.Instantiate(lentille) as GameObject;
            objL.name = "lentille_" + i;
            objL.transform.SetParent(gaoTete.transform);
            listeLentille.Add(objL);
        }

        /*
         * creation des parametres de positionnement
         * */
        float offsetX_0 = ((-1) * ((nbColonne - 1) / 2f) * sizeSpotX);
        float offsetY_0 = (nbLigne - 1) / 2f * sizeSpotY;

        Vector3 posTranslation_0 = new Vector3(offsetX_0, offsetY_0, 0);
        Vector3 posadd = Vector3.zero;

        //parametre de positionnement en ligne
        for (int l = 0; l < nbLigne; l++)
        {
            //parametre de positionnement en colonne
            for (int c = 0; c < nbColonne; c++)
            {
                // The lens takes the same position as its spot so each pair stays aligned.
                listeSpot[l * nbColonne + c].transform.localPosition = posTranslation_0 + posadd;
                listeLentille[l * nbColonne + c].transform.localPosition = posTranslation_0 + posadd;
                posadd.x += sizeSpotX;
            }
            posadd.y -= sizeSpotY;
            // Reset x so each row starts again at the left column.
            posadd.x = 0;
        }

        /*
         * positionnement tete
         * */

        offsetX_0 = (-1) * (nbColonne / 2f) * sizeSpotX;
        offsetY_0 = nbLigne / 2f * sizeSpotY;

        basTete.transform.localPosition = new Vector3(0, -offsetY_0, 0);
        hautTete.transform.localPosition = new Vector3(0, offsetY_0, 0);
        gaucheTete.transform.localPosition = new Vector3(-offsetX_0, 0, 0);
        droiteTete.transform.localPosition = new Vector3(offsetX_0, 0, 0);

        // echelle des axes
        basTete.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        hautTete.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        gaucheTete.transform.localScale = new Vector3(1, nbLigne * spot.transform.localScale.y, 1);
        droiteTete.transform.localScale = new Vector3(1, nbLigne * spot.transform.localScale.y, 1);

        // positionnement des extremites axes
        basGaucheTete.transform.localPosition = new Vector3(-offsetX_0, -offsetY_0, 0);
        basDroiteTete.transform.localPosition = new Vector3(offsetX_0, -offsetY_0, 0);
        hautGaucheTete.transform.localPosition = new Vector3(-offsetX_0, offsetY_0, 0);
        hautDroiteTete.transform.localPosition = new Vector3(offsetX_0, offsetY_0, 0);

        /*
         *  positionnement bras + tete
         * */

        //echelle
        centreBras.transform.localScale = new Vector3(nbColonne * spot.transform.localScale.x, 1, 1);
        //translate en y
        centreBras.transform.localPosition = new Vector3(0, 0.16f, 0);

        //echelle en y
        float scaleBras = 1 + (nbLigne * spot.transform.localScale.y - 1) * 0.92f;
        AvantBrasGauche.transform.localScale = new Vector3(1, scaleBras, 1);
        AvantBrasDroit.transform.localScale = new Vector3(1, scaleBras, 1);
        //translate en y
        float avtBrasGauchePosY = (0.05027f * (nbLigne - 1) * spot.transform.localScale.y) / 2f + 0.17f;
        //translate en x
        float brasGauche = (nbColonne + 1) / 2f * sizeSpotX + 0.017f;
        AvantBrasGauche.transform.localPosition = new Vector3(-brasGauche, avtBrasGauchePosY, 0);
        AvantBrasDroit.transform.localPosition = new Vector3(brasGauche, avtBrasGauchePosY, 0);


        //translate en x
        boutBrasGauche.transform.localPosition = new Vector3(brasGauche, (nbLigne + 1) / 2f * sizeSpotY + 0.16f, 0);
        boutBrasDroit.transform.localPosition = new Vector3(-brasGauche, (nbLigne + 1) / 2f * sizeSpotY + 0.16f, 0);

        //translate en y
        coudeBrasGauche.transform.localPosition = new Vector3(brasGauche, 0.16f, 0);
        coudeBrasDroit.transform.localPosition = new Vector3(-brasGauche, 0.16f, 0);

        // Lenses and head are merged while gaoTete is still at its original place. Moving gaoTete
        // afterwards shifts the merged head mesh and the spot clones together.
        fusionLentille();
        fusionTete();

        // Same height as the arm ends; for example, 2 rows at 0.09 gives 1.5 * 0.09 + 0.16 =
        // 0.295.
        gaoTete.transform.localPosition = new Vector3(0, (nbLigne + 1) / 2f * sizeSpotY + 0.16f, 0);
        gaoLentille.transform.localPosition = new Vector3(0, -0.16f, 0);

        // Arms are merged last, once every arm piece has its final transform.
        fusionBras();
    }

    /// <summary>
    /// Single-row variant with no lenses, no top or bottom bars and no forearms; only the center
    /// bar, elbows and side pieces are fitted.
    /// </summary>
    public void InitBarreLed()
    {

        listeSpot = new List<GameObject>(nbColonne);
        listeSpot.Add(spot);
        // The light texture is set on the template's second material before cloning, so the clones
        // made below start from it.
        spot.GetComponent<Renderer>().materials[1].SetTexture("_MainTex", texForLight);

        for (int i = 1; i < this.nbColonne; i++)
        {
            GameObject obj = GameObject.Instantiate(spot) as GameObject;
            obj.name = "spot_" + i;
            obj.transform.SetParent(gaoTete.transform);
            listeSpot.Add(obj);
        }

        float offsetX_0 = ((-1) * ((nbColonne - 1) / 2f) * sizeSpotX);
        Vector3 posTranslation_0 = new Vector3(offsetX_0, 0, 0);
        Vector3 posadd = Vector3.zero;


        for (int c = 0; c < nbColonne; c++)
        {
            listeSpot[c].transform.localPosition = posTranslation_0 + posadd;
            posadd.x += sizeSpotX;
        }

        /*
         * echelle et position des modules du rig
         * */

        //centre bras
        centreBras.transform.localScale = new Vector3(1 + ((nbColonne - 1) * 0.8f), 1, 1);
        //coudes du bras
        coudeBrasGauche.transform.localPosition = new Vector3(((nbColonne - 1f) / 2f) * sizeSpotX, 0, 0);
        coudeBrasDroit.transform.localPosition = new Vector3((-1) * ((nbColonne - 1f) / 2f) * sizeSpotX, 0, 0);
        //tete
        gaucheTete.transform.localPosition = new Vector3(-offsetX_0, 0, 0);
        droiteTete.transform.localPosition = new Vector3(offsetX_0, 0, 0);


        /*
         * modification uvmap des spots
         * */

        float offset = 0;
        float ecart = 1f / (listeSpot.Count);
        for (int c = 0; c < listeSpot.Count; c++)
        {
            listeSpot[c].GetComponent<Renderer>().materials[1].mainTextureOffset = new Vector2(offset, 0);
            listeSpot[c].GetComponent<Renderer>().materials[1].mainTextureScale = new Vector2(ecart, 1f);
            offset = offset + ecart;
        }

        /*
         * fusion des meshs
         * */

        MeshFilter[] filters = new MeshFilter[3];
        filters[0] = centreBras.GetComponent<MeshFilter>();
        filters[1] = coudeBrasGauche.GetComponent<MeshFilter>();
        filters[2] = coudeBrasDroit.GetComponent<MeshFilter>();

        fusionner(gaobras, filters);

        MeshRenderer gaoRend = gaobras.AddComponent<MeshRenderer>();
        gaoRend.materials = new Material[1];
        gaoRend.materials[0].CopyPropertiesFromMaterial(mat);

        // The head merge takes the two side pieces plus every spot.
        filters = new MeshFilter[2 + listeSpot.Count];
        filters[0] = gaucheTete.GetComponent<MeshFilter>();
        filters[1] = droiteTete.GetComponent<MeshFilter>();

        for (int i = 0; i < listeSpot.Count; i++)
        {
            filters[2 + i] = listeSpot[i].GetComponent<MeshFilter>();
        }

        fusionner(gaoTete, filters);

        gaoRend = gaoTete.AddComponent<MeshRenderer>();
        gaoRend.materials = new Material[1];
        gaoRend.materials[0].CopyPropertiesFromMaterial(mat);
    }

    /// <summary>
    /// Bakes each source's localToWorldMatrix into one new mesh on objet, then hides the sources
    /// and shows objet. The vertices are therefore in world space as of the call, and objet's own
    /// transform is applied on top when it renders.
    /// </summary>
    public void fusionner(GameObject objet, MeshFilter[] filters)
    {
        CombineInstance[] combine = new CombineInstance[filters.Length];

        for (int j = 0; j < filters.Length; j++)
        {
            combine[j].mesh = filters[j].sharedMesh;
            combine[j].transform = filters[j].transform.localToWorldMatrix;
            // Sources are turned off so that only the merged copy renders.
            filters[j].gameObject.active = false;
        }

        MeshFilter filter = objet.AddComponent<MeshFilter>();
        filter.mesh = new Mesh();
        filter.mesh.CombineMeshes(combine);
        objet.active = true;
    }

    /// <summary>
    /// Merges the seven arm pieces placed by InitMatrixLyre into gaobras, which gets a single
    /// material slot set from mat.
    /// </summary>
    public void fusionBras()
    {
        MeshFilter[] filters = new MeshFilter[7];
        filters[0] = centreBras.GetComponent<MeshFilter>();
        filters[1] = coudeBrasGauche.GetComponent<MeshFilter>();
        filters[2] = coudeBrasDroit.GetComponent<MeshFilter>();
        filters[3] = AvantBrasGauche.GetComponent<MeshFilter>();
        filters[4] = AvantBrasDroit.GetComponent<MeshFilter>();
        filters[5] = boutBrasGauche.GetComponent<MeshFilter>();
        filters[6] = boutBrasDroit.GetComponent<MeshFilter>();

        fusionner(gaobras, filters);

        MeshRenderer gaoRend = gaobras.AddComponent<MeshRenderer>();
        gaoRend.materials = new Material[1];
        gaoRend.materials[0].CopyPropertiesFromMaterial(mat);
    }

    public void fusionTete()
    {
        // The eight frame pieces come first, so the spots start at index 8.
        MeshFilter[] filters = new MeshFilter[8 + listeSpot.Count];
        filters[0] = basTete.GetComponent<MeshFilter>();
        filters[1] = hautTete.GetComponent<MeshFilter>();
        filters[2] = gaucheTete.GetComponent<MeshFilter>();
        filters[3] = droiteTete.GetComponent<MeshFilter>();
        filters[4] = basGaucheTete.GetComponent<MeshFilter>();
        filters[5] = basDroiteTete.GetComponent<MeshFilter>();
        filters[6] = hautGaucheTete.GetComponent<MeshFilter>();
        filters[7] = hautDroiteTete.GetComponent<MeshFilter>();

        for (int i = 0; i < listeSpot.Count; i++)
        {
            filters[8 + i] = listeSpot[i].GetComponent<MeshFilter>();
        }

        fusionner(gaoTete, filters);

        MeshRenderer gaoRend = gaoTete.AddComponent<MeshRenderer>();
        gaoRend.materials = new Material[1];
        gaoRend.materials[0].CopyPropertiesFromMaterial(mat);
    }

    /// <summary>
    /// Merges the template lens and all its clones into gaoLentille.
    /// </summary>
    public void fusionLentille()
    {
        MeshFilter[] filters = new MeshFilter[listeLentille.Count];

        for (int i = 0; i < listeLentille.Count; i++)
        {
            filters[i] = listeLentille[i].GetComponent<MeshFilter>();
        }

        fusionner(gaoLentille, filters);

        MeshRenderer gaoRend = gaoLentille.AddComponent<MeshRenderer>();
        gaoRend.materials = new Material[1];
        gaoRend.materials[0].CopyPropertiesFromMaterial(mat);
    }
}
