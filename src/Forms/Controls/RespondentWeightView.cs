/*
 * Shows a radio list for choosing which demographic variable, if any, weights respondents, and
 * keeps that choice in sync with a shared weighting store. Initialize takes the demographic source
 * and the store, subscribes to demographic file changes and builds the list. Each rebuild restores
 * the stored choice. Each later selection is written back to the store as the list index, with 0
 * meaning no weighting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls
{
    public class RespondentWeightView : RadioListBox
    {
        IDemographicData DemographicData { get; set; }
        IRespondentWeightInfo RespondentWeightInfo { get; set; }

        /// <summary>
        /// Read whenever the list is rebuilt, so a new value only shows after the next rebuild.
        /// </summary>
        public string NoneText { get; set; }

        public RespondentWeightView()
        {
            NoneText = "Do not weight respondents";
        }

        public void Initialize(IDemographicData demographics, IRespondentWeightInfo respweights)
        {
            try
            {
                DemographicData = demographics;
                DemographicData.DemographicFileChanged += new EventHandler(DemographicFileChanged);

                RespondentWeightInfo = respweights;

                this.Items.Clear();
                if (DemographicData.IsDemographicDataAvailable)
                {
                    // The list index equals the stored value: with labels Age and Region, the
                    // items are NoneText, Age, Region, and a stored 2 selects Region.
                    this.Items.Add(NoneText);
                    this.Items.AddRange(DemographicData.DemographicLabels.ToArray());

                    int iWeightVar = RespondentWeightInfo.GetRespondentWeightingVariable();
                    // An out-of-range value, such as 5 with three items, falls back to 0, the
                    // no-weighting entry.
                    if (iWeightVar >= 0 && iWeightVar < this.Items.Count)
                    {
                        this.SelectedIndex = iWeightVar;
                    }
                    else
                    {
                        this.SelectedIndex = 0;
                    }
                }
            }
            catch
            {
                // Any failure while filling leaves an empty list rather than a partial one.
                this.Items.Clear();
            }
            this.Enabled = (this.Items.Count > 0);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Guards selection changes made before Initialize has set the store.
            if (RespondentWeightInfo != null)
            {
                RespondentWeightInfo.SetRespondentWeightingVariable(this.SelectedIndex);
            }
            base.OnSelectedIndexChanged(e);
        }

        void DemographicFileChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rebuild as Initialize, keeping the stored choice where it still fits.
                this.Items.Clear();
                if (DemographicData.IsDemographicDataAvailable)
                {
                    this.Items.Add(NoneText);
                    this.Items.AddRange(DemographicData.DemographicLabels.ToArray());

                    int iWeightVar = RespondentWeightInfo.GetRespondentWeightingVariable();
                    if (iWeightVar >= 0 && iWeightVar < this.Items.Count)
                    {
                        this.SelectedIndex = iWeightVar;
                    }
                    else
                    {
                        this.SelectedIndex = 0;
                    }
                }
            }
            catch
            {
                this.Items.Clear();
            }
            this.Enabled = (this.Items.Count > 0);
        }
    }
}
