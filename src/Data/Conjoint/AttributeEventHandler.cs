namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Handles a change to an attribute.
    /// </summary>
    /// <param name="iAtt">The index of the changed attribute</param>
    public delegate void AttributeEventHandler(int iAtt);
}
