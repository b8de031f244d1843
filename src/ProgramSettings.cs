/*
 * Holds application-wide preferences, such as folders, backup interval, measurement unit, UI
 * culture, reminder time and the startup catalog option. It also holds the saved sizes and dock
 * states of the main window and two tool windows. They are stored as a flat sequence of child
 * elements whose order is set by WriteXml. ReadXml must follow the same order, because it reads
 * each value with ReadElementString at the reader's current position. The first six values are
 * required, and every later one has a fallback, so a file without the later elements still loads
 * with defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SAS
{
    public class ProgramSettings : IXmlSerializable
    {
        /// <summary>
        /// Defaults used by the constructor, and for some values also when reading fails.
        /// </summary>
        protected const int BACKUP_INTERVAL_MIN = 1;
        protected const MeasurementUnitEnum MEASUREMENT_UNIT = MeasurementUnitEnum.CM;
        protected const bool SHOW_CATALOG_ON_STARTUP = true;

        /// <summary>
        /// The backup interval and the reminder time are formatted and parsed with en-US, so saved
        /// values do not depend on regional settings.
        /// </summary>
        protected static CultureInfo enUS = new CultureInfo("en-US");

        /// <summary>
        /// Evaluated once, when the class is first used, from the system's temporary folder.
        /// </summary>
        protected static string BACKUP_PATH = Path.GetTempPath();
        /// <summary>
        /// Neutral English culture. It is the default, and it is also used whenever the saved
        /// culture code cannot be turned into a CultureInfo.
        /// </summary>
        protected static CultureInfo CULTURE = new CultureInfo("en");

        #region variables

        /// <summary>
        /// Fixed English display names for each measurement unit.
        /// </summary>
        public static Dictionary<MeasurementUnitEnum, string> MeasurementUnitToStringDictionary = new Dictionary<MeasurementUnitEnum, string>
        {
            {MeasurementUnitEnum.CM, "Centimeters"},
            {MeasurementUnitEnum.INCH, "Inches"}
        };

        /// <summary>
        /// Maps two-letter language codes, the form WriteXml saves, to each language's own name;
        /// only en and nl are listed.
        /// </summary>
        public static Dictionary<string, string> CultureToStringDictionary = new Dictionary<string, string>
        {
            {"en", "English"},
            {"nl", "Nederlands"}
        };

        #endregion

        #region properties
        
        public String AlbumPath { get; set; }
        public String TemplatePath { get; set; }
        public String ImagePath { get; set; }
        public int BackupIntervalMin { get; set; }
        public String BackupPath { get; set; }
        public MeasurementUnitEnum MeasurementUnit { get; set; }
        public CultureInfo Culture { get; set; }
        /// <summary>
        /// DateTime.MinValue is both the constructor default and the result whenever the saved
        /// value cannot be read.
        /// </summary>
        public DateTime ReminderDateTime { get; set; }
        public bool ShowCatalogOnStartup { get; set; }

        /// <summary>
        /// -1 is both the constructor default and the value any unreadable size becomes.
        /// </summary>
        public int FormWidth { get; set; }
        public int FormHeight { get; set; }
        public FormWindowState FormWindowState { get; set; }
        public int ImageToolbarFormWidth { get; set; }
        public int ImageToolbarFormHeight { get; set; }
        public WeifenLuo.WinFormsUI.Docking.DockState ImageToolbarFormDockState { get; set; }
        public int CatalogFormWidth { get; set; }
        public int CatalogFormHeight { get; set; }
        public WeifenLuo.WinFormsUI.Docking.DockState CatalogFormDockState { get; set; }
        #endregion

        #region constructor

        public ProgramSettings()
        {
            AlbumPath = Constants.ALBUM_PATH;
            TemplatePath = Constants.TEMPLATE_PATH;
            ImagePath = Constants.IMAGE_PATH;
            BackupIntervalMin = BACKUP_INTERVAL_MIN;
            BackupPath = BACKUP_PATH;
            MeasurementUnit = MEASUREMENT_UNIT;
            Culture = CULTURE;
            ReminderDateTime = DateTime.MinValue;
            ShowCatalogOnStartup = SHOW_CATALOG_ON_STARTUP;

            FormWidth = -1;
            FormHeight = -1;
            FormWindowState = FormWindowState.Normal;
            ImageToolbarFormWidth = -1;
            ImageToolbarFormHeight = -1;
            ImageToolbarFormDockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            CatalogFormWidth = -1;
            CatalogFormHeight = -1;
            CatalogFormDockState = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
        }
        #endregion

        #region io
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The enclosing element must be named ProgramSettings, a fixed name rather than the
            // runtime type name the other settings classes check. Read then moves into its
            // children.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "ProgramSettings")
            {
                reader.Read();

                // ReadElementString throws if the current element is missing or has another name.
                // These first six values, including the integer and enum parses, must therefore be
                // present and in this order, or the whole read fails.
                AlbumPath = reader.ReadElementString("AlbumPath");
                TemplatePath = reader.ReadElementString("TemplatePath");
                ImagePath = reader.ReadElementString("ImagePath");
                BackupIntervalMin = int.Parse(reader.ReadElementString("BackupIntervalMin"), enUS);
                BackupPath = reader.ReadElementString("BackupPath");
                MeasurementUnit = (MeasurementUnitEnum)Enum.Parse(typeof(MeasurementUnitEnum), reader.ReadElementString("MeasurementUnit"));
                try
                {
                    // The saved code, such as nl, becomes a neutral culture. An unknown code or a
                    // missing element falls back to English.
                    Culture = new CultureInfo(reader.ReadElementString("Culture"));
                }
                catch
                {
                    Culture = CULTURE;
                }

                // A missing element and an unparsable time both end as DateTime.MinValue. The time
                // is parsed with en-US to match how WriteXml writes it.
                try
                {
                    string strReminderDateTime = reader.ReadElementString("ReminderDateTime");
                    DateTime dateTime = DateTime.MinValue;
                    if (DateTime.TryParse(strReminderDateTime, enUS, DateTimeStyles.None, out dateTime))
                    {
                        ReminderDateTime = dateTime;
                    }
                    else
                    {
                        ReminderDateTime = DateTime.MinValue;
                    }

                }
                catch
                {
                    ReminderDateTime = DateTime.MinValue;
                }


                try
                {
                    // Only lowercase true enables the option, and a missing element gives the
                    // default of true.
                    ShowCatalogOnStartup = reader.ReadElementString("ShowCatalogOnStartup") == "true";
                }
                catch
                {
                    ShowCatalogOnStartup = SHOW_CATALOG_ON_STARTUP;
                }

                // Sizes and dock states use helpers that return the given default on any failure,
                // so one bad value does not stop the rest of the read.
                FormWidth = TryReadInt(reader, "FormWidth", -1);
                FormHeight = TryReadInt(reader, "FormHeight", -1);
                try
                {
                    FormWindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), reader.ReadElementString("FormWindowState"));
                }
                catch
                {
                    FormWindowState = FormWindowState.Normal;
                }

                ImageToolbarFormWidth = TryReadInt(reader, "ImageToolbarFormWidth", -1);
                ImageToolbarFormHeight = TryReadInt(reader, "ImageToolbarFormHeight", -1);
                ImageToolbarFormDockState = TryReadDockState(reader, "ImageToolbarFormDockState", WeifenLuo.WinFormsUI.Docking.DockState.DockRight);
                CatalogFormWidth = TryReadInt(reader, "CatalogFormWidth", -1);
                CatalogFormHeight = TryReadInt(reader, "CatalogFormHeight", -1);
                CatalogFormDockState = TryReadDockState(reader, "CatalogFormDockState", WeifenLuo.WinFormsUI.Docking.DockState.DockRight);

                reader.Read();
            }

        }

        /// <summary>
        /// Reads the next element as an integer parsed with the current culture. A wrong element
        /// name, a missing element or a bad number returns defaultValue instead.
        /// </summary>
        protected int TryReadInt(XmlReader reader, string element, int defaultValue)
        {
            try
            {
                return int.Parse(reader.ReadElementString(element));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Same pattern as TryReadInt, for a DockState named in the element text; an unknown name
        /// returns defaultValue.
        /// </summary>
        protected WeifenLuo.WinFormsUI.Docking.DockState TryReadDockState(XmlReader reader, string element, WeifenLuo.WinFormsUI.Docking.DockState defaultValue)
        {
            try
            {
                return (WeifenLuo.WinFormsUI.Docking.DockState)Enum.Parse(typeof(WeifenLuo.WinFormsUI.Docking.DockState), reader.ReadElementString(element));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Writes only the child elements, in the order ReadXml expects; the enclosing
        /// ProgramSettings element is left to the caller. Adding a value means appending it here
        /// and reading it at the same position in ReadXml.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("AlbumPath", AlbumPath);
            writer.WriteElementString("TemplatePath", TemplatePath);
            writer.WriteElementString("ImagePath", ImagePath);
            writer.WriteElementString("BackupIntervalMin", BackupIntervalMin.ToString(enUS));
            writer.WriteElementString("BackupPath", BackupPath);
            writer.WriteElementString("MeasurementUnit", Enum.GetName(typeof(MeasurementUnitEnum), MeasurementUnit));
            // Stores only the two-letter language code, so a culture with a region, for example
            // nl-BE, is saved as nl.
            writer.WriteElementString("Culture", Culture.TwoLetterISOLanguageName);
            // Written with en-US formatting so that ReadXml's en-US parse reads it back.
            writer.WriteElementString("ReminderDateTime", ReminderDateTime.ToString(enUS));
            writer.WriteElementString("ShowCatalogOnStartup", ShowCatalogOnStartup ? "true" : "false");
            writer.WriteElementString("FormWidth", FormWidth.ToString());
            writer.WriteElementString("FormHeight", FormHeight.ToString());
            writer.WriteElementString("FormWindowState", Enum.GetName(typeof(FormWindowState), FormWindowState));
            writer.WriteElementString("ImageToolbarFormWidth", ImageToolbarFormWidth.ToString());
            writer.WriteElementString("ImageToolbarFormHeight", ImageToolbarFormHeight.ToString());
            writer.WriteElementString("ImageToolbarFormDockState", Enum.GetName(typeof(WeifenLuo.WinFormsUI.Docking.DockState), ImageToolbarFormDockState));
            writer.WriteElementString("CatalogFormWidth", CatalogFormWidth.ToString());
            writer.WriteElementString("CatalogFormHeight", CatalogFormHeight.ToString());
            writer.WriteElementString("CatalogFormDockState", Enum.GetName(typeof(WeifenLuo.WinFormsUI.Docking.DockState), CatalogFormDockState));
        }
        #endregion
    }
}
