namespace SAS
{
    partial class ScanAndAnalyseForm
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
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.openButton = new System.Windows.Forms.Button();
            this.analyseButton = new System.Windows.Forms.Button();
            this.addToPageButton = new System.Windows.Forms.Button();
            this.perforationLabel = new System.Windows.Forms.Label();
            this.perforationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.grayscaleCheckBox = new System.Windows.Forms.CheckBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.scanAndAnalyseControl = new SAS.ScanAndAnalyseControl();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.perforationNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.AutoSize = true;
            this.buttonPanel.Controls.Add(this.openButton);
            this.buttonPanel.Controls.Add(this.analyseButton);
            this.buttonPanel.Controls.Add(this.addToPageButton);
            this.buttonPanel.Controls.Add(this.perforationLabel);
            this.buttonPanel.Controls.Add(this.perforationNumericUpDown);
            this.buttonPanel.Controls.Add(this.grayscaleCheckBox);
            this.buttonPanel.Controls.Add(this.helpButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(3);
            this.buttonPanel.TabIndex = 0;
            // 
            // openButton
            // 
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(90, 25);
            this.openButton.TabIndex = 0;
            this.openButton.Text = "Open...";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // analyseButton
            // 
            this.analyseButton.Name = "analyseButton";
            this.analyseButton.Size = new System.Drawing.Size(90, 25);
            this.analyseButton.TabIndex = 1;
            this.analyseButton.Text = "Analyse";
            this.analyseButton.Click += new System.EventHandler(this.analyseButton_Click);
            // 
            // addToPageButton
            // 
            this.addToPageButton.Name = "addToPageButton";
            this.addToPageButton.Size = new System.Drawing.Size(110, 25);
            this.addToPageButton.TabIndex = 2;
            this.addToPageButton.Text = "Add to page";
            this.addToPageButton.Click += new System.EventHandler(this.addToPageButton_Click);
            // 
            // perforationLabel
            // 
            this.perforationLabel.Margin = new System.Windows.Forms.Padding(15, 8, 0, 0);
            this.perforationLabel.Name = "perforationLabel";
            this.perforationLabel.AutoSize = true;
            this.perforationLabel.Text = "Perforation (mm):";
            // 
            // perforationNumericUpDown
            // 
            this.perforationNumericUpDown.DecimalPlaces = 1;
            this.perforationNumericUpDown.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.perforationNumericUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.perforationNumericUpDown.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.perforationNumericUpDown.Name = "perforationNumericUpDown";
            this.perforationNumericUpDown.Size = new System.Drawing.Size(55, 20);
            this.perforationNumericUpDown.TabIndex = 3;
            // 
            // grayscaleCheckBox
            // 
            this.grayscaleCheckBox.AutoSize = true;
            this.grayscaleCheckBox.Margin = new System.Windows.Forms.Padding(10, 6, 3, 3);
            this.grayscaleCheckBox.Name = "grayscaleCheckBox";
            this.grayscaleCheckBox.TabIndex = 4;
            this.grayscaleCheckBox.Text = "Greyscale";
            // 
            // helpButton
            // 
            this.helpButton.Margin = new System.Windows.Forms.Padding(15, 3, 3, 3);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(75, 25);
            this.helpButton.TabIndex = 5;
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Padding = new System.Windows.Forms.Padding(3);
            this.statusLabel.Size = new System.Drawing.Size(800, 22);
            // 
            // scanAndAnalyseControl
            // 
            this.scanAndAnalyseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scanAndAnalyseControl.Name = "scanAndAnalyseControl";
            this.scanAndAnalyseControl.TabIndex = 6;
            // 
            // ScanAndAnalyseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 520);
            this.Controls.Add(this.scanAndAnalyseControl);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.Name = "ScanAndAnalyseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.perforationNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.Button analyseButton;
        private System.Windows.Forms.Button addToPageButton;
        private System.Windows.Forms.Label perforationLabel;
        private System.Windows.Forms.NumericUpDown perforationNumericUpDown;
        private System.Windows.Forms.CheckBox grayscaleCheckBox;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Label statusLabel;
        private ScanAndAnalyseControl scanAndAnalyseControl;
    }
}
