// Stand-in for 2D Toolkit (tk2d): sprites and text meshes. Nothing is drawn; the state is kept for the screen output and the game's checks.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string CurrentSpriteName;
	public int spriteId;

	public void SetSprite(int id) {
		spriteId = id;
		CurrentSpriteName = id.ToString();
	}

	public void SetSprite(string name) {
		CurrentSpriteName = name;
	}
}

public class tk2dClippedSprite : tk2dSprite {
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}
