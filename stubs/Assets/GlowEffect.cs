// Stand-in for the GlowEffect third-party asset (a camera image effect). Nothing is rendered here:
// src/ModeManager.cs only switches it on and off through Behaviour.enabled.
using UnityEngine;

public class GlowEffect : Behaviour
{
}
