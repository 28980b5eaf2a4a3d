namespace Lorrorio.ContentManager.Logging
{
    /// <summary>
    /// Values rise from All at 0 to None at 5. A new level must fit that order. The default value 0
    /// is All, so an unset level sends every event.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Every event is sent to the log provider.
        /// </summary>
        All = 0,
        /// <summary>
        /// Trace events determine statements that are logged at the start and end of methods.
        /// </summary>
        Trace = 1,
        /// <summary>
        /// Debug events are mostly used for value printing in the log to help debugging.
        /// </summary>
        Debug = 2,
        /// <summary>
        /// Warn events are important but not under the status of Errors. Warn messages alert about code that stops the execution
        /// but does not have any consequences outside the code.
        /// </summary>
        Warn = 3,
        /// <summary>
        /// Error events are exceptions and failure in the code that needs to be handled. Typically wrapping code in try/catch blocks.
        /// </summary>
        Error = 4,
        /// <summary>
        /// No events will be sent to the log provider.
        /// </summary>
        None = 5
    }
}
