/*
 * Generic MonoBehaviour base that keeps the first awakened instance of each T in a static field
 * and calls its Init once.
 */
using UnityEngine;
public class Singleton<T> : MonoBehaviour where T : Singleton<T> {
    private static T instance;

    public static T I {
        get {
            return instance;
        }
    }
    public static T GetInstance()
    {
        return instance;
    }

    void Awake()
    { 
        // Later instances of the same T are never registered, and their Init never runs.
        if(instance == null)
        {
            instance = this as T;
            instance.Init();
        }
    }
    protected virtual void Init() { }

	public static bool IsValid()
	{
		return instance != null;
	}

    private void OnApplicationQuit()
    {
        instance = null;
    }
}
