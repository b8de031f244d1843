using System;
using System.IO;
using System.Windows.Forms;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// Takes the user's name, e-mail and licence key, checks them with Util.CheckLicenseKey and
    /// keeps them when the key is valid.
    /// </summary>
    public partial class RegistrationForm : Form
    {
        protected static string licenseFullPath = Path.Combine(Constants.SAS_PATH, "SASLicense.txt");

        public RegistrationForm()
        {
            InitializeComponent();
            Text = Constants.APPLICATION_NAME;
            string[] licenseInfo = ReadLicenseInfo();
            if (licenseInfo.Length > 0)
            {
                txtName.Text = licenseInfo[0];
                txtEmail.Text = licenseInfo[1];
                txtKey.Text = licenseInfo[2];
            }
        }

        /// <summary>
        /// Returns name, e-mail and key of the kept licence, or an empty array when there is none
        /// or it does not pass the check.
        /// </summary>
        public static string[] ReadLicenseInfo()
        {
            try
            {
                if (File.Exists(licenseFullPath))
                {
                    string[] lines = File.ReadAllLines(licenseFullPath);
                    if (lines.Length >= 3 && Util.CheckLicenseKey(lines[0], lines[1], lines[2]))
                    {
                        return new string[] { lines[0], lines[1], lines[2] };
                    }
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
            return new string[0];
        }

        /// <summary>
        /// Keeps the licence when it passes the check; else returns the message that says why not.
        /// </summary>
        internal static string Register(string name, string email, string key)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Resources.RegistrationForm_MsgNameMissing;
            }
            if (string.IsNullOrEmpty(email))
            {
                return Resources.RegistrationForm_MsgEmailMissing;
            }
            if (string.IsNullOrEmpty(key))
            {
                return Resources.RegistrationForm_MsgKeyMissing;
            }
            if (!Util.CheckLicenseKey(name, email, key))
            {
                return Resources.RegistrationForm_MsgKeyInvalid;
            }
            Directory.CreateDirectory(Constants.SAS_PATH);
            File.WriteAllLines(licenseFullPath, new string[] { name, email, key });
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string message = Register(txtName.Text.Trim(), txtEmail.Text.Trim(), txtKey.Text.Trim());
            if (message != null)
            {
                MessageBox.Show(message, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MessageBox.Show(Resources.RegistrationForm_MsgSuccess, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
        }
    }
}
