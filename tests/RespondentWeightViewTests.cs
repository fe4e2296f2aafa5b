/*
 * Tests a list control that shows a "Do not weight respondents" entry followed by the demographic
 * labels, selects the stored weighting index and writes any new selection back. Two small
 * in-memory classes implement the data interfaces and go to the view through Initialize. Each test
 * can therefore set the stored index and data availability, raise a file-change event, and read
 * back what the view wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Tests
{
    public class RespondentWeightViewTests
    {
        class Demographics : IDemographicData
        {
            /// <summary>
            /// Change raises this without a null check, so it depends on the view having subscribed
            /// during Initialize.
            /// </summary>
            public event EventHandler DemographicFileChanged;
            public bool IsDemographicDataAvailable { get; set; }
            public IEnumerable<string> DemographicLabels { get; set; }
            /// <summary>
            /// The labels are replaced before the event fires, so a handler that reads
            /// DemographicLabels sees the new list.
            /// </summary>
            public void Change(params string[] astrLabels)
            {
                DemographicLabels = astrLabels;
                DemographicFileChanged(this, EventArgs.Empty);
            }
        }

        class Weights : IRespondentWeightInfo
        {
            /// <summary>
            /// This is a public field so that tests can check what the view wrote through
            /// SetRespondentWeightingVariable.
            /// </summary>
            public int iVariable;
            public int GetRespondentWeightingVariable() { return iVariable; }
            public void SetRespondentWeightingVariable(int iVariable) { this.iVariable = iVariable; }
        }

        /// <summary>
        /// Starts the view with the three labels Age, Gender and Region; the caller disposes the
        /// returned view.
        /// </summary>
        static RespondentWeightView Initialize(int iStored, bool bAvailable, out Demographics demographics, out Weights weights)
        {
            demographics = new Demographics() { IsDemographicDataAvailable = bAvailable, DemographicLabels = new[] { "Age", "Gender", "Region" } };
            weights = new Weights() { iVariable = iStored };
            RespondentWeightView view = new RespondentWeightView();
            view.Initialize(demographics, weights);
            return view;
        }

        [Fact]
        public void InitializeListsLabelsSelectsStoredIndexAndWritesSelectionBack()
        {
            Demographics demographics;
            Weights weights;
            using (RespondentWeightView view = Initialize(2, true, out demographics, out weights))
            {
                // Entry 0 is the no-weighting entry, so the stored index is a list position: 2
                // selects "Gender".
                Assert.Equal(new[] { "Do not weight respondents", "Age", "Gender", "Region" }, view.Items.Cast<string>());
                Assert.Equal(2, view.SelectedIndex);
                Assert.True(view.Enabled);

                // Choosing "Region" at position 3 must reach the weights object right away.
                view.SelectedIndex = 3;
                Assert.Equal(3, weights.iVariable);
            }
        }

        [Fact]
        public void FileChangeKeepsInRangeIndexAndOutOfRangeFallsBackToNone()
        {
            Demographics demographics;
            Weights weights;
            using (RespondentWeightView view = Initialize(1, true, out demographics, out weights))
            {
                // The new list has three entries (0 to 2), so the stored 1 stays in range and now
                // points to "Income".
                demographics.Change("Income", "Region");
                Assert.Equal(new[] { "Do not weight respondents", "Income", "Region" }, view.Items.Cast<string>());
                Assert.Equal(1, view.SelectedIndex);
                Assert.Equal(1, weights.iVariable);
            }
            // A stored 5 is past the last position 3, so the view falls back to 0 and writes that
            // 0 back.
            using (RespondentWeightView view = Initialize(5, true, out demographics, out weights))
            {
                Assert.Equal(0, view.SelectedIndex);
                Assert.Equal(0, weights.iVariable);
            }
        }

        [Fact]
        public void NoDemographicDataLeavesControlEmptyAndDisabled()
        {
            Demographics demographics;
            Weights weights;
            using (RespondentWeightView view = Initialize(2, false, out demographics, out weights))
            {
                // Without data, not even the no-weighting entry is listed.
                Assert.Empty(view.Items);
                Assert.False(view.Enabled);
            }
        }
    }
}
