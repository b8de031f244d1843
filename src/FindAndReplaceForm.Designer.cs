namespace SAS
{
    partial class FindAndReplaceForm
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabFind = new System.Windows.Forms.TabPage();
            this.tabReplace = new System.Windows.Forms.TabPage();
            this.tabGoToPage = new System.Windows.Forms.TabPage();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.lblFind = new System.Windows.Forms.Label();
            this.txtFind = new System.Windows.Forms.TextBox();
            this.lblReplace = new System.Windows.Forms.Label();
            this.txtReplace = new System.Windows.Forms.TextBox();
            this.chkMatchCase = new System.Windows.Forms.CheckBox();
            this.lblDirection = new System.Windows.Forms.Label();
            this.cbDirection = new System.Windows.Forms.ComboBox();
            this.lblGoToPage = new System.Windows.Forms.Label();
            this.txtGoToPage = new System.Windows.Forms.TextBox();
            this.btnReplaceAll = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.btnGoTo = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabFind.SuspendLayout();
            this.tabReplace.SuspendLayout();
            this.tabGoToPage.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabFind);
            this.tabControl.Controls.Add(this.tabReplace);
            this.tabControl.Controls.Add(this.tabGoToPage);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(400, 150);
            this.tabControl.TabIndex = 0;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabFind
            // 
            this.tabFind.Controls.Add(this.pnlSearch);
            this.tabFind.Location = new System.Drawing.Point(4, 22);
            this.tabFind.Padding = new System.Windows.Forms.Padding(3);
            this.tabFind.Size = new System.Drawing.Size(392, 124);
            this.tabFind.TabIndex = 0;
            this.tabFind.Text = "Find";
            this.tabFind.UseVisualStyleBackColor = true;
            this.tabFind.Name = "tabFind";
            // 
            // tabReplace
            // 
            this.tabReplace.Location = new System.Drawing.Point(4, 22);
            this.tabReplace.Padding = new System.Windows.Forms.Padding(3);
            this.tabReplace.Size = new System.Drawing.Size(392, 124);
            this.tabReplace.TabIndex = 1;
            this.tabReplace.Text = "Replace";
            this.tabReplace.UseVisualStyleBackColor = true;
            this.tabReplace.Name = "tabReplace";
            // 
            // tabGoToPage
            // 
            this.tabGoToPage.Controls.Add(this.lblGoToPage);
            this.tabGoToPage.Controls.Add(this.txtGoToPage);
            this.tabGoToPage.Location = new System.Drawing.Point(4, 22);
            this.tabGoToPage.Padding = new System.Windows.Forms.Padding(3);
            this.tabGoToPage.Size = new System.Drawing.Size(392, 124);
            this.tabGoToPage.TabIndex = 2;
            this.tabGoToPage.Text = "Go to";
            this.tabGoToPage.UseVisualStyleBackColor = true;
            this.tabGoToPage.Name = "tabGoToPage";
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.lblFind);
            this.pnlSearch.Controls.Add(this.txtFind);
            this.pnlSearch.Controls.Add(this.lblReplace);
            this.pnlSearch.Controls.Add(this.txtReplace);
            this.pnlSearch.Controls.Add(this.chkMatchCase);
            this.pnlSearch.Controls.Add(this.lblDirection);
            this.pnlSearch.Controls.Add(this.cbDirection);
            this.pnlSearch.Location = new System.Drawing.Point(6, 6);
            this.pnlSearch.Size = new System.Drawing.Size(380, 110);
            this.pnlSearch.TabIndex = 0;
            this.pnlSearch.Name = "pnlSearch";
            // 
            // lblFind
            // 
            this.lblFind.Location = new System.Drawing.Point(0, 3);
            this.lblFind.Size = new System.Drawing.Size(100, 20);
            this.lblFind.TabIndex = 0;
            this.lblFind.Text = "Find what:";
            this.lblFind.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFind.Name = "lblFind";
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(106, 3);
            this.txtFind.Size = new System.Drawing.Size(270, 20);
            this.txtFind.TabIndex = 1;
            this.txtFind.Name = "txtFind";
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            // 
            // lblReplace
            // 
            this.lblReplace.Location = new System.Drawing.Point(0, 29);
            this.lblReplace.Size = new System.Drawing.Size(100, 20);
            this.lblReplace.TabIndex = 2;
            this.lblReplace.Text = "Replace with:";
            this.lblReplace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblReplace.Name = "lblReplace";
            // 
            // txtReplace
            // 
            this.txtReplace.Location = new System.Drawing.Point(106, 29);
            this.txtReplace.Size = new System.Drawing.Size(270, 20);
            this.txtReplace.TabIndex = 3;
            this.txtReplace.Name = "txtReplace";
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.Location = new System.Drawing.Point(106, 55);
            this.chkMatchCase.Size = new System.Drawing.Size(150, 24);
            this.chkMatchCase.TabIndex = 4;
            this.chkMatchCase.Text = "Match case";
            this.chkMatchCase.UseVisualStyleBackColor = true;
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.CheckedChanged += new System.EventHandler(this.chkMatchCase_CheckedChanged);
            // 
            // lblDirection
            // 
            this.lblDirection.Location = new System.Drawing.Point(0, 84);
            this.lblDirection.Size = new System.Drawing.Size(100, 20);
            this.lblDirection.TabIndex = 5;
            this.lblDirection.Text = "Search:";
            this.lblDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDirection.Name = "lblDirection";
            // 
            // cbDirection
            // 
            this.cbDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDirection.FormattingEnabled = true;
            this.cbDirection.Location = new System.Drawing.Point(106, 84);
            this.cbDirection.Size = new System.Drawing.Size(120, 21);
            this.cbDirection.TabIndex = 6;
            this.cbDirection.Name = "cbDirection";
            this.cbDirection.SelectedIndexChanged += new System.EventHandler(this.cbDirection_SelectedIndexChanged);
            // 
            // lblGoToPage
            // 
            this.lblGoToPage.Location = new System.Drawing.Point(6, 9);
            this.lblGoToPage.Size = new System.Drawing.Size(100, 20);
            this.lblGoToPage.TabIndex = 0;
            this.lblGoToPage.Text = "Page number:";
            this.lblGoToPage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblGoToPage.Name = "lblGoToPage";
            // 
            // txtGoToPage
            // 
            this.txtGoToPage.Location = new System.Drawing.Point(112, 9);
            this.txtGoToPage.Size = new System.Drawing.Size(150, 20);
            this.txtGoToPage.TabIndex = 1;
            this.txtGoToPage.Name = "txtGoToPage";
            // 
            // btnReplaceAll
            // 
            this.btnReplaceAll.Location = new System.Drawing.Point(94, 172);
            this.btnReplaceAll.Size = new System.Drawing.Size(75, 23);
            this.btnReplaceAll.TabIndex = 1;
            this.btnReplaceAll.Text = "Replace all";
            this.btnReplaceAll.UseVisualStyleBackColor = true;
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new System.Drawing.Point(175, 172);
            this.btnReplace.Size = new System.Drawing.Size(75, 23);
            this.btnReplace.TabIndex = 2;
            this.btnReplace.Text = "Replace";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // btnFindNext
            // 
            this.btnFindNext.Location = new System.Drawing.Point(256, 172);
            this.btnFindNext.Size = new System.Drawing.Size(75, 23);
            this.btnFindNext.TabIndex = 3;
            this.btnFindNext.Text = "Find next";
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // btnGoTo
            // 
            this.btnGoTo.Location = new System.Drawing.Point(256, 172);
            this.btnGoTo.Size = new System.Drawing.Size(75, 23);
            this.btnGoTo.TabIndex = 4;
            this.btnGoTo.Text = "Go to";
            this.btnGoTo.UseVisualStyleBackColor = true;
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(337, 172);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FindAndReplaceForm
            // 
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnReplaceAll);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.btnGoTo);
            this.Controls.Add(this.btnClose);
            this.AcceptButton = this.btnFindNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(424, 207);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find and replace";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindAndReplaceForm_FormClosing);
            this.Name = "FindAndReplaceForm";
            this.tabControl.ResumeLayout(false);
            this.tabFind.ResumeLayout(false);
            this.tabFind.PerformLayout();
            this.tabReplace.ResumeLayout(false);
            this.tabReplace.PerformLayout();
            this.tabGoToPage.ResumeLayout(false);
            this.tabGoToPage.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabFind;
        private System.Windows.Forms.TabPage tabReplace;
        private System.Windows.Forms.TabPage tabGoToPage;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.Label lblFind;
        private System.Windows.Forms.TextBox txtFind;
        private System.Windows.Forms.Label lblReplace;
        private System.Windows.Forms.TextBox txtReplace;
        private System.Windows.Forms.CheckBox chkMatchCase;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.ComboBox cbDirection;
        private System.Windows.Forms.Label lblGoToPage;
        private System.Windows.Forms.TextBox txtGoToPage;
        private System.Windows.Forms.Button btnReplaceAll;
        private System.Windows.Forms.Button btnReplace;
        private System.Windows.Forms.Button btnFindNext;
        private System.Windows.Forms.Button btnGoTo;
        private System.Windows.Forms.Button btnClose;
    }
}
