/*
 * Small fixed-size dialog that shows the running application's product name and version. It opens
 * centred on its owner and closes on OK, or on Enter because OK is the accept button. The
 * constructor only builds the controls, so the labels stay empty until the Load event fills them
 * from the Application properties.
 */
using System;
using System.Windows.Forms;

namespace E_Search
{
    public class FrmVersion : BaseForm
    {
		/// <summary>コンポーネント。</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>製品名。</summary>
		private System.Windows.Forms.Label lblProduct;

		/// <summary>バージョン。</summary>
		private System.Windows.Forms.Label lblVersion;

		/// <summary>OKボタン。</summary>
		private System.Windows.Forms.Button btnOK;

		/// <summary>Dispose。</summary>
		/// <param name="disposing">disposing</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>InitializeComponent。</summary>
		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Location = new System.Drawing.Point(24, 20);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(0, 12);
			this.lblProduct.TabIndex = 0;
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(24, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(0, 12);
			this.lblVersion.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(262, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(65, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// FrmVersion
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.ClientSize = new System.Drawing.Size(339, 110);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmVersion";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.Load += new System.EventHandler(this.FrmVersion_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// 製品名とバージョンを表示します。
		/// </summary>
		/// <param name="sender">画面</param>
		/// <param name="e">データ</param>
		private void FrmVersion_Load(object sender, EventArgs e)
        {
            lblProduct.Text = Application.ProductName;
            // ProductVersion comes from the assembly's version attributes, so a version of 1.0.0
            // gives "バージョン 1.0.0".
            lblVersion.Text = "バージョン " + Application.ProductVersion;
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks></remarks>
        public FrmVersion()
        {
            InitializeComponent();
        }
    }
}
