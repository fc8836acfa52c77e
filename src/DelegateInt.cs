/// <summary>
/// A callback that receives one int value and returns nothing.
/// </summary>
public delegate void DelegateInt(int value);
