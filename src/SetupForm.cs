/*
 * Collects first-run choices without storing them: each property reads the controls when called,
 * so the caller reads Culture, MeasurementUnit and CopyOldFiles after ShowDialog returns. The
 * constructor fills both combo boxes in the key order of the ProgramSettings dictionaries, keeping
 * combo and list indexes aligned. It then preselects both boxes and hides the copy option until a
 * caller sets ShowOldFilesOption to true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// First-run choices: language, measurement unit and, where an older version left its folders,
    /// whether to copy their files.
    /// </summary>
    public partial class SetupForm : Form
    {
        protected List<string> cultureNames = new List<string>(ProgramSettings.CultureToStringDictionary.Keys);
        protected List<MeasurementUnitEnum> measurementUnits = new List<MeasurementUnitEnum>(ProgramSettings.MeasurementUnitToStringDictionary.Keys);
        protected bool showOldFilesOption;

        public CultureInfo Culture
        {
            // Returns a new CultureInfo on each call; the constructor selects a language index, so
            // the lookup has a position to read.
            get { return new CultureInfo(cultureNames[cbLanguage.SelectedIndex]); }
        }

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnits[cbMeasurementUnit.SelectedIndex]; }
        }

        public bool ShowOldFilesOption
        {
            get { return showOldFilesOption; }
            set
            {
                showOldFilesOption = value;
                // Shows or hides the checkbox together with the flag.
                chkCopyOldFiles.Visible = value;
            }
        }

        public bool CopyOldFiles
        {
            // The checkbox starts checked in the designer, so the flag is what keeps a hidden
            // option from reporting true.
            get { return showOldFilesOption && chkCopyOldFiles.Checked; }
        }

        public SetupForm()
        {
            InitializeComponent();
            foreach (string cultureName in cultureNames)
            {
                cbLanguage.Items.Add(ProgramSettings.CultureToStringDictionary[cultureName]);
            }
            foreach (MeasurementUnitEnum measurementUnit in measurementUnits)
            {
                cbMeasurementUnit.Items.Add(ProgramSettings.MeasurementUnitToStringDictionary[measurementUnit]);
            }
            // The language of the system where it is offered, else the first; the default unit.
            int cultureIndex = cultureNames.IndexOf(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            cbLanguage.SelectedIndex = cultureIndex >= 0 ? cultureIndex : 0;
            // A fresh ProgramSettings supplies the default unit, which is then looked up in the
            // list.
            cbMeasurementUnit.SelectedIndex = measurementUnits.IndexOf(new ProgramSettings().MeasurementUnit);
            ShowOldFilesOption = false;
        }
    }
}
