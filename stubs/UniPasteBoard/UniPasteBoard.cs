// Stand-in for the paste-board plug-in (UniPasteBoard): the clipboard keeps the text for the screen output.
using UnityEngine;

public static class UniPasteBoard
{
	public static string Text;

	public static void SetClipBoardString(string text)
	{
		Text = text;
		Engine.Log("Clipboard: " + text);
	}
}
