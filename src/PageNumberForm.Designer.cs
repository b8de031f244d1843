namespace SAS
{
    partial class PageNumberForm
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
            this.lblPageNumber = new System.Windows.Forms.Label();
            this.txtPageNumber = new System.Windows.Forms.TextBox();
            this.chkSkipRenumbering = new System.Windows.Forms.CheckBox();
            this.chkShowPageNumber = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPageNumber
            // 
            this.lblPageNumber.Location = new System.Drawing.Point(12, 15);
            this.lblPageNumber.Size = new System.Drawing.Size(100, 21);
            this.lblPageNumber.TabIndex = 0;
            this.lblPageNumber.Text = "Page number:";
            this.lblPageNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPageNumber.Name = "lblPageNumber";
            // 
            // txtPageNumber
            // 
            this.txtPageNumber.Location = new System.Drawing.Point(118, 15);
            this.txtPageNumber.Size = new System.Drawing.Size(150, 20);
            this.txtPageNumber.TabIndex = 1;
            this.txtPageNumber.Name = "txtPageNumber";
            // 
            // chkSkipRenumbering
            // 
            this.chkSkipRenumbering.Location = new System.Drawing.Point(12, 45);
            this.chkSkipRenumbering.Size = new System.Drawing.Size(256, 24);
            this.chkSkipRenumbering.TabIndex = 2;
            this.chkSkipRenumbering.Text = "Skip this page when renumbering";
            this.chkSkipRenumbering.UseVisualStyleBackColor = true;
            this.chkSkipRenumbering.Name = "chkSkipRenumbering";
            // 
            // chkShowPageNumber
            // 
            this.chkShowPageNumber.Location = new System.Drawing.Point(12, 72);
            this.chkShowPageNumber.Size = new System.Drawing.Size(256, 24);
            this.chkShowPageNumber.TabIndex = 3;
            this.chkShowPageNumber.Text = "Show the page number";
            this.chkShowPageNumber.UseVisualStyleBackColor = true;
            this.chkShowPageNumber.Name = "chkShowPageNumber";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(112, 108);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(193, 108);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            // 
            // PageNumberForm
            // 
            this.Controls.Add(this.lblPageNumber);
            this.Controls.Add(this.txtPageNumber);
            this.Controls.Add(this.chkSkipRenumbering);
            this.Controls.Add(this.chkShowPageNumber);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 143);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Page number";
            this.Name = "PageNumberForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPageNumber;
        private System.Windows.Forms.TextBox txtPageNumber;
        private System.Windows.Forms.CheckBox chkSkipRenumbering;
        private System.Windows.Forms.CheckBox chkShowPageNumber;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
