// The "_TutorialGame" scene, built in code.
using UnityEngine;

public static partial class Scenes
{
	static void BuildTutorial()
	{
	}
}
