/*
 * Splits one projector beam into a fan of copies to render a prism, then spins the fan or sets its
 * angle. Awake takes the first projector as the model and its parent as the prism pivot, then
 * clones the model into the shared projector lists. Modifier turns a preset into a layout through
 * ChangerPrisme and ActiverPrisme. ActiverPrisme tilts the beams, slides each one so its cone
 * child starts where the model's did, and halves the model's intensity; DesactiverPrisme undoes
 * this. Clones are parented to the pivot, so tourner (each frame) and indexation (a fixed angle)
 * turn the whole fan together.
 */
using UnityEngine;

public class Prisme : Effets {
    private PresetData mPreset;
    /// <summary>
    /// Raw control value from the last Modifier call; tourner and indexation map it into the
    /// channel's min..max range.
    /// </summary>
    private int valeurDmx;
    public GameObject gaoModele;
    public GameObject gaoPrisme;
    public int modeFunction;
    public float alphaT;
    public bool PrismeActif;
    public Vector3 positionCone;
    /// <summary>
    /// Model rotation computed by the last ActiverPrisme, put back by ShowPrisme.
    /// </summary>
    public Quaternion LastRotation;
    /// <summary>
    /// Model's local position with the prism off; DesactiverPrisme puts it back there.
    /// </summary>
    public Vector3 positionInit;
    /// <summary>
    /// Model projector's full _Intensite; ActiverPrisme shows half of it and DesactiverPrisme
    /// restores it.
    /// </summary>
    public float lastIntensite;
    /// <summary>
    /// Beams currently shown, counting the model and any centre beam.
    /// </summary>
    public int nbLight=1;
    public int nbfaisceauMax = 8;
    /// <summary>
    /// +1 or -1 multiplier on the per-frame angle in tourner.
    /// </summary>
    public float sens = 1;
    /// <summary>
    /// Beam count of the last layout without the centre beam, since it is stored before the centre
    /// beam increments nbLight.
    /// </summary>
    public int LastNbLight = 1;
    public bool bRotation;

