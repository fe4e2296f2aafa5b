namespace BRASATEC.Application
{
    /// <summary>
    /// The severity of an <see cref="ErrorQueryInfo"/>.
    /// </summary>
    public enum ErrorQueryType
    {
        /// <summary>
        /// A fault that must be mended.
        /// </summary>
        Error,
        /// <summary>
        /// A problem that is reported but can be ignored.
        /// </summary>
        Warning
    }
}
