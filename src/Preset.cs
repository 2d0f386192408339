/*
 * Describes what a fixture channel does over a band of DMX values. Preset holds the shared data:
 * the value band, a type code, parameter and level ranges, colours, an icon name and a target
 * channel. Each subclass adds the fields of one function, and its value-taking constructors fill
 * them and set type. Every constructor leaves target at -1. Pulse carries the speed range of
 * pulsing dimmer, iris and zoom presets.
 */
using UnityEngine;

//class contenant les informations pour les preset

public class Preset {
    /// <summary>
    /// Lower end of the DMX value band this preset covers; valeurMax is the upper end.
    /// </summary>
    public int valeurMin;
    public int valeurMax;

    public Effets effets;

    public lpPresetType type;
    public string icone;
    /// <summary>
    /// A subtype code whose meaning depends on type; only the constructors that take stype set it.
    /// </summary>
    public int nType;
    public int nTypePrisme;
    /// <summary>
    /// Set only by the constructors that take paramMin and paramMax, and by PresetDimmer, which
    /// truncates its intensities into these fields.
    /// </summary>
    public int ParamMin;
    public int ParamMax;

    public Color couleur1;
    public Color couleur2;
    /// <summary>
    /// Only couleur3 has a non-default starting value; couleur1 and couleur2 start as the default
    /// Color, all zero, until a colour constructor sets them.
    /// </summary>
    public Color couleur3 = Color.black;

    /// <summary>
    /// Index of another channel this preset acts on; -1 means none, and every constructor here sets
    /// or keeps -1.
    /// </summary>
    public int target = -1;

    public int effectRot = 0;

    /// <summary>
    /// PresetCouleur also stores its truncated scroll speeds here.
    /// </summary>
    public int LevelMin;
    public int LevelMax;

    public int nFunction = 0;

    //type de rotation du prisme et de la roue à gobos
    public enum SensRotation
    {
        /// <summary>
        /// Set by the colour and gobo constructors that select a fixed slot.
        /// </summary>
        _nonDefini,
        _Positif,     //rotation dans le sens des aiguilles d'une montre
        _Negatif      //sens trigo
    }
    //type de transition entre deux valeurs
    public enum Transition
    {
        _Lineaire,      //progression linéaire
        _Exponentiel,   //progression quadratique
        _Pulse          //progression acytalique
    }

    public Preset() { }
    /// <summary>
    /// The overloads differ only in which optional fields they fill; each leaves the other fields
    /// at their defaults.
    /// </summary>
    public Preset(int mini, int maxi)
    {
        valeurMin = mini;
        valeurMax = maxi;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int paramMin, int paramMax)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        ParamMin = paramMin;
        ParamMax = paramMax;
        target = -1;
    }
    public Preset(int mini, int maxi, lpPresetType typePreset)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, string gobos)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        icone = gobos;
        target = -1;
    }
    public Preset(int mini, int maxi, lpPresetType typePreset, int paramMin, int paramMax, string gobos)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        ParamMin = paramMin;
        ParamMax = paramMax;
        icone = gobos;
        target = -1;
    }
    public Preset(int mini, int maxi, lpPresetType typePreset, int paramMin, int paramMax, int stype)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        ParamMin = paramMin;
        ParamMax = paramMax;
        nType = stype;
        target = -1;
    }
               
    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        couleur1 = coul;
        couleur2 = coul;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul1, Color coul2)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        couleur1 = coul1;
        couleur2 = coul2;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, Color coul1, Color coul2, Color coul3)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        couleur1 = coul1;
        couleur2 = coul2;
        couleur3 = coul3;
        target = -1;
    }

    public Preset(int mini, int maxi, lpPresetType typePreset, int paramMin, int paramMax,int LMin, int LMax)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        ParamMin = paramMin;
        ParamMax = paramMax;
        LevelMin = LMin;
        LevelMax = LMax;
        target = -1;
    }
    public Preset(int mini, int maxi, lpPresetType typePreset, int paramMin, int paramMax, int LMin, int LMax,int stype)
    {
        valeurMin = mini;
        valeurMax = maxi;
        type = typePreset;
        ParamMin = paramMin;
        ParamMax = paramMax;
        LevelMin = LMin;
        LevelMax = LMax;
        nType = stype;
        target = -1;
    }

    public void Modifier(int valeurDmx)
    {
    }

}


