// The start's part for the cameras (J76, J85): the faces of the corner view gizmo, and the ffmpeg
// program the player ships beside itself.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Camera wiring of the scene: one clickable view-gizmo face per preset view, and &lt;root&gt;/ffmpeg.</summary>
public static class CameraStart
{
    /// <summary>A face named after its view (vue_face, vue_dessus...) under the gizmo model: a click
    /// (movePositionCam.OnMouseUp) moves the camera to that view.</summary>
    public static void BuildViewGizmo(GameObject axes, GameObject cam)
    {
        foreach (movePositionCam.PositionCam v in Enum.GetValues(typeof(movePositionCam.PositionCam)))
        {
            if (v == movePositionCam.PositionCam.vue_autre) continue;
            var face = new GameObject(v.ToString());
            face.transform.SetParent(axes.transform, false);
            face.AddComponent<BoxCollider>();
            var m = face.AddComponent<movePositionCam>();
            m.cam = cam; m.gizmos = axes; m.camDestination = v;
        }
    }

    /// <summary>FFMpeg.Encode runs &lt;root&gt;/ffmpeg: link the system's ffmpeg there when it has one.</summary>
    public static void LinkFfmpeg(string root)
    {
        string link = Path.Combine(root, "ffmpeg");
        string system = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
            .Select(d => Path.Combine(d, "ffmpeg")).FirstOrDefault(File.Exists);
        if (File.Exists(link) || system == null) return;
        Process.Start(new ProcessStartInfo("ln", "-sf \"" + system + "\" \"" + link + "\"") { UseShellExecute = false }).WaitForExit();
    }
}
