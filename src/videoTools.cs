using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On a video thumbnail of the texture window: a click plays the video in a loop, the next click
/// stops it.
/// </summary>
public class videoTools : MonoBehaviour, IPointerClickHandler {
	public MovieTexture movie;
	public bool lecture = false;

	public void init(){
		movie.loop = true;
		lecture = false;
	}

	public void OnPointerClick(PointerEventData data){
		if (lecture) {
			movie.Stop ();
		} else {
			movie.Play ();
		}
		lecture = !lecture;
	}
}
