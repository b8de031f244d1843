namespace SAS
{
    partial class SASPageSetupDialog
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
            this.grpPaper = new System.Windows.Forms.GroupBox();
            this.lblPaperSize = new System.Windows.Forms.Label();
            this.cbPaperSize = new System.Windows.Forms.ComboBox();
            this.lblPageWidth = new System.Windows.Forms.Label();
            this.nuPageWidth = new SAS.MeasurementNumericUpDown();
            this.lblPageHeight = new System.Windows.Forms.Label();
            this.nuPageHeight = new SAS.MeasurementNumericUpDown();
            this.rbPortrait = new System.Windows.Forms.RadioButton();
            this.rbLandscape = new System.Windows.Forms.RadioButton();
            this.grpMargins = new System.Windows.Forms.GroupBox();
            this.lblMarginTop = new System.Windows.Forms.Label();
            this.nuMarginTop = new SAS.MeasurementNumericUpDown();
            this.lblMarginBottom = new System.Windows.Forms.Label();
            this.nuMarginBottom = new SAS.MeasurementNumericUpDown();
            this.lblMarginLeft = new System.Windows.Forms.Label();
            this.nuMarginLeft = new SAS.MeasurementNumericUpDown();
            this.lblMarginRight = new System.Windows.Forms.Label();
            this.nuMarginRight = new SAS.MeasurementNumericUpDown();
            this.chkMirrorMargins = new System.Windows.Forms.CheckBox();
            this.lblFirstPage = new System.Windows.Forms.Label();
            this.cbFirstPage = new System.Windows.Forms.ComboBox();
            this.grpPageNumbers = new System.Windows.Forms.GroupBox();
            this.lblPageNumberLocation = new System.Windows.Forms.Label();
            this.cbPageNumberLocation = new System.Windows.Forms.ComboBox();
            this.lblPageRenumberOption = new System.Windows.Forms.Label();
            this.cbPageRenumberOption = new System.Windows.Forms.ComboBox();
            this.grpTemplate = new System.Windows.Forms.GroupBox();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.cbTemplate = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpPaper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuPageWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuPageHeight)).BeginInit();
            this.grpMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginRight)).BeginInit();
            this.grpPageNumbers.SuspendLayout();
            this.grpTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPaper
            // 
            this.grpPaper.Controls.Add(this.lblPaperSize);
            this.grpPaper.Controls.Add(this.cbPaperSize);
            this.grpPaper.Controls.Add(this.lblPageWidth);
            this.grpPaper.Controls.Add(this.nuPageWidth);
            this.grpPaper.Controls.Add(this.lblPageHeight);
            this.grpPaper.Controls.Add(this.nuPageHeight);
            this.grpPaper.Controls.Add(this.rbPortrait);
            this.grpPaper.Controls.Add(this.rbLandscape);
            this.grpPaper.Location = new System.Drawing.Point(12, 12);
            this.grpPaper.Size = new System.Drawing.Size(436, 104);
            this.grpPaper.TabIndex = 0;
            this.grpPaper.TabStop = false;
            this.grpPaper.Text = "Paper";
            this.grpPaper.Name = "grpPaper";
            // 
            // lblPaperSize
            // 
            this.lblPaperSize.Location = new System.Drawing.Point(10, 20);
            this.lblPaperSize.Size = new System.Drawing.Size(90, 20);
            this.lblPaperSize.TabIndex = 0;
            this.lblPaperSize.Text = "Size:";
            this.lblPaperSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPaperSize.Name = "lblPaperSize";
            // 
            // cbPaperSize
            // 
            this.cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPaperSize.FormattingEnabled = true;
            this.cbPaperSize.Location = new System.Drawing.Point(106, 20);
            this.cbPaperSize.Size = new System.Drawing.Size(318, 21);
            this.cbPaperSize.TabIndex = 1;
            this.cbPaperSize.Name = "cbPaperSize";
            this.cbPaperSize.SelectedIndexChanged += new System.EventHandler(this.cbPaperSize_SelectedIndexChanged);
            // 
            // lblPageWidth
            // 
            this.lblPageWidth.Location = new System.Drawing.Point(10, 46);
            this.lblPageWidth.Size = new System.Drawing.Size(90, 20);
            this.lblPageWidth.TabIndex = 2;
            this.lblPageWidth.Text = "Width:";
            this.lblPageWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPageWidth.Name = "lblPageWidth";
            // 
            // nuPageWidth
            // 
            this.nuPageWidth.DecimalPlaces = 1;
            this.nuPageWidth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuPageWidth.Location = new System.Drawing.Point(106, 46);
            this.nuPageWidth.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuPageWidth.Size = new System.Drawing.Size(80, 20);
            this.nuPageWidth.TabIndex = 3;
            this.nuPageWidth.Name = "nuPageWidth";
            // 
            // lblPageHeight
            // 
            this.lblPageHeight.Location = new System.Drawing.Point(200, 46);
            this.lblPageHeight.Size = new System.Drawing.Size(70, 20);
            this.lblPageHeight.TabIndex = 4;
            this.lblPageHeight.Text = "Height:";
            this.lblPageHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPageHeight.Name = "lblPageHeight";
            // 
            // nuPageHeight
            // 
            this.nuPageHeight.DecimalPlaces = 1;
            this.nuPageHeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuPageHeight.Location = new System.Drawing.Point(276, 46);
            this.nuPageHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuPageHeight.Size = new System.Drawing.Size(80, 20);
            this.nuPageHeight.TabIndex = 5;
            this.nuPageHeight.Name = "nuPageHeight";
            // 
            // rbPortrait
            // 
            this.rbPortrait.Location = new System.Drawing.Point(106, 72);
            this.rbPortrait.Size = new System.Drawing.Size(90, 24);
            this.rbPortrait.TabIndex = 6;
            this.rbPortrait.TabStop = true;
            this.rbPortrait.Text = "Portrait";
            this.rbPortrait.UseVisualStyleBackColor = true;
            this.rbPortrait.Name = "rbPortrait";
            // 
            // rbLandscape
            // 
            this.rbLandscape.Location = new System.Drawing.Point(276, 72);
            this.rbLandscape.Size = new System.Drawing.Size(100, 24);
            this.rbLandscape.TabIndex = 7;
            this.rbLandscape.TabStop = true;
            this.rbLandscape.Text = "Landscape";
            this.rbLandscape.UseVisualStyleBackColor = true;
            this.rbLandscape.Name = "rbLandscape";
            // 
            // grpMargins
            // 
            this.grpMargins.Controls.Add(this.lblMarginTop);
            this.grpMargins.Controls.Add(this.nuMarginTop);
            this.grpMargins.Controls.Add(this.lblMarginBottom);
            this.grpMargins.Controls.Add(this.nuMarginBottom);
            this.grpMargins.Controls.Add(this.lblMarginLeft);
            this.grpMargins.Controls.Add(this.nuMarginLeft);
            this.grpMargins.Controls.Add(this.lblMarginRight);
            this.grpMargins.Controls.Add(this.nuMarginRight);
            this.grpMargins.Controls.Add(this.chkMirrorMargins);
            this.grpMargins.Controls.Add(this.lblFirstPage);
            this.grpMargins.Controls.Add(this.cbFirstPage);
            this.grpMargins.Location = new System.Drawing.Point(12, 122);
            this.grpMargins.Size = new System.Drawing.Size(436, 104);
            this.grpMargins.TabIndex = 1;
            this.grpMargins.TabStop = false;
            this.grpMargins.Text = "Margins";
            this.grpMargins.Name = "grpMargins";
            // 
            // lblMarginTop
            // 
            this.lblMarginTop.Location = new System.Drawing.Point(10, 20);
            this.lblMarginTop.Size = new System.Drawing.Size(90, 20);
            this.lblMarginTop.TabIndex = 0;
            this.lblMarginTop.Text = "Top:";
            this.lblMarginTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMarginTop.Name = "lblMarginTop";
            // 
            // nuMarginTop
            // 
            this.nuMarginTop.DecimalPlaces = 1;
            this.nuMarginTop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuMarginTop.Location = new System.Drawing.Point(106, 20);
            this.nuMarginTop.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuMarginTop.Size = new System.Drawing.Size(80, 20);
            this.nuMarginTop.TabIndex = 1;
            this.nuMarginTop.Name = "nuMarginTop";
            // 
            // lblMarginBottom
            // 
            this.lblMarginBottom.Location = new System.Drawing.Point(200, 20);
            this.lblMarginBottom.Size = new System.Drawing.Size(70, 20);
            this.lblMarginBottom.TabIndex = 2;
            this.lblMarginBottom.Text = "Bottom:";
            this.lblMarginBottom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMarginBottom.Name = "lblMarginBottom";
            // 
            // nuMarginBottom
            // 
            this.nuMarginBottom.DecimalPlaces = 1;
            this.nuMarginBottom.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuMarginBottom.Location = new System.Drawing.Point(276, 20);
            this.nuMarginBottom.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuMarginBottom.Size = new System.Drawing.Size(80, 20);
            this.nuMarginBottom.TabIndex = 3;
            this.nuMarginBottom.Name = "nuMarginBottom";
            // 
            // lblMarginLeft
            // 
            this.lblMarginLeft.Location = new System.Drawing.Point(10, 46);
            this.lblMarginLeft.Size = new System.Drawing.Size(90, 20);
            this.lblMarginLeft.TabIndex = 4;
            this.lblMarginLeft.Text = Properties.Resources.SASPageSetupDialog_Left;
            this.lblMarginLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMarginLeft.Name = "lblMarginLeft";
            // 
            // nuMarginLeft
            // 
            this.nuMarginLeft.DecimalPlaces = 1;
            this.nuMarginLeft.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuMarginLeft.Location = new System.Drawing.Point(106, 46);
            this.nuMarginLeft.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuMarginLeft.Size = new System.Drawing.Size(80, 20);
            this.nuMarginLeft.TabIndex = 5;
            this.nuMarginLeft.Name = "nuMarginLeft";
            // 
            // lblMarginRight
            // 
            this.lblMarginRight.Location = new System.Drawing.Point(200, 46);
            this.lblMarginRight.Size = new System.Drawing.Size(70, 20);
            this.lblMarginRight.TabIndex = 6;
            this.lblMarginRight.Text = Properties.Resources.SASPageSetupDialog_Right;
            this.lblMarginRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMarginRight.Name = "lblMarginRight";
            // 
            // nuMarginRight
            // 
            this.nuMarginRight.DecimalPlaces = 1;
            this.nuMarginRight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuMarginRight.Location = new System.Drawing.Point(276, 46);
            this.nuMarginRight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuMarginRight.Size = new System.Drawing.Size(80, 20);
            this.nuMarginRight.TabIndex = 7;
            this.nuMarginRight.Name = "nuMarginRight";
            // 
            // chkMirrorMargins
            // 
            this.chkMirrorMargins.Location = new System.Drawing.Point(10, 72);
            this.chkMirrorMargins.Size = new System.Drawing.Size(180, 24);
            this.chkMirrorMargins.TabIndex = 8;
            this.chkMirrorMargins.Text = "Mirror margins";
            this.chkMirrorMargins.UseVisualStyleBackColor = true;
            this.chkMirrorMargins.Name = "chkMirrorMargins";
            this.chkMirrorMargins.CheckedChanged += new System.EventHandler(this.chkMirrorMargins_CheckedChanged);
            // 
            // lblFirstPage
            // 
            this.lblFirstPage.Location = new System.Drawing.Point(200, 74);
            this.lblFirstPage.Size = new System.Drawing.Size(70, 20);
            this.lblFirstPage.TabIndex = 9;
            this.lblFirstPage.Text = "First page:";
            this.lblFirstPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFirstPage.Name = "lblFirstPage";
            // 
            // cbFirstPage
            // 
            this.cbFirstPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFirstPage.FormattingEnabled = true;
            this.cbFirstPage.Location = new System.Drawing.Point(276, 74);
            this.cbFirstPage.Size = new System.Drawing.Size(100, 21);
            this.cbFirstPage.TabIndex = 10;
            this.cbFirstPage.Name = "cbFirstPage";
            // 
            // grpPageNumbers
            // 
            this.grpPageNumbers.Controls.Add(this.lblPageNumberLocation);
            this.grpPageNumbers.Controls.Add(this.cbPageNumberLocation);
            this.grpPageNumbers.Controls.Add(this.lblPageRenumberOption);
            this.grpPageNumbers.Controls.Add(this.cbPageRenumberOption);
            this.grpPageNumbers.Location = new System.Drawing.Point(12, 232);
            this.grpPageNumbers.Size = new System.Drawing.Size(436, 78);
            this.grpPageNumbers.TabIndex = 2;
            this.grpPageNumbers.TabStop = false;
            this.grpPageNumbers.Text = "Page numbers";
            this.grpPageNumbers.Name = "grpPageNumbers";
            // 
            // lblPageNumberLocation
            // 
            this.lblPageNumberLocation.Location = new System.Drawing.Point(10, 20);
            this.lblPageNumberLocation.Size = new System.Drawing.Size(90, 20);
            this.lblPageNumberLocation.TabIndex = 0;
            this.lblPageNumberLocation.Text = "Location:";
            this.lblPageNumberLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPageNumberLocation.Name = "lblPageNumberLocation";
            // 
            // cbPageNumberLocation
            // 
            this.cbPageNumberLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageNumberLocation.FormattingEnabled = true;
            this.cbPageNumberLocation.Location = new System.Drawing.Point(106, 20);
            this.cbPageNumberLocation.Size = new System.Drawing.Size(170, 21);
            this.cbPageNumberLocation.TabIndex = 1;
            this.cbPageNumberLocation.Name = "cbPageNumberLocation";
            // 
            // lblPageRenumberOption
            // 
            this.lblPageRenumberOption.Location = new System.Drawing.Point(10, 46);
            this.lblPageRenumberOption.Size = new System.Drawing.Size(90, 20);
            this.lblPageRenumberOption.TabIndex = 2;
            this.lblPageRenumberOption.Text = "Renumbering:";
            this.lblPageRenumberOption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPageRenumberOption.Name = "lblPageRenumberOption";
            // 
            // cbPageRenumberOption
            // 
            this.cbPageRenumberOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageRenumberOption.FormattingEnabled = true;
            this.cbPageRenumberOption.Location = new System.Drawing.Point(106, 46);
            this.cbPageRenumberOption.Size = new System.Drawing.Size(170, 21);
            this.cbPageRenumberOption.TabIndex = 3;
            this.cbPageRenumberOption.Name = "cbPageRenumberOption";
            // 
            // grpTemplate
            // 
            this.grpTemplate.Controls.Add(this.lblTemplate);
            this.grpTemplate.Controls.Add(this.cbTemplate);
            this.grpTemplate.Location = new System.Drawing.Point(12, 316);
            this.grpTemplate.Size = new System.Drawing.Size(436, 52);
            this.grpTemplate.TabIndex = 3;
            this.grpTemplate.TabStop = false;
            this.grpTemplate.Text = "Template";
            this.grpTemplate.Name = "grpTemplate";
            // 
            // lblTemplate
            // 
            this.lblTemplate.Location = new System.Drawing.Point(10, 20);
            this.lblTemplate.Size = new System.Drawing.Size(90, 20);
            this.lblTemplate.TabIndex = 0;
            this.lblTemplate.Text = "Template:";
            this.lblTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTemplate.Name = "lblTemplate";
            // 
            // cbTemplate
            // 
            this.cbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplate.FormattingEnabled = true;
            this.cbTemplate.Location = new System.Drawing.Point(106, 20);
            this.cbTemplate.Size = new System.Drawing.Size(318, 21);
            this.cbTemplate.TabIndex = 1;
            this.cbTemplate.Name = "cbTemplate";
            this.cbTemplate.SelectedIndexChanged += new System.EventHandler(this.cbTemplate_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(292, 380);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 380);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            // 
            // SASPageSetupDialog
            // 
            this.Controls.Add(this.grpPaper);
            this.Controls.Add(this.grpMargins);
            this.Controls.Add(this.grpPageNumbers);
            this.Controls.Add(this.grpTemplate);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 415);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Page setup";
            this.Name = "SASPageSetupDialog";
            ((System.ComponentModel.ISupportInitialize)(this.nuPageWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuPageHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuMarginRight)).EndInit();
            this.grpPaper.ResumeLayout(false);
            this.grpPaper.PerformLayout();
            this.grpMargins.ResumeLayout(false);
            this.grpMargins.PerformLayout();
            this.grpPageNumbers.ResumeLayout(false);
            this.grpPageNumbers.PerformLayout();
            this.grpTemplate.ResumeLayout(false);
            this.grpTemplate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpPaper;
        private System.Windows.Forms.Label lblPaperSize;
        private System.Windows.Forms.ComboBox cbPaperSize;
        private System.Windows.Forms.Label lblPageWidth;
        private SAS.MeasurementNumericUpDown nuPageWidth;
        private System.Windows.Forms.Label lblPageHeight;
        private SAS.MeasurementNumericUpDown nuPageHeight;
        private System.Windows.Forms.RadioButton rbPortrait;
        private System.Windows.Forms.RadioButton rbLandscape;
        private System.Windows.Forms.GroupBox grpMargins;
        private System.Windows.Forms.Label lblMarginTop;
        private SAS.MeasurementNumericUpDown nuMarginTop;
        private System.Windows.Forms.Label lblMarginBottom;
        private SAS.MeasurementNumericUpDown nuMarginBottom;
        private System.Windows.Forms.Label lblMarginLeft;
        private SAS.MeasurementNumericUpDown nuMarginLeft;
        private System.Windows.Forms.Label lblMarginRight;
        private SAS.MeasurementNumericUpDown nuMarginRight;
        private System.Windows.Forms.CheckBox chkMirrorMargins;
        private System.Windows.Forms.Label lblFirstPage;
        private System.Windows.Forms.ComboBox cbFirstPage;
        private System.Windows.Forms.GroupBox grpPageNumbers;
        private System.Windows.Forms.Label lblPageNumberLocation;
        private System.Windows.Forms.ComboBox cbPageNumberLocation;
        private System.Windows.Forms.Label lblPageRenumberOption;
        private System.Windows.Forms.ComboBox cbPageRenumberOption;
        private System.Windows.Forms.GroupBox grpTemplate;
        private System.Windows.Forms.Label lblTemplate;
        private System.Windows.Forms.ComboBox cbTemplate;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
