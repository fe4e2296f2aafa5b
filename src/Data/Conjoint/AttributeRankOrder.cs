namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// The expected order of an attribute's level utilities.
    /// </summary>
    public enum AttributeRankOrder
    {
        /// <summary>
        /// No order is expected.
        /// </summary>
        None,
        /// <summary>
        /// Utilities rise with the level.
        /// </summary>
        Ascending,
        /// <summary>
        /// Utilities fall with the level.
        /// </summary>
        Descending
    }
}
