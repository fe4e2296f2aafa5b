using System.ComponentModel;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How the levels of an attribute are coded in the model.
    /// </summary>
    public enum AttributeCodingMethod
    {
        /// <summary>
        /// One parameter per level.
        /// </summary>
        [Description("Part Worth")]
        PartWorth,
        /// <summary>
        /// One parameter over the level values.
        /// </summary>
        [Description("Linear")]
        Linear,
        /// <summary>
        /// One parameter with values given by the user.
        /// </summary>
        [Description("User Specified")]
        UserSpecified,
        /// <summary>
        /// Left out of the model.
        /// </summary>
        [Description("Excluded")]
        Excluded,
        /// <summary>
        /// One parameter per level, joined as pieces of a line.
        /// </summary>
        [Description("Piecewise")]
        Piecewise,
        /// <summary>
        /// One parameter over the logarithm of the level values.
        /// </summary>
        [Description("Log Linear")]
        LogLinear
    }
}
