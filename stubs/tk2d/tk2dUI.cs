// Stand-in for 2D Toolkit (tk2d): UI items, camera anchors and scroll areas. The start's device presses the items by the Simulate calls.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	// For buttons the scene wires to a method by name.
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;
	bool down;

	public void SimulateDown() {
		down = true;
		if (OnDown != null)
			OnDown();
	}

	public void SimulateUp() {
		bool wasDown = down;
		down = false;
		if (OnUp != null)
			OnUp();
		if (!wasDown)
			return;
		if (OnClick != null)
			OnClick();
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, SendMessageOptions.DontRequireReceiver);
	}

	public void SimulateClick() {
		SimulateDown();
		SimulateUp();
	}
}

public class tk2dCameraAnchor : MonoBehaviour {
	public Vector2 AnchorOffsetPixels;
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public float VisibleAreaLength;
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float scrollBarLength;
}
