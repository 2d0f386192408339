/*
 * Lists the image and video files of a System/Textures folder found next to the application data
 * folder, shows them as a two-column grid in a panel that slides in and out, and lets a folder
 * button switch which folder is shown. Awake starts loading every file of the root folder and of
 * each direct subfolder into listeTexture and listeMovie, creates one button per subfolder, and
 * two seconds later builds the grid from the root folder. Grid widgets take their asset by
 * file-name lookup in those lists. directoryInfo is the shared current folder, while sizeY and
 * indice carry the grid height and next slot from one added widget to the next until
 * ViderListeDossier resets them. PlacementAuto maps sliders, input fields and plus/minus buttons
 * to spacing, angle or grid size values and sends them to ObjectManager placement calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;



public class PanelWindowTextureScript : MonoBehaviour
{


    /// <summary>
    /// Set in Awake to Application.dataPath; every folder path is built as DossierCourant +
    /// ajoutChemin + "/../System/Textures/".
    /// </summary>
    public string DossierCourant = string.Empty;
    /// <summary>
    /// Empty except on the macOS player, where "/.." is inserted before the relative Textures path.
    /// </summary>
    public string ajoutChemin = string.Empty;

    public GameObject boutonOuvrir;
    public GameObject boutonFermer;

    public RectTransform rectWindow;


    /// <summary>
    /// The y that the open and close coroutines give to the window when they snap it to its final
    /// x; adapter updates it.
    /// </summary>
    public float hauteurFenetre = -50;

    /// <summary>
    /// Current folder, read by ChargementTexture, AfficherTexture and copierTexture; init leaves it
    /// on the last subfolder, so afficher and AllerA reassign it before a grid is built.
    /// </summary>
    private DirectoryInfo directoryInfo;


    /// <summary>
    /// Loaded assets carry only their file name as name, and getTexture and getMovie search by that
    /// name, so with the same file name in two folders whichever entry was added first is returned.
    /// </summary>
    public List<Texture2D> listeTexture;
    public List<MovieTexture> listeMovie;

    /// <summary>
    /// Instantiated once per grid entry; it needs a RawImage, and movie entries also need a
    /// videoTools component.
    /// </summary>
    public GameObject prefabTexture;

    /// <summary>
    /// Container of the grid widgets: ViderListeDossier destroys its children, its height follows
    /// sizeY + 20, and the slide coroutines show and hide it.
    /// </summary>
    public GameObject gaoParent;


    /// <summary>
    /// Folder button prefab; it needs a Button, an Image for the highlight in AllerA and a child
    /// Text for the label.
    /// </summary>
    public GameObject prefabDossier;

    /// <summary>
    /// Number of widgets placed since the last clear: even values go to x 80, odd ones to x 5, and
    /// indice / 2 is the row.
    /// </summary>
    private int indice = 0;

    // parametre sur la longueur du scroll rect contenant les textures
    public float sizeY = 0;

    // le scrollbar associé à scrollRect du panel des textures
    public Scrollbar scroll;

    // le recttransform du scroll rect du panel des texture
    public RectTransform tr;


    /// <summary>
    /// Last screen height seen; Update restarts Refresh when it differs.
    /// </summary>
    public float ScreenY;

    public Material tmpmat;


    /// <summary>
    /// Highlighted folder button; lastImageSelect keeps the previous one so AllerA can reset it to
    /// white.
    /// </summary>
    public Image imageSelect;
    public Image lastImageSelect;



    public OpenFileDialog2 gaoOpenFileDialog;

    /// <summary>
    /// Order matters: init queues the file loads before the afficher coroutine looks them up by
    /// name, and the buttons exist before the panel is hidden.
    /// </summary>
    private void Awake()
    {

        // on récupère l'endroit où se trouve l'application 
        DossierCourant = Application.dataPath;

        // si l'application est sur MAc on doit modifier le chemin de 2 dossiers en arriere
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS dataPath ends in the bundle's Contents folder, so the extra "/.." plus the
            // "/.." of the Textures path climbs out of Contents and the .app, and System is looked
            // for beside the bundle.
            ajoutChemin = "/..";
        }

        // Taking the height now keeps Update from starting a Refresh on the first frame.
        ScreenY = Screen.height;

        // on charge la liste des textures
        listeTexture = new List<Texture2D>();
        listeMovie = new List<MovieTexture>();

        // on se met sur le dossier principal à savoir Texture
        string path = DossierCourant + ajoutChemin + "/../System/Textures/";


        // Root folder, used by init's first ChargementTexture call.
        directoryInfo = new DirectoryInfo(path);





        init();

        ChargementDossier();


        // Starting by name allows StopCoroutine by the same name; Awake returns at once and the
        // grid appears two seconds later.
        StartCoroutine("afficher");

        gaoParent.SetActive(false);
      


    }


    public IEnumerator afficher()
    {
        // A fixed wait for the loads queued by init; a file whose load has not finished is not
        // found by getTexture and goes through the null branch of ajouterTexture or ajouterMovie.
        yield return new WaitForSeconds(2f);

        string path = DossierCourant + ajoutChemin + "/../System/Textures/";


        // init left directoryInfo on the last subfolder, so the first grid is built from the root.
        directoryInfo = new DirectoryInfo(path);
        AfficherTexture();
    }

    /// <summary>
    /// Loads the root folder first, then each direct subfolder one level down; deeper folders are
    /// not read.
    /// </summary>
    public void init()
    {

        //on se met sur le dossier principal à savoir Texture
        string dossierTextures = DossierCourant + ajoutChemin + "/../System/Textures/";
        ChargementTexture();

        DirectoryInfo d = new DirectoryInfo(dossierTextures);
        foreach (var dir in d.GetDirectories())
        {
            directoryInfo = new DirectoryInfo(dir + "/");

            ChargementTexture();

        }

    }





    /// <summary>
    /// A change in resolution changes the viewport height, so Refresh decides again whether the
    /// scrollbar is needed.
    /// </summary>
    void Update()
    {
        if (ScreenY != Screen.height)
        {
            ScreenY = Screen.height;
            StartCoroutine("Refresh");
        }
    }



    /// <summary>
    /// Sets the top offset of the window to val and its bottom offset to a fixed 165, and keeps val
    /// for the y of the slide snaps.
    /// </summary>
    public void adapter(float val)
    {
        hauteurFenetre = val;

        rectWindow.offsetMax = new Vector2(rectWindow.offsetMax.x, val);
        rectWindow.offsetMin = new Vector2(rectWindow.offsetMin.x, 165);

    }

    public void OuvrirWindow()
    {
        // a close still sliding would cancel the opening every frame
        StopCoroutine("fermerWindowTexture");
        StartCoroutine("ouvrirWindowTexture");
        boutonFermer.SetActive(true);
        boutonOuvrir.SetActive(false);
    }

    /// <summary>
    /// Mirror of OuvrirWindow: the opening slide is stopped before the closing one starts, and only
    /// the open button stays visible.
    /// </summary>
    public void FermerWindow()
    {
        StopCoroutine("ouvrirWindowTexture");
        StartCoroutine("fermerWindowTexture");
        boutonOuvrir.SetActive(true);
        boutonFermer.SetActive(false);
    }


    /// <summary>
    /// Moves the window right by 500 per second (about 8.3 per frame at 60 fps) until its anchored
    /// x reaches 9, then snaps to exactly (9, hauteurFenetre), since the last step overshoots.
    /// </summary>
    public IEnumerator ouvrirWindowTexture()
    {
        yield return null;

        float vitesse = 500;

        // Content is shown before the slide so it moves in with the window.
        gaoParent.SetActive(true);
        while (rectWindow.anchoredPosition.x < 9f)
        {
            rectWindow.Translate(Time.deltaTime * vitesse, 0, 0);
            yield return null;
        }

        rectWindow.anchoredPosition = new Vector2(9, hauteurFenetre);

        yield return null;
    }
    /// <summary>
    /// Slides left at 500 per second until anchored x is at most -185, snaps there, and hides the
    /// content only once the window is out of view.
    /// </summary>
    public IEnumerator fermerWindowTexture()
    {
        yield return null;

        float vitesse = -500;
        while (rectWindow.anchoredPosition.x > -185)
        {
            rectWindow.Translate(Time.deltaTime * vitesse, 0, 0);


            yield return null;

        }


        rectWindow.anchoredPosition = new Vector2(-185, hauteurFenetre);



        gaoParent.SetActive(false);
        yield return null;
    }



    /// <summary>
    /// Creates one button per direct subfolder, stacked 60 apart from y -80: the first at -80, the
    /// second at -140, the third at -200.
    /// </summary>
    public void ChargementDossier()
    {
        string dossierTextures = DossierCourant + ajoutChemin + "/../System/Textures/";
       

        DirectoryInfo d = new DirectoryInfo(dossierTextures);

        float hauteurCreerDossier = -80;

        foreach (var dir in d.GetDirectories())
        {

            ajouterDossier(dir.Name, hauteurCreerDossier);
            hauteurCreerDossier -= 60;
        }


    }


    /// <summary>
    /// Adds a widget for each file of the current folder: .ogg and .ogv become movies, every other
    /// file a texture. The extension test is case-sensitive, so ".OGG" takes the texture branch.
    /// </summary>
    public void AfficherTexture()
    {
        int nbF = 0;
        foreach (var f in directoryInfo.GetFiles())
        {


            string extension = Path.GetExtension(f.ToString());

            if (extension.Equals(".ogg") || extension.Equals(".ogv"))
            {
                ajouterMovie(getMovie(f.ToString()), f.ToString());
            }
            else
            {
                ajouterTexture(getTexture(f.ToString()), f.ToString());
            }



            nbF++;


        }

        // The last widget of an odd count sits alone in its row and did not grow sizeY, so its 75
        // is added here; three files give 75 from the pair plus 75, a height of 150, and a
        // container of 170.
        if (nbF % 2 == 1)
        {
            sizeY += 75;
            gaoParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, sizeY + 20);
        }

        // Runs after the grid is complete so the scrollbar check sees the final sizeY.
        StartCoroutine("Refresh");

    }



    /// <summary>
    /// Only starts one load coroutine per file and returns; each asset enters its list when its own
    /// load ends.
    /// </summary>
    public void ChargementTexture()
    {




        foreach (var f in directoryInfo.GetFiles())
        {


            string extension = Path.GetExtension(f.ToString());

            if (extension.Equals(".ogg") || extension.Equals(".ogv"))
            {

                StartCoroutine("loadMovie", f.ToString());
            }
            else
            {

                StartCoroutine("loadTexture", f.ToString());
            }



        }

    }

    /// <summary>
    /// Logs "obsolete", starts loadMovie with the bare file name of every file in the current
    /// folder whatever its extension, then pads an odd count and refreshes like AfficherTexture.
    /// </summary>
    public void ChargementMovie()
    {
        Debug.Log("obsolete");

        int nbF = 0;
        foreach (var f in directoryInfo.GetFiles())
        {

            StartCoroutine("loadMovie", Path.GetFileName(f.ToString()));
            nbF++;


        }

        if (nbF % 2 == 1)
        {
            sizeY += 75;
            gaoParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, sizeY + 20);
        }

        StartCoroutine("Refresh");
    }

    public IEnumerator loadTexture(string chemin)
    {
        string url = "file://" + chemin;
        string nomFichier = Path.GetFileName(chemin);

        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.LogWarning(" erreur chargement : " + www.error + " Chemin  :" + url);
        }

      

        ajouterListe(www.texture, nomFichier);
        yield return null;

    }

    public void ajouterListe(Texture2D t, string nom)
    {
        // The file name becomes the lookup key used by getTexture.
        t.name = nom;
        listeTexture.Add(t);
    }

    public void ajouterListe(MovieTexture mt, string nom)
    {
        mt.name = nom;
        listeMovie.Add(mt);
    }

    /// <summary>
    /// Same flow as loadTexture for a MovieTexture, named after the file and added to listeMovie.
    /// </summary>
    public IEnumerator loadMovie(string chemin)
    {
        string url = "file://" + chemin;
        string nomFichier = Path.GetFileName(chemin);
        WWW www = new WWW(url);

        if (www.error != null)
        {
            Debug.Log(" erreur chargement " + www.error);
        }

   

        yield return www;

        ajouterListe(www.movie, nomFichier);


        yield return null;

    }

    /// <summary>
    /// Builds one folder button labelled and named after the folder; SetParent with false keeps the
    /// prefab's local layout, and localPosition is set last, so the button ends at (-9, h).
    /// </summary>
    public void ajouterDossier(string str, float h)
    {
        GameObject g = Instantiate(prefabDossier) as GameObject;
        g.name = str;
        g.transform.SetParent(transform, false);
        g.transform.localScale = new Vector3(1, 1, 1);
        Text t = g.GetComponentInChildren<Text>();
        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, h); // pour corrrespondre 
        g.transform.localPosition = new Vector3(-9, h, 0);
        t.text = str;




        Button b = g.GetComponent<Button>();

        // The lambda captures this button's own GameObject, and AllerA takes the folder from its
        // name.
        UnityEngine.Events.UnityAction ua = new UnityEngine.Events.UnityAction(() => { AllerA(g); });
        b.onClick.AddListener(ua);



    }


    /// <summary>
    /// Resets the previous highlight, points directoryInfo at the root for a button named "Home"
    /// and at the named subfolder otherwise, highlights the clicked button and rebuilds the grid. A
    /// subfolder literally named Home is shown as the root.
    /// </summary>
    public void AllerA(GameObject g)
    {


        if (lastImageSelect != null) // on remet l'ancien en gris
        {
            lastImageSelect.color = Color.white;
        }


        if (g.name.Equals("Home"))
        {
            string dossierTextures = DossierCourant + ajoutChemin + "/../System/Textures/";

            directoryInfo = new DirectoryInfo(dossierTextures);


            imageSelect = g.GetComponent<Image>();
        }
        else
        {
            string dossier = DossierCourant + ajoutChemin + "/../System/Textures/" + g.name + "/";

            directoryInfo = new DirectoryInfo(dossier);

            imageSelect = g.GetComponent<Image>();
        }


        imageSelect.color = new Color(0.6f, 0.6f, 0.8f);

        lastImageSelect = imageSelect;


        updateListe();

    }


    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount does not shrink during the loop
    /// and each child is reached. Resetting sizeY and indice makes the next widget start at the
    /// first slot of a zero-height grid.
    /// </summary>
    private void ViderListeDossier()
    {


        for (int i = 0; i < gaoParent.transform.childCount; i++)
        {
            Destroy(gaoParent.transform.GetChild(i).gameObject);


        }

        sizeY = 0;
        indice = 0;
    }

    /// <summary>
    /// Old widgets still exist until the end of the frame, but the new layout already counts from
    /// zero.
    /// </summary>
    public void updateListe()
    {
        ViderListeDossier();
        AfficherTexture();
    }


    /// <summary>
    /// Adds one movie widget. With no loaded MovieTexture it requests the file now, appends the
    /// result and uses that last entry; the videoTools component gets the movie before its init.
    /// </summary>
    public void ajouterMovie(MovieTexture tex, string nameT)
    {

        // 1 - on ajoute la texture
        if (tex == null)
        {
            string url = "file://" + nameT;
            string nomFichier = Path.GetFileName(nameT);
            WWW www = new WWW(url);

            if (www.error != null)
            {
                Debug.Log(" erreur chargement " + www.error);
            }

            ajouterListe(www.movie, nomFichier);


            tex = listeMovie[listeMovie.Count - 1];
        }


        GameObject g = Instantiate(prefabTexture) as GameObject;
        g.transform.SetParent(gaoParent.transform, false);

        g.GetComponent<RawImage>().texture = tex;

        videoTools vt = g.GetComponent<videoTools>();

        vt.movie = tex;
        vt.init();
        float posX = 5;
        if (indice % 2 == 0)
        {
            posX = 80;

        }
        else // si pair
        {

            sizeY += 75;
            gaoParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, sizeY + 20);
        }

        // Integer division gives the row: indice 0 and 1 are row 0 at y -10, indice 2 and 3 row 1
        // at y -85.
        float posY = -10 - (indice / 2) * 75;
        indice++;


        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);


    }



    /// <summary>
    /// Adds one texture by path with decal 1, which flips the column parity: a first widget goes to
    /// x 5 and grows sizeY by 75 at once. The scrollbar is then set to 0, the other end from the 1
    /// that Refresh sets.
    /// </summary>
    public void chargerTexture(string name)
    {
        ajouterTexture(null, name, 1);
        scroll.value = 0;
    }



    /// <summary>
    /// Same layout as ajouterMovie; decal only shifts the column choice and the height growth,
    /// while the row still comes from indice alone.
    /// </summary>
    public void ajouterTexture(Texture2D tex, string nameT, int decal = 0)
    {

        // 1 - on ajoute la texture
        if (tex == null)
        {
            if (nameT.StartsWith(@"\"))
            {
                nameT = nameT.Remove(0, 1);
            }

            Debug.Log(" nameT : " + nameT);
            string url = "file://" + nameT;
            string nomFichier = Path.GetFileName(nameT);


            Debug.Log(" path : " + url);
            WWW www = new WWW(url);
            
            if (www.error != null)
            {
                Debug.LogWarning(" erreur chargement : " + www.error + " Chemin  :" + url);
            }
         

            ajouterListe(www.texture, nomFichier);


            tex = listeTexture[listeTexture.Count - 1];
        }


        GameObject g = Instantiate(prefabTexture) as GameObject;
        g.transform.SetParent(gaoParent.transform, false);
        g.GetComponent<RawImage>().texture = tex;

        float posX = 5;
        // With decal 0, indice 2 goes to x 80 without growth; indice 3 goes to x 5, adds 75 to
        // sizeY and takes y -10 - 1 * 75 = -85.
        if ((indice + decal) % 2 == 0)
        {
            posX = 80;

        }
        else // si pair
        {

            sizeY += 75;
            gaoParent.GetComponent<RectTransform>().sizeDelta = new Vector2(200, sizeY + 20);
        }

        float posY = -10 - (indice / 2) * 75;
        indice++;


        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);


    }


    /// <summary>
    /// After 0.7 s, shows the scrollbar only when the grid height sizeY exceeds the viewport
    /// height, then sets it to 1.
    /// </summary>
    public IEnumerator Refresh()
    {
        yield return new WaitForSeconds(0.7f);
        // et on verifie la taille du scroll rect pour afficher ou non le scrollBar
        if (tr.rect.height < sizeY)
        {
            scroll.gameObject.SetActive(true);
        }
        else
        {
             
            scroll.gameObject.SetActive(false);
        }



        scroll.value = 1;

        yield return null;


    }

    /// <summary>
    /// Compares the file name alone, case-sensitive; null means not loaded yet or absent, which
    /// sends the callers to their loading branch.
    /// </summary>
    public Texture2D getTexture(string name)
    {
        string n = Path.GetFileName(name);
        foreach (var t in listeTexture)
        {
            if (t.name.Equals(n))
            {
                return t;
            }
        }

        return null;
    }


    public MovieTexture getMovie(string name)
    {
        string n = Path.GetFileName(name);

        foreach (var t in listeMovie)
        {
            if (t.name.Equals(n))
            {
                return t;
            }
        }

        return null;
    }


    /// <summary>
    /// Limits the file dialog to .png and .jpg and shows it.
    /// </summary>
    public void importerTexture()
    {
        string[] tab = new string[2];
        tab[0] = ".png";
        tab[1] = ".jpg";

        gaoOpenFileDialog.initExtension(tab);

        gaoOpenFileDialog.gameObject.SetActive(true);
    }



    /// <summary>
    /// Copies the file into the current folder under nom; when that file already exists nothing is
    /// copied or reloaded.
    /// </summary>
    public void copierTexture(string path, string nom)
    {
        string destination = directoryInfo.FullName + nom;

        if (!File.Exists(destination))
        {



            File.Copy(path, destination);


            Debug.Log(" chemin :" + destination);
            StartCoroutine("chargeur", destination);




        }
    }
    /// <summary>
    /// Checks every 0.3 s until the copy exists, then waits for the load, adds the texture under
    /// its file name and rebuilds the grid, where AfficherTexture now finds it.
    /// </summary>
    IEnumerator chargeur(string chemin)
    {

        while (!File.Exists(chemin))
        {
            yield return new WaitForSeconds(0.3f);
        }
        WWW www = new WWW("file://" + chemin);

        if (www.error != null)
        {
            Debug.LogWarning(" erreur chargement : " + www.error + " Chemin  :" + chemin);
        }
        string nom = Path.GetFileName(chemin);


        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.3f);
        }


        yield return www;

        ajouterListe(www.texture, nom);

        updateListe();
        yield return null;
    }

}



/// <summary>
/// One public method per placement mode configures labels, slider ranges, increments and visible
/// groups, records the mode and applies it once. Later slider or grid changes reapply it through
/// replacer or positionnerMatrix.
/// </summary>
public class PlacementAuto : MonoBehaviour
{

    public GameObject gaoSize1;
    public InputField input1;
    public Text texte1;
    public Slider slider1;
    public InputFieldEvent fieldEvent1;

    public GameObject gaoSize2;
    public InputField input2;
    public Text texte2;
    public Slider slider2;
    public InputFieldEvent fieldEvent2;

    public ButtonEvent button2moins;
    public ButtonEvent button2plus;

    public Text nbColonneText;
    public Text nbLigneText;

    public InputField colonne;
    public InputField ligne;

    public InputFieldEvent fieldEventLig;
    public InputFieldEvent fieldEventCol;

    public GameObject gaoMatrix;

    public ObjectManager managerObjet;

    /// <summary>
    /// Step of the plus and minus buttons in slider units; the Plus variants step ten times as far.
    /// </summary>
    public float increment1 = 1;
    public float increment2 = 1;



    public ButtonEvent bouton2moinsmoins;
    public ButtonEvent bouton2plusplus;

    public enum typePlacement { _AlignH, _AlignV, _AlignP, _Cercle, _Matrix, _undef };
    public typePlacement placement = typePlacement._undef;


    /// <summary>
    /// Values last sent to ObjectManager: the displayed value converted with
    /// ConvertisseurManager.Convert, except val2 in circle mode, which stays in raw degrees.
    /// </summary>
    public float val1 = 1;
    public float val2 = 1;


    /// <summary>
    /// Grid size, kept in step with the colonne and ligne fields.
    /// </summary>
    public int nbColonne = 1;
    public int nbLigne = 1;

    /// <summary>
    /// The slider is set to 10 before its new maximum, so that value is clamped against the
    /// previous range; the line is then applied at once with the current val1.
    /// </summary>
    public void horizontal()
    {
        texte1.text = "Distance :";
        slider1.value = 10;
        slider1.maxValue = ConvertisseurManager.DeConvert(100); // valeur initiale espace entre objets comprit entre 0 et 10 m
        increment1 = 0.1f; // le bouton plus/moins fait 0.1 cm
        fieldEvent1.increment = 0.1f;



        fieldEvent1.valmax = ConvertisseurManager.DeConvert(10);
        fieldEvent1.valmin = 0;


        gaoSize1.SetActive(true); // affiche la distance entre objet
        gaoSize2.SetActive(false); // pas d'angle
        gaoMatrix.SetActive(false);// pas de matrice

        bouton2moinsmoins.gameObject.SetActive(false);
        bouton2plusplus.gameObject.SetActive(false); // pas de bouton plus plus



        placement = typePlacement._AlignH;
        managerObjet.PositionnerLigneH(val1);
    }

    /// <summary>
    /// Same setup as horizontal, with vertical alignment.
    /// </summary>
    public void vertical()
    {
        texte1.text = "Distance :";
        slider1.value = 10;
        slider1.maxValue = ConvertisseurManager.DeConvert(100); // valeur initiale espace entre objets comprit entre 0 et 10 m
        increment1 = 0.1f; // le bouton plus/moins fait 0.1 cm
        fieldEvent1.increment = 0.1f;


        fieldEvent1.valmax = ConvertisseurManager.DeConvert(10);
        fieldEvent1.valmin = 0;



        bouton2moinsmoins.gameObject.SetActive(false);
        bouton2plusplus.gameObject.SetActive(false); // pas de bouton plus plus

        gaoSize1.SetActive(true); // affiche la distance entre objet
        gaoSize2.SetActive(false); // pas d'angle
        gaoMatrix.SetActive(false);// pas de matrice

        placement = typePlacement._AlignV;
        managerObjet.PositionnerLigneV(val1);
    }

    /// <summary>
    /// Same setup as horizontal, with alignment in depth.
    /// </summary>
    public void profondeur()
    {
        texte1.text = "Distance :";
        slider1.value = 10;
        slider1.maxValue = ConvertisseurManager.DeConvert(100); // valeur initiale espace entre objets comprit entre 0 et 10 m
        increment1 = 0.1f; // le bouton plus/moins fait 0.1 cm
        fieldEvent1.increment = 0.1f;

        fieldEvent1.valmax = ConvertisseurManager.DeConvert(10);
        fieldEvent1.valmin = 0;




        bouton2moinsmoins.gameObject.SetActive(false);
        bouton2plusplus.gameObject.SetActive(false); // pas de bouton plus plus

        gaoSize1.SetActive(true); // affiche la distance entre objet
        gaoSize2.SetActive(false); // pas d'angle
        gaoMatrix.SetActive(false);// pas de matrice

        placement = typePlacement._AlignP;
        managerObjet.PositionnerLigneP(val1);
    }

    /// <summary>
    /// slider2 holds tenths of a degree, so 3600 is a full 360° circle; the first layout is
    /// centred.
    /// </summary>
    public void cercle()
    {
        texte1.text = "Diamètre :";
        texte2.text = "Angle :";
        slider1.value = 10;
        slider1.maxValue = ConvertisseurManager.DeConvert(400);
        increment1 = 0.1f; // le bouton plus/moins fait 0.1 cm
        slider2.maxValue = 3600; // un angle de 360°
        slider2.value = 3600; // un angle de 360°
        input2.text = "360"; // un angle de 360°
        increment2 = 10;

        fieldEvent1.valmax = ConvertisseurManager.DeConvert(40);
        fieldEvent1.valmin = 0;
        fieldEvent2.valmax = 360;
        fieldEvent2.valmin = 0;
        fieldEvent2.increment = 10;
        // In circle mode the small angle buttons step slider2 by 1, a tenth of a degree.
        button2moins.incr = 1;
        button2plus.incr = 1;

        gaoSize1.SetActive(true); // affiche la distance entre objet
        gaoSize2.SetActive(true); // affiche l'angle 
        gaoMatrix.SetActive(false);// pas de matrice

        bouton2moinsmoins.gameObject.SetActive(false);
        bouton2plusplus.gameObject.SetActive(false); // pas de bouton plus plus

        placement = typePlacement._Cercle;

        managerObjet.PositionnerCercle2(val1, val2, true);
    }

    /// <summary>
    /// Both sliders become X and Y spacings, the larger plus/minus buttons are shown, and a grid
    /// size is chosen before the first layout.
    /// </summary>
    public void matrix()
    {
        texte1.text = "Distance X :";
        texte2.text = "Distance Y :";
        slider1.value = 10;
        slider1.maxValue = ConvertisseurManager.DeConvert(100);
        slider2.value = 10;
        slider2.maxValue = ConvertisseurManager.DeConvert(100);
        increment1 = 0.1f; // le bouton plus/moins fait 0.1 cm
        increment2 = 0.1f;


        fieldEvent1.valmax = ConvertisseurManager.DeConvert(10);
        fieldEvent1.valmin = 0;
        fieldEvent1.increment = 0.1f;
        fieldEvent2.valmax = ConvertisseurManager.DeConvert(10);
        fieldEvent2.valmin = 0;
        fieldEvent2.increment = 0.1f;

        button2moins.incr = 0.01f;
        button2plus.incr = 0.01f;




        bouton2moinsmoins.gameObject.SetActive(true);
        bouton2plusplus.gameObject.SetActive(true); // affiche les boutons plus plus

        bouton2moinsmoins.incr = 0.1f;
        bouton2plusplus.incr = 0.1f;

        gaoSize1.SetActive(true); // affiche la distance X
        gaoSize2.SetActive(true); // affiche la distance Y
        gaoMatrix.SetActive(true);// affiche la matrice

        int nbO = managerObjet.getNbObjetsSelected();

        // valeur par défaut
        // The defaults give a near square grid: for 10 objects this is 3 columns (the floor of
        // √10) and the 4 rows that hold them all.
        int nbColonnes = (int)Mathf.Sqrt(nbO);
        int nbLignes = Mathf.CeilToInt(nbO / (float)nbColonnes);
        // si la selection est une matrice deja utilisée on reprend les mêmes dimmensions
        int idMatrix = managerObjet.verifierMatrixLight();
        if (idMatrix >= 0)
        {
            int indexMatrix = managerObjet.getMatrixInfoIndex(idMatrix);

            nbColonnes = managerObjet.MatriceManager[indexMatrix].nbX;
            nbLignes = managerObjet.MatriceManager[indexMatrix].nbY;

            slider1.value = 10 * managerObjet.MatriceManager[indexMatrix].interDistX;
            slider2.value = 10 * managerObjet.MatriceManager[indexMatrix].interDistY;
        }

        // Neither rows nor columns may exceed the number of selected objects.
        fieldEventLig.valmax = nbO;
        fieldEventCol.valmax = fieldEventLig.valmax;


        placement = typePlacement._Matrix;
        colonne.text = nbColonnes.ToString();
        ligne.text = nbLignes.ToString();
        nbColonne = nbColonnes;
        nbLigne = nbLignes;



        managerObjet.positionnerMatrix(val1, val2, nbColonnes, nbLignes);

    }






    /// <summary>
    /// Ignores empty text, parses it with float.Parse (non-numeric text throws), clamps it to the
    /// slider range divided by 10 and writes ten times the value, unless the slider already holds
    /// it within 0.01: "2.5" gives slider 25.
    /// </summary>
    public void ModifierInput1()
    {
        if (input1.text.Length == 0)
        {
            return;
        }
        // on ne prend en compte que un slide de 100 valeurs pour une échelle de 10
        float val = float.Parse(input1.text);
        if (val < slider1.minValue * 0.1f)
        {
            val = slider1.minValue * 0.1f;
        }
        if (val > slider1.maxValue * 0.1f)
        {
            val = slider1.maxValue * 0.1f;
        }

        if (!estProche(val * 10, slider1.value))
        {
            slider1.value = val * 10;
        }


    }


    /// <summary>
    /// Same as ModifierInput1 for slider2; in circle mode "90" gives slider 900.
    /// </summary>
    public void ModifierInput2()
    {


        if (input2.text.Length == 0)
        {
            return;
        }
        // on ne prend en compte que un slide de 100 valeurs pour une échelle de 10
        float val = float.Parse(input2.text);
        if (val < slider2.minValue * 0.1f)
        {
            val = slider2.minValue * 0.1f;
        }
        if (val > slider2.maxValue * 0.1f)
        {
            val = slider2.maxValue * 0.1f;
        }

        if (!estProche(val * 10, slider2.value))
        {
            slider2.value = val * 10;
        }


    }



    /// <summary>
    /// Steps only while below the maximum, and the slider clamps any overshoot; a step of 0.1
    /// slider units changes the displayed value by 0.01.
    /// </summary>
    public void ajouterSlider1()
    {

        float valeur = slider1.value;

        if (valeur < slider1.maxValue)
        {
            valeur += increment1;
            slider1.value = valeur;
        }

    }


    public void retirerSlider1()
    {
        float valeur = slider1.value;

        if (valeur > slider1.minValue)
        {
            valeur -= increment1;
            slider1.value = valeur;
        }
    }



    public void ajouterSlider1Plus()
    {

        float valeur = slider1.value;

        if (valeur < slider1.maxValue)
        {
            valeur += increment1 * 10;
            slider1.value = valeur;
        }

    }


    public void retirerSlider1Plus()
    {
        float valeur = slider1.value;

        if (valeur > slider1.minValue)
        {
            valeur -= increment1 * 10;
            slider1.value = valeur;
        }
    }






    /// <summary>
    /// In circle mode increment2 is 10 slider units, one degree per press; the Plus variant moves
    /// 10 degrees.
    /// </summary>
    public void ajouterSlider2()
    {
        float valeur = slider2.value;

        if (valeur < slider2.maxValue)
        {
            valeur += increment2;
            slider2.value = valeur;
        }

    }


    public void retirerSlider2()
    {
        float valeur = slider2.value;

        if (valeur > slider2.minValue)
        {
            valeur -= increment2;
            slider2.value = valeur;
        }
    }



    public void ajouterSlider2Plus()
    {

        float valeur = slider2.value;

        if (valeur < slider2.maxValue)
        {
            valeur += increment2 * 10;
            slider2.value = valeur;
        }

    }


    public void retirerSlider2Plus()
    {
        float valeur = slider2.value;

        if (valeur > slider2.minValue)
        {
            valeur -= increment2 * 10;
            slider2.value = valeur;
        }
    }



    /// <summary>
    /// Slider 25 shows "2.5" in input1 and sends Convert(2.5) as val1, with centring requested for
    /// the circle.
    /// </summary>
    public void modifierSlider1()
    {
        if (slider1 != null)
        {
            val1 = slider1.value * 0.1f;
            input1.text = val1.ToString();
            val1 = ConvertisseurManager.Convert(val1);



            replacer(true);

        }
    }

    /// <summary>
    /// In circle mode slider 905 shows "90" but val2 keeps 90.5 unconverted; replacer(false) does
    /// not centre the circle again.
    /// </summary>
    public void modifierSlider2()
    {
        if (slider2 != null)
        {
            val2 = slider2.value * 0.1f;

            // on regarde le type de placement, double sliders ou angle
            if (placement == typePlacement._Cercle)
            {
                int val = Mathf.FloorToInt(val2);
                input2.text = val.ToString();
            }
            else
            {
                input2.text = val2.ToString();
                val2 = ConvertisseurManager.Convert(val2);
            }

            replacer(false);
        }
    }


    /// <summary>
    /// int.Parse throws on empty or non-numeric text. A count from 1 to the selection size sets the
    /// rows to the rounded-up quotient (10 objects, 4 columns give 3 rows); any other value
    /// restores the previous text.
    /// </summary>
    public void ModifierColonneMatrix()
    {
        int col = int.Parse(colonne.text);
        int nb = managerObjet.getNbObjetsSelected();

        if (col > 0 && col <= nb)
        {
            nbColonne = col;
            nbLigne = Mathf.CeilToInt((float)nb / nbColonne);
            ligne.text = nbLigne.ToString();

            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }
        else
        {
            // on revient en arriere sur la valeur
            colonne.text = nbColonne.ToString();
        }
    }

    /// <summary>
    /// Mirror of ModifierColonneMatrix: 10 objects in 3 rows give 4 columns.
    /// </summary>
    public void ModifierLigneMatrix()
    {

        int lig = int.Parse(ligne.text);
        int nb = managerObjet.getNbObjetsSelected();

        if (lig > 0 && lig <= nb)
        {
            nbLigne = lig;
            nbColonne = Mathf.CeilToInt((float)nb / nbLigne);
            colonne.text = nbColonne.ToString();

            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }
        else
        {
            // on revient en arriere sur la valeur
            ligne.text = nbLigne.ToString();
        }


    }

    /// <summary>
    /// Adds a column while fewer than the selected count; going from 3 to 4 columns with 10 objects
    /// recomputes 3 rows.
    /// </summary>
    public void ajouterColonneMatrix()
    {
        int nb = managerObjet.getNbObjetsSelected();

        if (nbColonne < nb)
        {
            nbColonne++;
            colonne.text = nbColonne.ToString();

            nbLigne = Mathf.CeilToInt((float)nb / nbColonne);
            ligne.text = nbLigne.ToString();
            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }
    }

    public void ajouterLigneMatrix()
    {
        int nb = managerObjet.getNbObjetsSelected();

        if (nbLigne < nb)
        {
            nbLigne++;
            ligne.text = nbLigne.ToString();

            nbColonne = Mathf.CeilToInt((float)nb / nbLigne);
            colonne.text = nbColonne.ToString();
            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }

    }

    /// <summary>
    /// Never goes below one column; the rows grow to hold the whole selection.
    /// </summary>
    public void retirerColonneMatrix()
    {
        if (nbColonne > 1)
        {
            nbColonne--;
            colonne.text = nbColonne.ToString();

            int nb = managerObjet.getNbObjetsSelected();
            nbLigne = Mathf.CeilToInt((float)nb / nbColonne);
            ligne.text = nbLigne.ToString();
            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }
    }

    public void retirerLigneMatrix()
    {
        if (nbLigne > 1)
        {
            nbLigne--;
            ligne.text = nbLigne.ToString();

            int nb = managerObjet.getNbObjetsSelected();
            nbColonne = Mathf.CeilToInt((float)nb / nbLigne);
            colonne.text = nbColonne.ToString();
            managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
        }
    }






    /// <summary>
    /// Reapplies the stored mode with the current values; centrer matters only for the circle, and
    /// _undef does nothing.
    /// </summary>
    public void replacer(bool centrer = false)
    {

        switch (placement)
        {
            case typePlacement._AlignH:
                managerObjet.PositionnerLigneH(val1);
                break;
            case typePlacement._AlignV:
                managerObjet.PositionnerLigneV(val1);
                break;
            case typePlacement._AlignP:
                managerObjet.PositionnerLigneP(val1);
                break;
            case typePlacement._Cercle:
                managerObjet.PositionnerCercle2(val1, val2, centrer);
                break;
            case typePlacement._Matrix:
                managerObjet.positionnerMatrix(val1, val2, nbColonne, nbLigne);
                break;
            default:
                break;
        }


    }



    /// <summary>
    /// True only when the two differ by strictly less than 0.01: 25 and 25.005 are close, 25 and
    /// 25.02 are not.
    /// </summary>
    public bool estProche(float valeur1, float valeur2)
    {
        float x = 0.01f;

        if (valeur1 - x < valeur2 && valeur1 + x > valeur2)
        {
            return true;
        }
        return false;
    }
}
