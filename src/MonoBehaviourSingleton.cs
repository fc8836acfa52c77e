using UnityEngine;

/// <summary>
/// Scene-bound singleton: the object placed in the scene registers itself in Awake, which calls
/// InitInAwake. Inst stays null until such an object exists and again after it is destroyed.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _inst;

    protected bool isInitInAwake = false;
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
        InitInAwake();
    }

    public virtual void InitInAwake()
    {
        isInitInAwake = true;
    }

    protected virtual void OnDestroy()
    {
        if (_inst == this)
        {
            DestroyInSingleton();
        }
    }

    protected virtual void DestroyInSingleton()
    {
        _inst = null;
    }
}
