/*
 * Builds and shows standard message boxes from numeric message ids, with the owner window and the
 * initial title given at construction. CreateMessage maps an id to text, buttons, icon and default
 * button and stores them in fields. Each ShowMessage overload that takes an id calls
 * CreateMessage, optionally prefixes or substitutes text, and passes the stored fields to
 * MessageBox.Show. The fields persist between calls and can be set through the properties, so the
 * parameterless ShowMessage shows whatever the last id or property assignments left.
 */
using System;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Until CreateMessage or a property assigns them, the text is null and the button, icon and
    /// default-button fields hold their enum zero values: OK, no icon and the first button.
    /// </summary>
    public class CustMessage
    {
        //--------------------------------------------------
        //---  変数定義
        //--------------------------------------------------
        private IWin32Window piwwOwner;                    //---所有ウインドウ
        private string pstrTitel;                          //---タイトル文字列
        private string pstrMessText;                       //---メッセージ文字列
        private MessageBoxButtons pmbbButton;              //---メッセージボタン
        private MessageBoxIcon pmbiIcon;                   //---メッセージアイコン
        private MessageBoxDefaultButton pmbdbButton;       //---メッセージDefボタン


        //--------------------------------------------------
        //---  関数名      ：CustMessage
        //--------------------------------------------------
        //---  引数        ：owner     ：親提示ウインドウ
        //---              ：titel     ：タイトル文字列
        //--------------------------------------------------
        //---  機能概要    ：コンストラクタ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public CustMessage(IWin32Window owner, string titel)
        {
            try
            {
                // The owner is only stored and passed to MessageBox.Show, which shows the box
                // modal to that window; the title can still be changed later through Title.
                piwwOwner = owner;
                pstrTitel = titel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region "  メッセージ表示  "
        //--------------------------------------------------
        //---  関数名      ：CreateMessage
        //--------------------------------------------------
        //---  引数        ：iMessId   ：メッセージ位置
        //--------------------------------------------------
        //---  機能概要    ：メッセージを生成
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public void CreateMessage(int iMessId)
        {
            // Ids are split into ranges of one hundred: 0–99 information, 100–199 confirmation,
            // 200–299 error and 300–399 input check. The ranges do not overlap, so at most one
            // block runs. An id outside all four ranges, such as -1 or 400, changes nothing and
            // leaves the previous message's settings in place.
            try
            {
                //----------------------------------------------------------------
                //----情報系
                //----------------------------------------------------------------
                if ((0 <= iMessId) && (iMessId <= 99))
                {
                    //---OKのみ
                    pmbbButton = MessageBoxButtons.OK;

                    //---アイコンType : Asterisk
                    pmbiIcon = MessageBoxIcon.Asterisk;

                    //--デフォルトボタン ： 一番左
                    pmbdbButton = MessageBoxDefaultButton.Button1;

                    // The known information ids are 1, 2, 11 and 52; any other id from 0 to 99
                    // keeps the OK button but switches the icon to Exclamation and shows the
                    // no-such-message text.
                    switch (iMessId)
                    {
                        case 1:
                            pstrMessText = "登録が完了しました。";
                            break;
                        case 2:
                            pstrMessText = "正常に終了しました。";
                            break;
                        case 11:
                            pstrMessText = "登録をキャンセルしました。";
                            break;
                        case 52:
                            // "@1" is a placeholder for the three-argument ShowMessage, which
                            // replaces it with the caller's text; shown through any other overload
                            // it appears literally.
                            pstrMessText = "@1を取り消しました。";
                            break;
                        default:
                            pstrMessText = "該当するメッセージがありません。";
                            pmbiIcon = MessageBoxIcon.Exclamation;
                            break;
                    }
                }

                //----------------------------------------------------------------
                //----確認系
                //----------------------------------------------------------------
                if ((100 <= iMessId) && (iMessId <= 199))
                {
                    //---OK-Cancel
                    pmbbButton = MessageBoxButtons.OKCancel;

                    //---アイコンType : Question
                    pmbiIcon = MessageBoxIcon.Question;

                    //--デフォルトボタン ： ２つ目（Cancel）
                    pmbdbButton = MessageBoxDefaultButton.Button2;

                    // Confirmation boxes default to the second button, Cancel, so pressing Enter
                    // does not confirm. Ids 102 to 106 override this and default to OK, while 101
                    // keeps Cancel.
                    switch (iMessId)
                    {
                        case 101:
                            pstrMessText = "登録します。よろしいですか？";
                            break;
                        case 102:
                            pstrMessText = "システムを終了します。\nよろしいですか？";
                            pmbdbButton = MessageBoxDefaultButton.Button1;
                            break;
                        case 103:
                            // Uses the same "@1" placeholder, meant to be filled through the
                            // three-argument ShowMessage with the name shown inside the brackets.
                            pstrMessText = "タブ[ @1 ]を削除します。\nよろしいですか？";
                            pmbdbButton = MessageBoxDefaultButton.Button1;
                            break;
                        case 104:
                            pstrMessText = "検索する文字列リストを全て消去します。\nよろしいですか？";
                            pmbdbButton = MessageBoxDefaultButton.Button1;
                            break;
                        case 105:
                            pstrMessText = "フォルダー名リストを全て消去します。\nよろしいですか？";
                            pmbdbButton = MessageBoxDefaultButton.Button1;
                            break;
                        case 106:
                            pstrMessText = "タブ全てを削除します。\nよろしいですか？";
                            pmbdbButton = MessageBoxDefaultButton.Button1;
                            break;
                        // An unknown confirmation id falls back to a single OK button with the
                        // no-such-message text and the Exclamation icon.
                        default:
                            pstrMessText = "該当するメッセージがありません。";
                            pmbbButton = MessageBoxButtons.OK;
                            pmbiIcon = MessageBoxIcon.Exclamation;
                            break;
                    }
                }

                //----------------------------------------------------------------
                //----エラー系
                //----------------------------------------------------------------
                if ((200 <= iMessId) && (iMessId <= 299))
                {
                    //---OKのみ
                    pmbbButton = MessageBoxButtons.OK;

                    //---アイコンType : Hand
                    pmbiIcon = MessageBoxIcon.Hand;

                    //--デフォルトボタン ： 一番左
                    pmbdbButton = MessageBoxDefaultButton.Button1;

                    switch (iMessId)
                    {
                        // The 200 and 210 texts begin with a particle and have no subject, so they
                        // read as complete only when the two-argument ShowMessage puts the
                        // caller's text in front of them.
                        case 200:
                            pstrMessText = "を入力して下さい。";
                            break;
                        case 210:
                            pstrMessText = "を指定して下さい。";
                            break;
                        default:
                            pstrMessText = "該当するメッセージがありません。";
                            pmbbButton = MessageBoxButtons.OK;
                            pmbiIcon = MessageBoxIcon.Exclamation;
                            break;
                    }
                }

                //----------------------------------------------------------------
                //----入力チェック系
                //----------------------------------------------------------------
                if ((300 <= iMessId) && (iMessId <= 399))
                {
                    //---OKのみ
                    pmbbButton = MessageBoxButtons.OK;

                    //---アイコンType : Exclamation
                    pmbiIcon = MessageBoxIcon.Exclamation;

                    //--デフォルトボタン ： 一番左
                    pmbdbButton = MessageBoxDefaultButton.Button1;

                    // Only id 300 is defined in this range; because the block's icon is already
                    // Exclamation, an unknown id here differs from a known one only in its text.
                    switch (iMessId)
                    {
                        case 300:
                            pstrMessText = "登録して下さい。";
                            break;
                        default:
                            pstrMessText = "該当するメッセージがありません。";
                            pmbbButton = MessageBoxButtons.OK;
                            pmbiIcon = MessageBoxIcon.Exclamation;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：ShowMessage
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：メッセージを表示
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public DialogResult ShowMessage()
        {
            try
            {
                // Shows the fields as they stand, so it repeats the last id-based message unless
                // the properties were changed in between.
                return MessageBox.Show(piwwOwner, pstrMessText, pstrTitel, pmbbButton, pmbiIcon, pmbdbButton);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：ShowMessage
        //--------------------------------------------------
        //---  引数        ：iMessId   ：メッセージ位置
        //--------------------------------------------------
        //---  機能概要    ：メッセージを表示
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public DialogResult ShowMessage(int iMessId)
        {
            try
            {
                CreateMessage(iMessId);

                // Returns the button the user pressed: OK or Cancel for confirmation ids, and OK
                // for the others. Closing a confirmation box with Esc or the close button also
                // gives Cancel.
                return MessageBox.Show(piwwOwner, pstrMessText, pstrTitel, pmbbButton, pmbiIcon, pmbdbButton);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：ShowMessage
        //--------------------------------------------------
        //---  引数        ：iMessId   ：メッセージ位置
        //---              ：strAddMess：メッセージ文字列
        //--------------------------------------------------
        //---  機能概要    ：メッセージを表示
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public DialogResult ShowMessage(int iMessId, string strAddMess)
        {
            try
            {
                CreateMessage(iMessId);

                // The added text goes in front of the stored text and is written back into the
                // field, so the Text property and a later parameterless ShowMessage see the
                // combined message. With id 200 and "Code", the box reads "Codeを入力して下さい。".
                pstrMessText = strAddMess + pstrMessText;

                return MessageBox.Show(piwwOwner, pstrMessText, pstrTitel, pmbbButton, pmbiIcon, pmbdbButton);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：ShowMessage
        //--------------------------------------------------
        //---  引数        ：iMessId   ：メッセージ位置
        //---              ：strReplace：置換対象文字列
        //---              ：strMess   ：メッセージ文字列
        //--------------------------------------------------
        //---  機能概要    ：メッセージを表示
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public DialogResult ShowMessage(int iMessId, string strReplace, string strMess)
        {
            try
            {
                CreateMessage(iMessId);

                // Every occurrence of strReplace is replaced, and the result is kept in the field
                // as in the prefix overload. An empty strReplace makes String.Replace throw
                // ArgumentException and a null one throws ArgumentNullException, and both are
                // rethrown.
                pstrMessText = pstrMessText.Replace(strReplace, strMess);

                return MessageBox.Show(piwwOwner, pstrMessText, pstrTitel, pmbbButton, pmbiIcon, pmbdbButton);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region  "  プロパティ  "
        //--------------------------------------------------
        //---  関数名      ：Title
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：Title ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public string Title
        {
            get
            {
                return pstrTitel;
            }
            // A new title takes effect at the next ShowMessage, whichever overload is used.
            set
            {
                pstrTitel = value;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：Text
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：Text ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public string Text
        {
            get
            {
                return pstrMessText;
            }
            // Setting Text lets a caller show its own wording through the parameterless
            // ShowMessage; any later call with an id inside one of the four ranges overwrites it.
            set
            {
                pstrMessText = value;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：Button
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：Button ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public MessageBoxButtons Button
        {
            get
            {
                return pmbbButton;
            }
            // Button, Icon and DefButton write the same fields CreateMessage fills, so values set
            // here last only until the next ShowMessage with an in-range id.
            set
            {
                pmbbButton = value;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：Icon
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：Icon ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public MessageBoxIcon Icon
        {
            get
            {
                return pmbiIcon;
            }
            set
            {
                pmbiIcon = value;
            }
        }


        //--------------------------------------------------
        //---  関数名      ：DefButton
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：DefButton ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2014/07/03
        //--------------------------------------------------
        public MessageBoxDefaultButton DefButton
        {
            get
            {
                return pmbdbButton;
            }
            // DefButton counts from the left of whatever Button currently shows, so Button2 means
            // Cancel only while Button is OKCancel.
            set
            {
                pmbdbButton = value;
            }
        }

        #endregion
    }
}
