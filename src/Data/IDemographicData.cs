using System;
using System.Collections.Generic;

namespace BRASATEC.Data
{
    /// <summary>
    /// The demographic variables of a study, handed in by the library's caller.
    /// </summary>
    public interface IDemographicData
    {
        /// <summary>
        /// Raised when the demographic file has been read again.
        /// </summary>
        event EventHandler DemographicFileChanged;

        /// <summary>
        /// True when demographic data has been loaded.
        /// </summary>
        bool IsDemographicDataAvailable { get; }

        /// <summary>
        /// The labels of the demographic variables.
        /// </summary>
        IEnumerable<string> DemographicLabels { get; }
    }
}
