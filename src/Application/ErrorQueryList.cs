using System.Collections.Generic;

namespace BRASATEC.Application
{
    /// <summary>
    /// A list of errors and warnings with formatted adds.
    /// </summary>
    public class ErrorQueryList : List<ErrorQueryInfo>
    {
        /// <summary>
        /// Adds an error.
        /// </summary>
        /// <param name="format">The message format, as for string.Format</param>
        /// <param name="args">The values to format</param>
        public void Add(string format, params object[] args)
        {
            Add(ErrorQueryType.Error, format, args);
        }

        /// <summary>
        /// Adds an error or warning.
        /// </summary>
        /// <param name="type">Error or warning</param>
        /// <param name="format">The message format, as for string.Format</param>
        /// <param name="args">The values to format</param>
        public void Add(ErrorQueryType type, string format, params object[] args)
        {
            Add(new ErrorQueryInfo(type, string.Format(format, args)));
        }
    }
}
