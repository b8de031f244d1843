namespace SAS
{
    partial class SymbolForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolForm));
            this.cbFontFamily = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbSubset = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlScroll = new System.Windows.Forms.Panel();
            this.pnlSymbol = new SAS.SymbolPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCharacterCode = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlScroll2 = new System.Windows.Forms.Panel();
            this.pnlRecent = new SAS.SymbolPanel();
            this.pnlScroll.SuspendLayout();
            this.pnlScroll2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbFontFamily
            // 
            this.cbFontFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFontFamily.FormattingEnabled = true;
            resources.ApplyResources(this.cbFontFamily, "cbFontFamily");
            this.cbFontFamily.Name = "cbFontFamily";
            this.cbFontFamily.SelectedIndexChanged += new System.EventHandler(this.cbFontFamily_SelectedIndexChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbSubset
            // 
            resources.ApplyResources(this.cbSubset, "cbSubset");
            this.cbSubset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubset.FormattingEnabled = true;
            this.cbSubset.Name = "cbSubset";
            this.cbSubset.SelectedIndexChanged += new System.EventHandler(this.cbSubset_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pnlScroll
            // 
            resources.ApplyResources(this.pnlScroll, "pnlScroll");
            this.pnlScroll.BackColor = System.Drawing.SystemColors.Control;
            this.pnlScroll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlScroll.Controls.Add(this.pnlSymbol);
            this.pnlScroll.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.pnlScroll.Name = "pnlScroll";
            // 
            // pnlSymbol
            // 
            this.pnlSymbol.Active = true;
            this.pnlSymbol.BackColor = System.Drawing.Color.White;
            this.pnlSymbol.FontFamilyName = "Times New Roman";
            resources.ApplyResources(this.pnlSymbol, "pnlSymbol");
            this.pnlSymbol.Name = "pnlSymbol";
            this.pnlSymbol.SelectedIndex = 0;
            this.pnlSymbol.SubSet = null;
            this.pnlSymbol.UnicodeCharacters = null;
            this.pnlSymbol.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlSymbol_MouseDoubleClick);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtCharacterCode
            // 
            this.txtCharacterCode.AcceptsReturn = true;
            resources.ApplyResources(this.txtCharacterCode, "txtCharacterCode");
            this.txtCharacterCode.Name = "txtCharacterCode";
            this.txtCharacterCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCharacterCode_KeyDown);
            this.txtCharacterCode.Leave += new System.EventHandler(this.txtCharacterCode_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnlScroll2
            // 
            resources.ApplyResources(this.pnlScroll2, "pnlScroll2");
            this.pnlScroll2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlScroll2.Controls.Add(this.pnlRecent);
            this.pnlScroll2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.pnlScroll2.Name = "pnlScroll2";
            // 
            // pnlRecent
            // 
            this.pnlRecent.Active = true;
            this.pnlRecent.BackColor = System.Drawing.Color.White;
            this.pnlRecent.FontFamilyName = "Times New Roman";
            this.pnlRecent.ForeColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pnlRecent, "pnlRecent");
            this.pnlRecent.Name = "pnlRecent";
            this.pnlRecent.SelectedIndex = 0;
            this.pnlRecent.SubSet = null;
            this.pnlRecent.UnicodeCharacters = null;
            this.pnlRecent.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlRecent_MouseDoubleClick);
            // 
            // SymbolForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlScroll2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtCharacterCode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pnlScroll);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSubset);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbFontFamily);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolForm";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SymbolForm_KeyDown);
            this.pnlScroll.ResumeLayout(false);
            this.pnlScroll2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox cbFontFamily;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlScroll;
        private SymbolPanel pnlSymbol;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCharacterCode;
        private System.Windows.Forms.Label label4;
        private SymbolPanel pnlRecent;
        private System.Windows.Forms.Panel pnlScroll2;
        private System.Windows.Forms.ComboBox cbSubset;
    }
}
