namespace SAS
{
    partial class LayoutWizardForm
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
            this.lblNumber = new System.Windows.Forms.Label();
            this.nuNumber = new System.Windows.Forms.NumericUpDown();
            this.lblStampType = new System.Windows.Forms.Label();
            this.cbStampType = new System.Windows.Forms.ComboBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.nuWidth = new SAS.MeasurementNumericUpDown();
            this.lblHeight = new System.Windows.Forms.Label();
            this.nuHeight = new SAS.MeasurementNumericUpDown();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblGroups = new System.Windows.Forms.Label();
            this.lbGroups = new System.Windows.Forms.ListBox();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.btnRemoveGroup = new System.Windows.Forms.Button();
            this.btnClearGroups = new System.Windows.Forms.Button();
            this.btnMoveGroupUp = new System.Windows.Forms.Button();
            this.btnMoveGroupDown = new System.Windows.Forms.Button();
            this.lblFrames = new System.Windows.Forms.Label();
            this.lbFrames = new System.Windows.Forms.ListBox();
            this.btnAddFrame = new System.Windows.Forms.Button();
            this.btnReplaceFrame = new System.Windows.Forms.Button();
            this.btnRemoveFrame = new System.Windows.Forms.Button();
            this.btnClearFrames = new System.Windows.Forms.Button();
            this.btnMoveFramesUp = new System.Windows.Forms.Button();
            this.btnMoveFramesDown = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.gbLayoutMethod = new System.Windows.Forms.GroupBox();
            this.rbPreserveRows = new System.Windows.Forms.RadioButton();
            this.rbSplitRows = new System.Windows.Forms.RadioButton();
            this.rbMinimizeRows = new System.Windows.Forms.RadioButton();
            this.gbAlignment = new System.Windows.Forms.GroupBox();
            this.lblHorzAlignmentRow = new System.Windows.Forms.Label();
            this.cbHorzAlignmentRow = new System.Windows.Forms.ComboBox();
            this.lblVertAlignmentRow = new System.Windows.Forms.Label();
            this.cbVertAlignmentRow = new System.Windows.Forms.ComboBox();
            this.lblHorzAlignmentGroup = new System.Windows.Forms.Label();
            this.cbHorzAlignmentGroup = new System.Windows.Forms.ComboBox();
            this.lblVertAlignmentGroup = new System.Windows.Forms.Label();
            this.cbVertAlignmentGroup = new System.Windows.Forms.ComboBox();
            this.cbxBelowTitleOnly = new System.Windows.Forms.CheckBox();
            this.gbDistances = new System.Windows.Forms.GroupBox();
            this.lblHorizontal = new System.Windows.Forms.Label();
            this.lblVertical = new System.Windows.Forms.Label();
            this.lblDistanceUnit = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.nuBorderHorz = new SAS.MeasurementNumericUpDown();
            this.nuBorderVert = new SAS.MeasurementNumericUpDown();
            this.lblGroupsDistance = new System.Windows.Forms.Label();
            this.nuGroupsHorz = new SAS.MeasurementNumericUpDown();
            this.nuGroupsVert = new SAS.MeasurementNumericUpDown();
            this.lblStamps = new System.Windows.Forms.Label();
            this.nuStampsHorz = new SAS.MeasurementNumericUpDown();
            this.nuStampsVert = new SAS.MeasurementNumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOptions.SuspendLayout();
            this.gbLayoutMethod.SuspendLayout();
            this.gbAlignment.SuspendLayout();
            this.gbDistances.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuBorderHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuBorderVert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuGroupsHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuGroupsVert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuStampsHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuStampsVert)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNumber
            // 
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(12, 12);
            this.lblNumber.TabIndex = 1;
            this.lblNumber.Text = "Number:";
            this.lblNumber.Name = "lblNumber";
            // 
            // nuNumber
            // 
            this.nuNumber.Location = new System.Drawing.Point(12, 30);
            this.nuNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nuNumber.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nuNumber.Size = new System.Drawing.Size(60, 20);
            this.nuNumber.TabIndex = 2;
            this.nuNumber.Name = "nuNumber";
            // 
            // lblStampType
            // 
            this.lblStampType.AutoSize = true;
            this.lblStampType.Location = new System.Drawing.Point(84, 12);
            this.lblStampType.TabIndex = 3;
            this.lblStampType.Text = "Stamp type:";
            this.lblStampType.Name = "lblStampType";
            // 
            // cbStampType
            // 
            this.cbStampType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStampType.Location = new System.Drawing.Point(84, 29);
            this.cbStampType.Size = new System.Drawing.Size(110, 21);
            this.cbStampType.TabIndex = 4;
            this.cbStampType.Name = "cbStampType";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(206, 12);
            this.lblWidth.TabIndex = 5;
            this.lblWidth.Text = "Frame width:";
            this.lblWidth.Name = "lblWidth";
            // 
            // nuWidth
            // 
            this.nuWidth.Location = new System.Drawing.Point(206, 30);
            this.nuWidth.DecimalPlaces = 1;
            this.nuWidth.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuWidth.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuWidth.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nuWidth.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.nuWidth.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuWidth.Size = new System.Drawing.Size(80, 20);
            this.nuWidth.TabIndex = 6;
            this.nuWidth.Name = "nuWidth";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(298, 12);
            this.lblHeight.TabIndex = 7;
            this.lblHeight.Text = "Frame height:";
            this.lblHeight.Name = "lblHeight";
            // 
            // nuHeight
            // 
            this.nuHeight.Location = new System.Drawing.Point(298, 30);
            this.nuHeight.DecimalPlaces = 1;
            this.nuHeight.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuHeight.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuHeight.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nuHeight.Value = new decimal(new int[] { 25, 0, 0, 0 });
            this.nuHeight.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuHeight.Size = new System.Drawing.Size(80, 20);
            this.nuHeight.TabIndex = 8;
            this.nuHeight.Name = "nuHeight";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(384, 33);
            this.lblUnit.TabIndex = 9;
            this.lblUnit.Text = "mm";
            this.lblUnit.Name = "lblUnit";
            // 
            // lblGroups
            // 
            this.lblGroups.AutoSize = true;
            this.lblGroups.Location = new System.Drawing.Point(12, 64);
            this.lblGroups.TabIndex = 10;
            this.lblGroups.Text = "Groups:";
            this.lblGroups.Name = "lblGroups";
            // 
            // lbGroups
            // 
            this.lbGroups.IntegralHeight = false;
            this.lbGroups.Location = new System.Drawing.Point(12, 82);
            this.lbGroups.Size = new System.Drawing.Size(150, 240);
            this.lbGroups.TabIndex = 11;
            this.lbGroups.Name = "lbGroups";
            this.lbGroups.SelectedIndexChanged += new System.EventHandler(this.lbGroups_SelectedIndexChanged);
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Location = new System.Drawing.Point(168, 82);
            this.btnAddGroup.Size = new System.Drawing.Size(75, 23);
            this.btnAddGroup.TabIndex = 12;
            this.btnAddGroup.Text = "Add";
            this.btnAddGroup.UseVisualStyleBackColor = true;
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
            // 
            // btnRemoveGroup
            // 
            this.btnRemoveGroup.Location = new System.Drawing.Point(168, 111);
            this.btnRemoveGroup.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveGroup.TabIndex = 13;
            this.btnRemoveGroup.Text = "Remove";
            this.btnRemoveGroup.UseVisualStyleBackColor = true;
            this.btnRemoveGroup.Name = "btnRemoveGroup";
            this.btnRemoveGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
            // 
            // btnClearGroups
            // 
            this.btnClearGroups.Location = new System.Drawing.Point(168, 140);
            this.btnClearGroups.Size = new System.Drawing.Size(75, 23);
            this.btnClearGroups.TabIndex = 14;
            this.btnClearGroups.Text = "Clear";
            this.btnClearGroups.UseVisualStyleBackColor = true;
            this.btnClearGroups.Name = "btnClearGroups";
            this.btnClearGroups.Click += new System.EventHandler(this.btnClearGroups_Click);
            // 
            // btnMoveGroupUp
            // 
            this.btnMoveGroupUp.Location = new System.Drawing.Point(168, 169);
            this.btnMoveGroupUp.Size = new System.Drawing.Size(75, 23);
            this.btnMoveGroupUp.TabIndex = 15;
            this.btnMoveGroupUp.Text = "Up";
            this.btnMoveGroupUp.UseVisualStyleBackColor = true;
            this.btnMoveGroupUp.Name = "btnMoveGroupUp";
            this.btnMoveGroupUp.Click += new System.EventHandler(this.btnMoveGroupUp_Click);
            // 
            // btnMoveGroupDown
            // 
            this.btnMoveGroupDown.Location = new System.Drawing.Point(168, 198);
            this.btnMoveGroupDown.Size = new System.Drawing.Size(75, 23);
            this.btnMoveGroupDown.TabIndex = 16;
            this.btnMoveGroupDown.Text = "Down";
            this.btnMoveGroupDown.UseVisualStyleBackColor = true;
            this.btnMoveGroupDown.Name = "btnMoveGroupDown";
            this.btnMoveGroupDown.Click += new System.EventHandler(this.btnMoveGroupDown_Click);
            // 
            // lblFrames
            // 
            this.lblFrames.AutoSize = true;
            this.lblFrames.Location = new System.Drawing.Point(256, 64);
            this.lblFrames.TabIndex = 17;
            this.lblFrames.Text = "Rows of frames of the group:";
            this.lblFrames.Name = "lblFrames";
            // 
            // lbFrames
            // 
            this.lbFrames.IntegralHeight = false;
            this.lbFrames.Location = new System.Drawing.Point(256, 82);
            this.lbFrames.Size = new System.Drawing.Size(210, 240);
            this.lbFrames.TabIndex = 18;
            this.lbFrames.Name = "lbFrames";
            this.lbFrames.SelectedIndexChanged += new System.EventHandler(this.lbFrames_SelectedIndexChanged);
            // 
            // btnAddFrame
            // 
            this.btnAddFrame.Location = new System.Drawing.Point(472, 82);
            this.btnAddFrame.Size = new System.Drawing.Size(75, 23);
            this.btnAddFrame.TabIndex = 19;
            this.btnAddFrame.Text = "Add";
            this.btnAddFrame.UseVisualStyleBackColor = true;
            this.btnAddFrame.Name = "btnAddFrame";
            this.btnAddFrame.Click += new System.EventHandler(this.btnAddFrame_Click);
            // 
            // btnReplaceFrame
            // 
            this.btnReplaceFrame.Location = new System.Drawing.Point(472, 111);
            this.btnReplaceFrame.Size = new System.Drawing.Size(75, 23);
            this.btnReplaceFrame.TabIndex = 20;
            this.btnReplaceFrame.Text = "Replace";
            this.btnReplaceFrame.UseVisualStyleBackColor = true;
            this.btnReplaceFrame.Name = "btnReplaceFrame";
            this.btnReplaceFrame.Click += new System.EventHandler(this.btnReplaceFrame_Click);
            // 
            // btnRemoveFrame
            // 
            this.btnRemoveFrame.Location = new System.Drawing.Point(472, 140);
            this.btnRemoveFrame.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveFrame.TabIndex = 21;
            this.btnRemoveFrame.Text = "Remove";
            this.btnRemoveFrame.UseVisualStyleBackColor = true;
            this.btnRemoveFrame.Name = "btnRemoveFrame";
            this.btnRemoveFrame.Click += new System.EventHandler(this.btnRemoveFrame_Click);
            // 
            // btnClearFrames
            // 
            this.btnClearFrames.Location = new System.Drawing.Point(472, 169);
            this.btnClearFrames.Size = new System.Drawing.Size(75, 23);
            this.btnClearFrames.TabIndex = 22;
            this.btnClearFrames.Text = "Clear";
            this.btnClearFrames.UseVisualStyleBackColor = true;
            this.btnClearFrames.Name = "btnClearFrames";
            this.btnClearFrames.Click += new System.EventHandler(this.btnClearFrames_Click);
            // 
            // btnMoveFramesUp
            // 
            this.btnMoveFramesUp.Location = new System.Drawing.Point(472, 198);
            this.btnMoveFramesUp.Size = new System.Drawing.Size(75, 23);
            this.btnMoveFramesUp.TabIndex = 23;
            this.btnMoveFramesUp.Text = "Up";
            this.btnMoveFramesUp.UseVisualStyleBackColor = true;
            this.btnMoveFramesUp.Name = "btnMoveFramesUp";
            this.btnMoveFramesUp.Click += new System.EventHandler(this.btnMoveFramesUp_Click);
            // 
            // btnMoveFramesDown
            // 
            this.btnMoveFramesDown.Location = new System.Drawing.Point(472, 227);
            this.btnMoveFramesDown.Size = new System.Drawing.Size(75, 23);
            this.btnMoveFramesDown.TabIndex = 24;
            this.btnMoveFramesDown.Text = "Down";
            this.btnMoveFramesDown.UseVisualStyleBackColor = true;
            this.btnMoveFramesDown.Name = "btnMoveFramesDown";
            this.btnMoveFramesDown.Click += new System.EventHandler(this.btnMoveFramesDown_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(12, 336);
            this.btnOptions.Size = new System.Drawing.Size(100, 23);
            this.btnOptions.TabIndex = 25;
            this.btnOptions.Text = "Options >>";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(310, 336);
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 26;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(391, 336);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(472, 336);
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 28;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // pnlOptions
            // 
            this.pnlOptions.Location = new System.Drawing.Point(560, 8);
            this.pnlOptions.Size = new System.Drawing.Size(320, 358);
            this.pnlOptions.TabIndex = 29;
            this.pnlOptions.Visible = false;
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Controls.Add(this.gbLayoutMethod);
            this.pnlOptions.Controls.Add(this.gbAlignment);
            this.pnlOptions.Controls.Add(this.gbDistances);
            // 
            // gbLayoutMethod
            // 
            this.gbLayoutMethod.Location = new System.Drawing.Point(0, 0);
            this.gbLayoutMethod.Size = new System.Drawing.Size(316, 92);
            this.gbLayoutMethod.TabIndex = 30;
            this.gbLayoutMethod.TabStop = false;
            this.gbLayoutMethod.Text = "Layout method";
            this.gbLayoutMethod.Name = "gbLayoutMethod";
            this.gbLayoutMethod.Controls.Add(this.rbPreserveRows);
            this.gbLayoutMethod.Controls.Add(this.rbSplitRows);
            this.gbLayoutMethod.Controls.Add(this.rbMinimizeRows);
            // 
            // rbPreserveRows
            // 
            this.rbPreserveRows.AutoSize = true;
            this.rbPreserveRows.Location = new System.Drawing.Point(10, 19);
            this.rbPreserveRows.TabIndex = 31;
            this.rbPreserveRows.Text = "Preserve rows";
            this.rbPreserveRows.UseVisualStyleBackColor = true;
            this.rbPreserveRows.Name = "rbPreserveRows";
            // 
            // rbSplitRows
            // 
            this.rbSplitRows.AutoSize = true;
            this.rbSplitRows.Location = new System.Drawing.Point(10, 42);
            this.rbSplitRows.TabIndex = 32;
            this.rbSplitRows.Text = "Split rows if necessary";
            this.rbSplitRows.UseVisualStyleBackColor = true;
            this.rbSplitRows.Name = "rbSplitRows";
            // 
            // rbMinimizeRows
            // 
            this.rbMinimizeRows.AutoSize = true;
            this.rbMinimizeRows.Location = new System.Drawing.Point(10, 65);
            this.rbMinimizeRows.TabIndex = 33;
            this.rbMinimizeRows.Text = "Minimize rows";
            this.rbMinimizeRows.UseVisualStyleBackColor = true;
            this.rbMinimizeRows.Name = "rbMinimizeRows";
            // 
            // gbAlignment
            // 
            this.gbAlignment.Location = new System.Drawing.Point(0, 98);
            this.gbAlignment.Size = new System.Drawing.Size(316, 146);
            this.gbAlignment.TabIndex = 34;
            this.gbAlignment.TabStop = false;
            this.gbAlignment.Text = "Alignment";
            this.gbAlignment.Name = "gbAlignment";
            this.gbAlignment.Controls.Add(this.lblHorzAlignmentRow);
            this.gbAlignment.Controls.Add(this.cbHorzAlignmentRow);
            this.gbAlignment.Controls.Add(this.lblVertAlignmentRow);
            this.gbAlignment.Controls.Add(this.cbVertAlignmentRow);
            this.gbAlignment.Controls.Add(this.lblHorzAlignmentGroup);
            this.gbAlignment.Controls.Add(this.cbHorzAlignmentGroup);
            this.gbAlignment.Controls.Add(this.lblVertAlignmentGroup);
            this.gbAlignment.Controls.Add(this.cbVertAlignmentGroup);
            this.gbAlignment.Controls.Add(this.cbxBelowTitleOnly);
            // 
            // lblHorzAlignmentRow
            // 
            this.lblHorzAlignmentRow.AutoSize = true;
            this.lblHorzAlignmentRow.Location = new System.Drawing.Point(10, 22);
            this.lblHorzAlignmentRow.TabIndex = 35;
            this.lblHorzAlignmentRow.Text = "Rows, horizontally:";
            this.lblHorzAlignmentRow.Name = "lblHorzAlignmentRow";
            // 
            // cbHorzAlignmentRow
            // 
            this.cbHorzAlignmentRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHorzAlignmentRow.Location = new System.Drawing.Point(160, 19);
            this.cbHorzAlignmentRow.Size = new System.Drawing.Size(146, 21);
            this.cbHorzAlignmentRow.TabIndex = 36;
            this.cbHorzAlignmentRow.Name = "cbHorzAlignmentRow";
            // 
            // lblVertAlignmentRow
            // 
            this.lblVertAlignmentRow.AutoSize = true;
            this.lblVertAlignmentRow.Location = new System.Drawing.Point(10, 48);
            this.lblVertAlignmentRow.TabIndex = 37;
            this.lblVertAlignmentRow.Text = "Frames in a row, vertically:";
            this.lblVertAlignmentRow.Name = "lblVertAlignmentRow";
            // 
            // cbVertAlignmentRow
            // 
            this.cbVertAlignmentRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVertAlignmentRow.Location = new System.Drawing.Point(160, 45);
            this.cbVertAlignmentRow.Size = new System.Drawing.Size(146, 21);
            this.cbVertAlignmentRow.TabIndex = 38;
            this.cbVertAlignmentRow.Name = "cbVertAlignmentRow";
            // 
            // lblHorzAlignmentGroup
            // 
            this.lblHorzAlignmentGroup.AutoSize = true;
            this.lblHorzAlignmentGroup.Location = new System.Drawing.Point(10, 74);
            this.lblHorzAlignmentGroup.TabIndex = 39;
            this.lblHorzAlignmentGroup.Text = "Groups, horizontally:";
            this.lblHorzAlignmentGroup.Name = "lblHorzAlignmentGroup";
            // 
            // cbHorzAlignmentGroup
            // 
            this.cbHorzAlignmentGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHorzAlignmentGroup.Location = new System.Drawing.Point(160, 71);
            this.cbHorzAlignmentGroup.Size = new System.Drawing.Size(146, 21);
            this.cbHorzAlignmentGroup.TabIndex = 40;
            this.cbHorzAlignmentGroup.Name = "cbHorzAlignmentGroup";
            // 
            // lblVertAlignmentGroup
            // 
            this.lblVertAlignmentGroup.AutoSize = true;
            this.lblVertAlignmentGroup.Location = new System.Drawing.Point(10, 100);
            this.lblVertAlignmentGroup.TabIndex = 41;
            this.lblVertAlignmentGroup.Text = "Groups, vertically:";
            this.lblVertAlignmentGroup.Name = "lblVertAlignmentGroup";
            // 
            // cbVertAlignmentGroup
            // 
            this.cbVertAlignmentGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVertAlignmentGroup.Location = new System.Drawing.Point(160, 97);
            this.cbVertAlignmentGroup.Size = new System.Drawing.Size(146, 21);
            this.cbVertAlignmentGroup.TabIndex = 42;
            this.cbVertAlignmentGroup.Name = "cbVertAlignmentGroup";
            // 
            // cbxBelowTitleOnly
            // 
            this.cbxBelowTitleOnly.AutoSize = true;
            this.cbxBelowTitleOnly.Location = new System.Drawing.Point(10, 122);
            this.cbxBelowTitleOnly.TabIndex = 43;
            this.cbxBelowTitleOnly.Text = "Below the title only";
            this.cbxBelowTitleOnly.UseVisualStyleBackColor = true;
            this.cbxBelowTitleOnly.Name = "cbxBelowTitleOnly";
            // 
            // gbDistances
            // 
            this.gbDistances.Location = new System.Drawing.Point(0, 250);
            this.gbDistances.Size = new System.Drawing.Size(316, 108);
            this.gbDistances.TabIndex = 44;
            this.gbDistances.TabStop = false;
            this.gbDistances.Text = "Distances";
            this.gbDistances.Name = "gbDistances";
            this.gbDistances.Controls.Add(this.lblHorizontal);
            this.gbDistances.Controls.Add(this.lblVertical);
            this.gbDistances.Controls.Add(this.lblDistanceUnit);
            this.gbDistances.Controls.Add(this.lblBorder);
            this.gbDistances.Controls.Add(this.nuBorderHorz);
            this.gbDistances.Controls.Add(this.nuBorderVert);
            this.gbDistances.Controls.Add(this.lblGroupsDistance);
            this.gbDistances.Controls.Add(this.nuGroupsHorz);
            this.gbDistances.Controls.Add(this.nuGroupsVert);
            this.gbDistances.Controls.Add(this.lblStamps);
            this.gbDistances.Controls.Add(this.nuStampsHorz);
            this.gbDistances.Controls.Add(this.nuStampsVert);
            // 
            // lblHorizontal
            // 
            this.lblHorizontal.AutoSize = true;
            this.lblHorizontal.Location = new System.Drawing.Point(140, 16);
            this.lblHorizontal.TabIndex = 45;
            this.lblHorizontal.Text = "Horizontal";
            this.lblHorizontal.Name = "lblHorizontal";
            // 
            // lblVertical
            // 
            this.lblVertical.AutoSize = true;
            this.lblVertical.Location = new System.Drawing.Point(212, 16);
            this.lblVertical.TabIndex = 46;
            this.lblVertical.Text = "Vertical";
            this.lblVertical.Name = "lblVertical";
            // 
            // lblDistanceUnit
            // 
            this.lblDistanceUnit.AutoSize = true;
            this.lblDistanceUnit.Location = new System.Drawing.Point(282, 16);
            this.lblDistanceUnit.TabIndex = 47;
            this.lblDistanceUnit.Text = "mm";
            this.lblDistanceUnit.Name = "lblDistanceUnit";
            // 
            // lblBorder
            // 
            this.lblBorder.AutoSize = true;
            this.lblBorder.Location = new System.Drawing.Point(10, 37);
            this.lblBorder.TabIndex = 48;
            this.lblBorder.Text = "Border and frames:";
            this.lblBorder.Name = "lblBorder";
            // 
            // nuBorderHorz
            // 
            this.nuBorderHorz.Location = new System.Drawing.Point(140, 35);
            this.nuBorderHorz.DecimalPlaces = 1;
            this.nuBorderHorz.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuBorderHorz.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuBorderHorz.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuBorderHorz.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuBorderHorz.Size = new System.Drawing.Size(66, 20);
            this.nuBorderHorz.TabIndex = 49;
            this.nuBorderHorz.Name = "nuBorderHorz";
            // 
            // nuBorderVert
            // 
            this.nuBorderVert.Location = new System.Drawing.Point(212, 35);
            this.nuBorderVert.DecimalPlaces = 1;
            this.nuBorderVert.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuBorderVert.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuBorderVert.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuBorderVert.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuBorderVert.Size = new System.Drawing.Size(66, 20);
            this.nuBorderVert.TabIndex = 50;
            this.nuBorderVert.Name = "nuBorderVert";
            // 
            // lblGroupsDistance
            // 
            this.lblGroupsDistance.AutoSize = true;
            this.lblGroupsDistance.Location = new System.Drawing.Point(10, 61);
            this.lblGroupsDistance.TabIndex = 51;
            this.lblGroupsDistance.Text = "Between groups:";
            this.lblGroupsDistance.Name = "lblGroupsDistance";
            // 
            // nuGroupsHorz
            // 
            this.nuGroupsHorz.Location = new System.Drawing.Point(140, 59);
            this.nuGroupsHorz.DecimalPlaces = 1;
            this.nuGroupsHorz.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuGroupsHorz.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuGroupsHorz.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuGroupsHorz.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuGroupsHorz.Size = new System.Drawing.Size(66, 20);
            this.nuGroupsHorz.TabIndex = 52;
            this.nuGroupsHorz.Name = "nuGroupsHorz";
            // 
            // nuGroupsVert
            // 
            this.nuGroupsVert.Location = new System.Drawing.Point(212, 59);
            this.nuGroupsVert.DecimalPlaces = 1;
            this.nuGroupsVert.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuGroupsVert.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuGroupsVert.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuGroupsVert.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuGroupsVert.Size = new System.Drawing.Size(66, 20);
            this.nuGroupsVert.TabIndex = 53;
            this.nuGroupsVert.Name = "nuGroupsVert";
            // 
            // lblStamps
            // 
            this.lblStamps.AutoSize = true;
            this.lblStamps.Location = new System.Drawing.Point(10, 85);
            this.lblStamps.TabIndex = 54;
            this.lblStamps.Text = "Between frames:";
            this.lblStamps.Name = "lblStamps";
            // 
            // nuStampsHorz
            // 
            this.nuStampsHorz.Location = new System.Drawing.Point(140, 83);
            this.nuStampsHorz.DecimalPlaces = 1;
            this.nuStampsHorz.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuStampsHorz.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuStampsHorz.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuStampsHorz.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuStampsHorz.Size = new System.Drawing.Size(66, 20);
            this.nuStampsHorz.TabIndex = 55;
            this.nuStampsHorz.Name = "nuStampsHorz";
            // 
            // nuStampsVert
            // 
            this.nuStampsVert.Location = new System.Drawing.Point(212, 83);
            this.nuStampsVert.DecimalPlaces = 1;
            this.nuStampsVert.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nuStampsVert.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nuStampsVert.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nuStampsVert.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
            this.nuStampsVert.Size = new System.Drawing.Size(66, 20);
            this.nuStampsVert.TabIndex = 56;
            this.nuStampsVert.Name = "nuStampsVert";
            // 
            // LayoutWizardForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 371);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.nuNumber);
            this.Controls.Add(this.lblStampType);
            this.Controls.Add(this.cbStampType);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.nuWidth);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.nuHeight);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblGroups);
            this.Controls.Add(this.lbGroups);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.btnRemoveGroup);
            this.Controls.Add(this.btnClearGroups);
            this.Controls.Add(this.btnMoveGroupUp);
            this.Controls.Add(this.btnMoveGroupDown);
            this.Controls.Add(this.lblFrames);
            this.Controls.Add(this.lbFrames);
            this.Controls.Add(this.btnAddFrame);
            this.Controls.Add(this.btnReplaceFrame);
            this.Controls.Add(this.btnRemoveFrame);
            this.Controls.Add(this.btnClearFrames);
            this.Controls.Add(this.btnMoveFramesUp);
            this.Controls.Add(this.btnMoveFramesDown);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.pnlOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Layout wizard";
            ((System.ComponentModel.ISupportInitialize)(this.nuNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuBorderHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuBorderVert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuGroupsHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuGroupsVert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuStampsHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuStampsVert)).EndInit();
            this.pnlOptions.ResumeLayout(false);
            this.gbLayoutMethod.ResumeLayout(false);
            this.gbLayoutMethod.PerformLayout();
            this.gbAlignment.ResumeLayout(false);
            this.gbAlignment.PerformLayout();
            this.gbDistances.ResumeLayout(false);
            this.gbDistances.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.NumericUpDown nuNumber;
        private System.Windows.Forms.Label lblStampType;
        private System.Windows.Forms.ComboBox cbStampType;
        private System.Windows.Forms.Label lblWidth;
        private SAS.MeasurementNumericUpDown nuWidth;
        private System.Windows.Forms.Label lblHeight;
        private SAS.MeasurementNumericUpDown nuHeight;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Label lblGroups;
        private System.Windows.Forms.ListBox lbGroups;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.Button btnRemoveGroup;
        private System.Windows.Forms.Button btnClearGroups;
        private System.Windows.Forms.Button btnMoveGroupUp;
        private System.Windows.Forms.Button btnMoveGroupDown;
        private System.Windows.Forms.Label lblFrames;
        private System.Windows.Forms.ListBox lbFrames;
        private System.Windows.Forms.Button btnAddFrame;
        private System.Windows.Forms.Button btnReplaceFrame;
        private System.Windows.Forms.Button btnRemoveFrame;
        private System.Windows.Forms.Button btnClearFrames;
        private System.Windows.Forms.Button btnMoveFramesUp;
        private System.Windows.Forms.Button btnMoveFramesDown;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.GroupBox gbLayoutMethod;
        private System.Windows.Forms.RadioButton rbPreserveRows;
        private System.Windows.Forms.RadioButton rbSplitRows;
        private System.Windows.Forms.RadioButton rbMinimizeRows;
        private System.Windows.Forms.GroupBox gbAlignment;
        private System.Windows.Forms.Label lblHorzAlignmentRow;
        private System.Windows.Forms.ComboBox cbHorzAlignmentRow;
        private System.Windows.Forms.Label lblVertAlignmentRow;
        private System.Windows.Forms.ComboBox cbVertAlignmentRow;
        private System.Windows.Forms.Label lblHorzAlignmentGroup;
        private System.Windows.Forms.ComboBox cbHorzAlignmentGroup;
        private System.Windows.Forms.Label lblVertAlignmentGroup;
        private System.Windows.Forms.ComboBox cbVertAlignmentGroup;
        private System.Windows.Forms.CheckBox cbxBelowTitleOnly;
        private System.Windows.Forms.GroupBox gbDistances;
        private System.Windows.Forms.Label lblHorizontal;
        private System.Windows.Forms.Label lblVertical;
        private System.Windows.Forms.Label lblDistanceUnit;
        private System.Windows.Forms.Label lblBorder;
        private SAS.MeasurementNumericUpDown nuBorderHorz;
        private SAS.MeasurementNumericUpDown nuBorderVert;
        private System.Windows.Forms.Label lblGroupsDistance;
        private SAS.MeasurementNumericUpDown nuGroupsHorz;
        private SAS.MeasurementNumericUpDown nuGroupsVert;
        private System.Windows.Forms.Label lblStamps;
        private SAS.MeasurementNumericUpDown nuStampsHorz;
        private SAS.MeasurementNumericUpDown nuStampsVert;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
