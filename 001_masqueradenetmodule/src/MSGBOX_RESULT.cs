public enum MSGBOX_RESULT
{
    YES,
    NO,
    OK,
    CONFIRM,
    YES_BUTTON,
    YES_BTN,
}
