using System;
using System.Diagnostics;
using System.Windows.Forms;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// Shows the program's name, version and licence: at start-up as a splash that closes itself
    /// after a moment or on a click, from the about command as a dialog with OK. Unregistered, it
    /// shows the evaluation text and where to buy a licence.
    /// </summary>
    public partial class AboutForm : Form
    {
        public enum AboutStateEnum
        {
            StartUp,
            About
        }

        protected AboutStateEnum aboutState;

        public AboutStateEnum AboutState
        {
            get { return aboutState; }
            set
            {
                aboutState = value;
                // The splash has neither border nor OK button.
                FormBorderStyle = value == AboutStateEnum.StartUp ? FormBorderStyle.None : FormBorderStyle.FixedDialog;
                btnOK.Visible = value != AboutStateEnum.StartUp;
            }
        }

        public AboutForm()
        {
            InitializeComponent();
            AboutState = AboutStateEnum.About;
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            lblTitle.Text = Constants.APPLICATION_NAME;
            lblVersion.Text = string.Format("Version {0}.{1}", Constants.VERSION_MAJOR, Constants.VERSION_MINOR);

            string[] licenseInfo = RegistrationForm.ReadLicenseInfo();
            lblLicense.Text = licenseInfo.Length > 0 ? string.Format("Registered to {0} ({1})", licenseInfo[0], licenseInfo[1]) : Resources.AboutForm_MsgEvaluationVersion;
            lnkBuyNow.Text = Resources.AboutForm_UrlBuyNow;
            lnkBuyNow.Visible = licenseInfo.Length == 0;

            if (AboutState == AboutStateEnum.StartUp)
            {
                timerClose.Start();
            }
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            timerClose.Stop();
            Close();
        }

        private void AboutForm_Click(object sender, EventArgs e)
        {
            if (AboutState == AboutStateEnum.StartUp)
            {
                Close();
            }
        }

        private void lnkBuyNow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(Resources.AboutForm_UrlBuyNow);
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
        }
    }
}
