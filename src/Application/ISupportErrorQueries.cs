using System.Collections.Generic;

namespace BRASATEC.Application
{
    /// <summary>
    /// Implemented by objects that can report the errors and warnings in their own state.
    /// </summary>
    public interface ISupportErrorQueries
    {
        /// <summary>
        /// Lists the errors and warnings found.
        /// </summary>
        /// <param name="obj">Context passed by the caller</param>
        /// <returns>The errors and warnings, empty when there are none</returns>
        IEnumerable<ErrorQueryInfo> QueryErrors(object obj);
    }
}
