namespace norririo.competition.Enums
{
    /// <summary>
    /// ASCII control characters that the device protocols use as command and frame bytes.
    /// </summary>
    public enum CommandValues : byte
    {
        CR = 0x0D
    }

    /// <summary>
    /// ASCII control characters that end a data block.
    /// </summary>
    public enum EndOfDataChar : byte
    {
        EOT = 0x04
    }

    /// <summary>
    /// ASCII device-control characters.
    /// </summary>
    public enum SoftwareCommands : byte
    {
        DC3 = 0x13
    }
}
