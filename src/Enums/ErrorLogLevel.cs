namespace Talmevik.Common.Enums
{
    /// <summary>
    /// The level at which ErrorLogger, ErrorLoggerToServer and ClaimingErrorLogger write an entry.
    /// </summary>
    public enum ErrorLogLevel
    {
        #region Members

        Fatal,

        Error,

        Warning,

        Info,

        Debug

        #endregion
    }
}
