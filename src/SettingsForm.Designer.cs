namespace SAS
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAlbumPath = new System.Windows.Forms.Label();
            this.txtAlbumPath = new System.Windows.Forms.TextBox();
            this.btnAlbumPath = new System.Windows.Forms.Button();
            this.lblTemplatePath = new System.Windows.Forms.Label();
            this.txtTemplatePath = new System.Windows.Forms.TextBox();
            this.btnTemplatePath = new System.Windows.Forms.Button();
            this.lblImagePath = new System.Windows.Forms.Label();
            this.txtImagePath = new System.Windows.Forms.TextBox();
            this.btnImagePath = new System.Windows.Forms.Button();
            this.lblBackupPath = new System.Windows.Forms.Label();
            this.txtBackupPath = new System.Windows.Forms.TextBox();
            this.btnBackupPath = new System.Windows.Forms.Button();
            this.lblBackupInterval = new System.Windows.Forms.Label();
            this.nuBackupInterval = new System.Windows.Forms.NumericUpDown();
            this.lblBackupIntervalUnit = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblMeasurementUnit = new System.Windows.Forms.Label();
            this.cbMeasurementUnit = new System.Windows.Forms.ComboBox();
            this.grpExample = new System.Windows.Forms.GroupBox();
            this.lblExample = new System.Windows.Forms.Label();
            this.chkShowCatalogOnStartup = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nuBackupInterval)).BeginInit();
            this.grpExample.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAlbumPath
            // 
            this.lblAlbumPath.Location = new System.Drawing.Point(12, 12);
            this.lblAlbumPath.Size = new System.Drawing.Size(120, 20);
            this.lblAlbumPath.TabIndex = 0;
            this.lblAlbumPath.Text = "Album folder:";
            this.lblAlbumPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAlbumPath.Name = "lblAlbumPath";
            // 
            // txtAlbumPath
            // 
            this.txtAlbumPath.Location = new System.Drawing.Point(138, 12);
            this.txtAlbumPath.Size = new System.Drawing.Size(260, 20);
            this.txtAlbumPath.TabIndex = 1;
            this.txtAlbumPath.Name = "txtAlbumPath";
            // 
            // btnAlbumPath
            // 
            this.btnAlbumPath.Location = new System.Drawing.Point(404, 11);
            this.btnAlbumPath.Size = new System.Drawing.Size(28, 22);
            this.btnAlbumPath.TabIndex = 2;
            this.btnAlbumPath.Text = "...";
            this.btnAlbumPath.UseVisualStyleBackColor = true;
            this.btnAlbumPath.Name = "btnAlbumPath";
            this.btnAlbumPath.Click += new System.EventHandler(this.btnAlbumPath_Click);
            // 
            // lblTemplatePath
            // 
            this.lblTemplatePath.Location = new System.Drawing.Point(12, 38);
            this.lblTemplatePath.Size = new System.Drawing.Size(120, 20);
            this.lblTemplatePath.TabIndex = 3;
            this.lblTemplatePath.Text = "Template folder:";
            this.lblTemplatePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTemplatePath.Name = "lblTemplatePath";
            // 
            // txtTemplatePath
            // 
            this.txtTemplatePath.Location = new System.Drawing.Point(138, 38);
            this.txtTemplatePath.Size = new System.Drawing.Size(260, 20);
            this.txtTemplatePath.TabIndex = 4;
            this.txtTemplatePath.Name = "txtTemplatePath";
            // 
            // btnTemplatePath
            // 
            this.btnTemplatePath.Location = new System.Drawing.Point(404, 37);
            this.btnTemplatePath.Size = new System.Drawing.Size(28, 22);
            this.btnTemplatePath.TabIndex = 5;
            this.btnTemplatePath.Text = "...";
            this.btnTemplatePath.UseVisualStyleBackColor = true;
            this.btnTemplatePath.Name = "btnTemplatePath";
            this.btnTemplatePath.Click += new System.EventHandler(this.btnTemplatePath_Click);
            // 
            // lblImagePath
            // 
            this.lblImagePath.Location = new System.Drawing.Point(12, 64);
            this.lblImagePath.Size = new System.Drawing.Size(120, 20);
            this.lblImagePath.TabIndex = 6;
            this.lblImagePath.Text = "Image folder:";
            this.lblImagePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblImagePath.Name = "lblImagePath";
            // 
            // txtImagePath
            // 
            this.txtImagePath.Location = new System.Drawing.Point(138, 64);
            this.txtImagePath.Size = new System.Drawing.Size(260, 20);
            this.txtImagePath.TabIndex = 7;
            this.txtImagePath.Name = "txtImagePath";
            // 
            // btnImagePath
            // 
            this.btnImagePath.Location = new System.Drawing.Point(404, 63);
            this.btnImagePath.Size = new System.Drawing.Size(28, 22);
            this.btnImagePath.TabIndex = 8;
            this.btnImagePath.Text = "...";
            this.btnImagePath.UseVisualStyleBackColor = true;
            this.btnImagePath.Name = "btnImagePath";
            this.btnImagePath.Click += new System.EventHandler(this.btnImagePath_Click);
            // 
            // lblBackupPath
            // 
            this.lblBackupPath.Location = new System.Drawing.Point(12, 90);
            this.lblBackupPath.Size = new System.Drawing.Size(120, 20);
            this.lblBackupPath.TabIndex = 9;
            this.lblBackupPath.Text = "Backup folder:";
            this.lblBackupPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBackupPath.Name = "lblBackupPath";
            // 
            // txtBackupPath
            // 
            this.txtBackupPath.Location = new System.Drawing.Point(138, 90);
            this.txtBackupPath.Size = new System.Drawing.Size(260, 20);
            this.txtBackupPath.TabIndex = 10;
            this.txtBackupPath.Name = "txtBackupPath";
            // 
            // btnBackupPath
            // 
            this.btnBackupPath.Location = new System.Drawing.Point(404, 89);
            this.btnBackupPath.Size = new System.Drawing.Size(28, 22);
            this.btnBackupPath.TabIndex = 11;
            this.btnBackupPath.Text = "...";
            this.btnBackupPath.UseVisualStyleBackColor = true;
            this.btnBackupPath.Name = "btnBackupPath";
            this.btnBackupPath.Click += new System.EventHandler(this.btnBackupPath_Click);
            // 
            // lblBackupInterval
            // 
            this.lblBackupInterval.Location = new System.Drawing.Point(12, 116);
            this.lblBackupInterval.Size = new System.Drawing.Size(120, 20);
            this.lblBackupInterval.TabIndex = 12;
            this.lblBackupInterval.Text = "Backup every:";
            this.lblBackupInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBackupInterval.Name = "lblBackupInterval";
            // 
            // nuBackupInterval
            // 
            this.nuBackupInterval.Location = new System.Drawing.Point(138, 116);
            this.nuBackupInterval.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.nuBackupInterval.Size = new System.Drawing.Size(60, 20);
            this.nuBackupInterval.TabIndex = 13;
            this.nuBackupInterval.Name = "nuBackupInterval";
            // 
            // lblBackupIntervalUnit
            // 
            this.lblBackupIntervalUnit.Location = new System.Drawing.Point(204, 116);
            this.lblBackupIntervalUnit.Size = new System.Drawing.Size(194, 20);
            this.lblBackupIntervalUnit.TabIndex = 14;
            this.lblBackupIntervalUnit.Text = "minutes (0 = no backups)";
            this.lblBackupIntervalUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBackupIntervalUnit.Name = "lblBackupIntervalUnit";
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(12, 142);
            this.lblLanguage.Size = new System.Drawing.Size(120, 20);
            this.lblLanguage.TabIndex = 15;
            this.lblLanguage.Text = "Language:";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLanguage.Name = "lblLanguage";
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(138, 142);
            this.cbLanguage.Size = new System.Drawing.Size(260, 21);
            this.cbLanguage.TabIndex = 16;
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // lblMeasurementUnit
            // 
            this.lblMeasurementUnit.Location = new System.Drawing.Point(12, 168);
            this.lblMeasurementUnit.Size = new System.Drawing.Size(120, 20);
            this.lblMeasurementUnit.TabIndex = 17;
            this.lblMeasurementUnit.Text = "Measurement unit:";
            this.lblMeasurementUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMeasurementUnit.Name = "lblMeasurementUnit";
            // 
            // cbMeasurementUnit
            // 
            this.cbMeasurementUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMeasurementUnit.FormattingEnabled = true;
            this.cbMeasurementUnit.Location = new System.Drawing.Point(138, 168);
            this.cbMeasurementUnit.Size = new System.Drawing.Size(260, 21);
            this.cbMeasurementUnit.TabIndex = 18;
            this.cbMeasurementUnit.Name = "cbMeasurementUnit";
            this.cbMeasurementUnit.SelectedIndexChanged += new System.EventHandler(this.cbMeasurementUnit_SelectedIndexChanged);
            // 
            // grpExample
            // 
            this.grpExample.Controls.Add(this.lblExample);
            this.grpExample.Location = new System.Drawing.Point(12, 198);
            this.grpExample.Size = new System.Drawing.Size(420, 64);
            this.grpExample.TabIndex = 19;
            this.grpExample.TabStop = false;
            this.grpExample.Text = Properties.Resources.SettingsForm_ExampleText;
            this.grpExample.Name = "grpExample";
            // 
            // lblExample
            // 
            this.lblExample.Location = new System.Drawing.Point(10, 18);
            this.lblExample.Size = new System.Drawing.Size(400, 38);
            this.lblExample.TabIndex = 0;
            this.lblExample.Text = "";
            this.lblExample.Name = "lblExample";
            // 
            // chkShowCatalogOnStartup
            // 
            this.chkShowCatalogOnStartup.Location = new System.Drawing.Point(12, 270);
            this.chkShowCatalogOnStartup.Size = new System.Drawing.Size(420, 24);
            this.chkShowCatalogOnStartup.TabIndex = 20;
            this.chkShowCatalogOnStartup.Text = "Show the catalogue on start-up";
            this.chkShowCatalogOnStartup.UseVisualStyleBackColor = true;
            this.chkShowCatalogOnStartup.Name = "chkShowCatalogOnStartup";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(276, 304);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(357, 304);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            // 
            // SettingsForm
            // 
            this.Controls.Add(this.lblAlbumPath);
            this.Controls.Add(this.txtAlbumPath);
            this.Controls.Add(this.btnAlbumPath);
            this.Controls.Add(this.lblTemplatePath);
            this.Controls.Add(this.txtTemplatePath);
            this.Controls.Add(this.btnTemplatePath);
            this.Controls.Add(this.lblImagePath);
            this.Controls.Add(this.txtImagePath);
            this.Controls.Add(this.btnImagePath);
            this.Controls.Add(this.lblBackupPath);
            this.Controls.Add(this.txtBackupPath);
            this.Controls.Add(this.btnBackupPath);
            this.Controls.Add(this.lblBackupInterval);
            this.Controls.Add(this.nuBackupInterval);
            this.Controls.Add(this.lblBackupIntervalUnit);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(this.lblMeasurementUnit);
            this.Controls.Add(this.cbMeasurementUnit);
            this.Controls.Add(this.grpExample);
            this.Controls.Add(this.chkShowCatalogOnStartup);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 339);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Name = "SettingsForm";
            ((System.ComponentModel.ISupportInitialize)(this.nuBackupInterval)).EndInit();
            this.grpExample.ResumeLayout(false);
            this.grpExample.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAlbumPath;
        private System.Windows.Forms.TextBox txtAlbumPath;
        private System.Windows.Forms.Button btnAlbumPath;
        private System.Windows.Forms.Label lblTemplatePath;
        private System.Windows.Forms.TextBox txtTemplatePath;
        private System.Windows.Forms.Button btnTemplatePath;
        private System.Windows.Forms.Label lblImagePath;
        private System.Windows.Forms.TextBox txtImagePath;
        private System.Windows.Forms.Button btnImagePath;
        private System.Windows.Forms.Label lblBackupPath;
        private System.Windows.Forms.TextBox txtBackupPath;
        private System.Windows.Forms.Button btnBackupPath;
        private System.Windows.Forms.Label lblBackupInterval;
        private System.Windows.Forms.NumericUpDown nuBackupInterval;
        private System.Windows.Forms.Label lblBackupIntervalUnit;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lblMeasurementUnit;
        private System.Windows.Forms.ComboBox cbMeasurementUnit;
        private System.Windows.Forms.GroupBox grpExample;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.CheckBox chkShowCatalogOnStartup;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