// undefined
class PresetUndef : Preset
{
    public PresetUndef() { }

    /// <summary>
    /// Marks a value band as LP_PR_UNDEF; the parameterless constructor leaves type at its default
    /// value instead.
    /// </summary>
    public PresetUndef(int mini, int maxi) : base(mini, maxi)
    {
        type = lpPresetType.LP_PR_UNDEF;
    }

}

//couleur
internal class PresetCouleur : Preset
{
    /// <summary>
    /// The single-colour constructor sets -1, and the scroll constructor leaves it at 0.
    /// </summary>
    public int index;
    /// <summary>
    /// 1 for a whole colour; a value of exactly 0.5 makes the two-colour constructor choose
    /// LP_PR_HALFCOLOR.
    /// </summary>
    public float demiCouleur = 1f;

    public float vitesseDefilementMin;
    public float vitesseDefilementMax;
    public bool defilement;
    public SensRotation sens;

    public PresetCouleur()
    {
    }

    /// <summary>
    /// Copies the band, type, levels, colours, index and scroll settings; ParamMin, ParamMax,
    /// nType, icone, couleur3 and effets keep their defaults.
    /// </summary>
    public PresetCouleur(PresetCouleur p) : base(p.valeurMin, p.valeurMax)
    {
        type = p.type;
        LevelMin = p.LevelMin;
        LevelMax = p.LevelMax;
        demiCouleur = p.demiCouleur;
        couleur1 = p.couleur1;
        couleur2 = p.couleur2;
        index = p.index;
        vitesseDefilementMin = p.vitesseDefilementMin;
        vitesseDefilementMax = p.vitesseDefilementMax;
        defilement = p.defilement;
        sens = p.sens;
    }

    public PresetCouleur(int mini, int maxi, Color c1) : base(mini, maxi)
    {
        demiCouleur = 1f;
        couleur1 = c1;
        couleur2 = c1;
        LevelMin = 0;
        LevelMax = 0;
        defilement = false;
        sens = SensRotation._nonDefini;
        index = -1;
        type = lpPresetType.LP_PR_COLOR;
    }

    public PresetCouleur(int mini, int maxi, float demiColor, Color c1, Color c2, int indice): base(mini,maxi)
    {
        demiCouleur = demiColor;
        couleur1 = c1;
        couleur2 = c2;
        LevelMin = 0;
        LevelMax = 0;
        defilement = false;
        sens = SensRotation._nonDefini;
        index = indice;
        // This is an exact float comparison: 0.5f gives LP_PR_HALFCOLOR, while 0.49f or 1f gives
        // LP_PR_COLOR.
        if (demiCouleur == 0.5f)
            type = lpPresetType.LP_PR_HALFCOLOR;
        else
            type = lpPresetType.LP_PR_COLOR;
    }
    public PresetCouleur(int mini, int maxi, float vitesseMin, float vitesseMax, SensRotation direction) : base(mini, maxi)
    {
        demiCouleur = 1f;
        couleur1 = Color.white;
        couleur2 = Color.white;
        // The scroll speeds are truncated into LevelMin and LevelMax, so 2.7 becomes 2;
        // vitesseDefilementMin and vitesseDefilementMax stay 0.
        LevelMin = (int)vitesseMin;
        LevelMax = (int)vitesseMax;
        defilement = true;
        sens = direction;
        type = lpPresetType.LP_PR_COLOR_ROT;
        }

}

//GOBO
internal class PresetGobos : Preset
{
    public string gobosName;
    public int index;

    public bool defilement;
    public SensRotation sens;
    public float vitesseDefilementMin;
    public float vitesseDefilementMax;

    public PresetGobos()
    {}

