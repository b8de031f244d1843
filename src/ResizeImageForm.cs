/*
 * Collects a new image size from the user, either as a width and height or as a single percentage,
 * and returns the choice through its properties once the user confirms. The caller sets the unit
 * and starting sizes before showing the dialog. The Shown handler and both radio handlers call
 * InitFields, so only the controls for the selected mode are enabled. When the fixed-ratio box is
 * checked, the ratio is captured once, and each size box then recomputes the other whenever it
 * changes. OK closes the dialog only when every enabled box holds a value above zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SAS {
	/// <summary>
	/// 画像サイズ変更ダイアログ
	/// </summary>
	public class ResizeImageForm : Form {
		/// <summary>
		/// The MeasurementUnit setter keeps this value in step with both size boxes.
		/// </summary>
		protected MeasurementUnitEnum measurementUnit;

		private System.ComponentModel.IContainer components;
		private Button btnOk;
		private Button btnCancel;
		private CheckBox cbxFixedAspectRatio;
		private RadioButton rbSize;
		private RadioButton rbPercentage;
		private Label label1;
		private MeasurementNumericUpDown nuWidth;
		private MeasurementNumericUpDown nuHeight;
		private NumericUpDown nuPercentage;


		/// <summary>
		/// 測定単位
		/// </summary>
		public MeasurementUnitEnum MeasurementUnit {
			get { return measurementUnit; }
			set {
				measurementUnit = value;
				nuWidth.MeasurementUnit = value;
				nuHeight.MeasurementUnit = value;
			}
		}

		/// <summary>
		/// 高さと幅を使用
		/// </summary>
		public bool UseWidthAndHeight {
			get { return rbSize.Checked; }
		}

		/// <summary>
		/// 拡縮率
		/// </summary>
		public decimal Percentage {
			get { return nuPercentage.Value; }
		}

		/// <summary>
		/// アスペクト比固定
		/// </summary>
		public bool IsAspectRatioFixed {
			get { return cbxFixedAspectRatio.Checked; }
			set { cbxFixedAspectRatio.Checked = value; }
		}

		/// <summary>
		/// アスペクト比
		/// </summary>
		public float AspectRatio {
			// Width divided by height, captured when the fixed-ratio box becomes checked; it is
			// not recomputed while the sizes change.
			get;
			set;
		}

		/// <summary>
		/// 幅
		/// </summary>
		public float WidthMM {
			get { return (float)nuWidth.Measure; }
			set { nuWidth.Measure = value; }
		}

		/// <summary>
		/// 高さ
		/// </summary>
		public float HeightMM {
			get { return (float)nuHeight.Measure; }
			set { nuHeight.Measure = value; }
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public ResizeImageForm() {
			InitializeComponent();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void rbSize_CheckedChanged(object sender, EventArgs e) {
			InitFields();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, EventArgs e) {
			InitFields();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected void InitFields() {
			nuWidth.Enabled = rbSize.Checked;
			nuHeight.Enabled = rbSize.Checked;
			nuPercentage.Enabled = rbPercentage.Checked;
			// Ratio locking needs both sides positive, because the ratio divides width by height.
			cbxFixedAspectRatio.Enabled = ((WidthMM > 0) && (HeightMM > 0));
		}

		/// <summary>
		/// Show
		/// </summary>
		private void ResizeImageForm_Shown(object sender, EventArgs e) {
			InitFields();
		}

		/// <summary>
		/// 幅の変更
		/// </summary>
		private void nuWidth_ValueChanged(object sender, EventArgs e) {
			// Example: width 20 and height 10 give a ratio of 2; typing width 30 sets height to
			// 15, which raises nuHeight_ValueChanged and writes width 15 * 2 = 30 back.
			if (cbxFixedAspectRatio.Checked) {
				var measureW = nuWidth.Measure;
				nuHeight.Measure = (float)(measureW / AspectRatio);
			}
		}

		/// <summary>
		/// 高さの変更
		/// </summary>
		private void nuHeight_ValueChanged(object sender, EventArgs e) {
			if (cbxFixedAspectRatio.Checked) {
				var measureH = nuHeight.Measure;
				nuWidth.Measure = (float)(measureH * AspectRatio);
			}
		}

		/// <summary>
		/// アップダウンの入力チェック
		/// </summary>
		/// <param name="nu">チェックするアップダウンボックス</param>
		/// <param name="msg">メッセージ</param>
		/// <returns>判定結果</returns>
		private bool ValidateUpDown(NumericUpDown nu, string msg) {
			// Disabled boxes are skipped, so size mode never checks the percentage and percentage
			// mode never checks width or height.
			if (nu.Enabled) {
				Util.TakeTypedValue(nu); // Mono workaround, see there
				// Empty text fails as well as a zero or negative value.
				if (string.IsNullOrEmpty(nu.Text) || (nu.Value <= 0)) {
					MessageBox.Show(msg, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
					nu.Focus();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 決定ボタンクリック
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e) {
			// The && chain stops at the first failing box, so only that box shows its message and
			// takes focus.
			if (ValidateUpDown(nuWidth, Properties.Resources.ResizeImageForm_MsgWidthMissing)
			 && ValidateUpDown(nuHeight, Properties.Resources.ResizeImageForm_MsgHeightMissing)
			 && ValidateUpDown(nuPercentage, Properties.Resources.ResizeImageForm_MsgPercentageMissing)) {
				// Setting DialogResult closes the modal dialog; on failure it stays open. The
				// Cancel button closes through its own DialogResult without any validation.
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// アスペクト固定チェックボックス状態変更
		/// </summary>
		private void cbxFixedAspectRatio_CheckedChanged(object sender, EventArgs e) {
			if (cbxFixedAspectRatio.Checked) {
				// Checking the box while either side is zero unchecks it again, which re-enters
				// this handler with Checked false and does nothing.
				if (nuWidth.Measure > 0 && nuHeight.Measure > 0) {
					AspectRatio = nuWidth.Measure / nuHeight.Measure;
				} else {
					cbxFixedAspectRatio.Checked = false;
				}
			}
		}

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResizeImageForm));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbxFixedAspectRatio = new System.Windows.Forms.CheckBox();
			this.rbSize = new System.Windows.Forms.RadioButton();
			this.rbPercentage = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.nuPercentage = new System.Windows.Forms.NumericUpDown();
			this.nuHeight = new SAS.MeasurementNumericUpDown();
			this.nuWidth = new SAS.MeasurementNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nuPercentage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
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
			// 
			// cbxFixedAspectRatio
			// 
			resources.ApplyResources(this.cbxFixedAspectRatio, "cbxFixedAspectRatio");
			this.cbxFixedAspectRatio.Name = "cbxFixedAspectRatio";
			this.cbxFixedAspectRatio.UseVisualStyleBackColor = true;
			this.cbxFixedAspectRatio.CheckedChanged += new System.EventHandler(this.cbxFixedAspectRatio_CheckedChanged);
			// 
			// rbSize
			// 
			resources.ApplyResources(this.rbSize, "rbSize");
			this.rbSize.Checked = true;
			this.rbSize.Name = "rbSize";
			this.rbSize.TabStop = true;
			this.rbSize.UseVisualStyleBackColor = true;
			this.rbSize.CheckedChanged += new System.EventHandler(this.rbSize_CheckedChanged);
			// 
			// rbPercentage
			// 
			resources.ApplyResources(this.rbPercentage, "rbPercentage");
			this.rbPercentage.Name = "rbPercentage";
			this.rbPercentage.UseVisualStyleBackColor = true;
			this.rbPercentage.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// nuPercentage
			// 
			resources.ApplyResources(this.nuPercentage, "nuPercentage");
			this.nuPercentage.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nuPercentage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nuPercentage.Name = "nuPercentage";
			this.nuPercentage.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// nuHeight
			// 
			this.nuHeight.DecimalPlaces = 1;
			this.nuHeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.nuHeight, "nuHeight");
			this.nuHeight.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nuHeight.Measure = 0F;
			this.nuHeight.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
			this.nuHeight.Name = "nuHeight";
			this.nuHeight.ValueChanged += new System.EventHandler(this.nuHeight_ValueChanged);
			// 
			// nuWidth
			// 
			this.nuWidth.DecimalPlaces = 1;
			this.nuWidth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.nuWidth, "nuWidth");
			this.nuWidth.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nuWidth.Measure = 0F;
			this.nuWidth.MeasurementUnit = SAS.MeasurementUnitEnum.CM;
			this.nuWidth.Name = "nuWidth";
			this.nuWidth.ValueChanged += new System.EventHandler(this.nuWidth_ValueChanged);
			// 
			// ResizeImageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nuHeight);
			this.Controls.Add(this.nuWidth);
			this.Controls.Add(this.nuPercentage);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.rbPercentage);
			this.Controls.Add(this.rbSize);
			this.Controls.Add(this.cbxFixedAspectRatio);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResizeImageForm";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.ResizeImageForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.nuPercentage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuWidth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
