/*
 * Turns the projector's pan pivot about its local Y axis to follow a channel value. Modifier calls
 * Mouvement only when the value changes. Mouvement works out the target angle; if one frame's
 * travel covers the gap from lastAngle, it sets the rotation at once, otherwise it sets interpoler
 * so that Update glides there at a fixed rate in the simulator. The speed degParMs, in degrees per
 * millisecond, comes from the profile's AmpliPan and TimePan unless vitesseEffets is positive.
 */
using UnityEngine;

public class MouvementPan : Effets {

    public float angle;
    public float angleTotal = 0f;
    public float angleAAtteindre = 0f;
    public float angleCourant;
    PresetData mPreset;
    int valeurDmx;

    //detect mouvement
    public bool mouvPlus = false;
    public bool mouvMoins = false;
    int lastValeurDmx = -1;

    //debug
    public float degres = 0.0f;
    public float epsilon = 1f;
    public float lastAngle = 0.0f;

    public bool interpoler = false;

    /// <summary>
    /// Degrees per millisecond; for example, AmpliPan 540 over TimePan 1000 gives 0.54.
    /// </summary>
    float degParMs = 1.0f;

	public MouvementPan ()
	{
	}

    public override void Awake()
    {
        base.Awake();
        nameEffets = "MouvementPan";
    }

    void Start()
    {

        // A near-zero TimePan is replaced by 1000, so the speed division below has a nonzero
        // divisor.
        if (projecteur.prof3D.TimePan < 0.0001f)
        {
            projecteur.prof3D.TimePan = 1000;
        }

        //prevoir la vitesse pan
        if (vitesseEffets <= 0)
        {
            degParMs = (float)projecteur.prof3D.AmpliPan / (float)projecteur.prof3D.TimePan;
        }
        else
        {
            // A positive vitesseEffets overrides the profile and is taken as the time for the full
            // AmpliPan sweep.
            degParMs = projecteur.prof3D.AmpliPan / vitesseEffets;
        }

    }
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        // Cleared only for a new value, so that an unchanged value lets an ongoing glide go on.
        if (lastValeurDmx != valeurDmx) interpoler = false;

#region mvt DMX -> deg
        // Together the two tests mean any change of value; receiving the same value twice moves
        // nothing here.
        if (lastValeurDmx > valeurDmx)
        {
            Mouvement();
        }
        if (lastValeurDmx < valeurDmx)
        {
            Mouvement();
        }

#endregion
        
        lastValeurDmx = valeurDmx;
    }

    public void Mouvement() 
    {
        if (mPreset != null)
        {

            //recup min max de la valeur
            float valeurMax = projecteur.listeChannel[indexChannel].getValeurMax(mPreset);
            float valeurMin = projecteur.listeChannel[indexChannel].getValeurMin(mPreset);

            // Maps the channel value onto ±AmpliPan/2 about the centre. For example, with AmpliPan
            // 540 the angle runs from -270 to roughly +270; an inverted pan (invPan -1) runs the
            // other way.
            angleAAtteindre = (((2f * ((valeurDmx - mPreset.valeurMin) / (valeurMax - valeurMin - 1f))) - 1f) * (projecteur.prof3D.AmpliPan * 0.5f)) * projecteur.invPan;
        }

        //prevoir la vitesse pan
        if (vitesseEffets <= 0)
        {
            if(projecteur.prof3D.TimePan !=0)
                degParMs = (float)projecteur.prof3D.AmpliPan / (float)projecteur.prof3D.TimePan;
        }
        else
        {
            degParMs = projecteur.prof3D.AmpliPan / vitesseEffets;
        }

        // Travel allowed this frame: at 0.54 deg/ms and a 16.7 ms frame, about 9 degrees.
        float degParCycle = (1000f * Time.deltaTime) * degParMs;

        float angle = angleAAtteindre;

        float valEcart = Mathf.Abs(angleAAtteindre - lastAngle);

        // A gap wider than one frame's travel is left to Update, and nothing turns here in that
        // case.
        if (degParCycle < valEcart)
        {
            interpoler = true;
        }
        else
        {
            lastAngle = angle;
            Quaternion AngBoule = Quaternion.Euler(0f , angle, 0);

            if (projecteur.pivotPan)
            {
                projecteur.pivotPan.transform.localRotation = AngBoule;
            }

        }
           

    }

    public void Update()
    {
        if (ModeManager.mode != ModeManager.TypeMode._SIMULATOR)
            return;

        if (interpoler)
        {

            //prevoir la vitesse pan
            if (vitesseEffets > 0)
            {
                degParMs = projecteur.prof3D.AmpliPan / vitesseEffets;
            }

            // Without a positive vitesseEffets, this keeps the degParMs last set by Start or
            // Mouvement.
            float degParCycle = (1000f * Time.deltaTime) * degParMs;
                

            float angle = angleAAtteindre;

            float valEcart = Mathf.Abs(angleAAtteindre - lastAngle);

            // Steps lastAngle toward the target by one frame's travel, or lands on the target and
            // stops gliding once the rest fits in this frame.
            if (degParCycle < valEcart)
            {
                if (angleAAtteindre < lastAngle)
                {
                    angle = lastAngle - degParCycle;
                }
                else
                {
                    angle = lastAngle + degParCycle;
                }
            }
            else
            {
                angle = angleAAtteindre;
                interpoler = false;
            }

                lastAngle = angle;
                Quaternion AngBoule = Quaternion.Euler(0, angle, 0);

                if (projecteur.pivotPan)
                {
                    projecteur.pivotPan.transform.localRotation = AngBoule;
                }



        }
    }

    public void centrer()
    {
        Debug.Log("==> centrer pan " + valeurDmx);
        // Zeroes only the yaw and keeps the other Euler components; with no pivotPan nothing turns.
        Vector3 angle = projecteur.pivotPan ? projecteur.pivotPan.transform.localRotation.eulerAngles : Vector3.zero;
        angle.y = 0;

        Quaternion AngBoule = Quaternion.Euler(angle);

        if (projecteur.pivotPan)
        {
            projecteur.pivotPan.transform.localRotation = AngBoule;
        }

        // lastAngle is not reset, so a later glide starts from the angle last applied by Mouvement
        // or Update, not from zero.
        angleCourant = 0f;
    }

}