    public PresetGobos(PresetGobos p)
    {
    }
    /// <summary>
    /// Selects one gobo by name and index, without scrolling.
    /// </summary>
    public PresetGobos(int mini, int maxi, string tex, int indice) : base(mini, maxi)
    {
        defilement = false;
        gobosName = tex;
        sens = SensRotation._nonDefini;
        index = indice;
        type = lpPresetType.LP_PR_GOBO;
    }
    /// <summary>
    /// A wheel-scroll band has no gobo name, its index stays 0, and its speed range and direction
    /// are kept as floats.
    /// </summary>
    public PresetGobos(int mini, int maxi, float vitesseMin, float vitesseMax, SensRotation direction) : base(mini, maxi)
    {
        gobosName = string.Empty;
        defilement = true;
        sens = direction;
        vitesseDefilementMin = vitesseMin;
        vitesseDefilementMax = vitesseMax;
        type = lpPresetType.LP_PR_GOBO_WHEEL_ROT;
    }
}

/// <summary>
/// A gobo rotation band keeps the direction, the speed range and the indexation flag exactly as
/// given.
/// </summary>
class PresetRotationGobo : Preset
{
    public bool indexation;
    public SensRotation sens;
    public float vitesseMin;
    public float vitesseMax;
    public PresetRotationGobo(PresetRotationGobo p)
    {
    }

    public PresetRotationGobo(int mini, int maxi, SensRotation direction, float valMin, float valMax, bool index) : base(mini, maxi)
    {
        indexation = index;
        sens = direction;
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_GOBO_ROT;
    }
}

class PresetStrob : Preset
{
    public float nbFlashParSecMin;
    public float nbFlashParSecMax;
    public TypeShutter typeShutter;
    public Transition variation;
    public enum TypeShutter
    {
        _Close, //shutter complètement fermé -> noir
        _Open, //shutter complètement ouvert -> lampe allumé sans flash
        _Strob //flash automatique
    }

    public PresetStrob()
    {}

    public PresetStrob(PresetStrob p)
    {
    }
    /// <summary>
    /// Only _Open gives LP_PR_SHUTTER_OPEN; _Close and also _Strob give LP_PR_SHUTTER_CLOSED, with
    /// a zero flash rate and linear variation.
    /// </summary>
    public PresetStrob(int mini, int maxi, TypeShutter typ) : base(mini, maxi)
    {
        nbFlashParSecMin = 0;
        nbFlashParSecMax = 0;
        variation = Transition._Lineaire;
        typeShutter = typ;
        if (typeShutter == TypeShutter._Open)
            type = lpPresetType.LP_PR_SHUTTER_OPEN;
        else
            type = lpPresetType.LP_PR_SHUTTER_CLOSED;
    }
    /// <summary>
    /// Always yields typeShutter _Strob and LP_PR_SHUTTER_FLASH, whatever the speeds.
    /// </summary>
    public PresetStrob(int mini, int maxi, float vitesseMin, float vitesseMax, Transition progression) : base(mini, maxi)
    {
        nbFlashParSecMin = vitesseMin;
        nbFlashParSecMax = vitesseMax;
        variation = progression;
        typeShutter = TypeShutter._Strob;
        type = lpPresetType.LP_PR_SHUTTER_FLASH;
    }
}

//DIMMER
class PresetDimmer : Preset
{
    public float intensiteMin;
    public float intensiteMax;
    public Transition variation;
    /// <summary>
    /// Null unless the speed constructor created it.
    /// </summary>
    public Pulse pulsation;

    public PresetDimmer()
    {}

    public PresetDimmer(PresetDimmer p)
    {
    }

    public PresetDimmer(int mini, int maxi, float valMin, float valMax, Transition progression) : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_DIMMER;
        // ParamMin and ParamMax hold the intensities truncated to int, so 0.5 to 1.0 becomes 0 to
        // 1.
        ParamMin = (int)valMin;
        ParamMax = (int)valMax;
    }
    public PresetDimmer(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax) : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        pulsation = new Pulse(vitMin, vitMax);
        type = lpPresetType.LP_PR_DIMMER;
        ParamMin = (int)valMin;
        ParamMax = (int)valMax;
    }
}

