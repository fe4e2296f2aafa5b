namespace BRASATEC.Application
{
    /// <summary>
    /// One error or warning reported by <see cref="ISupportErrorQueries.QueryErrors"/>.
    /// </summary>
    public class ErrorQueryInfo
    {
        /// <summary>
        /// Whether this is an error or a warning.
        /// </summary>
        public ErrorQueryType Type { get; private set; }
        /// <summary>
        /// The message shown to the user.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Creates an error or warning.
        /// </summary>
        /// <param name="type">Error or warning</param>
        /// <param name="strMessage">The message</param>
        public ErrorQueryInfo(ErrorQueryType type, string strMessage)
        {
            Type = type;
            Message = strMessage;
        }
    }
}
