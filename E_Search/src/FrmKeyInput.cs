/*
 * Dialog where the user types a product key. Register runs the text through
 * Utility.BaseInfo.DecryptionCode and passes the result to BaseForm.KeyCheck. A valid key fills
 * ValidDay and UserID, sets DialogResult to OK and closes the dialog. An invalid one shows the red
 * error label and leaves the dialog open. Cancel closes without OK, so both properties stay empty
 * as Load left them. The purchase button opens a local help page with a program named in the
 * configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace E_Search
{
    public class FrmKeyInput : BaseForm
    {
		/// <summary>コンポーネント。</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>プロダクトキー入力欄。</summary>
		private System.Windows.Forms.TextBox txtKeyData;

		/// <summary>プロダクトキーラベル。</summary>
		private System.Windows.Forms.Label label1;

		/// <summary>登録ボタン。</summary>
		private System.Windows.Forms.Button btnEnter;

		/// <summary>エラーメッセージ。</summary>
		private System.Windows.Forms.Label lblErrMess;

		/// <summary>キャンセルボタン。</summary>
		private System.Windows.Forms.Button btnCancel;

		/// <summary>プロダクトキー購入ボタン。</summary>
		private System.Windows.Forms.Button btnInfo;

		/// <summary>ユーザID。</summary>
		private string UserId;

		/// <summary>有効期限。</summary>
		private string KeyDay;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmKeyInput));
			this.txtKeyData = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnEnter = new System.Windows.Forms.Button();
			this.lblErrMess = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnInfo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtKeyData
			// 
			this.txtKeyData.Location = new System.Drawing.Point(107, 18);
			this.txtKeyData.Name = "txtKeyData";
			this.txtKeyData.Size = new System.Drawing.Size(520, 19);
			this.txtKeyData.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "プロダクトキー";
			// 
			// btnEnter
			// 
			this.btnEnter.Location = new System.Drawing.Point(562, 51);
			this.btnEnter.Name = "btnEnter";
			this.btnEnter.Size = new System.Drawing.Size(65, 24);
			this.btnEnter.TabIndex = 2;
			this.btnEnter.Text = "登録";
			this.btnEnter.UseVisualStyleBackColor = true;
			this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
			// 
			// lblErrMess
			// 
			this.lblErrMess.AutoSize = true;
			this.lblErrMess.ForeColor = System.Drawing.Color.Red;
			this.lblErrMess.Location = new System.Drawing.Point(32, 57);
			this.lblErrMess.Name = "lblErrMess";
			this.lblErrMess.Size = new System.Drawing.Size(233, 12);
			this.lblErrMess.TabIndex = 3;
			this.lblErrMess.Text = "プロダクトキーが認可されませんでした。";
			this.lblErrMess.Visible = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(457, 53);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(99, 21);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnInfo
			// 
			this.btnInfo.Location = new System.Drawing.Point(321, 53);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(130, 21);
			this.btnInfo.TabIndex = 5;
			this.btnInfo.Text = "プロダクトキー購入";
			this.btnInfo.UseVisualStyleBackColor = true;
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// FrmKeyInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.ClientSize = new System.Drawing.Size(639, 97);
			this.Controls.Add(this.btnInfo);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblErrMess);
			this.Controls.Add(this.btnEnter);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtKeyData);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmKeyInput";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "プロダクトキー入力";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmKeyInput_FormClosing);
			this.Load += new System.EventHandler(this.FrmKeyInput_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// 初期化処理を行います。
		/// </summary>
		/// <param name="sender">画面</param>
		/// <param name="e">データ</param>
		/// <remarks></remarks>
		private void FrmKeyInput_Load(object sender, EventArgs e)
        {
            //ライセンス関連のメンバー変数の初期化
            ValidDay = "";
            // Resets on every load so that a reused dialog instance does not report a previous
            // key's results.
            UserID = "";

            //エラーメッセージを非表示にする
            lblErrMess.Visible = false;

            //プロダクトキーにセットする文字をクリア
            txtKeyData.Text = "";
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        /// <param name="sender">画面</param>
        /// <param name="e">データ</param>
        /// <remarks></remarks>
        private void FrmKeyInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ダイアログ結果
            switch (this.DialogResult)
            {
                case DialogResult.OK:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 入力したプロダクトキーが正しいかどうかを判断する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            //プロダクトキーから判定に使用するキーを抽出
            string strKey = Utility.BaseInfo.DecryptionCode(txtKeyData.Text);

            string strPcy;
            string sDataSeq;
            // KeyCheck returns true for an invalid key, so this branch handles the failure case.
            if (KeyCheck(strKey, out strPcy, out sDataSeq))
            { 
                //キーが正しくないのでエラーメッセージを表示
                this.lblErrMess.Visible = true;
                return;
            }   
            // The expiry arrives as "yyyy/MM/dd", assembled by KeyCheck from the key's date
            // digits.
            ValidDay = sDataSeq;
            UserID = strPcy;
            // DialogResult is set before Close so that the code that called ShowDialog sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // No DialogResult is set here, and closing a modal dialog this way gives the caller
            // Cancel.
            this.Close();
        }

        /// <summary>
        /// プロダクトキー購入画面の起動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // IeProgram names the program that opens the page.
                string iepath = System.Configuration.ConfigurationManager.AppSettings["IeProgram"];

                // HelpDir is appended directly to StartupPath, so it must begin with a directory
                // separator.
                string strFilePath = Application.StartupPath + System.Configuration.ConfigurationManager.AppSettings["HelpDir"] + System.IO.Path.DirectorySeparatorChar + "getprokey.htm";
                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(iepath, strFilePath);

            }
            catch (Exception ex)
            {
                // A missing setting or an executable that cannot be started ends up here and is
                // shown as an error.
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

      

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks></remarks>
        public FrmKeyInput()
        {
            // This runs after BaseForm's constructor, so the dialog's own size, caption and icon
            // replace the base defaults.
            InitializeComponent();
        }

   
        /// <summary>
        /// 有効期限
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ValidDay
        {
            get { return KeyDay; }
            set { KeyDay = value; }
        }


        /// <summary>
        /// ユーザID
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string UserID
        {
            get { return UserId; }
            set { UserId = value; }
        }
    }
}
