/*
 * Loads an Ogg video from a Media folder beside the data folder through a WWW request, then plays
 * it on a loop on a material, with its sound on the attached AudioSource. Start launches the
 * coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Importmedia2 : MonoBehaviour
{
    public MovieTexture movieTexture;
    public Material mat;

    private void Start()
    {
        StartCoroutine(StartStream("file://" + Application.dataPath + "/../Media/Textures/videos/hello.ogg"));

    }
    
    protected IEnumerator StartStream (string url)
    {
        Debug.Log(" url : " + url);
        WWW videoStreamer = new WWW (url);
        // Yields one frame per pass until the request ends, so the movie is read only after
        // loading.
        while (!videoStreamer.isDone) 
        {
            yield return 0;
        }

        // An error is logged and the stream stops: there is no movie to read.
        if (videoStreamer.error != null) { Debug.Log(" j'ai une errrrrrrreur" + videoStreamer.error); yield break; }

        movieTexture = videoStreamer.movie;
        
        audio.clip = movieTexture.audioClip;
        audio.Play();
        movieTexture.Play();
        movieTexture.loop = true;

        mat.mainTexture = movieTexture;
    }
}
