/*
 * Encodes numbered PNG frames into an AVI by launching an ffmpeg executable found above the
 * application data folder. Start must run before Encode, since it records the screen size used for
 * scaling and builds the full paths. Encode starts the process and returns without waiting; when
 * the process exits, the handler disposes it and deletes captureur's frame folder.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

using System;
using System.IO;

public class FFMpeg : MonoBehaviour
{
    public string TempPath;
    public string VideoPath;
    public float ResolX;
    public float ResolY;
    public ScreenshotMovie captureur;

    private string ajoutChemin = "/";
    

    /// <summary>
    /// TempPath and VideoPath hold folder names set beforehand and are turned into full paths once
    /// here. Each video is named when it is encoded.
    /// </summary>
    void Start()
    {
        ResolX = Screen.width;
        ResolY = Screen.height;
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On the macOS player every path built from ajoutChemin climbs one folder higher.
            ajoutChemin = "/../";
        }
        TempPath = Application.dataPath + ajoutChemin + "../" + TempPath + "/img_";
        VideoPath = Application.dataPath + ajoutChemin + VideoPath;
    }

    public void Encode()
    {
        string extension = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            extension = ".dll";
        }

        // Frames are read as img_0000.png, img_0001.png and so on at 25 fps, scaled to the screen
        // size and written at 1500 kbit/s to a Movie_ file stamped with the current time.
        Process encode = Shell(
            Path.Combine(Application.dataPath + ajoutChemin+ "../", "ffmpeg"+extension), string.Format
          ("-r {0} -i \"{1}%04d.png\" -filter:v \"scale=" + ResolX.ToString() + ":" + ResolY.ToString() + "\" -b {2}k \"{3}\"", 25 /*fps framerate*/, TempPath, 1500 /* bitrate */, VideoPath + "/Movie_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".avi")
        );

        encode.Exited += new System.EventHandler(OnFfmpegExited);

    }

    private void OnFfmpegExited(System.Object sender, System.EventArgs e)
    {
        ((Process)sender).Dispose();
        destroyImage();
    }

    public void destroyImage()
    {
        System.IO.Directory.Delete(captureur.folder, true);
    }

    private static Process Shell(string filename, string arguments)
    {
        Process process = new Process();
        process.StartInfo.Arguments = arguments;
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.FileName = filename;
        process.EnableRaisingEvents = true;
        process.Start();
        return process;
    }
}
