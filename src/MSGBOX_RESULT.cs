/// <summary>
/// A message box's answer. The box answers YES for its OK button too, so OK is YES.
/// </summary>
public enum MSGBOX_RESULT
{
    YES,
    NO,
    OK = YES,
    CONFIRM = 3,
    YES_BUTTON,
    YES_BTN,
}
