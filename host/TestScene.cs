// The small scene that holds TestScript, the rewards plug-in's test screen (started by name: "Test").
using UnityEngine;

public static partial class Scenes
{
	static void BuildTest()
	{
		Obj("TestScript").AddComponent<TestScript>();
		Obj("NetworkChecker").AddComponent<NetworkChecker>();
		Obj("Line").AddComponent<DrawLine>();
		// The effect channels the plug-in's button sounds (ButtonVELVIRIO) play on.
		for (int i = 1; i <= 12; i++) Obj("SoundSource" + i).AddComponent<AudioSource>();
	}
}
