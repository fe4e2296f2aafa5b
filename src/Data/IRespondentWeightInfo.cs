namespace BRASATEC.Data
{
    /// <summary>
    /// Stores which variable weights the respondents, handed in by the library's caller.
    /// </summary>
    public interface IRespondentWeightInfo
    {
        /// <summary>
        /// Gets the stored weighting variable.
        /// </summary>
        /// <returns>The weighting variable</returns>
        int GetRespondentWeightingVariable();

        /// <summary>
        /// Stores the weighting variable.
        /// </summary>
        /// <param name="iVariable">The weighting variable</param>
        void SetRespondentWeightingVariable(int iVariable);
    }
}
