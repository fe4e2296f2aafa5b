using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Queries and edits the attributes, levels and interactions of a conjoint study, whatever stores them.
    /// Every setter returns the owner's dirty flag.
    /// </summary>
    public interface IAttributeInfo
    {
        /// <summary>
        /// The number of attributes.
        /// </summary>
        int AttributeCount { get; }

        /// <summary>
        /// Gets an attribute's label.
        /// </summary>
        string GetAttributeLabel(int iAtt);
        /// <summary>
        /// Sets an attribute's label, trimmed.
        /// </summary>
        bool SetAttributeLabel(int iAtt, string strLabel);
        /// <summary>
        /// Gets an attribute's coding method.
        /// </summary>
        AttributeCodingMethod GetAttributeCodingMethod(int iAtt);
        /// <summary>
        /// Sets an attribute's coding method.
        /// </summary>
        bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding);
        /// <summary>
        /// Gets an attribute's rank order.
        /// </summary>
        AttributeRankOrder GetAttributeRankOrder(int iAtt);
        /// <summary>
        /// Sets an attribute's rank order.
        /// </summary>
        bool SetAttributeRankOrder(int iAtt, AttributeRankOrder order);
        /// <summary>
        /// Adds an attribute at the end.
        /// </summary>
        bool AddAttribute(Attribute att);
        /// <summary>
        /// Adds a new attribute with no levels at the end.
        /// </summary>
        bool AddAttribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order);
        /// <summary>
        /// Removes an attribute.
        /// </summary>
        bool RemoveAttribute(int iAtt);
        /// <summary>
        /// Gets a one-line summary of an attribute, such as "Price [Part Worth, 3 levels]".
        /// </summary>
        string GetAttributeSummary(int iAtt);

        /// <summary>
        /// Raised when an attribute's label changes.
        /// </summary>
        event AttributeEventHandler AttributeLabelChanged;
        /// <summary>
        /// Raised when an attribute's coding method changes.
        /// </summary>
        event AttributeEventHandler AttributeCodingMethodChanged;
        /// <summary>
        /// Raised when an attribute's rank order changes.
        /// </summary>
        event AttributeEventHandler AttributeRankOrderChanged;

        /// <summary>
        /// Gets the number of levels of an attribute.
        /// </summary>
        int GetAttributeLevelCount(int iAtt);
        /// <summary>
        /// Gets the labels of an attribute's levels.
        /// </summary>
        IEnumerable<string> GetAttributeLevelLabels(int iAtt);
        /// <summary>
        /// Gets the values of an attribute's levels, less their mean when <code>bCenter</code> is set.
        /// </summary>
        IEnumerable<double> GetAttributeLevelValues(int iAtt, bool bCenter);
        /// <summary>
        /// Gets a level's label.
        /// </summary>
        string GetAttributeLevelLabel(int iAtt, int iLev);
        /// <summary>
        /// Sets a level's label, trimmed.
        /// </summary>
        bool SetAttributeLevelLabel(int iAtt, int iLev, string strLabel);
        /// <summary>
        /// Gets a level's value, less the mean of the attribute's values when <code>bCenter</code> is set.
        /// </summary>
        double GetAttributeLevelValue(int iAtt, int iLev, bool bCenter);
        /// <summary>
        /// Sets a level's value.
        /// </summary>
        bool SetAttributeLevelValue(int iAtt, int iLev, double dValue);
        /// <summary>
        /// Adds a level at the end of an attribute.
        /// </summary>
        bool AddAttributeLevel(int iAtt, string strLabel, double dValue);
        /// <summary>
        /// Removes a level from an attribute.
        /// </summary>
        bool RemoveAttributeLevel(int iAtt, int iLev);

        /// <summary>
        /// Raised when a level's label changes.
        /// </summary>
        event AttributeLevelEventHandler AttributeLevelLabelChanged;
        /// <summary>
        /// Raised when a level's value changes.
        /// </summary>
        event AttributeLevelEventHandler AttributeLevelValueChanged;

        /// <summary>
        /// The number of interactions.
        /// </summary>
        int InteractionCount { get; }
        /// <summary>
        /// Gets the two attributes of an interaction.
        /// </summary>
        void GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2);
        /// <summary>
        /// Sets the two attributes of an interaction; the interactions are sorted again afterward.
        /// </summary>
        bool SetInteraction(int iIdx, int iAtt1, int iAtt2);
        /// <summary>
        /// Adds an interaction unless the pair already has one.
        /// </summary>
        bool AddInteraction(int iAtt1, int iAtt2);
        /// <summary>
        /// Removes an interaction.
        /// </summary>
        bool RemoveInteraction(int iIdx);
        /// <summary>
        /// True when the pair of attributes has an interaction, in either order.
        /// </summary>
        bool DoesInteractionExist(int iAtt1, int iAtt2);
        /// <summary>
        /// Gets the index of the pair's interaction, or -1 where there is none.
        /// </summary>
        int GetInteractionIdx(int iAtt1, int iAtt2);
        /// <summary>
        /// Gets the number of terms of an interaction.
        /// </summary>
        int GetInteractionTermCount(int iIdx);
        /// <summary>
        /// Gets the number of terms of an interaction between two attributes.
        /// </summary>
        int GetInteractionTermCount(int iAtt1, int iAtt2);
        /// <summary>
        /// Gets the number of terms of all interactions.
        /// </summary>
        int GetTotalInteractionTerms();

        /// <summary>
        /// The coding methods offered for the attributes.
        /// </summary>
        IEnumerable<AttributeCodingMethod> AvailableCodingMethods { get; set; }

        /// <summary>
        /// Gets the number of coded parameters of one attribute.
        /// </summary>
        int GetCodedParameterCount(int iAtt, VariableCodingMethod varcoding, bool bExpanded);
        /// <summary>
        /// Gets the number of coded parameters of the whole model, interactions included.
        /// </summary>
        int GetCodedParameterCount(VariableCodingMethod varcoding, bool bExpanded, bool bIncludeNone);
    }
}
