namespace GarreDor.Common
{
    /// <summary>The kind of an AppMessages alert: its icon.</summary>
    public enum EnumMessageType
    {
        Info,
        Error
    }

    /// <summary>The kind of an AppMessages alert that is also a log level.</summary>
    public enum LogMessageType
    {
        Warning
    }
}
