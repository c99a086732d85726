using UnityEngine;

/// <summary>
/// A line of UI text, shown on the TextMesh of the same object.
/// </summary>
public class MooSubText : MonoBehaviour {
	TextMesh textMesh;
	
	/// <summary>
	/// Reads back what is on the TextMesh. The TextMesh is looked up on first use, so text can be
	/// set while the object is still inactive.
	/// </summary>
	public string text {
		get {
			return mesh.text;
		}
		set {
			mesh.text = value;
		}
	}
	
	TextMesh mesh {
		get {
			if(textMesh == null) {
				textMesh = GetComponent<TextMesh>();
			}
			return textMesh;
		}
	}
}
