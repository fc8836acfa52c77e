using UnityEngine;

/// <summary>
/// Singleton that survives scene loads: the first object registers itself in Awake, is kept with
/// DontDestroyOnLoad and calls InitInAwake. A copy that a reloaded scene brings is destroyed.
/// </summary>
public class ImmortalMonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _inst;

    protected bool _initialized = false;

    public static T Inst
    {
        get { return _inst; }
    }

    public bool Initialized
    {
        get { return _initialized; }
    }

    protected virtual void Awake()
    {
        if (_inst != null && _inst != this)
        {
            Destroy(gameObject);
            return;
        }
        _inst = this as T;
        DontDestroyOnLoad(gameObject);
        InitInAwake();
    }

    public virtual void InitInAwake()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_inst == this)
            _inst = null;
    }

    protected virtual void OnApplicationQuit()
    {
    }
}
