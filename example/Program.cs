/*
 * Reads a demographics file named on the command line, keeps a respondent weighting variable, and
 * shows a RespondentWeightView for both in a window with a Reload button. DemographicFile reads a
 * label count and then that many labels through TokenFileReader. On any failure it writes the
 * message to the console and marks its data unavailable rather than throwing. Reload reads the
 * file again and then raises DemographicFileChanged. StoredWeight holds the variable in memory and
 * echoes each set to the console, and the view is initialized with both objects before the message
 * loop starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Data;
using BRASATEC.Data.IO;
using BRASATEC.Forms.Controls;

namespace WeightExample
{
    /// <summary>
    /// A caller of the library: reads a demographics file and shows the respondent-weighting picker for it.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] astrArgs)
        {
            // Without a file argument only the usage line is printed and no window opens.
            if (astrArgs.Length < 1)
            {
                Console.WriteLine("Usage: WeightExample.exe <demographics file> [weighting variable]");
                return;
            }
            DemographicFile demographics = new DemographicFile(astrArgs[0]);
            // The weighting variable is optional and defaults to 0; non-numeric text makes
            // int.Parse throw before any window appears.
            StoredWeight weight = new StoredWeight(astrArgs.Length > 1 ? int.Parse(astrArgs[1]) : 0);

            RespondentWeightView view = new RespondentWeightView() { Dock = DockStyle.Fill };
            view.Initialize(demographics, weight);
            Button btnReload = new Button() { Text = "Reload", Dock = DockStyle.Bottom };
            btnReload.Click += (sender, e) => demographics.Reload();

            Form frm = new Form() { Text = "Respondent weighting" };
            // The Fill view is added before the Bottom button, so the button, later in the
            // collection, is docked first and the view takes the space left.
            frm.Controls.Add(view);
            frm.Controls.Add(btnReload);
            System.Windows.Forms.Application.Run(frm);
        }
    }

    /// <summary>
    /// Demographic labels read from a file: the number of labels, then the labels.
    /// </summary>
    class DemographicFile : IDemographicData
    {
        readonly string strFile;
        List<string> lstLabels = new List<string>();

        public event EventHandler DemographicFileChanged;
        public bool IsDemographicDataAvailable { get; private set; }
        public IEnumerable<string> DemographicLabels { get { return lstLabels; } }

        public DemographicFile(string strFile)
        {
            this.strFile = strFile;
            Read();
        }

        void Read()
        {
            // A fresh list is made on each read, so a failure midway leaves only the labels read
            // so far, while availability turns false.
            lstLabels = new List<string>();
            try
            {
                using (TokenFileReader reader = TokenFileReader.Open(strFile))
                {
                    int iCount = reader.GetPositiveInteger("number of labels");
                    for (int i = 0; i < iCount; i++)
                        lstLabels.Add(reader.GetNextToken());
                }
                IsDemographicDataAvailable = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                IsDemographicDataAvailable = false;
            }
        }

        /// <summary>
        /// Reads the file again and tells the listeners.
        /// </summary>
        public void Reload()
        {
            Read();
            if (DemographicFileChanged != null)
                DemographicFileChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The stored weighting variable, written to the console each time it is set.
    /// </summary>
    class StoredWeight : IRespondentWeightInfo
    {
        int iVariable;

        public StoredWeight(int iVariable)
        {
            this.iVariable = iVariable;
        }

        public int GetRespondentWeightingVariable()
        {
            return iVariable;
        }

        public void SetRespondentWeightingVariable(int iVariable)
        {
            this.iVariable = iVariable;
            Console.WriteLine("Weighting variable: {0}", iVariable);
        }
    }
}
