// Stand-in for the UI kit's grid layout (UIGrid, UIAnchor): holds the settings Option.cs writes; lays nothing out.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public UIAnchor XAnchor;
	public UIAnchor YAnchor;
	public float cellWidth;
	public float cellHeight;
}

public class UIAnchor
{
	public enum Side { Left, Right, Top, Bottom, Center }

	public Side side;

	public UIAnchor(Side side)
	{
		this.side = side;
	}
}
