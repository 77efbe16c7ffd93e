// The small scene that holds TestScript, the rewards plug-in's test screen (started by name: "Test").
using UnityEngine;

public static partial class Scenes
{
	static void BuildTest()
	{
		Obj("TestScript").AddComponent<TestScript>();
		Obj("NetworkChecker").AddComponent<NetworkChecker>();
	}
}
