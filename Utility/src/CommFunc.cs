/*
 * Provides stateless static helpers for a Windows Forms application: Shift_JIS byte counting and
 * byte-position substrings, input checks for forbidden characters, numbers, dates and times, age
 * and nth-weekday arithmetic, rounding at a chosen decimal digit, fixed UI colors, single-instance
 * activation through user32, recursive file listing, path splitting, and conversion between
 * zero-based column numbers and spreadsheet letters. The helpers share no state apart from the
 * read-only forbidden-character list. The one-argument GetAge delegates to the two-argument form,
 * and GetAllFiles and GetColAnc call themselves. The text helpers mostly rethrow failures, while
 * the Is checks report a failure as false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Utility
{
    public class CommFunc
    {
        /// <summary>
        /// Substrings that CheckUseErrorChar rejects; text containing any one of them fails the
        /// check.
        /// </summary>
        private static readonly string[] strErrorChar = { "%", "'" };

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// 1 is the Win32 show command that activates a window and restores it from minimized or
        /// maximized to its normal size and position.
        /// </summary>
        private const int SW_NORMAL = 1;

        #region "  指定データ取得関数  "

        //######################################################################
        //###　機能名      ：GetByteLength
        //### 　引数        ：strText
        //###                  
        //### 　戻値        ：バイト
        //### 　機能概要    ：文字列の長さを取得
        //### 　作成日      ：2014/02/24
        //### 　備考        ：なし
        //######################################################################
        public static int GetByteLength(string strText)
        {
            try
                {
                // Counts bytes as Shift_JIS encodes them, so single-byte characters count 1 and
                // full-width kana or kanji count 2; "aあ" gives 3.
                Encoding sjisEnc = Encoding.GetEncoding("Shift_Jis");
                return sjisEnc.GetByteCount(strText);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //######################################################################
        //###　機能名      ：GetBiteSubstring
        //### 　引数        ：strText
        //###                  
        //### 　戻値        ：文字列
        //### 　機能概要    ：バイト位置で文字列を切り出す
        //### 　作成日      ：2014/02/24
        //### 　備考        ：なし
        //######################################################################
        public static string GetBiteSubstring(string strText, int index, int length)
        {
            try
            {
                // index is a zero-based byte offset into the Shift_JIS bytes and length is a byte
                // count; an empty string or a zero length returns "" before any encoding work.
                if (strText == "" || length == 0)
                {
                    return "";
                }

                // ncnt is the number of bytes left from index to the end of the text; a longer
                // request is cut down to it.
                int ncnt = Encoding.GetEncoding("Shift_JIS").GetByteCount(strText) - index;

                //--- 長さがオーバーしていないか？
                if (length > ncnt) length = ncnt;

                Encoding enc = Encoding.GetEncoding("Shift-JIS");
                byte[] tb = enc.GetBytes(strText);
                string sb;

                if (index>0)
                {
                    // Decodes the byte before index together with the byte at index. If those two
                    // bytes form one character, index sits in the second half of a double-byte
                    // character, so the start moves forward one byte and the length shrinks by one
                    // to drop the broken half.
                    sb = enc.GetString(tb, index - 1,2);
                    if (sb.Length == 1)
                    {
                        index = index + 1;
                        length = length - 1;
                    }
                }


                // When the cut stops short of the end, the last byte taken and the byte after it
                // are decoded. If they form one character, the cut would split it, so the last
                // byte is dropped. For "aあ" with index 0 and length 2, ncnt is 3, bytes 1 and 2
                // decode to あ, length becomes 1, and the result is "a".
                if (length < ncnt)
                {
                    sb = enc.GetString(tb, index + length - 1, 2);
                    if (sb.Length == 1)
                    {
                        length = length - 1;
                    }
                }

                return enc.GetString(tb, index, length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //######################################################################
        //###　機能名      ：CheckUseErrorChar
        //### 　引数        ：strText
        //###                  
        //### 　戻値        ：true or false
        //### 　機能概要    ：使用不可文字列のチェック
        //### 　作成日      ：2014/02/24
        //### 　備考        ：なし
        //######################################################################
        public static bool CheckUseErrorChar(string strText)
        {
            try
            {
                // Returns false as soon as any forbidden substring is found, so true means the
                // text is acceptable; a null strText throws, and the exception is rethrown.
                foreach (string s in strErrorChar)
                {
                    if (strText.IndexOf(s) >= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //######################################################################
        //###　機能名      ：IsReadOnly
        //### 　引数        ：Control
        //###                  
        //### 　戻値        ：true or false
        //### 　機能概要    ：オブジェクトの変更禁止属性チェック
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static bool IsReadOnly(object Control)
        {
            try
            {
                // Matches on the name of the object's immediate base type. TextBox itself (whose
                // base is TextBoxBase) and direct subclasses of TextBox have their ReadOnly flag
                // read. A class two levels below TextBox falls to the default and reports false.
                switch (Control.GetType().BaseType.Name)
                {
                    case "TextBoxBase":
                    case "TextBox":
                        return ((TextBoxBase)Control).ReadOnly;
                    default:
                        return false;
                }
            }
            catch
            {
                // A null argument, or any other failure, is reported as not read-only.
                return false;
            }
        }

        //######################################################################
        //###　機能名      ：IsNumber
        //### 　引数        ：strText 検証文字列
        //###                  
        //### 　戻値        ：true or false
        //### 　機能概要    ：文字列が数値か？
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static bool IsNumber(string strText)
        {
            try
            {
                Double dblValue;

                // Uses current-culture double parsing, so surrounding spaces, a sign, thousands
                // separators and exponents such as "1e3" are accepted.
                return Double.TryParse(strText, out dblValue);
            }
            catch
            {
                return false;
            }
        }

        //######################################################################
        //###　機能名      ：IsDate
        //### 　引数        ：strText
        //###                  
        //### 　戻値        ：true or false
        //### 　機能概要    ：文字列が日付か？
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static bool IsDate(string strText)
        {
            try
            {
                DateTime wk;
                // Any text the current culture reads as a date, a time or both passes.
                return DateTime.TryParse(strText, out wk);
            }
            catch
            {
                return false;
            }
        }

        //######################################################################
        //###　機能名      ：IsTime
        //### 　引数        ：strText
        //###                  
        //### 　戻値        ：true or false
        //### 　機能概要    ：文字列が時間か？
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static bool IsTime(string strText)
        {
            try
            {
                DateTime wk;
                // A fixed date is put in front so that the text is judged only as the time part of
                // a full date-time: "13:45" passes and "25:00" fails. An empty string leaves just
                // the fixed date, so it also passes.
                return DateTime.TryParse("2007/01/01 " + strText, out wk );
            }
            catch
            {
                return false;
            }
        }

        //######################################################################
        //###　機能名      ：GetAge
        //### 　引数        ：dtBirthDay    ：誕生日
        //###                  
        //### 　戻値        ：年齢
        //### 　機能概要    ：年齢
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static int GetAge(DateTime dtBirthDay)
        {
            try
            {
                // Uses the current local date and time as the base day; any failure gives 0.
                return GetAge(dtBirthDay, DateTime.Now);
            }
            catch
            {
                return 0;
            }
        }

        //######################################################################
        //###　機能名      ：GetAge
        //### 　引数        ：dtBirthDay    ：誕生日
        //###               ：dtBaseDay     ：基準日
        //### 　戻値        ：年齢
        //### 　機能概要    ：年齢
        //### 　作成日      ：2014/02/25
        //### 　備考        ：なし
        //######################################################################
        public static int GetAge(DateTime dtBirthDay, DateTime dtBaseDay)
        {
            try
            {
                // Starts from the difference in years and subtracts one when the base day's month
                // and day, compared as "MMdd" text, still come before the birthday's. With a year
                // difference of 20, birthday "0510" and base "0509", the result is 19. A result
                // that drops below zero after that subtraction is held at 0.
                int Ret = dtBaseDay.Year - dtBirthDay.Year;
                if (dtBaseDay.ToString("MMdd").CompareTo(dtBirthDay.ToString("MMdd")) < 0)
                {
                    if ((Ret = Ret - 1) < 0)
                    {
                        Ret = 0;
                    }
                }
                return Ret;
            }
            catch
            {
                return 0;
            }
        }

        //######################################################################
        //###　機能名      ：GetWeekDay
        //### 　引数        ：TargetDate：基準日付
        //###               ：day       ：曜日
        //###               ：week      ：週数
        //### 　戻値        ：Day       ：日付
        //### 　機能概要    ：週数による日付
        //### 　作成日      ：2007/03/06
        //### 　備考        ：なし
        //######################################################################
        public static int GetWeekDay(DateTime TargetDate, DayOfWeek day, int week)
        {
            try
            {
                // sno is the weekday of the first day of TargetDate's month, 0 for Sunday through
                // 6 for Saturday.
                int sno = (int)DateTime.Parse(TargetDate.ToString("yyyy/MM/01")).DayOfWeek;

                // Gives the day number of the first matching weekday: the offset from sno to day
                // wrapped into 0 to 6, plus one. If the month starts on a Wednesday (sno 3) and
                // day is Monday (1), (1 + 8 − 4) % 7 + 1 = 6, and week 2 then adds 7 to give 13.
                int nDay = (((((int)day + 8) - (sno + 1)) % 7) + 1);
                nDay += ((week - 1) * 7);

                // A week that runs past the end of the month, such as a fifth Monday that does not
                // exist, or a week below 1, returns -1.
                if ((1 <= nDay) && nDay <= DateTime.DaysInMonth(TargetDate.Year, TargetDate.Month))
                {
                    return nDay;
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                return -1;
            }
        }

        #endregion

        #region "  数値計算関数  "

        //######################################################################
        //###　機能名      ：ToRoundDown
        //### 　引数        ：dValue    ：処理対象値
        //###               ：iDigits   ：表示桁数
        //### 　戻値        ：ToRoundDown    ：処理後の値
        //### 　機能概要    ：指定桁クリア処理
        //### 　作成日      ：2007/03/05
        //### 　備考        ：なし
        //######################################################################
        public static double ToRoundDown(double dValue, int iDigits)
        {

            // dcoef moves the last digit kept into the units place: iDigits 2 gives 100, so 1.239
            // becomes 123.9, is floored to 123 and divided back to 1.23. Positives are floored and
            // negatives are ceiled, so both truncate toward zero, and -1.239 gives -1.23.
            double dcoef = Math.Pow(10, iDigits);

            if (dValue > 0)
                return Math.Floor(dValue * dcoef) / dcoef;
            else
                return Math.Ceiling(dValue * dcoef) / dcoef;
        }

        //######################################################################
        //###　機能名      ：ToRoundUp
        //### 　引数        ：dValue    ：処理対象値
        //###               ：iDigits   ：表示桁数
        //### 　戻値        ：ToRoundUp    ：処理後の値
        //### 　機能概要    ：指定桁切り上げ処理
        //### 　作成日      ：2007/03/05
        //### 　備考        ：なし
        //######################################################################
        public static double ToRoundUp(double dValue, int iDigits)
        {

            // Mirrors ToRoundDown: positives are ceiled and negatives floored, so values move away
            // from zero; 1.231 with 2 digits gives 1.24, and -1.231 gives -1.24.
            double dcoef = Math.Pow(10, iDigits);

            if (dValue > 0)
                return Math.Ceiling(dValue * dcoef) / dcoef;
            else
                return Math.Floor(dValue * dcoef) / dcoef;
        }

        //######################################################################
        //###　機能名      ：ToRound
        //### 　引数        ：dValue    ：処理対象値
        //###               ：iDigits   ：表示桁数
        //### 　戻値        ：Round    ：処理後の値
        //### 　機能概要    ：指定桁四捨五入処理
        //### 　作成日      ：2007/03/05
        //### 　備考        ：なし
        //######################################################################
        public static double ToRound(double dValue, int iDigits)
        {

            // Adds 0.5 before flooring positives and subtracts it before ceiling negatives, so
            // halves round away from zero: 2.5 with 0 digits gives 3 and -2.5 gives -3. Zero takes
            // the negative branch and stays 0.
            double dcoef = Math.Pow(10, iDigits);

            if (dValue > 0)
                return Math.Floor(dValue * dcoef + 0.5) / dcoef;
            else
                return Math.Ceiling(dValue * dcoef - 0.5) / dcoef;
        }

        #endregion

        #region "  動作メッセージカラー  "

        //################################################################
        //###　機能名      ：ReadOnlyLabelColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：ＲｏＯｎｌｙラベルの色
        //### 　作成日      ：2015/11/04
        //### 　備考        ：なし
        //################################################################
        public static Color ReadOnlyLabelColor
        {
            // Each color property returns a fixed RGB value on every read and keeps no state.
            get { return Color.FromArgb(192, 255, 192); }
        }

        //################################################################
        //###　機能名      ：ReadOnlyInCtrlColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：ＲｏＯｎｌｙ入力コントロール色
        //### 　作成日      ：2015/11/04
        //### 　備考        ：なし
        //################################################################
        public static Color ReadOnlyInCtrlColor
        {
            get { return Color.White; }
        }

        //################################################################
        //###　機能名      ：MustLabelColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：必須入力ラベル色
        //### 　作成日      ：2012/10/25
        //### 　備考        ：なし
        //################################################################
        public static Color MustLabelColor
        {
            get { return Color.FromArgb(192, 192, 255); }
        }

        //################################################################
        //###　機能名      ：MustInCtrlColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：必須入力コントロール色
        //### 　作成日      ：2014/12/08
        //### 　備考        ：なし
        //################################################################
        public static Color MustInCtrlColor
        {
            get { return Color.FromArgb(255, 255, 192); }
        }

        //################################################################
        //###　機能名      ：NormalLabelColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：通常入力ラベル色
        //### 　作成日      ：2012/10/25
        //### 　備考        ：なし
        //################################################################
        public static Color NormalLabelColor
        {
            get { return Color.FromArgb(255, 255, 192); }
        }

        //################################################################
        //###　機能名      ：NormalInCtrlColor
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：Color
        //### 　機能概要    ：通常入力コントロール色
        //### 　作成日      ：2112/10/25
        //### 　備考        ：なし
        //################################################################
        public static Color NormalInCtrlColor
        {
            get { return Color.White; }
        }

        #endregion

        #region "  Process関係  "

        //################################################################
        //###　機能名      ：ShowPrevProcess
        //### 　引数        ：なし
        //###                  
        //### 　戻値        ：なし
        //### 　機能概要    ：前プロセスの起動
        //### 　作成日      ：2011/07/18
        //### 　備考        ：なし
        //################################################################
        public static bool ShowPrevProcess()
        {
            try
            {
                // Searches for processes with the same name as this one. The first one found with
                // a different Id has its main window restored and brought to the front, and true
                // tells the caller that another instance is already running.
                Process proc = Process.GetCurrentProcess();
                Process[] procs = Process.GetProcessesByName(proc.ProcessName);
                Int32 iThisId = proc.Id;

                foreach (Process prevProc in procs)
                {
                    // 起動しているプロセスじゃなければ
                    if (prevProc.Id != iThisId)
                    {
                        ShowWindow(prevProc.MainWindowHandle, SW_NORMAL);
                        SetForegroundWindow(prevProc.MainWindowHandle);

                        //---２つ目以上が起動しようとしており、終了させます
                        return true;
                    }
                }

                //---１つ目が起動しているのでこのまま起動
                return false;
            }
            catch 
            {
                // Any failure while listing or activating processes is reported as false, the same
                // result as finding no other instance.
                return false;
            }
        }

        #endregion

        #region "  ファイル・フォルダ関係  "

        //################################################################
        //###　機能名      ：GetAllFiles
        //### 　引数        ：folder            ：基準フォルダ
        //###               ：searchPattern     ：検索パターン
        //###               ：blDownDir         ：下位フォルダ検索
        //###                  
        //### 　戻値        ：ファイル名
        //### 　機能概要    ：全SubFolderの全ファイルを取得
        //### 　作成日      ：2014/02/21
        //### 　備考        ：なし
        //################################################################
        public static bool GetAllFiles(string folder, string searchPattern, bool blDownDir, ref ArrayList files)
        {
            // The return value is an error flag: false means every folder was listed, and true
            // means this folder or some subfolder threw. Matches are appended to the caller's list
            // depth first, with a folder's own files before those of its subfolders. A null list
            // makes AddRange throw, and that is also reported as true.
            try
            {
                // 基準フォルダから対象ファイルを取得
                string[] f = System.IO.Directory.GetFiles(folder, searchPattern);
                // 取得したファイルの絶対パスをArrayListに格納
                files.AddRange(f);

                // 検索できないSubDirがあったとき
                bool blErr = false;

                // SubDirectory検索オプションが設定されているとき
                if (blDownDir)
                {
                    // SubDirを取得
                    string[] subDirs = System.IO.Directory.GetDirectories(folder);

                    // SubDirのなくなるまで再帰
                    foreach (string subDir in subDirs)
                    {
                        // A failing subfolder only sets the flag; the loop goes on so its siblings
                        // are still searched, and matches gathered before the failure stay in the
                        // list.
                        if (GetAllFiles(subDir, searchPattern, blDownDir, ref files))
                        {
                            blErr = true;
                        }
                    }
                }

                return blErr;
            }
            catch
            {
                // Reached when this folder cannot be listed, for example a missing or inaccessible
                // path; files already added by deeper calls are kept.
                return true;
            }
        }

        //################################################################
        //###　機能名      ：GetDirName
        //### 　引数        ：FileName  ： 対象ファイル名
        //###                  
        //### 　戻値        ：フォルダー
        //### 　機能概要    ：引数の文字列からファイル名を除いたフォルダパスまでを取得
        //### 　作成日      ：2014/02/23
        //### 　備考        ：なし
        //################################################################
        public static string GetDirName(string FileName)
        {
            try
            {
                // Looks only for Path.DirectorySeparatorChar, so a path written with '/' is
                // treated as having no folder. For @"C:\a\b.txt" the result is @"C:\a"; a
                // separator at position 0, or none at all, gives "".
                int pos = FileName.LastIndexOf(Path.DirectorySeparatorChar);
                if (pos <= 0)
                {
                    return "";
                }

                return FileName.Substring(0, pos);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //################################################################
        //###　機能名      ：GetFileName
        //### 　引数        ：FileName  ： 対象ファイル名
        //###                  
        //### 　戻値        ：ファイル名
        //### 　機能概要    ：引数の文字列からフォルダパスを除いたファイル名を取得
        //### 　作成日      ：2014/02/23
        //### 　備考        ：なし
        //################################################################
        public static string GetFileName(string FileName)
        {
            try
            {
                // For @"C:\a\b.txt" the result is "b.txt"; a name without a separator comes back
                // unchanged, and a trailing separator gives "".
                int pos = FileName.LastIndexOf(Path.DirectorySeparatorChar);
                if (pos < 0)
                {
                    return FileName;
                }

                return FileName.Substring(pos + 1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region "  エクセルＣｏｌ関係  "

        //######################################################################
        //###　機能名      ：GetColAnc
        //### 　引数        ：Col       ：Col
        //###                  
        //### 　戻値        ：文字列アンカー
        //### 　機能概要    ：Colから文字列アンカーに変換
        //### 　作成日      ：2014/02/23
        //### 　備考        ：なし
        //######################################################################
        public static string GetColAnc(int Col)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Col is zero-based, so 0 is "A" and 25 is "Z". Col / 26 carries into the letters
                // on the left, and the recursive call takes Pow − 1 because those letters are
                // zero-based too. 26 gives Pow 1 and Add 0, so the result is "A" + "A" = "AA"; 702
                // gives GetColAnc(26) + "A" = "AAA".
                int Pow = Col / 26;
                int Add = Col % 26;

                if (Pow > 0)
                {
                    sb.Append(GetColAnc(Pow - 1));
                }

                sb.Append(char.ConvertFromUtf32(65 + Add));

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //######################################################################
        //###　機能名      ：GetAncCol
        //### 　引数        ：Col       ：文字列アンカー
        //###                  
        //### 　戻値        ：Col
        //### 　機能概要    ：文字列アンカーからColに変換
        //### 　作成日      ：2014/02/23
        //### 　備考        ：なし
        //######################################################################
        public static int GetAncCol(string Col)
        {
            try
            {
                // Reads the letters as a base-26 number in which 'A' is 1 and 'Z' is 26, then
                // subtracts one to give a zero-based column: "AA" gives 1 × 26 + 1 = 27, minus one
                // is 26. The letters must be uppercase; an empty string yields -1.
                int weight = 0;
                for (int i = 0; i < Col.Length; i++)
                {
                    weight *= 26;
                    weight += Col[i] - 65 + 1;
                }
                weight--;
                return weight;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }


}
