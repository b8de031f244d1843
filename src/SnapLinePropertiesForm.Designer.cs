namespace SAS
{
    partial class SnapLinePropertiesForm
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
            this.components = new System.ComponentModel.Container();
            this.grpHorz = new System.Windows.Forms.GroupBox();
            this.lbHorz = new System.Windows.Forms.ListBox();
            this.nuHorz = new SAS.MeasurementNumericUpDown();
            this.btnAddHorz = new System.Windows.Forms.Button();
            this.btnChangeHorz = new System.Windows.Forms.Button();
            this.btnRemoveHorz = new System.Windows.Forms.Button();
            this.btnClearHorz = new System.Windows.Forms.Button();
            this.grpVert = new System.Windows.Forms.GroupBox();
            this.lbVert = new System.Windows.Forms.ListBox();
            this.nuVert = new SAS.MeasurementNumericUpDown();
            this.btnAddVert = new System.Windows.Forms.Button();
            this.btnChangeVert = new System.Windows.Forms.Button();
            this.btnRemoveVert = new System.Windows.Forms.Button();
            this.btnClearVert = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpHorz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuHorz)).BeginInit();
            this.grpVert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuVert)).BeginInit();
            this.SuspendLayout();
            // 
            // grpHorz
            // 
            this.grpHorz.Controls.Add(this.lbHorz);
            this.grpHorz.Controls.Add(this.nuHorz);
            this.grpHorz.Controls.Add(this.btnAddHorz);
            this.grpHorz.Controls.Add(this.btnChangeHorz);
            this.grpHorz.Controls.Add(this.btnRemoveHorz);
            this.grpHorz.Controls.Add(this.btnClearHorz);
            this.grpHorz.Location = new System.Drawing.Point(12, 12);
            this.grpHorz.Size = new System.Drawing.Size(220, 230);
            this.grpHorz.TabIndex = 0;
            this.grpHorz.TabStop = false;
            this.grpHorz.Text = "Horizontal snap lines";
            this.grpHorz.Name = "grpHorz";
            // 
            // lbHorz
            // 
            this.lbHorz.FormattingEnabled = true;
            this.lbHorz.IntegralHeight = false;
            this.lbHorz.Location = new System.Drawing.Point(10, 20);
            this.lbHorz.Size = new System.Drawing.Size(110, 200);
            this.lbHorz.TabIndex = 0;
            this.lbHorz.Name = "lbHorz";
            this.lbHorz.SelectedIndexChanged += new System.EventHandler(this.lbHorz_SelectedIndexChanged);
            // 
            // nuHorz
            // 
            this.nuHorz.DecimalPlaces = 1;
            this.nuHorz.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuHorz.Location = new System.Drawing.Point(128, 20);
            this.nuHorz.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuHorz.Size = new System.Drawing.Size(82, 20);
            this.nuHorz.TabIndex = 1;
            this.nuHorz.Name = "nuHorz";
            // 
            // btnAddHorz
            // 
            this.btnAddHorz.Location = new System.Drawing.Point(128, 50);
            this.btnAddHorz.Size = new System.Drawing.Size(82, 23);
            this.btnAddHorz.TabIndex = 2;
            this.btnAddHorz.Text = "Add";
            this.btnAddHorz.UseVisualStyleBackColor = true;
            this.btnAddHorz.Name = "btnAddHorz";
            this.btnAddHorz.Click += new System.EventHandler(this.btnAddHorz_Click);
            // 
            // btnChangeHorz
            // 
            this.btnChangeHorz.Location = new System.Drawing.Point(128, 79);
            this.btnChangeHorz.Size = new System.Drawing.Size(82, 23);
            this.btnChangeHorz.TabIndex = 3;
            this.btnChangeHorz.Text = "Change";
            this.btnChangeHorz.UseVisualStyleBackColor = true;
            this.btnChangeHorz.Name = "btnChangeHorz";
            this.btnChangeHorz.Click += new System.EventHandler(this.btnChangeHorz_Click);
            // 
            // btnRemoveHorz
            // 
            this.btnRemoveHorz.Location = new System.Drawing.Point(128, 108);
            this.btnRemoveHorz.Size = new System.Drawing.Size(82, 23);
            this.btnRemoveHorz.TabIndex = 4;
            this.btnRemoveHorz.Text = "Remove";
            this.btnRemoveHorz.UseVisualStyleBackColor = true;
            this.btnRemoveHorz.Name = "btnRemoveHorz";
            this.btnRemoveHorz.Click += new System.EventHandler(this.btnRemoveHorz_Click);
            // 
            // btnClearHorz
            // 
            this.btnClearHorz.Location = new System.Drawing.Point(128, 137);
            this.btnClearHorz.Size = new System.Drawing.Size(82, 23);
            this.btnClearHorz.TabIndex = 5;
            this.btnClearHorz.Text = "Clear";
            this.btnClearHorz.UseVisualStyleBackColor = true;
            this.btnClearHorz.Name = "btnClearHorz";
            this.btnClearHorz.Click += new System.EventHandler(this.btnClearHorz_Click);
            // 
            // grpVert
            // 
            this.grpVert.Controls.Add(this.lbVert);
            this.grpVert.Controls.Add(this.nuVert);
            this.grpVert.Controls.Add(this.btnAddVert);
            this.grpVert.Controls.Add(this.btnChangeVert);
            this.grpVert.Controls.Add(this.btnRemoveVert);
            this.grpVert.Controls.Add(this.btnClearVert);
            this.grpVert.Location = new System.Drawing.Point(240, 12);
            this.grpVert.Size = new System.Drawing.Size(220, 230);
            this.grpVert.TabIndex = 1;
            this.grpVert.TabStop = false;
            this.grpVert.Text = "Vertical snap lines";
            this.grpVert.Name = "grpVert";
            // 
            // lbVert
            // 
            this.lbVert.FormattingEnabled = true;
            this.lbVert.IntegralHeight = false;
            this.lbVert.Location = new System.Drawing.Point(10, 20);
            this.lbVert.Size = new System.Drawing.Size(110, 200);
            this.lbVert.TabIndex = 0;
            this.lbVert.Name = "lbVert";
            this.lbVert.SelectedIndexChanged += new System.EventHandler(this.lbVert_SelectedIndexChanged);
            // 
            // nuVert
            // 
            this.nuVert.DecimalPlaces = 1;
            this.nuVert.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nuVert.Location = new System.Drawing.Point(128, 20);
            this.nuVert.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuVert.Size = new System.Drawing.Size(82, 20);
            this.nuVert.TabIndex = 1;
            this.nuVert.Name = "nuVert";
            // 
            // btnAddVert
            // 
            this.btnAddVert.Location = new System.Drawing.Point(128, 50);
            this.btnAddVert.Size = new System.Drawing.Size(82, 23);
            this.btnAddVert.TabIndex = 2;
            this.btnAddVert.Text = "Add";
            this.btnAddVert.UseVisualStyleBackColor = true;
            this.btnAddVert.Name = "btnAddVert";
            this.btnAddVert.Click += new System.EventHandler(this.btnAddVert_Click);
            // 
            // btnChangeVert
            // 
            this.btnChangeVert.Location = new System.Drawing.Point(128, 79);
            this.btnChangeVert.Size = new System.Drawing.Size(82, 23);
            this.btnChangeVert.TabIndex = 3;
            this.btnChangeVert.Text = "Change";
            this.btnChangeVert.UseVisualStyleBackColor = true;
            this.btnChangeVert.Name = "btnChangeVert";
            this.btnChangeVert.Click += new System.EventHandler(this.btnChangeVert_Click);
            // 
            // btnRemoveVert
            // 
            this.btnRemoveVert.Location = new System.Drawing.Point(128, 108);
            this.btnRemoveVert.Size = new System.Drawing.Size(82, 23);
            this.btnRemoveVert.TabIndex = 4;
            this.btnRemoveVert.Text = "Remove";
            this.btnRemoveVert.UseVisualStyleBackColor = true;
            this.btnRemoveVert.Name = "btnRemoveVert";
            this.btnRemoveVert.Click += new System.EventHandler(this.btnRemoveVert_Click);
            // 
            // btnClearVert
            // 
            this.btnClearVert.Location = new System.Drawing.Point(128, 137);
            this.btnClearVert.Size = new System.Drawing.Size(82, 23);
            this.btnClearVert.TabIndex = 5;
            this.btnClearVert.Text = "Clear";
            this.btnClearVert.UseVisualStyleBackColor = true;
            this.btnClearVert.Name = "btnClearVert";
            this.btnClearVert.Click += new System.EventHandler(this.btnClearVert_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(296, 254);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(377, 254);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            // 
            // SnapLinePropertiesForm
            // 
            this.Controls.Add(this.grpHorz);
            this.Controls.Add(this.grpVert);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(464, 289);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Snap line properties";
            this.Name = "SnapLinePropertiesForm";
            ((System.ComponentModel.ISupportInitialize)(this.nuHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuVert)).EndInit();
            this.grpHorz.ResumeLayout(false);
            this.grpHorz.PerformLayout();
            this.grpVert.ResumeLayout(false);
            this.grpVert.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpHorz;
        private System.Windows.Forms.ListBox lbHorz;
        private SAS.MeasurementNumericUpDown nuHorz;
        private System.Windows.Forms.Button btnAddHorz;
        private System.Windows.Forms.Button btnChangeHorz;
        private System.Windows.Forms.Button btnRemoveHorz;
        private System.Windows.Forms.Button btnClearHorz;
        private System.Windows.Forms.GroupBox grpVert;
        private System.Windows.Forms.ListBox lbVert;
        private SAS.MeasurementNumericUpDown nuVert;
        private System.Windows.Forms.Button btnAddVert;
        private System.Windows.Forms.Button btnChangeVert;
        private System.Windows.Forms.Button btnRemoveVert;
        private System.Windows.Forms.Button btnClearVert;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
