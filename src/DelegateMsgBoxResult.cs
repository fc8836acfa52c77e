/// <summary>
/// A callback that receives an MSGBOX_RESULT value and returns nothing.
/// </summary>
public delegate void DelegateMsgBoxResult(MSGBOX_RESULT result);
