/// <summary>
/// One row of the mine list (UIPopupMine): the mine's state and countdown as UIMineInfo shows them,
/// opening the mine's popup on click.
/// </summary>
public class UIScrollMineInfo : UIMineInfo
{
}
