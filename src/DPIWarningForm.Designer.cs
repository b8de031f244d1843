namespace SAS
{
    partial class DPIWarningForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblPageWidth = new System.Windows.Forms.Label();
            this.nuPageWidth = new SAS.MeasurementNumericUpDown();
            this.lblUnit = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nuPageWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(360, 48);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "The resolution this album was saved with cannot be determined, so its pages may "
                + "show at the wrong size. Enter the real width of its pages.";
            // 
            // lblPageWidth
            // 
            this.lblPageWidth.AutoSize = true;
            this.lblPageWidth.Location = new System.Drawing.Point(12, 72);
            this.lblPageWidth.Name = "lblPageWidth";
            this.lblPageWidth.TabIndex = 1;
            this.lblPageWidth.Text = "Page width:";
            // 
            // nuPageWidth
            // 
            this.nuPageWidth.Location = new System.Drawing.Point(100, 70);
            this.nuPageWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nuPageWidth.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuPageWidth.Name = "nuPageWidth";
            this.nuPageWidth.Size = new System.Drawing.Size(100, 20);
            this.nuPageWidth.TabIndex = 2;
            this.nuPageWidth.ValueChanged += new System.EventHandler(this.nuPageWidth_ValueChanged);
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(206, 72);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.TabIndex = 3;
            this.lblUnit.Text = "mm";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(216, 108);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DPIWarningForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 143);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblPageWidth);
            this.Controls.Add(this.nuPageWidth);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DPIWarningForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Constants.APPLICATION_NAME;
            ((System.ComponentModel.ISupportInitialize)(this.nuPageWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblPageWidth;
        private SAS.MeasurementNumericUpDown nuPageWidth;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
