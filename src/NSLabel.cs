/// <summary>
/// The label of the city menu's shop shortcut; a plain UI label.
/// </summary>
public class NSLabel : UILabel
{
}
