/*
 * Turns the tilt pivot about its local X axis to follow a channel value, in the same way as pan.
 * Modifier calls Mouvement on each change of value, and Mouvement either sets the rotation at once
 * or raises interpoler. Update then glides lastAngle toward angleAAtteindre at degParMs degrees
 * per millisecond while in the simulator. The speed comes from AmpliTilt and TimeTilt, or from
 * vitesseEffets when that is positive.
 */
using UnityEngine;

public class MouvementTilt : Effets {

    public float angleTotal = 0f;
    public float angleAAtteindre = 0f;
    PresetData mPreset;
    int valeurDmx;
    int lastValeurDmx = -1;
    public float angleCourant;
    //detect mouvement
    public bool mouvPlus = false;
    public bool mouvMoins = false;

    public float degres = 0.0f;

    public float epsilon = 0.1f;
    public float lastAngle = 0.0f;
    public bool interpoler = false;
    float degParMs = 1f;

	public MouvementTilt ()
	{
	}

    public override void Awake()
    {
        base.Awake();
        nameEffets = "MouvementTilt";
    }

    void Start()
    {
        // A near-zero TimeTilt becomes 1000, so the speed division below cannot divide by zero.
        if (projecteur.prof3D.TimeTilt < 0.0001f)
        {
            projecteur.prof3D.TimeTilt = 1000;
        }

        //prevoir la vitesse tilt
        if (vitesseEffets <= 0)
        {
            // For example, AmpliTilt 270 over TimeTilt 1000 gives 0.27 degrees per millisecond.
            degParMs = (float)projecteur.prof3D.AmpliTilt / (float)projecteur.prof3D.TimeTilt;
        }
        else
        {
            degParMs = projecteur.prof3D.AmpliTilt / vitesseEffets;
        }

        // Glides measure the gap from lastAngle, so the first move is judged from 0 degrees.
        lastAngle = 0f;
    }
    public override void Modifier(PresetData preset, int valeur)
    {
        mPreset = preset;
        valeurDmx = valeur;
        // A new value cancels any glide; Mouvement below decides afresh whether one is needed.
        if (lastValeurDmx != valeurDmx) interpoler = false;

#region mvt DMX -> deg
        // lastValeurDmx starts at -1, so a first value of 0 moves the head too.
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

            // Maps the channel value onto ±AmpliTilt/2. For example, with AmpliTilt 270 the range
            // is -135 to about +135; an inverted tilt (invTilt -1) runs the other way.
            angleAAtteindre = (((2 * ((valeurDmx - mPreset.valeurMin) / (valeurMax - valeurMin - 1)))-1) * (projecteur.prof3D.AmpliTilt * 0.5f)) * projecteur.invTilt;
        }

        //prevoir la vitesse tilt
        if (vitesseEffets <= 0)
        {
            if(projecteur.prof3D.TimeTilt !=0)
                degParMs = (float)projecteur.prof3D.AmpliTilt / (float)projecteur.prof3D.TimeTilt;
        }
        else
        {
            degParMs = projecteur.prof3D.AmpliTilt / vitesseEffets;
        }

        // At 0.27 deg/ms and a 20 ms frame, the pivot may move 5.4 degrees this frame.
        float degParCycle = (1000f * Time.deltaTime) * degParMs;

        float angle = angleAAtteindre;

        float valEcart = Mathf.Abs(angleAAtteindre - lastAngle);

        // Only a gap larger than one frame's travel is handed to Update; a smaller gap is applied
        // immediately.
        if (degParCycle < valEcart)
        {
            interpoler = true;
        }
        else
        {
            lastAngle = angle;
            Quaternion AngBoule = Quaternion.Euler(angle, 0, 0);

            if (projecteur.pivotTilt)
            {
                projecteur.pivotTilt.transform.localRotation = AngBoule;
            }

        }


    }

    public void Update()
    {
        if (ModeManager.mode != ModeManager.TypeMode._SIMULATOR)
            return;

        if (interpoler)
        {

            //prevoir la vitesse Tilt
            if (vitesseEffets > 0)
            {
                degParMs = projecteur.prof3D.AmpliTilt / vitesseEffets;
            }

            float degParCycle = (1000f * Time.deltaTime) * degParMs;

            float angle = angleAAtteindre;

            float valEcart = Mathf.Abs(angleAAtteindre - lastAngle);

            // Moves one frame's travel toward the target, or snaps onto it and ends the glide once
            // the remaining gap fits.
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
            Quaternion AngBoule = Quaternion.Euler(angle, 0, 0);

            if (projecteur.pivotTilt)
            {
                projecteur.pivotTilt.transform.localRotation = AngBoule;
            }
        }
    }
}
