namespace SAS
{
    partial class CatalogForm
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
            this.filterPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.cbYear = new System.Windows.Forms.ComboBox();
            this.cbColor = new System.Windows.Forms.ComboBox();
            this.cbTheme = new System.Windows.Forms.ComboBox();
            this.cbEmission = new System.Windows.Forms.ComboBox();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.cbCatalog = new System.Windows.Forms.ComboBox();
            this.tbCatalogCode = new System.Windows.Forms.TextBox();
            this.lblItemsFound = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvItems = new System.Windows.Forms.ListView();
            this.thumbnails = new System.Windows.Forms.ImageList(this.components);
            this.lvFields = new System.Windows.Forms.ListView();
            this.columnField = new System.Windows.Forms.ColumnHeader();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.filterPanel.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // filterPanel
            // 
            this.filterPanel.AutoSize = true;
            this.filterPanel.ColumnCount = 2;
            this.filterPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.filterPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.filterPanel.Controls.Add(this.cbCountry, 0, 0);
            this.filterPanel.SetColumnSpan(this.cbCountry, 2);
            this.filterPanel.Controls.Add(this.cbYear, 0, 1);
            this.filterPanel.Controls.Add(this.cbColor, 1, 1);
            this.filterPanel.Controls.Add(this.cbTheme, 0, 2);
            this.filterPanel.SetColumnSpan(this.cbTheme, 2);
            this.filterPanel.Controls.Add(this.cbEmission, 0, 3);
            this.filterPanel.Controls.Add(this.cbFormat, 1, 3);
            this.filterPanel.Controls.Add(this.cbCatalog, 0, 4);
            this.filterPanel.Controls.Add(this.tbCatalogCode, 1, 4);
            this.filterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Padding = new System.Windows.Forms.Padding(2);
            this.filterPanel.RowCount = 5;
            this.filterPanel.TabIndex = 0;
            // 
            // cbCountry
            // 
            this.cbCountry.DisplayMember = "CountryName";
            this.cbCountry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.MaxDropDownItems = 20;
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.TabIndex = 0;
            this.cbCountry.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.filter_Format);
            this.cbCountry.SelectedIndexChanged += new System.EventHandler(this.cbCountry_SelectedIndexChanged);
            // 
            // cbYear
            // 
            this.cbYear.DisplayMember = "YearString";
            this.cbYear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbYear.Name = "cbYear";
            this.cbYear.TabIndex = 1;
            this.cbYear.SelectedIndexChanged += new System.EventHandler(this.filter_SelectedIndexChanged);
            this.cbYear.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbYear_KeyDown);
            // 
            // cbColor
            // 
            this.cbColor.DisplayMember = "ColorName";
            this.cbColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColor.FormattingEnabled = true;
            this.cbColor.Name = "cbColor";
            this.cbColor.TabIndex = 2;
            this.cbColor.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.filter_Format);
            this.cbColor.SelectedIndexChanged += new System.EventHandler(this.filter_SelectedIndexChanged);
            // 
            // cbTheme
            // 
            this.cbTheme.DisplayMember = "ThemeName";
            this.cbTheme.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTheme.FormattingEnabled = true;
            this.cbTheme.MaxDropDownItems = 20;
            this.cbTheme.Name = "cbTheme";
            this.cbTheme.TabIndex = 3;
            this.cbTheme.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.filter_Format);
            this.cbTheme.SelectedIndexChanged += new System.EventHandler(this.filter_SelectedIndexChanged);
            // 
            // cbEmission
            // 
            this.cbEmission.DisplayMember = "Value";
            this.cbEmission.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbEmission.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEmission.MaxDropDownItems = 21;
            this.cbEmission.Name = "cbEmission";
            this.cbEmission.TabIndex = 4;
            this.cbEmission.SelectedIndexChanged += new System.EventHandler(this.filter_SelectedIndexChanged);
            // 
            // cbFormat
            // 
            this.cbFormat.DisplayMember = "Value";
            this.cbFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.MaxDropDownItems = 11;
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.TabIndex = 5;
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.filter_SelectedIndexChanged);
            // 
            // cbCatalog
            // 
            this.cbCatalog.DisplayMember = "CatalogName";
            this.cbCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbCatalog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCatalog.FormattingEnabled = true;
            this.cbCatalog.Name = "cbCatalog";
            this.cbCatalog.TabIndex = 6;
            this.cbCatalog.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.filter_Format);
            // 
            // tbCatalogCode
            // 
            this.tbCatalogCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbCatalogCode.Name = "tbCatalogCode";
            this.tbCatalogCode.TabIndex = 7;
            this.tbCatalogCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCatalogCode_KeyDown);
            // 
            // lblItemsFound
            // 
            this.lblItemsFound.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblItemsFound.Name = "lblItemsFound";
            this.lblItemsFound.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblItemsFound.Size = new System.Drawing.Size(250, 20);
            this.lblItemsFound.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.lvItems);
            this.splitContainer.Panel2.Controls.Add(this.lvFields);
            this.splitContainer.Panel2.Controls.Add(this.pbImage);
            this.splitContainer.Size = new System.Drawing.Size(250, 400);
            this.splitContainer.SplitterDistance = 180;
            this.splitContainer.TabIndex = 2;
            // 
            // lvItems
            // 
            this.lvItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvItems.HideSelection = false;
            this.lvItems.LargeImageList = this.thumbnails;
            this.lvItems.MultiSelect = false;
            this.lvItems.Name = "lvItems";
            this.lvItems.TabIndex = 0;
            this.lvItems.View = System.Windows.Forms.View.LargeIcon;
            this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
            this.lvItems.DoubleClick += new System.EventHandler(this.lvItems_DoubleClick);
            this.lvItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvItems_ItemDrag);
            this.lvItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvItems_MouseUp);
            // 
            // thumbnails
            // 
            this.thumbnails.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.thumbnails.ImageSize = new System.Drawing.Size(64, 64);
            // 
            // lvFields
            // 
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnField, this.columnValue });
            this.lvFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFields.FullRowSelect = true;
            this.lvFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvFields.Name = "lvFields";
            this.lvFields.TabIndex = 1;
            this.lvFields.View = System.Windows.Forms.View.Details;
            // 
            // columnField
            // 
            this.columnField.Width = 90;
            // 
            // columnValue
            // 
            this.columnValue.Width = 160;
            // 
            // pbImage
            // 
            this.pbImage.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(250, 120);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbImage.TabStop = false;
            this.pbImage.DoubleClick += new System.EventHandler(this.lvItems_DoubleClick);
            this.pbImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbImage_MouseDown);
            this.pbImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbImage_MouseMove);
            // 
            // CatalogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 560);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.lblItemsFound);
            this.Controls.Add(this.filterPanel);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((( WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.HideOnClose = true;
            this.Name = "CatalogForm";
            this.VisibleChanged += new System.EventHandler(this.CatalogForm_VisibleChanged);
            this.filterPanel.ResumeLayout(false);
            this.filterPanel.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel filterPanel;
        internal System.Windows.Forms.ComboBox cbCountry;
        internal System.Windows.Forms.ComboBox cbYear;
        private System.Windows.Forms.ComboBox cbColor;
        private System.Windows.Forms.ComboBox cbTheme;
        private System.Windows.Forms.ComboBox cbEmission;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.ComboBox cbCatalog;
        private System.Windows.Forms.TextBox tbCatalogCode;
        private System.Windows.Forms.Label lblItemsFound;
        private System.Windows.Forms.SplitContainer splitContainer;
        internal System.Windows.Forms.ListView lvItems;
        private System.Windows.Forms.ImageList thumbnails;
        private System.Windows.Forms.ListView lvFields;
        private System.Windows.Forms.ColumnHeader columnField;
        private System.Windows.Forms.ColumnHeader columnValue;
        private System.Windows.Forms.PictureBox pbImage;
    }
}
