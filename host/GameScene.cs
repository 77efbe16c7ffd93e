// The "_Game" scene, built in code.
using UnityEngine;

public static partial class Scenes
{
	static void BuildGame()
	{
	}
}
