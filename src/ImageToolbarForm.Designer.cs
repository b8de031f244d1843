namespace SAS
{
    partial class ImageToolbarForm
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
            this.components = new System.ComponentModel.Container();
            this.imagePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.folderWatcher = new System.IO.FileSystemWatcher();
            this.reloadTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.folderWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // imagePanel
            // 
            this.imagePanel.AutoScroll = true;
            this.imagePanel.BackColor = System.Drawing.SystemColors.Window;
            this.imagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Padding = new System.Windows.Forms.Padding(5);
            this.imagePanel.TabIndex = 0;
            this.imagePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imagePanel_MouseUp);
            // 
            // folderWatcher
            // 
            this.folderWatcher.IncludeSubdirectories = false;
            this.folderWatcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.Size;
            this.folderWatcher.SynchronizingObject = this;
            this.folderWatcher.Changed += new System.IO.FileSystemEventHandler(this.folderWatcher_Changed);
            this.folderWatcher.Created += new System.IO.FileSystemEventHandler(this.folderWatcher_Changed);
            this.folderWatcher.Deleted += new System.IO.FileSystemEventHandler(this.folderWatcher_Changed);
            this.folderWatcher.Renamed += new System.IO.RenamedEventHandler(this.folderWatcher_Changed);
            // 
            // reloadTimer
            // 
            this.reloadTimer.Interval = 500;
            this.reloadTimer.Tick += new System.EventHandler(this.reloadTimer_Tick);
            // 
            // ImageToolbarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 500);
            this.Controls.Add(this.imagePanel);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((( WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.HideOnClose = true;
            this.Name = "ImageToolbarForm";
            ((System.ComponentModel.ISupportInitialize)(this.folderWatcher)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel imagePanel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.IO.FileSystemWatcher folderWatcher;
        private System.Windows.Forms.Timer reloadTimer;
    }
}
