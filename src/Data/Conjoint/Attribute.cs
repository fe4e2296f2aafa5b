using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// A conjoint attribute: its label, coding, rank order and levels.
    /// </summary>
    public class Attribute
    {
        /// <summary>
        /// The attribute's label.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// How the attribute is coded.
        /// </summary>
        public AttributeCodingMethod CodingMethod { get; set; }
        /// <summary>
        /// The expected order of the level utilities.
        /// </summary>
        public AttributeRankOrder RankOrder { get; set; }

        /// <summary>
        /// The levels of this attribute.
        /// </summary>
        public AttributeLevel[] Levels { get { return lstLevels.ToArray(); } set { lstLevels = new List<AttributeLevel>(value); } }
        List<AttributeLevel> lstLevels = new List<AttributeLevel>();

        /// <summary>
        /// The number of levels.
        /// </summary>
        public int LevelCount { get { return lstLevels.Count; } }

        /// <summary>
        /// Gets a level.
        /// </summary>
        /// <param name="iLev">The index of the level</param>
        /// <returns>The level at <code>iLev</code></returns>
        public AttributeLevel this[int iLev] { get { return lstLevels[iLev]; } }

        /// <summary>
        /// True when every level's value has been set.
        /// </summary>
        public bool LevelValuesInitialized { get { return lstLevels.All(l => !double.IsNaN(l.Value)); } }

        /// <summary>
        /// Creates an empty attribute, for XmlSerializer.
        /// </summary>
        public Attribute() { }

        /// <summary>
        /// Creates an attribute with no levels.
        /// </summary>
        /// <param name="strLabel">The label</param>
        /// <param name="coding">The coding method</param>
        /// <param name="order">The rank order</param>
        public Attribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order)
        {
            Label = strLabel;
            CodingMethod = coding;
            RankOrder = order;
        }

        /// <summary>
        /// Adds a level at the end.
        /// </summary>
        /// <param name="lev">The level to add</param>
        public void AddLevel(AttributeLevel lev)
        {
            lstLevels.Add(lev);
        }

        /// <summary>
        /// Removes a level.
        /// </summary>
        /// <param name="iLev">The index of the level</param>
        public void RemoveLevel(int iLev)
        {
            lstLevels.RemoveAt(iLev);
        }
    }
}
