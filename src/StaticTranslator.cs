/*
 * On Awake, looks up localisationKey with Language.Get and writes the result to a tk2dTextMesh on
 * this object and its children, or, when no tk2dTextMesh exists, to a UI Text. Nothing is written
 * when the key is null or empty.
 */
using UnityEngine;

public class StaticTranslator : MonoBehaviour {

	public string localisationKey;
	public bool contextOn = true;

	private void Awake () {

		if (localisationKey == null || localisationKey.Length == 0) {
			Debug.Log("No localisation key for "+transform.parent.parent.gameObject.name);
			return;
		}

		tk2dTextMesh tk = gameObject.GetComponent<tk2dTextMesh>();
		if (tk != null) {
			tk2dMode();
		} else {
			UnityEngine.UI.Text uIText = gameObject.GetComponent<UnityEngine.UI.Text>();
			if (uIText != null) {
				uiTextMode();
			}
		}
	}

	private void uiTextMode () {
		UnityEngine.UI.Text uIText = gameObject.GetComponent<UnityEngine.UI.Text>();
		uIText.text = Language.Get(this.localisationKey, 0f, contextOn);
	}

	private void tk2dMode () {

		// parent
		tk2dTextMesh tkParent = gameObject.GetComponent<tk2dTextMesh>();
		tkParent.text = Language.Get(this.localisationKey, 0f, contextOn);

		// children
		tk2dTextMesh[] tkChildren = gameObject.GetComponentsInChildren<tk2dTextMesh>();
		// GetComponentsInChildren also returns this object's own mesh, so that mesh is committed
		// here too.
		foreach (tk2dTextMesh child in tkChildren) {
			// Children reuse the parent's translated string rather than looking it up again.
			child.text = tkParent.text;
			child.Commit();
		}
	}
}
