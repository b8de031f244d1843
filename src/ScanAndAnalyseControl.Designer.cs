namespace SAS
{
    partial class ScanAndAnalyseControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.sheetPictureBox = new System.Windows.Forms.PictureBox();
            this.itemsPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.sheetPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // sheetPictureBox
            // 
            this.sheetPictureBox.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.sheetPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sheetPictureBox.Name = "sheetPictureBox";
            this.sheetPictureBox.TabIndex = 0;
            this.sheetPictureBox.TabStop = false;
            this.sheetPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.sheetPictureBox_Paint);
            this.sheetPictureBox.Resize += new System.EventHandler(this.sheetPictureBox_Resize);
            // 
            // itemsPanel
            // 
            this.itemsPanel.AutoScroll = true;
            this.itemsPanel.BackColor = System.Drawing.SystemColors.Window;
            this.itemsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.itemsPanel.Name = "itemsPanel";
            this.itemsPanel.Padding = new System.Windows.Forms.Padding(3);
            this.itemsPanel.Width = 250;
            this.itemsPanel.TabIndex = 1;
            // 
            // ScanAndAnalyseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sheetPictureBox);
            this.Controls.Add(this.itemsPanel);
            this.Name = "ScanAndAnalyseControl";
            this.Size = new System.Drawing.Size(700, 450);
            ((System.ComponentModel.ISupportInitialize)(this.sheetPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox sheetPictureBox;
        private System.Windows.Forms.FlowLayoutPanel itemsPanel;
    }
}
