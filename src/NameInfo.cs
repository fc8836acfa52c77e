/// <summary>
/// An id and a name from a social network answer (the invite's application, sender or receiver).
/// </summary>
public class NameInfo
{
    public string Id;
    public string Name;
}
