/*
 * Keeps a conjoint analysis's attributes with their levels, plus the pairwise interactions between
 * attributes, in two lists, and serves them through explicit interface members that read, edit and
 * count them by index. Most edits check their indices, change the stored objects, call SetDirty
 * when something changes and return the table's dirty flag. Label, coding, rank and level edits
 * also raise a per-item change event. Interactions name attributes by list position, so removing
 * an attribute rewrites them, and the interaction list is re-sorted by CompareTo after it is
 * assigned, added to or edited. Parameter and term counts come from each attribute's coding method
 * and level count, and QueryErrors checks the finished table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// This class provides a simple way to query and modify conjoint attributes independent of the actual data structure storage.
    /// This is used by UI elements such as the attribute interaction window, which does not directly manipulate the attribute structures.
    /// </summary>
    public class AttributeTable : IAttributeInfo, BRASATEC.Application.ISupportDirtyEvents, BRASATEC.Application.ISupportErrorQueries
    {
        /// <summary>
        /// This is the array of <see cref="BRASATEC.Data.Conjoint.Attribute"/> defined for this conjoint analysis.
        /// </summary>
        public Attribute[] Attributes { get { return lstAttributes.ToArray(); } set { lstAttributes = new List<Attribute>(value); } }
        /// <summary>
        /// List position is the attribute index that interactions and every index-based member use.
        /// The Attributes getter builds a new array on each call, so replacing an array slot leaves
        /// the table unchanged. Attribute is a class, though, so edits made to an Attribute reached
        /// through that array do reach the table. The setter copies the given sequence and does not
        /// touch or check the interactions.
        /// </summary>
        List<Attribute> lstAttributes = new List<Attribute>();

        /// <summary>
        /// This is the array of pairwise interactions specified for this conjoint analysis.
        /// </summary>
        public AttributeInteraction[] Interactions { get { return lstInteractions.ToArray(); } set { lstInteractions = new List<AttributeInteraction>(value); SortInteractions(); } }
        /// <summary>
        /// Ordered by AttributeInteraction.CompareTo after the Interactions setter, AddInteraction
        /// and SetInteraction, so the index of a given pair can shift after any of these.
        /// </summary>
        List<AttributeInteraction> lstInteractions = new List<AttributeInteraction>();

        /// <summary>
        /// Starts with every value GetValues yields for the enum; the AvailableCodingMethods setter
        /// can narrow or replace it.
        /// </summary>
        List<AttributeCodingMethod> lstAvailableCodings = new List<AttributeCodingMethod>(EnumerationExtensions.GetValues<AttributeCodingMethod>());

        /// <summary>
        /// Gets the attribute data from the array of attributes.
        /// </summary>
        /// <param name="iIdx">The index of the attribute to retrieve</param>
        /// <returns>The attribute whose index matches <code>iIdx</code></returns>
        [System.Xml.Serialization.XmlIgnore]
        public Attribute this[int iIdx] { get { return lstAttributes[iIdx]; } set { lstAttributes[iIdx] = value; } }

        /// <summary>
        /// Returns true if the level values for all attributes have been explicitly set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AttributeLevelValuesInitialized
        {
            get
            {
                // Counts the attributes whose LevelValuesInitialized flag is set; the flag must
                // agree across all of them.
                int iInit = 0;
                for (int iAtt = 0; iAtt < lstAttributes.Count; iAtt++)
                {
                    if (this[iAtt].LevelValuesInitialized)
                        iInit++;
                }
                // Mixed state throws instead of returning. With 3 attributes of which 2 are
                // initialized, iInit is 2, which is neither 0 nor 3, so the getter throws.
                if (iInit != 0 && iInit != lstAttributes.Count)
                    throw new System.Exception("Some attributes have initialized level values while others do not.  This is usually caused by an invalid ATT file.");
                // Reached only when all or none are initialized; an empty table gives iInit 0 and
                // returns false.
                return (iInit > 0);
            }
        }

        /// <summary>
        /// Returns true if the label for all attributes has been explicitly set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AttributeLabelsInitialized
        {
            get
            {
                // A label counts as set when it is non-null and non-empty, so a label of only
                // spaces counts as set.
                int iInit = 0;
                for (int iAtt = 0; iAtt < lstAttributes.Count; iAtt++)
                {
                    if (this[iAtt].Label != null && this[iAtt].Label.Length > 0)
                        iInit++;
                }
                // Same all-or-nothing rule as for level values: a partial set of labels throws.
                if (iInit != 0 && iInit != lstAttributes.Count)
                    throw new System.Exception("Some attributes have initialized labels while others do not.  This is usually caused by an invalid ATT file.");
                return (iInit > 0);
            }
        }

        /// <summary>
        /// Set by SetDirty and reset only by ClearDirty. Every mutator returns this flag, so a true
        /// result can come from an earlier edit rather than the current call.
        /// </summary>
        bool bIsDirty = false;

        /// <summary>
        /// This method creates an attribute table using the specified number of levels to create new attributes.
        /// </summary>
        /// <param name="levelcounts">The number of levels for each attribute in the same order as the array.</param>
        /// <param name="codings">The coding method for each attribute in the same order as the array.</param>
        /// <param name="rankorders">The rank ordering for each attribute in the same order as the array.</param>
        /// <param name="aadLevelValues">The attribute level values.  If null, each attribute is initialized starting at 1.</param>
        /// <returns>The populated attribute table</returns>
        public static AttributeTable Create(IEnumerable<int> levelcounts, IEnumerable<AttributeCodingMethod> codings,
            IEnumerable<AttributeRankOrder> rankorders = null, double[][] aadLevelValues = null)
        {
            // Builds the table directly, without SetDirty, so a freshly created table starts
            // clean.
            AttributeTable attTable = new AttributeTable();

            // The attribute count comes from levelcounts alone; codings, and rankorders when
            // supplied, need at least this many entries or the indexing below throws.
            int iCount = levelcounts.Count();

            //Break out into a simple array for easier indexing
            int[] aiLevels = levelcounts.ToArray();
            AttributeCodingMethod[] aCoding = codings.ToArray();
            // Without rankorders, each attribute gets AttributeRankOrder.None.
            AttributeRankOrder[] aRankOrder = null;
            if (rankorders != null)
                aRankOrder = rankorders.ToArray();
            else
                aRankOrder = Enumerable.Repeat<AttributeRankOrder>(AttributeRankOrder.None, iCount).ToArray();

            // For levelcounts {3, 2} and no level values, this builds "Attribute 1" with levels
            // valued 1, 2, 3 and "Attribute 2" with levels valued 1, 2, labelled "Level 1", "Level
            // 2" and so on.
            for (int iAtt = 0; iAtt < iCount; iAtt++)
            {
                //Create the new attribute
                Attribute att = new Attribute(string.Format("Attribute {0}", iAtt + 1), aCoding[iAtt], aRankOrder[iAtt]);
                //Create the appropriate number of added levels
                for (int iLev = 0; iLev < aiLevels[iAtt]; iLev++)
                {
                    double dVal = iLev + 1;
                    // aadLevelValues is indexed [attribute][level], and each row must hold at
                    // least that attribute's level count.
                    if (aadLevelValues != null)
                        dVal = aadLevelValues[iAtt][iLev];//Get value from the optionally supplied array
                    att.AddLevel(new AttributeLevel() { Label = string.Format("Level {0}", iLev + 1), Value = dVal });
                }

                attTable.lstAttributes.Add(att);
            }

            return attTable;
        }

        #region Private Methods

        /// <summary>
        /// Sorting coding interactions in the array, used internally to provide a consistent sort order for the coding flags.
        /// </summary>
        private void SortInteractions()
        {
            // Exchange sort into ascending CompareTo order: each later element that compares lower
            // than position idx1 is swapped in, so position idx1 ends up holding the smallest
            // remaining element. It takes quadratic time, which is fine for short interaction
            // lists.
            for (int idx1 = 0; idx1 < lstInteractions.Count - 1; idx1++)
            {
                for (int idx2 = idx1 + 1; idx2 < lstInteractions.Count; idx2++)
                {
                    if (lstInteractions[idx1].CompareTo(lstInteractions[idx2]) > 0)
                    {
                        AttributeInteraction intTemp = lstInteractions[idx1];
                        lstInteractions[idx1] = lstInteractions[idx2];
                        lstInteractions[idx2] = intTemp;
                    }
                }
            }
        }

        #endregion

        #region IAttributeInfo Members

        int IAttributeInfo.AttributeCount { get { return lstAttributes.Count; } }

        string IAttributeInfo.GetAttributeLabel(int iAtt)
        {
            // Out-of-range indices throw ArgumentException; the level getters further down have no
            // such check and fail in the list indexer instead.
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            return lstAttributes[iAtt].Label;
        }

        bool IAttributeInfo.SetAttributeLabel(int iAtt, string strLabel)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            // The trimmed text is both compared and stored, so "  Price " over an existing "Price"
            // changes nothing, sets no dirty flag and raises no event. A null label throws at
            // Trim.
            if (strLabel.Trim() != lstAttributes[iAtt].Label)
            {
                lstAttributes[iAtt].Label = strLabel.Trim();
                ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
                if (eventAttLabelChanged != null)
                {
                    eventAttLabelChanged(iAtt);
                }
            }
            // Returns the table-wide dirty flag, not whether this call changed anything.
            return bIsDirty;
        }

        AttributeCodingMethod IAttributeInfo.GetAttributeCodingMethod(int iAtt)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            return lstAttributes[iAtt].CodingMethod;
        }

        bool IAttributeInfo.SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            // Only an actual change marks the table dirty and notifies
            // AttributeCodingMethodChanged subscribers with the attribute index.
            if (coding != lstAttributes[iAtt].CodingMethod)
            {
                lstAttributes[iAtt].CodingMethod = coding;
                ((BRASATEC.Application.ISupportDirtyEvents) this).SetDirty();
                if (eventAttCodingChanged != null)
                {
                    eventAttCodingChanged(iAtt);
                }
            }
            return bIsDirty;
        }

        AttributeRankOrder IAttributeInfo.GetAttributeRankOrder(int iAtt)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            return lstAttributes[iAtt].RankOrder;
        }

        bool IAttributeInfo.SetAttributeRankOrder(int iAtt, AttributeRankOrder order)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            // Same pattern for rank order: an unchanged value is a no-op.
            if (order != lstAttributes[iAtt].RankOrder)
            {
                lstAttributes[iAtt].RankOrder = order;
                ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
                if (eventAttRankChanged != null)
                {
                    eventAttRankChanged(iAtt);
                }
            }
            return bIsDirty;
        }

        bool IAttributeInfo.AddAttribute(Attribute att)
        {
            // Appends without a null or duplicate check; because the new attribute goes last,
            // existing interaction indices stay valid.
            lstAttributes.Add(att);
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        bool IAttributeInfo.AddAttribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order)
        {
            // Delegates to the Attribute overload so both paths append, mark the table dirty and
            // return the flag the same way.
            return ((IAttributeInfo)this).AddAttribute(new Attribute(strLabel,coding,order));
        }

        bool IAttributeInfo.RemoveAttribute(int iAtt)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            lstAttributes.RemoveAt(iAtt);
            // Interactions with the removed attribute go, and later attribute indices move down by
            // one; that keeps the CompareTo order, so no re-sort is needed.
            lstInteractions.RemoveAll(intCheck => intCheck.Attribute1 == iAtt || intCheck.Attribute2 == iAtt);
            // Example: removing attribute 1 from (0,2), (1,3), (2,3) drops (1,3) and leaves (0,1),
            // (1,2).
            foreach (AttributeInteraction intCheck in lstInteractions)
            {
                if (intCheck.Attribute1 > iAtt) intCheck.Attribute1--;
                if (intCheck.Attribute2 > iAtt) intCheck.Attribute2--;
            }
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        string IAttributeInfo.GetAttributeSummary(int iAtt)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            string strLabel = lstAttributes[iAtt].Label;
            // Produces "label [coding description, N levels]" for part-worth attributes and "label
            // [coding description]" for the other listed codings; the description comes from
            // ToDescription.
            switch (lstAttributes[iAtt].CodingMethod)
            {
                case AttributeCodingMethod.PartWorth:
                    return string.Format("{0} [{1}, {2} levels]", strLabel, ((IAttributeInfo)this).GetAttributeCodingMethod(iAtt).ToDescription(), ((IAttributeInfo)this).GetAttributeLevelCount(iAtt));
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                case AttributeCodingMethod.Excluded:
                case AttributeCodingMethod.Piecewise:
                case AttributeCodingMethod.LogLinear:
                    return string.Format("{0} [{1}]", strLabel, ((IAttributeInfo)this).GetAttributeCodingMethod(iAtt).ToDescription());
                default:
                    // A coding value outside the listed cases throws rather than producing a
                    // summary.
                    throw new System.Exception("The attribute coding method is invalid.");
            }
        }

        /// <summary>
        /// Private backing delegate; the interface event below wraps it so the same handler cannot
        /// be added twice.
        /// </summary>
        private event AttributeEventHandler eventAttLabelChanged;
        event AttributeEventHandler IAttributeInfo.AttributeLabelChanged
        {
            add
            {
                // A handler already in the invocation list is ignored, so each subscriber is
                // called once per change however many times it subscribes.
                if (eventAttLabelChanged == null || !eventAttLabelChanged.GetInvocationList().Contains(value))
                    eventAttLabelChanged += value;
            }
            remove
            {
                // Removing a handler that was never added leaves the delegate unchanged.
                eventAttLabelChanged -= value;
            }
        }
        

        /// <summary>
        /// Backs AttributeCodingMethodChanged with the same once-per-handler rule.
        /// </summary>
        private event AttributeEventHandler eventAttCodingChanged;
        event AttributeEventHandler IAttributeInfo.AttributeCodingMethodChanged
        {
            add
            {
                if (eventAttCodingChanged == null || !eventAttCodingChanged.GetInvocationList().Contains(value))
                    eventAttCodingChanged += value;
            }
            remove
            {
                eventAttCodingChanged -= value;
            }
        }
        

        /// <summary>
        /// Backs AttributeRankOrderChanged with the same once-per-handler rule.
        /// </summary>
        private event AttributeEventHandler eventAttRankChanged;
        event AttributeEventHandler IAttributeInfo.AttributeRankOrderChanged
        {
            add
            {
                if (eventAttRankChanged == null || !eventAttRankChanged.GetInvocationList().Contains(value))
                    eventAttRankChanged += value;
            }
            remove
            {
                eventAttRankChanged -= value;
            }
        }

        int IAttributeInfo.GetAttributeLevelCount(int iAtt)
        {
            // No explicit range check; a bad index surfaces as the list indexer's exception.
            return lstAttributes[iAtt].LevelCount;
        }

        IEnumerable<string> IAttributeInfo.GetAttributeLevelLabels(int iAtt)
        {
            // Returns a lazy query, so labels are read when the caller enumerates it, not when
            // this method returns.
            return (from l in lstAttributes[iAtt].Levels select l.Label);
        }

        IEnumerable<double> IAttributeInfo.GetAttributeLevelValues(int iAtt, bool bCenter)
        {
            if (bCenter)//Center using the average of the level values
            {
                // The mean is computed eagerly here and throws if the attribute has no levels. For
                // values 1, 2, 3 the mean is 2 and the centered sequence is -1, 0, 1.
                double dAvg = (from l in lstAttributes[iAtt].Levels select l.Value).Average();
                // The subtraction is lazy: level values are read at enumeration time, but the mean
                // stays the one fixed above.
                return (from l in lstAttributes[iAtt].Levels select (l.Value - dAvg));
            }
            return (from l in lstAttributes[iAtt].Levels select l.Value);
        }

        string IAttributeInfo.GetAttributeLevelLabel(int iAtt, int iLev)
        {
            // Reaches the level through the Attribute indexer, with no range checks of its own.
            return lstAttributes[iAtt][iLev].Label;
        }

        bool IAttributeInfo.SetAttributeLevelLabel(int iAtt, int iLev, string strLabel)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount) throw new System.ArgumentException();
            // As with attribute labels, the trimmed text is compared and stored, and an unchanged
            // label raises nothing.
            if (strLabel.Trim() != lstAttributes[iAtt][iLev].Label)
            {
                lstAttributes[iAtt][iLev].Label = strLabel.Trim();
                ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
                if (eventLevLabelChanged != null)
                {
                    // Subscribers receive both the attribute and the level index.
                    eventLevLabelChanged(iAtt,iLev);
                }
            }
            return bIsDirty;
        }

        double IAttributeInfo.GetAttributeLevelValue(int iAtt, int iLev, bool bCenter)
        {
            // Recomputes the mean on every call; values 2, 4, 9 with iLev 0 give 2 - 5 = -3.
            if (bCenter)//Center using the average of the level values
                return lstAttributes[iAtt][iLev].Value - ((from l in lstAttributes[iAtt].Levels select l.Value).Average());
            return lstAttributes[iAtt][iLev].Value;
        }

        bool IAttributeInfo.SetAttributeLevelValue(int iAtt, int iLev, double dValue)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount) throw new System.ArgumentException();
            // Exact double comparison: a value equal to the stored one is a no-op, while NaN never
            // compares equal and so marks dirty and notifies each time.
            if (dValue != lstAttributes[iAtt][iLev].Value)
            {
                lstAttributes[iAtt][iLev].Value = dValue;
                ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
                if (eventLevValueChanged != null)
                {
                    eventLevValueChanged(iAtt, iLev);
                }
            }
            return bIsDirty;
        }

        bool IAttributeInfo.AddAttributeLevel(int iAtt, string strLabel, double dValue)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            // Appends a level without raising any level event; only the dirty flag signals the
            // change.
            lstAttributes[iAtt].AddLevel(new AttributeLevel() { Label = strLabel, Value = dValue });
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        bool IAttributeInfo.RemoveAttributeLevel(int iAtt, int iLev)
        {
            if (iAtt < 0 || iAtt >= lstAttributes.Count) throw new System.ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount) throw new System.ArgumentException();
            // Removal is delegated to Attribute.RemoveLevel and raises no level event.
            lstAttributes[iAtt].RemoveLevel(iLev);
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        /// <summary>
        /// Backs AttributeLevelLabelChanged with the once-per-handler rule.
        /// </summary>
        private event AttributeLevelEventHandler eventLevLabelChanged;
        event AttributeLevelEventHandler IAttributeInfo.AttributeLevelLabelChanged
        {
            add
            {
                if (eventLevLabelChanged == null || !eventLevLabelChanged.GetInvocationList().Contains(value))
                    eventLevLabelChanged += value;
            }
            remove
            {
                eventLevLabelChanged -= value;
            }
        }

        /// <summary>
        /// Backs AttributeLevelValueChanged with the once-per-handler rule.
        /// </summary>
        private event AttributeLevelEventHandler eventLevValueChanged;
        event AttributeLevelEventHandler IAttributeInfo.AttributeLevelValueChanged
        {
            add
            {
                if (eventLevValueChanged == null || !eventLevValueChanged.GetInvocationList().Contains(value))
                    eventLevValueChanged += value;
            }
            remove
            {
                eventLevValueChanged -= value;
            }
        }

        int IAttributeInfo.InteractionCount { get { return lstInteractions.Count; } }

        void IAttributeInfo.GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2)
        {
            if (iIdx < 0 || iIdx >= lstInteractions.Count) throw new System.ArgumentException();
            // Interactions builds an array copy on each read; the two reads return the same shared
            // AttributeInteraction object.
            iAtt1 = Interactions[iIdx].Attribute1;
            iAtt2 = Interactions[iIdx].Attribute2;
        }

        bool IAttributeInfo.SetInteraction(int iIdx, int iAtt1, int iAtt2)
        {
            if (iIdx < 0 || iIdx >= lstInteractions.Count) throw new System.ArgumentException();
            // Writing through the copied array still edits the stored interaction, because the
            // array holds references to the same objects.
            if (iAtt1 != Interactions[iIdx].Attribute1 || iAtt2 != Interactions[iIdx].Attribute2)
            {
                Interactions[iIdx].Attribute1 = iAtt1;
                Interactions[iIdx].Attribute2 = iAtt2;
                ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            }
            // Sorting runs even when nothing changed, and afterwards iIdx may point to a different
            // interaction.
            SortInteractions();
            return bIsDirty;
        }

        bool IAttributeInfo.AddInteraction(int iAtt1, int iAtt2)
        {
            AttributeInteraction tmp = new AttributeInteraction(iAtt1, iAtt2);
            foreach (AttributeInteraction intCheck in lstInteractions)
            {
                // Duplicates are detected with ==; a pair already present returns without adding
                // or marking dirty.
                if (tmp == intCheck)
                {
                    return bIsDirty;//Interaction already exists
                }
            }
            lstInteractions.Add(tmp);
            // Appending and then sorting keeps the list in CompareTo order, so the new
            // interaction's index is its sorted position, not the last index.
            SortInteractions();
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        bool IAttributeInfo.RemoveInteraction(int iIdx)
        {
            if (iIdx < 0 || iIdx >= lstInteractions.Count) throw new System.ArgumentException();
            // Removing one element keeps the rest in order, so no re-sort is needed.
            lstInteractions.RemoveAt(iIdx);
            ((BRASATEC.Application.ISupportDirtyEvents)this).SetDirty();
            return bIsDirty;
        }

        bool IAttributeInfo.DoesInteractionExist(int iAtt1, int iAtt2)
        {
            // Uses the same == match as AddInteraction, so it answers whether AddInteraction would
            // treat the pair as already present.
            AttributeInteraction tmp = new AttributeInteraction(iAtt1, iAtt2);
            foreach (AttributeInteraction intCheck in lstInteractions)
            {
                if (tmp == intCheck)
                    return true;
            }
            return false;
        }

        int IAttributeInfo.GetInteractionIdx(int iAtt1, int iAtt2)
        {
            AttributeInteraction tmp = new AttributeInteraction(iAtt1, iAtt2);
            for (int i = 0; i < lstInteractions.Count; i++)
            {
                if (tmp==lstInteractions[i])
                    return i;
            }
            // -1 means no stored interaction matches; a found index is only valid until the next
            // sort.
            return -1;
        }

        int IAttributeInfo.GetInteractionTermCount(int iIdx)
        {
            if (iIdx < 0 || iIdx >= lstInteractions.Count) throw new System.ArgumentException();
            // Looks up the pair at that index and counts terms from its two attributes.
            return ((IAttributeInfo)this).GetInteractionTermCount(lstInteractions[iIdx].Attribute1,lstInteractions[iIdx].Attribute2);
        }

        int IAttributeInfo.GetInteractionTermCount(int iAtt1, int iAtt2)
        {
            int iCount1 = 0;
            int iCount2 = 0;

            // Only PartWorth (one term per level), Linear and UserSpecified (one term each)
            // contribute; any other coding leaves the count at 0.
            switch (lstAttributes[iAtt1].CodingMethod)
            {
                case AttributeCodingMethod.PartWorth:
                    iCount1 = lstAttributes[iAtt1].LevelCount;
                    break;
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                    iCount1 = 1;
                    break;
                default: break;
            }

            switch (lstAttributes[iAtt2].CodingMethod)
            {
                case AttributeCodingMethod.PartWorth:
                    iCount2 = lstAttributes[iAtt2].LevelCount;
                    break;
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                    iCount2 = 1;
                    break;
                default: break;
            }

            // The product of the two counts: a 3-level PartWorth with a Linear attribute gives 3 ×
            // 1 = 3, and any zero side gives 0 terms.
            return iCount1*iCount2;
        }

        int IAttributeInfo.GetTotalInteractionTerms()
        {
            // Sums the per-interaction counts, so attributes with codings that count as 0 add
            // nothing.
            int iTerms = 0;
            for (int iIdx = 0; iIdx < lstInteractions.Count; iIdx++)
            {
                iTerms += ((IAttributeInfo) this).GetInteractionTermCount(iIdx);
            }
            return iTerms;
        }


        #region AvailableCodingMethods property

        IEnumerable<AttributeCodingMethod> IAttributeInfo.AvailableCodingMethods
        {
            get { return lstAvailableCodings; }
            // The value is copied before the list is cleared, so a query over the current list
            // still sees it; assigning null leaves no coding methods available.
            set { List<AttributeCodingMethod> lstValue = (value != null) ? value.ToList() : null;
                // After Clear, the field is replaced by the copy when one was given, so outside
                // references to the old list see it empty.
                lstAvailableCodings.Clear();
                if(lstValue!=null)
                    lstAvailableCodings = lstValue;
            }
        }

        #endregion

        #region Queries on Parameter Counts
        int IAttributeInfo.GetCodedParameterCount(int iAtt, VariableCodingMethod varcoding, bool bExpanded)
        {
            // PartWorth and Piecewise drop one level as the reference level, unless the coding is
            // DummyFull or expanded output is requested. Four levels give 3, or 4 when full.
            switch (Attributes[iAtt].CodingMethod)
            {
                case AttributeCodingMethod.PartWorth:
                case AttributeCodingMethod.Piecewise:
                    return (Attributes[iAtt].LevelCount - ((bExpanded || varcoding == VariableCodingMethod.DummyFull) ? 0 : 1));
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                case AttributeCodingMethod.LogLinear:
                    return 1;
                case AttributeCodingMethod.Excluded:
                    return 0;
                default:
                    // An unlisted coding throws here, while the table-wide overload below quietly
                    // counts it as 0.
                    throw new Exception("An invalid attribute coding was specified");
            }
        }

        int IAttributeInfo.GetCodedParameterCount(VariableCodingMethod varcoding, bool bExpanded, bool bIncludeNone)
        {
            // iLessLevel is the reference level dropped per level-coded attribute; it is 0 under
            // DummyFull or expanded output.
            int iLessLevel = 1;
            if (varcoding == VariableCodingMethod.DummyFull || bExpanded)
            {
                iLessLevel = 0;
            }
            int iCount = 0;
            // Main effects: each level-coded attribute adds LevelCount - iLessLevel, each
            // single-valued coding adds 1, and Excluded adds 0.
            foreach (Attribute att in lstAttributes)
            {
                switch (att.CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Piecewise:
                        iCount += att.LevelCount - iLessLevel;
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                        iCount++;
                        break;
                    case AttributeCodingMethod.Excluded:
                        break;
                }
            }
            // Interaction effects multiply the two attributes' per-attribute counts; Excluded or
            // unlisted codings count as 0 and cancel the product.
            foreach (AttributeInteraction intCheck in lstInteractions)
            {
                int iLevels1 = 0;
                int iLevels2 = 0;
                switch (lstAttributes[intCheck.Attribute1].CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Piecewise:
                        iLevels1 = lstAttributes[intCheck.Attribute1].LevelCount - iLessLevel;
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                        iLevels1 = 1;
                        break;
                    case AttributeCodingMethod.Excluded:
                        break;
                }

                switch (lstAttributes[intCheck.Attribute2].CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                    case AttributeCodingMethod.Piecewise:
                        iLevels2 = lstAttributes[intCheck.Attribute2].LevelCount - iLessLevel;
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                        iLevels2 = 1;
                        break;
                }
                // Example: a 4-level PartWorth, a Linear attribute and their interaction, without
                // DummyFull or expansion, give 3 + 1 + 3 × 1 = 7.
                iCount += iLevels1 * iLevels2;
            }

            // bIncludeNone adds one more parameter, so the example above becomes 8.
            if (bIncludeNone)
                iCount++;

            return iCount;
        }

        #endregion

        #endregion

        #region ISupportDirtyEvents

        /// <summary>
        /// Backing delegate for DirtyChanged, wrapped below with the once-per-handler rule.
        /// </summary>
        private event BRASATEC.Application.DirtyEventHandler eventDirtyChanged;

        event BRASATEC.Application.DirtyEventHandler BRASATEC.Application.ISupportDirtyEvents.DirtyChanged
        {
            add
            {
                if (eventDirtyChanged == null || !eventDirtyChanged.GetInvocationList().Contains(value))
                    eventDirtyChanged += value;
            }
            remove
            {
                eventDirtyChanged -= value;
            }
        }
        bool BRASATEC.Application.ISupportDirtyEvents.IsDirty { get { return bIsDirty; } }
        void BRASATEC.Application.ISupportDirtyEvents.SetDirty()
        {
            // Raises DirtyChanged on every call, even when the table was already dirty, so
            // listeners may get repeated Dirty notifications.
            bIsDirty = true;
            if (eventDirtyChanged != null)
            {
                eventDirtyChanged(this, (bIsDirty) ? BRASATEC.Application.DirtyEventArgs.Dirty : BRASATEC.Application.DirtyEventArgs.NotDirty);
            }
        }
        void BRASATEC.Application.ISupportDirtyEvents.ClearDirty()
        {
            // Clearing also notifies on every call, always with NotDirty, because the flag was
            // just set to false.
            bIsDirty = false;
            if (eventDirtyChanged != null)
            {
                eventDirtyChanged(this, (bIsDirty) ? BRASATEC.Application.DirtyEventArgs.Dirty : BRASATEC.Application.DirtyEventArgs.NotDirty);
            }
        }

        #endregion

        #region ISupportErrorQueries

        IEnumerable<BRASATEC.Application.ErrorQueryInfo> BRASATEC.Application.ISupportErrorQueries.QueryErrors(object obj)
        {
            BRASATEC.Application.ErrorQueryList lstErrors = new BRASATEC.Application.ErrorQueryList();
            // Error entries are added for each problem found; an empty table gets a single error
            // but still goes through the interaction checks.
            if (lstAttributes.Count > 0)
            {
                foreach (Attribute att in Attributes)
                {
                    switch (att.CodingMethod)
                    {
                        case AttributeCodingMethod.LogLinear:
                        case AttributeCodingMethod.UserSpecified:
                        case AttributeCodingMethod.Piecewise:
                        case AttributeCodingMethod.Excluded:
                            break;
                        // Part-worth attributes need at least two levels, and only the first blank
                        // level label is reported.
                        case AttributeCodingMethod.PartWorth:
                            if (att.LevelCount < 2)
                                lstErrors.Add("Error: '{0}' [Part Worth] requires at least two levels to be defined.", att.Label);
                            for (int i = 0; i < att.LevelCount; i++)
                            {
                                if (string.IsNullOrEmpty(att[i].Label))
                                {
                                    lstErrors.Add("Error: '{0}' [Part Worth], level {1} has a blank level label.", att.Label, i + 1);
                                    // This break leaves only the level loop, so the switch's
                                    // remaining checks and the next attribute still run.
                                    break;
                                }
                            }
                            break;
                        case AttributeCodingMethod.Linear:
                            // Linear attributes check level values only after passing the
                            // two-level minimum, so at most one Linear error is reported per
                            // attribute.
                            if (att.LevelCount < 2)
                                lstErrors.Add("Error: '{0}' [Linear] requires at least two levels to be defined.", att.Label);
                            else if (!att.LevelValuesInitialized)
                                lstErrors.Add("Error: '{0}' [Linear] requires the level values to be defined.", att.Label);
                            break;
                    }
                }
            }
            else
                lstErrors.Add("Error: There are no defined attributes.");
            // Interaction problems are warnings numbered from 1 in sorted order. An out-of-range
            // index is reported before any coding check, which is why the excluded tests can index
            // Attributes without throwing.
            for(int idx=0; idx<lstInteractions.Count; idx++)
            {
                //Validate coding interactions
                AttributeInteraction intCheck = Interactions[idx];
                if (intCheck.Attribute1 < 0 || intCheck.Attribute1 >= lstAttributes.Count || intCheck.Attribute2 < 0 || intCheck.Attribute2 >= lstAttributes.Count)
                    lstErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring interaction #{0} because one of the  attributes does not exist.", idx + 1);
                else if (Attributes[intCheck.Attribute1].CodingMethod == AttributeCodingMethod.Excluded)
                    lstErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring interaction #{0} because one of the attributes is excluded.", idx + 1);
                else if (Attributes[intCheck.Attribute2].CodingMethod == AttributeCodingMethod.Excluded)
                    lstErrors.Add(BRASATEC.Application.ErrorQueryType.Warning, "Warning: Ignoring interaction #{0} because one of the attributes is excluded.", idx + 1);
            }
            // The list holds every error and warning found; callers get it as an enumerable of
            // ErrorQueryInfo.
            return lstErrors;
        }

        #endregion
    }
}
