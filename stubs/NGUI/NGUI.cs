// Small working replacement for the NGUI toolkit: only the members that the project and its example
// call. Nothing is drawn: widgets keep their state for the example's "show" command.
using UnityEngine;

public class UIRoot : MonoBehaviour {
	public int manualHeight = 720;
}

public class UIAtlas : MonoBehaviour {
	public UIAtlas replacement;
}

public class UISprite : MonoBehaviour {
	public UIAtlas atlas;
	public string spriteName;
	public int depth;
	public Color color = Color.white;

	// Would size the widget to the sprite's pixels; there are none here.
	public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite { }

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public Color disabledColor = Color.gray;
}

// Sends its function to the target when the button is clicked, with the button as the value.
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() { target.SendMessage(functionName, gameObject); }
}

// Hands the OnPress message that a touch sends to the delegate.
public class UIEventListener : MonoBehaviour {
	public delegate void BoolDelegate(GameObject go, bool state);
	public BoolDelegate onPress;

	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go) {
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools {
	// Instantiates the prefab under the parent, at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
