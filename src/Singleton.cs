/// <summary>
/// Plain class singleton: the instance is made on first use of Inst.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _inst;

    public static T Inst
    {
        get
        {
            if (_inst == null)
                _inst = new T();
            return _inst;
        }
    }
}
