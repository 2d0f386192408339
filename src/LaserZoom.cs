using UnityEngine;

/// <summary>
/// Laser figure zoom: the same mapping and pulse as Zoom, but the angle scales the laser object
/// across the beam (x and y) from its rest scale, angleMin giving the rest size.
/// </summary>
public class LaserZoom : Zoom
{
    public override void Awake()
    {
        base.Awake();
        nameEffets = "LaserZoom";
    }

    protected override void appliquer(float a)
    {
        angle = a;
        float facteur = angle / angleMin;
        Vector3 repos = projecteur.laserRenderer.scaleProportion;
        projecteur.laserRenderer.transform.localScale = new Vector3(repos.x * facteur, repos.y * facteur, repos.z);
    }
}
