/// <summary>
/// Modal box kinds, numbered 0 to 3 in the order declared.
/// </summary>
public enum MODAL_TYPE
{
    OK,
    YESNO,
    OKCANCEL,
    INVENTORYCANCEL,
}