class PresetPan : Preset
{
    public float vitesseMin;
    public float vitesseMax;
    /// <summary>
    /// Pan presets keep a speed range and an amplitude angle; PresetTilt below has the same shape
    /// with type LP_PR_TILT.
    /// </summary>
    public float amplitude;

    public PresetPan()
    { }

    public PresetPan(PresetPan p)
    {
    }

    public PresetPan(int mini, int maxi,  float valMin, float valMax, float angle) : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        amplitude = angle;
        type = lpPresetType.LP_PR_PAN;
    }
}

class PresetTilt : Preset
{
    public float vitesseMin;
    public float vitesseMax;
    public float amplitude;

    public PresetTilt()
    { }

    public PresetTilt(PresetTilt p)
    {
    }
    public PresetTilt(int mini, int maxi, float valMin, float valMax, float angle) : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        amplitude = angle;
        type = lpPresetType.LP_PR_TILT;
    }
}

class PresetVitesseMvt : Preset
{
    public float vitesseMin;
    public float vitesseMax;
    public PresetVitesseMvt()
    { }

    public PresetVitesseMvt(PresetVitesseMvt p)
    {

    }

    public PresetVitesseMvt(int mini, int maxi, float valMin, float valMax) : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_SPEED;
    }
}

class PresetGoboShake : Preset
{
    public float vitesseMin;
    public float vitesseMax;
    public Transition variation;
    public string gobos;

    public PresetGoboShake()
    { }

    public PresetGoboShake(PresetGoboShake p)
    {
    }

    /// <summary>
    /// This constructor leaves the gobos path null; the other constructor stores it.
    /// </summary>
    public PresetGoboShake(int mini, int maxi, float valMin, float valMax, Transition progression) : base(mini, maxi)
    {
        vitesseMin = valMin;
        vitesseMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_GOBO_SHAKE;
    }
    public PresetGoboShake(int mini, int maxi, float valMin, float valMax, string path, Transition progression) : base(mini, maxi)
    {
        gobos = path;
        vitesseMin = valMin;
        vitesseMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_GOBO_SHAKE;
    }
}

class PresetPrisme : Preset
{
    public int nbFaisceaux;
    public float angleX;
    public float angleZ;
    public placement forme;
    public enum placement
    {
        _Ligne,
        _Cercle
    }

    public PresetPrisme()
    { }

    public PresetPrisme(PresetPrisme p)
    {
    }
    public PresetPrisme(int mini, int maxi, int nb, float alphaX, float alphaZ, placement align) : base(mini, maxi)
    {
        nbFaisceaux = nb;
        angleX = alphaX;
        angleZ = alphaZ;
        forme = align;
        type = lpPresetType.LP_PR_PRISM;
    }
}


class PresetIris : Preset
{
    public float ouvertureMin;
    public float ouvertureMax;
    public Transition variation;
    public Pulse pulsation;
    public PresetIris()
    {}

    public PresetIris(PresetIris p)
    {
    }

    public PresetIris(int mini, int maxi, float valMin, float valMax, Transition progression) : base(mini, maxi)
    {
        ouvertureMin = valMin;
        ouvertureMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_IRIS;
    }
    /// <summary>
    /// Unlike PresetZoom, this always creates a Pulse whatever the progression, and the type stays
    /// LP_PR_IRIS rather than a pulse type.
    /// </summary>
    public PresetIris(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax) : base(mini, maxi)
    {
        ouvertureMin = valMin;
        ouvertureMax = valMax;
        variation = progression;
        pulsation = new Pulse(vitMin, vitMax);
        type = lpPresetType.LP_PR_IRIS;
    }
}

class PresetFrost : Preset
{
    public float intensiteMin;
    public float intensiteMax;
    public Transition variation;
    public PresetFrost()
    {}

    public PresetFrost(PresetFrost p)
    {
    }

