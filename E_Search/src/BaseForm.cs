/*
 * Base window that the program's other forms derive from. It sets a shared font and scaling, lets
 * subclasses build a message helper tied to the form and its caption, and checks an already
 * decoded product key. KeyCheck reads the key from its end: the last digit gives the width of a
 * position field, that field gives where a checksum starts, and the product marker, expiry date
 * and user ID sit just before that position. The method returns true on any failure, so callers
 * treat false as success.
 */
using System;
using System.Windows.Forms;

namespace E_Search
{
    public class BaseForm : Form 
    {
		/// <summary>プログラムIdを初期化。</summary>
		public const string ProgramId = "EXS";

		/// <summary>コンポーネント。</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
        /// ’メッセージクラス 
        /// </summary>
        /// <remarks></remarks>
        protected Utility.CustMessage utyMess;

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
			this.SuspendLayout();
			// 
			// BaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(392, 166);
			this.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Name = "BaseForm";
			this.Text = "BaseForm";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks></remarks>
		public BaseForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 共通インスタンスを生成する。
        /// </summary>
        /// <remarks></remarks>
        protected void CreateCommonInstance()
        {
            try
            {
                // The helper is given the caption as it is at this moment. A subclass must call
                // this after its own InitializeComponent has set Text, or the helper gets
                // "BaseForm".
                utyMess = new Utility.CustMessage(this, this.Text);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

		/// <summary>KeyChkを実行する。
		/// </summary>
		/// <remarks>
		/// 取得部分とデコード部分を分割をした。
		/// </remarks>
		/// <param name="WorkKey">引数KeyCode</param>
		/// <param name="strUserId">out 引数KeyCodeからユーザーID</param>
		/// <param name="strDay">out 引数KeyCodeから有効期限</param>
		/// <returns>true：エラー false：正常</returns>
		public bool KeyCheck(string WorkKey, out string strUserId, out string strDay)
        {
            // キーコード
            strUserId = "";
            // Both outputs are filled before the checksum comparison, so they can hold values even
            // when the method returns true. Callers should use them only on a false result.
            strDay = "";

            // 引数チェック
            if (WorkKey.Length < (11))
            {
                // キャンセル
                return true;
            }

            // A non-numeric field or an out-of-range Substring throws inside this block, and the
            // catch turns it into a true (invalid) result.
            try
            {
                // キーからチェックコードの位置を求める
                int WorkKey_length = int.Parse(WorkKey.Substring((WorkKey.Length) - 1));

                //キーの長さが12より小さい場合はエラーにする
                const int REMAIN_LENGTH1 = 12; // ユーザIDの長さを除いた最小文字数
                // The last character is one digit L, the width of the position field just before
                // it. For example, with a 30-character key and L = 2, the field is at indexes
                // 27–28 and 27 characters precede it. At least 12 of those are required.
                if ((WorkKey.Length - 1 - WorkKey_length) < REMAIN_LENGTH1)
                {
                    return true;
                }

                int WorkKey_posCode;
                // P is the index where the checksum digits begin. The signed text is the first P
                // characters: the user ID, then the three-character product marker, then an
                // eight-digit date as year, month and day.
                WorkKey_posCode = int.Parse(WorkKey.Substring((WorkKey.Length - 1) - WorkKey_length, WorkKey_length));

                // チェックコードの位置が文字列長より長い場合はエラー
                if ((WorkKey.Length - 1 - WorkKey_length) <= WorkKey_posCode)
                {
                    // P must lie strictly inside the text before the position field, or the
                    // checksum would have no digits.
                    return true;
                }

                // キーファイルのプロダクトチェック
                if (WorkKey.Substring(WorkKey_posCode - 11, 3) != ProgramId)
                {
                    // エラー
                    return true;
                }

                // ユーザIDの取得
                strUserId = WorkKey.Substring(0, WorkKey_posCode - 11);
                // 有効期限の取得
                strDay = WorkKey.Substring(WorkKey_posCode - 8, 4) + "/" + WorkKey.Substring(WorkKey_posCode - 4, 2) + "/" + WorkKey.Substring(WorkKey_posCode - 2, 2);

                string WorkSpl = WorkKey.Substring(0, WorkKey_posCode);

                int WorkPosCode2;
                int ChkSum;
                // The checksum runs from P up to the position field. With length 30, L = 2 and P =
                // 20, that is 30 − 20 − 3 = 7 digits at indexes 20–26.
                WorkPosCode2 = (WorkKey.Length - WorkKey_posCode) - (WorkKey_length + 1);

                //ChkSumは WorkPosCode以降のWorkPosCode2
                ChkSum = int.Parse(WorkKey.Substring(WorkKey_posCode, WorkPosCode2));

                char[] splchr = WorkSpl.ToCharArray();

                int RefChkSum = 0;
                for (int i = 0; i < splchr.Length; i++)
                {
                    // Adds each character's UTF-16 code value over the user ID, marker and date,
                    // and the total must equal the stored checksum exactly.
                    RefChkSum = RefChkSum + splchr[i];
                }

                if (ChkSum == RefChkSum)
                {
                    // 正常
                    return false;
                }
                return true;

            }
            catch
            {
                // エラー
                return true;
            }          
        }
    }
}
