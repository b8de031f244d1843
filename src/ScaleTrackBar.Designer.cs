namespace SAS
{
    partial class ScaleTrackBar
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackBar = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.increaseButton = new SAS.ScaleButton();
            this.decreaseButton = new SAS.ScaleButton();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar
            // 
            this.trackBar.Location = new System.Drawing.Point(68, 4);
            this.trackBar.Name = "trackBar";
            this.trackBar.Size = new System.Drawing.Size(104, 45);
            this.trackBar.TabIndex = 0;
            this.trackBar.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(23, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 18);
            this.label1.TabIndex = 4;
            this.label1.Text = "100%";
            // 
            // increaseButton
            // 
            this.increaseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.increaseButton.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.increaseButton.Location = new System.Drawing.Point(163, 5);
            this.increaseButton.Margin = new System.Windows.Forms.Padding(0);
            this.increaseButton.Name = "increaseButton";
            this.increaseButton.OffsetY = 0;
            this.increaseButton.OwnerDrawText = "+";
            this.increaseButton.Size = new System.Drawing.Size(16, 16);
            this.increaseButton.TabIndex = 3;
            this.increaseButton.UseVisualStyleBackColor = true;
            this.increaseButton.Click += new System.EventHandler(this.increaseButton_Click);
            // 
            // decreaseButton
            // 
            this.decreaseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.decreaseButton.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.decreaseButton.Location = new System.Drawing.Point(59, 5);
            this.decreaseButton.Margin = new System.Windows.Forms.Padding(0);
            this.decreaseButton.Name = "decreaseButton";
            this.decreaseButton.OffsetY = -2;
            this.decreaseButton.OwnerDrawText = "-";
            this.decreaseButton.Size = new System.Drawing.Size(16, 16);
            this.decreaseButton.TabIndex = 2;
            this.decreaseButton.UseVisualStyleBackColor = true;
            this.decreaseButton.Click += new System.EventHandler(this.decreaseButton_Click);
            // 
            // ScaleTrackBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.increaseButton);
            this.Controls.Add(this.decreaseButton);
            this.Controls.Add(this.trackBar);
            this.Name = "ScaleTrackBar";
            this.Size = new System.Drawing.Size(198, 30);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TrackBar trackBar;
        private ScaleButton decreaseButton;
        private ScaleButton increaseButton;
        private System.Windows.Forms.Label label1;
    }
}
