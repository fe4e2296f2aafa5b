namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Handles a change to an attribute level.
    /// </summary>
    /// <param name="iAtt">The index of the attribute</param>
    /// <param name="iLev">The index of the changed level</param>
    public delegate void AttributeLevelEventHandler(int iAtt, int iLev);
}
