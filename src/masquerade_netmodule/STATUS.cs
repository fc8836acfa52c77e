namespace masquerade_netmodule
{
    // Character state bits at the same values as Status (Enum.cs), with the group masks that
    // GlobalFunction.SetStatus/RemoveStatus/IsStatus work with: the flags in ALL_STATUS_MASK
    // combine freely; each other group holds one state at a time.
    [System.Flags]
    public enum STATUS
    {
        IDLE = 16,
        // The action states from GROGGY (96) up are crowd control; IsInCCStatus compares with this.
        INCC = 96,
        HIDE = 262144,

        MAJOR_STATUS_MASK = 0x0000000F,
        MINOR_STATUS_MASK = 0x000000F0,
        LAND_STATUS_MASK = 0x00000F00,
        AIR_STATUS_MASK = 0x0000F000,
        ALL_STATUS_MASK = 0x00FF0000,
    }
}
