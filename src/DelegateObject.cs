/// <summary>
/// A callback that receives any object and returns nothing.
/// </summary>
public delegate void DelegateObject(object obj);
