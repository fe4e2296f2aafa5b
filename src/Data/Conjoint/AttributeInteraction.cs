using System;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// A pairwise interaction between two attributes, given by their indexes.
    /// </summary>
    public class AttributeInteraction : IComparable<AttributeInteraction>
    {
        /// <summary>
        /// The index of the first attribute.
        /// </summary>
        public int Attribute1 { get; set; }
        /// <summary>
        /// The index of the second attribute.
        /// </summary>
        public int Attribute2 { get; set; }

        /// <summary>
        /// Creates an empty interaction, for XmlSerializer.
        /// </summary>
        public AttributeInteraction() { }

        /// <summary>
        /// Creates an interaction between two attributes.
        /// </summary>
        /// <param name="iAtt1">The index of the first attribute</param>
        /// <param name="iAtt2">The index of the second attribute</param>
        public AttributeInteraction(int iAtt1, int iAtt2)
        {
            Attribute1 = iAtt1;
            Attribute2 = iAtt2;
        }

        /// <summary>
        /// Orders interactions by the first attribute, then by the second.
        /// </summary>
        /// <param name="other">The interaction to compare with</param>
        /// <returns>Less than zero, zero or more than zero as this one sorts before, with or after <code>other</code></returns>
        public int CompareTo(AttributeInteraction other)
        {
            int iCmp = Attribute1.CompareTo(other.Attribute1);
            return (iCmp != 0) ? iCmp : Attribute2.CompareTo(other.Attribute2);
        }

        /// <summary>
        /// True when both join the same pair of attributes, in either order.
        /// </summary>
        public static bool operator ==(AttributeInteraction int1, AttributeInteraction int2)
        {
            if (ReferenceEquals(int1, int2)) return true;
            if (ReferenceEquals(int1, null) || ReferenceEquals(int2, null)) return false;
            return (int1.Attribute1 == int2.Attribute1 && int1.Attribute2 == int2.Attribute2)
                || (int1.Attribute1 == int2.Attribute2 && int1.Attribute2 == int2.Attribute1);
        }

        /// <summary>
        /// True when the two join different pairs of attributes.
        /// </summary>
        public static bool operator !=(AttributeInteraction int1, AttributeInteraction int2)
        {
            return !(int1 == int2);
        }

        /// <summary>
        /// True when <code>obj</code> is an interaction of the same pair of attributes, in either order.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this == (obj as AttributeInteraction);
        }

        /// <summary>
        /// A hash that is the same for either order of the pair.
        /// </summary>
        public override int GetHashCode()
        {
            return Math.Min(Attribute1, Attribute2) * 397 ^ Math.Max(Attribute1, Attribute2);
        }
    }
}
