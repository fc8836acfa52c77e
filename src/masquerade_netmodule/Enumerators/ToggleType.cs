namespace masquerade_netmodule.Enumerators
{
    // A push setting as the server keeps it: 0 off, 1 on.
    public enum ToggleType
    {
        TOGGLE_OFF = 0,
    }
}