    public PresetFrost(int mini, int maxi, float valMin, float valMax, Transition progression) : base(mini, maxi)
    {
        intensiteMin = valMin;
        intensiteMax = valMax;
        variation = progression;
        type = lpPresetType.LP_PR_FROST;
    }

}

class PresetRotationPrisme : Preset
{
    public bool indexation;
    public SensRotation sens;
    public float vitesseMin;
    public float vitesseMax;

    public PresetRotationPrisme()
    {}

    public PresetRotationPrisme(PresetRotationPrisme p)
    {
    }

    /// <summary>
    /// Same layout as PresetRotationGobo, with type LP_PR_PRISM_ROT.
    /// </summary>
    public PresetRotationPrisme(int mini, int maxi, SensRotation direction, float valMin, float valMax, bool index) : base(mini, maxi)
    {
        indexation = index;
        sens = direction;
        vitesseMin = valMin;
        vitesseMax = valMax;
        type = lpPresetType.LP_PR_PRISM_ROT;
    }
}

class PresetTrichromie : Preset
{
    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public Transition variation;

    public PresetTrichromie()
    {}

    public PresetTrichromie(PresetTrichromie p)
    {
    }
    /// <summary>
    /// The RGB mixing presets all use LP_PR_UNDEF as their type and keep each colour component as
    /// an int.
    /// </summary>
    public PresetTrichromie(int mini, int maxi, int Rouge, int Vert, int Bleu, Transition progression) : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        variation = progression;
        type = lpPresetType.LP_PR_UNDEF;
    }
}

class PresetQuadrichromieRGBA : Preset
{
    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public int couleurAmbre;

    public PresetQuadrichromieRGBA()
    {}

    public PresetQuadrichromieRGBA(PresetQuadrichromieRGBA p)
    {
    }

    public PresetQuadrichromieRGBA(int mini, int maxi, int Rouge, int Vert, int Bleu, int Ambre) : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        couleurAmbre = Ambre;
        type = lpPresetType.LP_PR_UNDEF;
    }
}
class PresetQuadrichromieRGBW : Preset
{
    public int couleurRouge;
    public int couleurVert;
    public int couleurBleu;
    public int couleurBlanc;

    public PresetQuadrichromieRGBW()
    {}

    public PresetQuadrichromieRGBW(int mini, int maxi, int Rouge, int Vert, int Bleu, int Blanc) : base(mini, maxi)
    {
        couleurRouge = Rouge;
        couleurVert = Vert;
        couleurBleu = Bleu;
        couleurBlanc = Blanc;
        type = lpPresetType.LP_PR_UNDEF;
    }
}

class PresetZoom : Preset
{
    public float angleMin;
    public float angleMax;
    public Transition variation;
    public Pulse pulsation;

    public PresetZoom()
    { pulsation = null; }

    public PresetZoom(PresetZoom p)
    {
        pulsation = null;
    }
    public PresetZoom(int mini, int maxi, float valMin, float valMax, Transition progression) : base(mini, maxi)
    {
        angleMin = valMin;
        angleMax = valMax;
        variation = progression;
        pulsation = null;
        type = lpPresetType.LP_PR_ZOOM;
    }
    public PresetZoom(int mini, int maxi, float valMin, float valMax, Transition progression, float vitMin, float vitMax) : base(mini, maxi)
    {
        angleMin = valMin;
        angleMax = valMax;
        variation = progression;
        // A Pulse is made only for _Pulse; any other progression leaves pulsation null, as the
        // field default has it.
        if (variation == Transition._Pulse)
            pulsation = new Pulse(vitMin, vitMax);
        type = lpPresetType.LP_PR_ZOOM;
    }
}

/// <summary>
/// Speed range of a pulsing effect; the parameterless constructor gives 0 to 0.
/// </summary>
class Pulse
{
    public float vitesseMin;
    public float vitesseMax;

    public Pulse()
    {
        vitesseMin = 0f;
        vitesseMax = 0f;
    }

    public Pulse(float mini, float maxi)
    {
        vitesseMin = mini;
        vitesseMax = maxi;
    }
}
