using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One light's state for a socket message; param is true only when built from a profile.
/// </summary>
public class Transfo //structure de données pour envoie ou reception de message pour sockets
{
    public Vector3 position;
    public Quaternion rotation;
    public bool param;
    public List<Vector3> listeAlpha;
    public List<Color> listeCouleur;
    public Profile3D profil;
    public int[] parametre = new int[6];
    public int indiceGroupe = -1;//reference le groupe auquel il appartient
    //pour creer une profile
    public Vector3 positionGrp;
    public Vector3 dimActuel;
    public string nomGrp = string.Empty;
    public int indiceProj = -1;
    

    /// <summary>
    /// Empty message: lists stay null and parametre stays all zeros, so readers must check param
    /// first.
    /// </summary>
    public Transfo()
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;
        param = false;
        profil = null;
        indiceProj = -1;
        indiceGroupe = -1;
        positionGrp = Vector3.zero;
        dimActuel = Vector3.zero;
    }

    /// <summary>
    /// Builds a message with no angles: listeAlpha is empty, not null. p must not be null, since
    /// its fields are read below.
    /// </summary>
    public Transfo(Vector3 pos, Quaternion q, Profile3D p, List<Color> listeC,int ind, int grpid, Vector3 posGrp, Vector3 dim)
    {
        position = pos;
        rotation = q;
        param = true;
        profil = p;

        listeAlpha = new List<Vector3>();
        listeCouleur = new List<Color>();

        // Colors are copied one by one, so later changes to the caller's list are not carried into
        // this message.
        foreach( Color c in listeC)
        {
            listeCouleur.Add(c);
        }

        //creer tableau de parametre
        parametre[0] = p.puissanceLampe;
        parametre[1] = p.BeamOpening;
        parametre[2] = p.AmpliPan;
        parametre[3] = p.TimePan;
        parametre[4] = p.AmpliTilt;
        parametre[5] = p.TimeTilt;
        indiceProj = ind;
        indiceGroupe = grpid;

        //pour les idées futures 'habillages autour des groupes 
        positionGrp = posGrp;
        dimActuel = dim;
    }

    /// <summary>
    /// Same as the constructor above, but also copies the angle list. Neither list may be null.
    /// </summary>
    public Transfo(Vector3 pos, Quaternion q, Profile3D p, List<Vector3> listeangle, List<Color> listeC, int ind, int grpid, Vector3 posGrp, Vector3 dim)
    {
        position = pos;
        rotation = q;
        param = true;
        profil = p;

        listeAlpha = new List<Vector3>();
        listeCouleur = new List<Color>();

        foreach(Vector3 v in listeangle)
        {
            listeAlpha.Add(v);
        }

        foreach (Color c in listeC)
        {
            listeCouleur.Add(c);
        }
        parametre[0] = p.puissanceLampe;
        parametre[1] = p.BeamOpening;
        parametre[2] = p.AmpliPan;
        parametre[3] = p.TimePan;
        parametre[4] = p.AmpliTilt;
        parametre[5] = p.TimeTilt;
        indiceProj = ind;
        indiceGroupe = grpid;


        //pour les idées futures 'habillages autour des groupes 
        positionGrp = posGrp;
        dimActuel = dim;

    }

    

}

// informations relevantes sur les matrices dynamiques (projecteurs structurés d'une manière matricielle) , créées à partir de l'interrface de saisie de matrice 
public class MatrixInfo 
{
    public int id;

    public int nbX;
    public int nbY;

    public Projecteur[,] positionProj;

    public float interDistX;
    public float interDistY;

    //sauvegarde changement fait
    public bool nouveau;
    
    /// <summary>
    /// id -1 marks a matrix with no identifier yet. Grid cells start null, so a 3x2 grid holds 6
    /// empty slots.
    /// </summary>
    public MatrixInfo(int dimX, int dimY)
    {
        id = -1;
        nbX = dimX;
        nbY = dimY;
        positionProj = new Projecteur[nbX, nbY];
    }

    public MatrixInfo(int identif, int dimX, int dimY)
    {
        id = identif;
        nbX = dimX;
        nbY = dimY;
        positionProj = new Projecteur[nbX, nbY];
    }

    /// <summary>
    /// Spacing stays 0 in the other constructors.
    /// </summary>
    public MatrixInfo(int identif, int dimX, int dimY, float interX, float interY)
    {

        id = identif;
        nbX = dimX;
        nbY = dimY;
        interDistX = interX;
        interDistY = interY;
        positionProj = new Projecteur[nbX, nbY];

    }
}

public class tmpEcartMat //structure servant à regrouper les projecteurs mis en matrice
{
    public float ecartX;
    public float ecartY;
    public int nbX;
    public int nbY;

    public tmpEcartMat (float x, float y, int nx, int ny)
    {
        ecartX = x;
        ecartY = y;
        nbX = nx;
        nbY = ny;
    }
}
