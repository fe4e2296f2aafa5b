/*
 * Exercises AttributeTable through the interfaces it implements: IAttributeInfo for attributes,
 * levels, interactions and parameter counts, ISupportDirtyEvents for the dirty flag, and
 * ISupportErrorQueries for validation messages. Most tests build a table with the Create helper.
 * Several then record raised events into a list and compare the whole sequence, so the order of
 * notifications is checked as well as their content. The last test round-trips a table through
 * XmlSerializer and compares a one-line description of every attribute, level and interaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Data.Conjoint;
using Xunit;

namespace BRASATEC.Tests
{
    public class AttributeTableTests
    {
        /// <summary>
        /// Asks for three levels per coding, so each attribute here has levels labelled "Level 1"
        /// to "Level 3" with the default values 1, 2 and 3.
        /// </summary>
        static AttributeTable Create(params AttributeCodingMethod[] aCoding)
        {
            return AttributeTable.Create(aCoding.Select(c => 3), aCoding);
        }

        [Fact]
        public void CreateBuildsLabelledAttributesAndLevels()
        {
            // Two attributes with 2 and 3 levels, explicit rank orders and explicit level values,
            // which must come back unchanged.
            IAttributeInfo info = AttributeTable.Create(new[] { 2, 3 }, new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear },
                new[] { AttributeRankOrder.None, AttributeRankOrder.Descending }, new[] { new[] { 5.0, 6.0 }, new[] { 1.0, 2.0, 4.0 } });

            Assert.Equal(2, info.AttributeCount);
            Assert.Equal("Attribute 2", info.GetAttributeLabel(1));
            Assert.Equal(AttributeCodingMethod.Linear, info.GetAttributeCodingMethod(1));
            Assert.Equal(AttributeRankOrder.Descending, info.GetAttributeRankOrder(1));
            Assert.Equal(new[] { "Level 1", "Level 2", "Level 3" }, info.GetAttributeLevelLabels(1));
            Assert.Equal(new[] { 1.0, 2.0, 4.0 }, info.GetAttributeLevelValues(1, false));
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, Create(AttributeCodingMethod.PartWorth).Attributes[0].Levels.Select(l => l.Value));
            Assert.False(((ISupportDirtyEvents)info).IsDirty);

            // The default set holds all six coding methods in declaration order; the setter
            // accepts a filtered sequence.
            info.AvailableCodingMethods = info.AvailableCodingMethods.Where(c => c != AttributeCodingMethod.Excluded);
            Assert.Equal("PartWorth Linear UserSpecified Piecewise LogLinear", string.Join(" ", info.AvailableCodingMethods));
        }

        [Fact]
        public void EditingAttributesTrimsRaisesEventsOnceAndMarksDirty()
        {
            AttributeTable table = Create(AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear);
            IAttributeInfo info = table;
            ISupportDirtyEvents dirty = table;
            List<string> lstEvents = new List<string>();
            AttributeEventHandler onLabel = iAtt => lstEvents.Add("label " + iAtt);
            info.AttributeLabelChanged += onLabel;
            // The same handler is added twice, yet the expected sequence holds one "label 1", so
            // each distinct handler is expected to be called once.
            info.AttributeLabelChanged += onLabel;
            info.AttributeCodingMethodChanged += iAtt => lstEvents.Add("coding " + iAtt);
            info.AttributeRankOrderChanged += iAtt => lstEvents.Add("rank " + iAtt);
            dirty.DirtyChanged += (sender, e) => lstEvents.Add("dirty " + e.IsDirty);

            Assert.True(info.SetAttributeLabel(1, "  Price "));
            Assert.Equal("Price", info.GetAttributeLabel(1));
            dirty.ClearDirty();
            // Trimming gives the label already stored, so nothing changes: false comes back and no
            // event of any kind is recorded.
            Assert.False(info.SetAttributeLabel(1, "Price "));
            info.SetAttributeCodingMethod(0, AttributeCodingMethod.Excluded);
            info.SetAttributeRankOrder(0, AttributeRankOrder.Ascending);
            // DirtyChanged fires before each specific event and again on every change, even while
            // already dirty, as the two "dirty True" entries for coding and rank show.
            Assert.Equal(new[] { "dirty True", "label 1", "dirty False", "dirty True", "coding 0", "dirty True", "rank 0" }, lstEvents);

            dirty.ClearDirty();
            Assert.True(info.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None));
            Assert.Equal("Brand", info.GetAttributeLabel(2));
            // Removing attribute 0 shifts the rest down, so "Price" and "Brand" move to indexes 0
            // and 1 and index 2 becomes invalid.
            info.RemoveAttribute(0);
            Assert.Equal(new[] { "Price", "Brand" }, table.Attributes.Select(a => a.Label));
            // Assert.Throws needs the exact type, so an out-of-range index must raise
            // ArgumentException itself, not a subclass.
            Assert.Throws<ArgumentException>(() => info.SetAttributeLabel(2, "X"));
        }

        [Fact]
        public void LevelsHoldValuesCentreAndAreAddedAndRemoved()
        {
            IAttributeInfo info = Create(AttributeCodingMethod.Linear);
            List<string> lstEvents = new List<string>();
            info.AttributeLevelLabelChanged += (iAtt, iLev) => lstEvents.Add("label " + iLev);
            info.AttributeLevelValueChanged += (iAtt, iLev) => lstEvents.Add("value " + iLev);

            info.SetAttributeLevelLabel(0, 2, " High ");
            info.SetAttributeLevelValue(0, 2, 6);
            Assert.Equal(new[] { "label 2", "value 2" }, lstEvents);
            Assert.Equal("High", info.GetAttributeLevelLabel(0, 2));
            // With values 1, 2 and 6 the mean is 3, so centring gives -2, -1 and 3.
            Assert.Equal(new[] { -2.0, -1.0, 3.0 }, info.GetAttributeLevelValues(0, true));
            Assert.Equal(3.0, info.GetAttributeLevelValue(0, 2, true));
            Assert.Equal(6.0, info.GetAttributeLevelValue(0, 2, false));

            info.AddAttributeLevel(0, "Top", 10);
            info.RemoveAttributeLevel(0, 0);
            Assert.Equal(new[] { "Level 2", "High", "Top" }, info.GetAttributeLevelLabels(0));
            Assert.Equal(3, info.GetAttributeLevelCount(0));
            Assert.Throws<ArgumentException>(() => info.RemoveAttributeLevel(0, 3));
        }

        [Fact]
        public void InteractionsSkipDuplicatesStaySortedAndCountTerms()
        {
            AttributeTable table = Create(AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded, AttributeCodingMethod.PartWorth);
            IAttributeInfo info = table;
            info.AddInteraction(1, 3);
            info.AddInteraction(0, 3);
            ((ISupportDirtyEvents)table).ClearDirty();
            // (3, 0) is the same pair as (0, 3), so nothing is added and the cleared dirty flag
            // stays false.
            Assert.False(info.AddInteraction(3, 0));
            Assert.Equal(2, info.InteractionCount);

            int iAtt1 = 0, iAtt2 = 0;
            // Interactions are kept sorted by first then second attribute, so (0, 3) is at index 0
            // and (1, 3) at index 1.
            info.GetInteraction(1, ref iAtt1, ref iAtt2);
            Assert.Equal(new[] { 1, 3 }, new[] { iAtt1, iAtt2 });
            Assert.True(info.DoesInteractionExist(3, 1));
            Assert.Equal(0, info.GetInteractionIdx(3, 0));
            Assert.Equal(-1, info.GetInteractionIdx(0, 1));

            // Part-worth terms use the full level count: (0, 3) gives 3 × 3 = 9, and the linear
            // attribute 1 counts as one, so (1, 3) gives 1 × 3 = 3, for a total of 12.
            Assert.Equal(9, info.GetInteractionTermCount(0));
            Assert.Equal(3, info.GetInteractionTermCount(1));
            Assert.Equal(0, info.GetInteractionTermCount(2, 3));
            Assert.Equal(12, info.GetTotalInteractionTerms());

            // The pair is stored as given, (2, 0), and re-sorted behind (1, 3); removing index 0
            // then leaves it first, found in either order.
            info.SetInteraction(0, 2, 0);
            Assert.Equal(new[] { 1, 2 }, table.Interactions.Select(i => i.Attribute1));
            info.RemoveInteraction(0);
            Assert.Equal(0, info.GetInteractionIdx(0, 2));

            info.AddInteraction(1, 3);
            // Removing attribute 1 drops its interaction with 3 and renumbers the higher index in
            // (2, 0), leaving (1, 0).
            info.RemoveAttribute(1);
            Assert.Equal(new[] { "1x0" }, table.Interactions.Select(i => i.Attribute1 + "x" + i.Attribute2));
        }

        [Fact]
        public void CodedParameterCountsFollowCodingsAndReferenceLevel()
        {
            IAttributeInfo info = AttributeTable.Create(new[] { 4, 3, 3, 3, 3, 2 }, new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Piecewise,
                AttributeCodingMethod.Linear, AttributeCodingMethod.LogLinear, AttributeCodingMethod.Excluded, AttributeCodingMethod.UserSpecified });
            info.AddInteraction(0, 1);
            info.AddInteraction(1, 2);

            // Dummy coding drops a reference level of the four part-worth levels; DummyFull keeps
            // all four.
            Assert.Equal(3, info.GetCodedParameterCount(0, VariableCodingMethod.Dummy, false));
            Assert.Equal(4, info.GetCodedParameterCount(0, VariableCodingMethod.DummyFull, false));
            // Expanded piecewise coding counts all three levels; unexpanded it counts two, as the
            // total below shows.
            Assert.Equal(3, info.GetCodedParameterCount(1, VariableCodingMethod.Dummy, true));
            Assert.Equal(1, info.GetCodedParameterCount(3, VariableCodingMethod.Dummy, false));
            Assert.Equal(0, info.GetCodedParameterCount(4, VariableCodingMethod.Dummy, false));
            // 3 + 2 + 1 + 1 + 0 + 1 main effects, 3*2 + 2*1 interactions, 1 for None
            Assert.Equal(17, info.GetCodedParameterCount(VariableCodingMethod.Dummy, false, true));
            // 4 + 3 + 1 + 1 + 0 + 1 main effects, 4*3 + 3*1 interactions
            Assert.Equal(25, info.GetCodedParameterCount(VariableCodingMethod.Dummy, true, false));
        }

        [Fact]
        public void QueryErrorsReportsErrorsAndWarnings()
        {
            AttributeTable table = Create(AttributeCodingMethod.PartWorth, AttributeCodingMethod.Excluded);
            IAttributeInfo info = table;
            info.SetAttributeLabel(0, "Price");
            // A label of a single space is reported as blank.
            info.SetAttributeLevelLabel(0, 1, " ");
            info.AddInteraction(0, 1);
            // Attribute 5 is past the two attributes here; the expected list still has exactly
            // three entries.
            info.AddInteraction(0, 5);

            List<ErrorQueryInfo> lstErrors = ((ISupportErrorQueries)table).QueryErrors(null).ToList();
            Assert.Equal(new[] { "Error", "Warning", "Warning" }, lstErrors.Select(e => e.Type.ToString()));
            Assert.Equal("Error: 'Price' [Part Worth], level 2 has a blank level label.", lstErrors[0].Message);
            // Messages start with the severity, name the attribute in quotes with its coding
            // description, and number interactions from 1.
            Assert.Equal("Warning: Ignoring interaction #1 because one of the attributes is excluded.", lstErrors[1].Message);

            ErrorQueryInfo err = Assert.Single(((ISupportErrorQueries)new AttributeTable()).QueryErrors(null));
            Assert.Equal("Error: There are no defined attributes.", err.Message);
        }

        [Fact]
        public void InitializationChecksAreAllOrNothing()
        {
            AttributeTable table = Create(AttributeCodingMethod.Linear, AttributeCodingMethod.Linear);
            Assert.True(table.AttributeLevelValuesInitialized);
            Assert.True(table.AttributeLabelsInitialized);
            // A table with no attributes does not count as having its level values set.
            Assert.False(new AttributeTable().AttributeLevelValuesInitialized);

            // The new level keeps the NaN default value and the first label is blanked, after
            // which both checks throw a plain Exception instead of returning false.
            table[1].AddLevel(new AttributeLevel() { Label = "Unset" });
            table[0].Label = "";
            Assert.Throws<Exception>(() => table.AttributeLevelValuesInitialized);
            Assert.Throws<Exception>(() => table.AttributeLabelsInitialized);
            // Only the missing level values are reported; the blank attribute label adds no entry,
            // as Assert.Single requires one.
            Assert.Contains("'Attribute 2' [Linear] requires the level values", Assert.Single(((ISupportErrorQueries)table).QueryErrors(null)).Message);
        }

        [Fact]
        public void SummariesShowCodingAndPartWorthLevelCount()
        {
            IAttributeInfo info = AttributeTable.Create(new[] { 3, 3, 3 }, new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Piecewise, AttributeCodingMethod.LogLinear });
            info.SetAttributeLabel(1, "Price");
            // Only part-worth summaries add the level count; the coding names come from their
            // Description text.
            Assert.Equal("Attribute 1 [Part Worth, 3 levels]", info.GetAttributeSummary(0));
            Assert.Equal("Price [Piecewise]", info.GetAttributeSummary(1));
            Assert.Equal("Attribute 3 [Log Linear]", info.GetAttributeSummary(2));
            Assert.Throws<ArgumentException>(() => info.GetAttributeSummary(3));
        }

        [Fact]
        public void XmlRoundTripKeepsTheWholeTable()
        {
            // No level values are passed, so the defaults 1, 2, ... are used; the value 7.5 and
            // the interaction (1, 0) set next must survive serialization in that form.
            AttributeTable table = AttributeTable.Create(new[] { 2, 3 }, new[] { AttributeCodingMethod.UserSpecified, AttributeCodingMethod.PartWorth },
                new[] { AttributeRankOrder.Ascending, AttributeRankOrder.None });
            ((IAttributeInfo)table).SetAttributeLevelValue(1, 2, 7.5);
            ((IAttributeInfo)table).AddInteraction(1, 0);

            XmlSerializer xml = new XmlSerializer(typeof(AttributeTable));
            StringWriter writer = new StringWriter();
            xml.Serialize(writer, table);
            AttributeTable copy = (AttributeTable)xml.Deserialize(new StringReader(writer.ToString()));

            Func<AttributeTable, string> describe = t => string.Join(";", t.Attributes.Select(a => string.Format("{0} {1} {2} {3}", a.Label, a.CodingMethod, a.RankOrder,
                string.Join(",", a.Levels.Select(l => l.Label + "=" + l.Value))))) + "|" + string.Join(";", t.Interactions.Select(i => i.Attribute1 + "x" + i.Attribute2));
            Assert.Equal("Attribute 1 UserSpecified Ascending Level 1=1,Level 2=2;Attribute 2 PartWorth None Level 1=1,Level 2=2,Level 3=7.5|1x0", describe(copy));
        }
    }
}
