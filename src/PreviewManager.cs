using UnityEngine;

/// <summary>
/// Import button of the importer window: commits the preview into the scene through the
/// importer that shows it (copies, placement and demo cap are done by ImportGeneric.importer).
/// </summary>
public class PreviewManager : MonoBehaviour {
	public ImportGeneric importGeneric;

	public void importer(){
		importGeneric.importer();
	}
}
