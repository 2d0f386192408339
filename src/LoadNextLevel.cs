using UnityEngine;

//Cette classe sert a charfer les prochaines scenes du jeu
public class LoadNextLevel : MonoBehaviour {
	
	public int levelToLoad;
	public int incrementOnClick = 1;

	void Start () {
		//load next level by specific number
		if (levelToLoad > 0 && Application.levelCount > 1) {
			Application.LoadLevel(levelToLoad);
		}
	}

	void OnClickEvent (){
		//increment the level to load and load it
		int nextLevelIndex = Application.loadedLevel - 1 + incrementOnClick;
		
		//if number is less than zero, loads last level
		if(nextLevelIndex < 0){
			Application.LoadLevel(Application.levelCount - 1);
			return;
		}
		
		nextLevelIndex = nextLevelIndex + 1;
		
		if(nextLevelIndex >= Application.levelCount){
			Application.LoadLevel(1);
		}else{
			Application.LoadLevel(nextLevelIndex);
		}
	}
}
