using UnityEngine;

/// <summary>
/// Native window helper (title, position, always on top). Linux form: there is no native window,
/// so the methods only keep the title and the last position.
/// </summary>
public class WindowOnTop : MonoBehaviour {
	public string titre = string.Empty;
	int posX, posY;

	public void ModifierName(string title){
		titre = title;
	}

	public int getposX(){
		return posX;
	}

	public int getposY(){
		return posY;
	}

	public void SetPosition(int x, int y, int w, int h){
		posX = x;
		posY = y;
	}

	public void Epingler(){
	}

	public void DePingler(){
	}
}
