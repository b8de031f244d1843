namespace SAS {
    partial class MouseHandle {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseHandle_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MouseHandle_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
