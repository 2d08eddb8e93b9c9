namespace dalvaLin.Workstation.Infra.Helper
{
    /// <summary>
    /// Interface for an external/Remote logger than saves the messages wherever is needed.
    /// </summary>
    public interface IRemoteLogger
    {
        /// <summary>
        /// Returns whether the message was recorded. The level is this enum, not the Microsoft
        /// logging one.
        /// </summary>
        bool Log(string message, LogLevel level);
    }

    /// <summary>
    /// Ordered from most to least severe, starting at Critical.
    /// </summary>
    public enum LogLevel
    {
        Critical,
        Error,
        Warning,
        Information,
        Debug,
        Trace,
        Verbose
    }
}
