namespace SAS
{
    partial class AlbumPropertiesForm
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblCreated = new System.Windows.Forms.Label();
            this.lblCreatedValue = new System.Windows.Forms.Label();
            this.lblPrinted = new System.Windows.Forms.Label();
            this.lblPrintedValue = new System.Windows.Forms.Label();
            this.lblLastSavedBy = new System.Windows.Forms.Label();
            this.lblLastSavedByValue = new System.Windows.Forms.Label();
            this.lblRevision = new System.Windows.Forms.Label();
            this.lblRevisionValue = new System.Windows.Forms.Label();
            this.lblEditingTime = new System.Windows.Forms.Label();
            this.lblEditingTimeValue = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Size = new System.Drawing.Size(110, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title:";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Name = "lblTitle";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(128, 12);
            this.txtTitle.Size = new System.Drawing.Size(260, 20);
            this.txtTitle.TabIndex = 1;
            this.txtTitle.Name = "txtTitle";
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new System.Drawing.Point(12, 38);
            this.lblSubject.Size = new System.Drawing.Size(110, 20);
            this.lblSubject.TabIndex = 2;
            this.lblSubject.Text = "Subject:";
            this.lblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSubject.Name = "lblSubject";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(128, 38);
            this.txtSubject.Size = new System.Drawing.Size(260, 20);
            this.txtSubject.TabIndex = 3;
            this.txtSubject.Name = "txtSubject";
            // 
            // lblAuthor
            // 
            this.lblAuthor.Location = new System.Drawing.Point(12, 64);
            this.lblAuthor.Size = new System.Drawing.Size(110, 20);
            this.lblAuthor.TabIndex = 4;
            this.lblAuthor.Text = "Author:";
            this.lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAuthor.Name = "lblAuthor";
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new System.Drawing.Point(128, 64);
            this.txtAuthor.Size = new System.Drawing.Size(260, 20);
            this.txtAuthor.TabIndex = 5;
            this.txtAuthor.Name = "txtAuthor";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 90);
            this.lblDescription.Size = new System.Drawing.Size(110, 20);
            this.lblDescription.TabIndex = 6;
            this.lblDescription.Text = "Description:";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDescription.Name = "lblDescription";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(128, 90);
            this.txtDescription.Size = new System.Drawing.Size(260, 70);
            this.txtDescription.TabIndex = 7;
            this.txtDescription.Multiline = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Name = "txtDescription";
            // 
            // lblCreated
            // 
            this.lblCreated.Location = new System.Drawing.Point(12, 172);
            this.lblCreated.Size = new System.Drawing.Size(110, 20);
            this.lblCreated.TabIndex = 8;
            this.lblCreated.Text = "Created:";
            this.lblCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCreated.Name = "lblCreated";
            // 
            // lblCreatedValue
            // 
            this.lblCreatedValue.Location = new System.Drawing.Point(128, 172);
            this.lblCreatedValue.Size = new System.Drawing.Size(260, 20);
            this.lblCreatedValue.TabIndex = 9;
            this.lblCreatedValue.Text = "";
            this.lblCreatedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCreatedValue.Name = "lblCreatedValue";
            // 
            // lblPrinted
            // 
            this.lblPrinted.Location = new System.Drawing.Point(12, 196);
            this.lblPrinted.Size = new System.Drawing.Size(110, 20);
            this.lblPrinted.TabIndex = 10;
            this.lblPrinted.Text = "Last printed:";
            this.lblPrinted.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrinted.Name = "lblPrinted";
            // 
            // lblPrintedValue
            // 
            this.lblPrintedValue.Location = new System.Drawing.Point(128, 196);
            this.lblPrintedValue.Size = new System.Drawing.Size(260, 20);
            this.lblPrintedValue.TabIndex = 11;
            this.lblPrintedValue.Text = "";
            this.lblPrintedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrintedValue.Name = "lblPrintedValue";
            // 
            // lblLastSavedBy
            // 
            this.lblLastSavedBy.Location = new System.Drawing.Point(12, 220);
            this.lblLastSavedBy.Size = new System.Drawing.Size(110, 20);
            this.lblLastSavedBy.TabIndex = 12;
            this.lblLastSavedBy.Text = "Last saved by:";
            this.lblLastSavedBy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLastSavedBy.Name = "lblLastSavedBy";
            // 
            // lblLastSavedByValue
            // 
            this.lblLastSavedByValue.Location = new System.Drawing.Point(128, 220);
            this.lblLastSavedByValue.Size = new System.Drawing.Size(260, 20);
            this.lblLastSavedByValue.TabIndex = 13;
            this.lblLastSavedByValue.Text = "";
            this.lblLastSavedByValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLastSavedByValue.Name = "lblLastSavedByValue";
            // 
            // lblRevision
            // 
            this.lblRevision.Location = new System.Drawing.Point(12, 244);
            this.lblRevision.Size = new System.Drawing.Size(110, 20);
            this.lblRevision.TabIndex = 14;
            this.lblRevision.Text = "Revision number:";
            this.lblRevision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRevision.Name = "lblRevision";
            // 
            // lblRevisionValue
            // 
            this.lblRevisionValue.Location = new System.Drawing.Point(128, 244);
            this.lblRevisionValue.Size = new System.Drawing.Size(260, 20);
            this.lblRevisionValue.TabIndex = 15;
            this.lblRevisionValue.Text = "";
            this.lblRevisionValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRevisionValue.Name = "lblRevisionValue";
            // 
            // lblEditingTime
            // 
            this.lblEditingTime.Location = new System.Drawing.Point(12, 268);
            this.lblEditingTime.Size = new System.Drawing.Size(110, 20);
            this.lblEditingTime.TabIndex = 16;
            this.lblEditingTime.Text = "Total editing time:";
            this.lblEditingTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblEditingTime.Name = "lblEditingTime";
            // 
            // lblEditingTimeValue
            // 
            this.lblEditingTimeValue.Location = new System.Drawing.Point(128, 268);
            this.lblEditingTimeValue.Size = new System.Drawing.Size(260, 20);
            this.lblEditingTimeValue.TabIndex = 17;
            this.lblEditingTimeValue.Text = "";
            this.lblEditingTimeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblEditingTimeValue.Name = "lblEditingTimeValue";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(232, 300);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 300);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            // 
            // AlbumPropertiesForm
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblCreated);
            this.Controls.Add(this.lblCreatedValue);
            this.Controls.Add(this.lblPrinted);
            this.Controls.Add(this.lblPrintedValue);
            this.Controls.Add(this.lblLastSavedBy);
            this.Controls.Add(this.lblLastSavedByValue);
            this.Controls.Add(this.lblRevision);
            this.Controls.Add(this.lblRevisionValue);
            this.Controls.Add(this.lblEditingTime);
            this.Controls.Add(this.lblEditingTimeValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 335);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Album properties";
            this.Name = "AlbumPropertiesForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblCreated;
        private System.Windows.Forms.Label lblCreatedValue;
        private System.Windows.Forms.Label lblPrinted;
        private System.Windows.Forms.Label lblPrintedValue;
        private System.Windows.Forms.Label lblLastSavedBy;
        private System.Windows.Forms.Label lblLastSavedByValue;
        private System.Windows.Forms.Label lblRevision;
        private System.Windows.Forms.Label lblRevisionValue;
        private System.Windows.Forms.Label lblEditingTime;
        private System.Windows.Forms.Label lblEditingTimeValue;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
