namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// One level of a conjoint attribute.
    /// </summary>
    public class AttributeLevel
    {
        /// <summary>
        /// The level's label.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// The level's value; double.NaN until it is assigned.
        /// </summary>
        public double Value { get; set; } = double.NaN;
    }
}
