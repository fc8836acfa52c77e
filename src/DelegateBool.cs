/// <summary>
/// A callback that receives one bool value and returns nothing.
/// </summary>
public delegate void DelegateBool(bool value);
