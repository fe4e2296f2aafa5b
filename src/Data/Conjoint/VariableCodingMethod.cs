namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// How part-worth levels become design variables.
    /// </summary>
    public enum VariableCodingMethod
    {
        /// <summary>
        /// Dummy coding with one reference level dropped.
        /// </summary>
        Dummy,
        /// <summary>
        /// Dummy coding with every level kept.
        /// </summary>
        DummyFull
    }
}
