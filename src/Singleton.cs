using UnityEngine;

/// <summary>
/// Base of a component kept as one shared copy: Instance is the last one woken, and null again once
/// it is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance { get; private set; }

	protected virtual void Awake ()
	{
		Instance = this as T;
	}

	protected virtual void OnDestroy ()
	{
		if (Instance == this)
			Instance = null;
	}
}