    // Awake is called when the script instance is being loaded.
    public override void Awake() {
        base.Awake();
        nameEffets = "Prisme";

        if(projecteur.ListeProj.Count>0)
        {
            // The pivot is the model's parent; clones are parented there too, so rotating it moves
            // every beam.
            gaoPrisme = projecteur.ListeProj[0].gameObject.transform.parent.gameObject;
            gaoModele = projecteur.ListeProj[0].gameObject;
        }

        if(gaoModele==null)
        {
            Debug.Log(" gaoModele est null pour le prisme");
        }

        if(projecteur.ListeProj.Count>0)
        {
            positionInit = projecteur.ListeProj[0].gameObject.transform.localPosition;
        }
        // Cloning happens here, before any Modifier call, because ActiverPrisme indexes ListeProj
        // up to the beam count and expects the clones to exist.
        creationAllPrisme();
    }
    // Start is called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start () {
        if(projecteur.ListeProj.Count>0)
        {
            
            // Captured once; later layout changes write this value or its half back, so it must be
            // the full level.
            lastIntensite = projecteur.ListeProj[0].material.GetFloat("_Intensite");
        }

    }

    public override void Modifier(PresetData preset, int valeur) {
        // -1 switches the effect off entirely: one beam, no rotation, PrismeActif cleared.
        if(valeur==-1)
        {
            DesactiverPrisme();
            PrismeActif = false;
            bRotation = false;
            return;
        }
        mPreset = preset;
        valeurDmx = valeur;
        // An open-shutter preset also collapses to one beam but leaves PrismeActif as it was.
        if(mPreset.type==lpPresetType.LP_PR_SHUTTER_OPEN)
        {
            bRotation = false;
            DesactiverPrisme();
            return;
        }
        if(mPreset.type==lpPresetType.LP_PR_PRISM)
        {
            // nFunction picks the motion: 0 static, 1 continuous rotation through Update, 2 a
            // fixed angle from indexation; any other value only updates modeFunction.
            if(mPreset.nFunction == 0)
            {
                bRotation = false;
                ChangerPrisme(mPreset.nTypePrisme);
            }
            else
            {
                if(mPreset.nFunction ==1)
                {
                    bRotation = true;
                    ChangerPrisme(mPreset.nTypePrisme);
                }
                if(mPreset.nFunction == 2 )
                {
                    bRotation = false;
                    ChangerPrisme(mPreset.nTypePrisme);
                    // The angle is set once here; with bRotation false, Update will not move it
                    // again.
                    indexation();
                }

                modeFunction = mPreset.nFunction;
            }
        }
            
    }
    public void Update()
    {
        if(bRotation)
            tourner();
    }

    public void ChangerPrisme(int ind)
    {

        // The case number picks how many beams appear, whether they sit on a circle (true) or in a
        // line (false), and whether an extra centre beam is added. Case 0 goes back to one beam;
        // an unknown index leaves the current beams showing.
        switch(ind)
        {
            case 0 :
                DesactiverPrisme();
                PrismeActif = false;
                break;

            case 1 :
                ActiverPrisme(2,true);
                break;

            case 2 :
                ActiverPrisme(3,true);
                break;

            case 3:
                ActiverPrisme(4,true);
                break;

            case 4:
                ActiverPrisme(5,true);
                break;

            // Case 5 traced: four beams on a circle at 90° steps plus the untilted centre beam, so
            // nbLight ends at 5.
            case 5:
                ActiverPrisme(4,true,true);
                break;

            case 6:
                ActiverPrisme(2,true,true);
                break;

            // Line layouts spread the beams by tilt instead of by roll; see ActiverPrisme.
            case 7:
                ActiverPrisme(3,false);
                break;

            case 8:
                ActiverPrisme(3,true,true);
                break;

            case 9:
                ActiverPrisme(4,false);
                break;

            case 10:
                ActiverPrisme(5,false);
                break;

            case 11:
                ActiverPrisme(5,false);
                break;

            case 12:
                ActiverPrisme(7,false);
                break;
            case 13:
                // Eight beams fill the default pool: clones 1 to 7 plus the model.
                ActiverPrisme(8,true,false);
                break;

            
            default :
                break;



        }
    }

    private void creationAllPrisme()
    {
        // The loop is the body of this if: clones are added only when a model exists and the list
        // holds fewer than nbfaisceauMax entries, and then always nbfaisceauMax - 1 of them, seven
        // by default.
        if(gaoModele && projecteur.ListeProj.Count < nbfaisceauMax  )
        for(int i =1 ; i< nbfaisceauMax;i++)
        {
            GameObject copie = Object.Instantiate(gaoModele) as GameObject;
                   
            copie.transform.parent = gaoModele.transform.parent.transform;
            copie.transform.localScale = new Vector3(1,1,1);

            // The clone's projector and volumetric material join the shared lists, so effects that
            // loop over listeMatVolumetric also reach the clones.
            projecteur.ListeProj.Add(copie.GetComponentInChildren<Projector>());
            projecteur.listeMatVolumetric.Add(copie.GetComponentInChildren<MeshRenderer>().material);

           // Clones stay hidden until ActiverPrisme switches on the ones a layout needs.
           copie.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to a single beam: the model goes back to its rest pose, every other pool entry is
    /// hidden and full intensity returns. Index 0 is read without a count check, so at least one
    /// projector must exist. Clone transforms are left as they are; ActiverPrisme rewrites them.
    /// </summary>
    private void DesactiverPrisme()
    {
        if(gaoModele)
        {
            gaoModele.transform.localPosition = positionInit;
            gaoModele.transform.localRotation = Quaternion.Euler(0,0,0);
        }
        for(int i=1; i< projecteur.ListeProj.Count;i++)
        {
            projecteur.ListeProj[i].gameObject.SetActive(false);
        }
        projecteur.ListeProj[0].material.SetFloat("_Intensite",lastIntensite);
        nbLight = 1;

    }

    private void ActiverPrisme(int nbL,bool cercle,bool center=false)
    {
        // Starting from the rest pose means positionFaisceauOrigine below is read from the
        // unrotated cone.
        DesactiverPrisme();
        if(projecteur.CCone)
        {
            positionCone = projecteur.CCone.transform.position;
        }
        PrismeActif = true;
        nbLight = nbL;
        LastNbLight = nbL;
        float alphaCourant = 0;
        float alpha = 0;
        // Tilt step in degrees between beams in a line, or the common tilt of every beam on a
        // circle.
        float offsetZ =8;

        float offsetCourant = offsetZ;
        if(cercle)
        {
            // Circle layouts space the beams evenly by roll: 4 beams give 90° steps, with clones
            // at 0, 90 and 180 and the model at 270.
            alpha = 360f / nbLight; 
        }
        else
        {
            // Line layouts centre the tilts on zero: with 3 beams and a step of 8, the clones get
            // -12 and -4 and the model gets 4 after the loop.
            offsetCourant = - offsetZ*nbLight*0.5f;
        }
        Vector3 positionFaisceauOrigine = Vector3.zero;

        if(projecteur.ListeProj.Count>0)
        {
            positionFaisceauOrigine = projecteur.ListeProj[0].gameObject.transform.GetChild(0).position;
            positionInit = projecteur.ListeProj[0].gameObject.transform.localPosition;
            // Only the model's intensity is halved while the prism is on.
            projecteur.ListeProj[0].material.SetFloat("_Intensite",lastIntensite/2f);
        }
        // Clone i takes slot i-1 of the layout, and the model takes the last slot from the angle
        // or tilt left after the loop; ListeProj needs at least nbLight entries.
        for(int i=1; i< nbLight;i++)
        {
            projecteur.ListeProj[i].gameObject.SetActive(true);
            GameObject tmpObj = projecteur.ListeProj[i].gameObject;
            GameObject coneObj = tmpObj.transform.GetChild(0).gameObject ;

            tmpObj.transform.localPosition = gaoModele.transform.localPosition;
            tmpObj.transform.localRotation = Quaternion.Euler(0,0,0);
            // Roll first, then tilt in that rolled frame, so each beam tips outward along its own
            // direction.
            tmpObj.transform.Rotate(0,0,alphaCourant,Space.Self);

            tmpObj.transform.Rotate(offsetCourant,0,0,Space.Self);

            Vector3 newPositionFaisceau = coneObj.transform.position;
            // on replace le prisme au bon endroit sur le faisceau
            float dx = positionFaisceauOrigine.x - newPositionFaisceau.x;
            float dy = positionFaisceauOrigine.y - newPositionFaisceau.y;
            float dz = positionFaisceauOrigine.z - newPositionFaisceau.z;
            // Moving by the world offset between the saved cone position and the new one pins each
            // beam's cone child to the model's original origin, so all beams fan out from one
            // point.
            tmpObj.transform.Translate(dx,dy,dz,Space.World);

            if(cercle==false)
                offsetCourant+=offsetZ;
            else 
                alphaCourant += alpha;

        }
        if(center)
        {
            // The centre beam uses the pool entry just past the fan and sits straight on the
            // parent with no offset, so ListeProj needs more than nbLight entries.
            projecteur.ListeProj[nbLight].gameObject.SetActive(true);
            GameObject tmpObj = projecteur.ListeProj[nbLight].gameObject;
            tmpObj.transform.position = this.gameObject.transform.position;
            tmpObj.transform.localPosition = new Vector3(0,0,0);
            tmpObj.transform.localRotation = Quaternion.Euler(0,0,0);
            nbLight++;
         }
        if(gaoModele)
        {
            gaoModele.transform.localRotation = Quaternion.Euler(0,0,0);
            gaoModele.transform.Rotate(0,0,alphaCourant);
            // On a circle the model keeps the common tilt; in a line it takes the tilt left in
            // offsetCourant.
            gaoModele.transform.Rotate(cercle ? offsetZ : offsetCourant,0,0);

            LastRotation = gaoModele.transform.localRotation;

            GameObject coneObj = gaoModele.transform.GetChild(0).gameObject ;
            Vector3 newPositionFaisceau = coneObj.transform.position;

            float dx = positionFaisceauOrigine.x - newPositionFaisceau.x;
            float dy = positionFaisceauOrigine.y - newPositionFaisceau.y;
            float dz = positionFaisceauOrigine.z - newPositionFaisceau.z;
            gaoModele.transform.Translate(dx,dy,dz,Space.World);
        }

    }

    /// <summary>
    /// Shows the last layout again without rebuilding it: clones 1 to LastNbLight-1 are switched on
    /// with the transforms they kept, and only the model's rotation is restored. The centre beam is
    /// not included.
    /// </summary>
    public void ShowPrisme()
    {
         for(int i=1; i< LastNbLight;i++)
         {
            projecteur.ListeProj[i].gameObject.SetActive(true);

         }
         if(gaoModele)
         {
             gaoModele.transform.localRotation = LastRotation;
         }

         PrismeActif = true;
    }

    public void tourner()
    {
        
        // Speed limits are ParamMin and ParamMax divided by ten.
        float vitesseMin = mPreset.ParamMin * 0.1f;
        float vitesseMax = mPreset.ParamMax * 0.1f;
        float vitesse = 0.0f;
        if (vitesseEffets >= 0.0f /* vitesse constante*/)
        {
            vitesse = vitesseEffets / 10000.0f;
        }
        else
        {
            // Otherwise the control value is mapped to 0..255 within the channel's range, then
            // linearly to the speed limits; e.g. ParamMin 0, ParamMax 100 and a value halfway up
            // give niveau 127.5 and vitesse 5.
            float maxv, minv, niveau;
            maxv = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            minv = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
            niveau = (255f * ((valeurDmx - minv) / (maxv - minv)));
            vitesse = (niveau / 255.0f) * (vitesseMax - vitesseMin) + vitesseMin;
        }
        
        // Degrees for this frame; it uses sens as left by the previous frame, so a direction
        // change from effectRot shows one frame later.
        float alphaCourant = 1000 * vitesse * Time.deltaTime * sens ;


        if(mPreset.effectRot == 0)
        {
            sens = 1;
        }
        else if(mPreset.effectRot == 1)
        {
            sens = -1;
        }
        else if(mPreset.effectRot == 2)
        {
            // effectRot 2 swings back and forth: alphaT totals the turned angle and sens flips at
            // 0 and 360, so the pivot sways through one full turn.
            alphaT += alphaCourant;
            if(alphaT <= 0)
            {
                sens = 1;
            }
            if(alphaT >= 360)
            {
                sens = -1;
            }
        }

        if(gaoPrisme)
        {
            // Rotating the pivot turns the model and all clones together around their shared axis.
            gaoPrisme.transform.Rotate(0,0,alphaCourant,Space.Self);    
        }

    }

    public void indexation()
    {
        float maxv, minv;
        float niveau;
        // Same 0..255 normalisation as in tourner; e.g. with ParamMin 0 and ParamMax 360, a value
        // halfway up gives niveau 127.5 and an angle of 180.
        maxv = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
        minv = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);
        niveau = (255f * ((valeurDmx - minv) / (maxv - minv)));

        // Angle runs from ParamMin up to ParamMax degrees as the control value crosses its range.
        float angle = (mPreset.ParamMax - mPreset.ParamMin) / 255f * niveau + mPreset.ParamMin;

        if(gaoPrisme)
        {
            Quaternion quat = gaoPrisme.transform.localRotation;
            // Only the roll around z is replaced; x and y keep their current values.
            gaoPrisme.transform.localRotation = Quaternion.Euler(quat.eulerAngles.x,quat.eulerAngles.y,angle);
        }

    }
}
