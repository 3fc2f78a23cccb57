/*
 * Keeps a small record under HKEY_CURRENT_USER in a fixed Software subkey followed by RegName,
 * storing every value name and value as EncryptionCode hex so they can be read back with
 * DecryptionCode. One RegistryKey field is shared: RegOpen or RegCreate sets it, RegRead and
 * RegWrite use it, and RegClose releases it, so direct callers must keep that order. RegUserCheck,
 * RegDateUpdate, RegUserUpdate and RegGetUserInfo each run the whole sequence themselves. They
 * record this machine's name, a user id and an expiry date, and RegUserCheck reports as bit flags
 * whether the stored name and date still hold.
 */
using System;
using Microsoft.Win32;

namespace Utility
{
    public class RegistryIO
    {
        //--------------------------------------------------
        //---  定数定義
        //--------------------------------------------------
        private const string DirName = @"Software\Quarorio\";

        //--------------------------------------------------
        //---  変数定義
        //--------------------------------------------------
        private string RegFileName;
        /// <summary>
        /// Set by RegOpen or RegCreate and used by every read, write and close; it is null until
        /// one of them succeeds, and a failed open sets it back to null.
        /// </summary>
        private RegistryKey RegKey = null;

        //--------------------------------------------------
        //---  関数名      ：RegistryIO
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：コンストラクタ
        //--------------------------------------------------
        //---  作成日      ：2015/11/04
        //---  備考        ：なし
        //--------------------------------------------------
        public RegistryIO()
        {
        }

        //--------------------------------------------------
        //---  関数名      ：RegistryIO
        //--------------------------------------------------
        //---  引数        ：FileName ： ファイル名
        //--------------------------------------------------
        //---  機能概要    ：コンストラクタ
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public RegistryIO(string FileName)
        {
            // With the parameterless constructor RegName stays null, and DirName + null is just
            // DirName, so the parent key itself is targeted until RegName is set.
            try
            {
                //---ファイル名の編集
                RegName = FileName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegCreate
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：レジストリ作成
        //--------------------------------------------------
        //---  作成日      ：2015/11/04
        //---  備考        ：なし
        //--------------------------------------------------
        public bool RegCreate()
        {
            // CreateSubKey creates the key and any missing parents, or opens it if it already
            // exists, always with write access, so RegWrite works afterwards. As with RegOpen,
            // true means failure.
            try
            {
                //---レジストリ作成
                RegKey = Registry.CurrentUser.CreateSubKey(DirName + RegName);
                //---戻り値
                if (RegKey == null)
                {
                    return true;
                }
                //---以上
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegOpen
        //--------------------------------------------------
        //---  引数        ：OpenMode    ：T)書込み権限付き
        //--------------------------------------------------
        //---  機能概要    ：レジストリをOpenする。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public bool RegOpen(bool OpenMode)
        {
            try
            {
                // false opens the key read-only, so RegWrite after RegOpen(false) fails, while
                // true requests write access. A missing key yields null and the method returns
                // true, so true here means not found rather than success.
                RegKey = Registry.CurrentUser.OpenSubKey(DirName + RegName, OpenMode);
                if (RegKey == null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegClose
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：レジストリをCloseする。
        //--------------------------------------------------
        //---  作成日      ：2015/11/04
        //---  備考        ：なし
        //--------------------------------------------------
        public void RegClose()
        {
            try
            {
                // RegKey must come from a successful open or create; after a failed open it is
                // null and this call throws.
                RegKey.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegRead
        //--------------------------------------------------
        //---  引数        ：Key       : レジストリキー名
        //--------------------------------------------------
        //---  機能概要    ：レジストリから1件の値を取得する。
        //---              ：※呼び出し元でRegKeyにRecordが含まれている事
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public object RegRead(string Key)
        {
            try
            {
                // The value name is encrypted with the same deterministic transform RegWrite used,
                // which is what lets the lookup find it. A missing value comes back null, and
                // DecryptionCode passes null through, so callers get null.
                return BaseInfo.DecryptionCode((string)RegKey.GetValue(BaseInfo.EncryptionCode(Key)));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegWrite
        //--------------------------------------------------
        //---  引数        ：Key       ：レジストリキー名
        //---              ：objValue  ：レジストリキーに対する値
        //--------------------------------------------------
        //---  機能概要    ：レジストリに1件書込みを行う。
        //---              ：※呼び出し元でRegKeyにRecordが含まれている事。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public void RegWrite(string Key, object objValue)
        {
            try
            {
                // Both the name and the value are stored as hex text; objValue must be a non-null
                // string, because null or any other type throws.
                RegKey.SetValue(BaseInfo.EncryptionCode(Key), BaseInfo.EncryptionCode((string)objValue));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegUserCheck
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：レジストリの利用者情報をチェックする。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public int RegUserCheck()
        {
            // Ret is a sum of bit flags: 1 means no stored machine name, 2 means the stored name
            // differs from this machine, 4 means no stored expiry date and 8 means expired; 0
            // means every check passed. A missing name adds both 1 and 2, because MachineName
            // never equals a null or empty name, which gives 3.
            int Ret = 0;

            try
            {
                //---レジストリのOpen
                if (RegOpen(false))
                {
                    //---レジストリの作成
                    if (RegCreate())
                    {
                        // If the key could neither be opened nor created, 0 is returned just as if
                        // the check had passed.
                        return Ret;
                    }

                    //---初期レジストリの値を設定する。
                    RegWrite("PCName", Environment.MachineName);
                    // A first run records this machine and an expiry 30 days ahead in yyyy/MM/dd
                    // form, then reports 0 without reading anything back.
                    RegWrite("MaxDate", DateTime.Now.AddDays(30).ToString("yyyy/MM/dd"));
                    RegClose();

                    return Ret;
                }
                //---レジストリからマシン名称を取得
                string GetPcName = (string)RegRead("PCName");
                if (string.IsNullOrEmpty(GetPcName))
                {
                    Ret += 1;
                }

                //---マシン名称をチェック
                if (!Environment.MachineName.Equals(GetPcName))
                {
                    Ret += 2;
                }

                //---レジストリから有効日付を取得
                string GetMaxDate = (string)RegRead("MaxDate");
                if (string.IsNullOrEmpty(GetMaxDate))
                {
                    Ret += 4;
                }
                //---システム基本日付をチェック
                else if (DateTime.Now > DateTime.Parse(GetMaxDate).AddDays(1))
                {
                    // A stored date parses to midnight at its start and one day is added, so the
                    // whole stored day still counts as valid and flag 8 appears only from the next
                    // day. Text that DateTime.Parse cannot read throws, and the exception is
                    // rethrown.
                    Ret += 8;
                }
                RegClose();
                return Ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegDateUpdate
        //--------------------------------------------------
        //---  引数        ：ymd       ：登録日付単位
        //---              ：numCount  ：有効日付増減数
        //--------------------------------------------------
        //---  機能概要    ：レジストリの有効日付を更新する。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public int RegDateUpdate(string ymd, int numCount)
        {
            // Returns 0 on every path that returns; a missing key leaves the registry untouched
            // rather than creating it.
            int Ret = 0;

            try
            {
                //---レジストリのOpen
                if (RegOpen(true))
                {
                    return Ret;
                }

                //---レジストリの更新
                RegWrite("PCName", Environment.MachineName);
                // The unit match is case-sensitive, and any string other than "DAY" or "MONTH" is
                // handled as years. A negative numCount moves the date back. MaxDate is written
                // with DateTime's default culture-dependent ToString, which includes the time,
                // unlike the yyyy/MM/dd form written at first run, so RegUserCheck adds one day to
                // that exact time.
                switch (ymd)
                {
                    case "DAY":
                        RegWrite("MaxDate", DateTime.Now.AddDays(numCount).ToString());
                        break;
                    case "MONTH":
                        RegWrite("MaxDate", DateTime.Now.AddMonths(numCount).ToString());
                        break;
                    case "YEAR":
                        RegWrite("MaxDate", DateTime.Now.AddYears(numCount).ToString());
                        break;
                    default:
                        RegWrite("MaxDate", DateTime.Now.AddYears(numCount).ToString());
                        break;
                }

                RegClose();
                return Ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegUserUpdate
        //--------------------------------------------------
        //---  引数        ：UserID 　 ：利用者コード
        //---              ：ValidDay　：有効期限
        //--------------------------------------------------
        //---  機能概要    ：レジストリの利用者情報を更新する。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public int RegUserUpdate(string UserID, string ValidDay)
        {
            int Ret = 0;

            try
            {
                //---レジストリのOpen
                if (RegOpen(true))
                {
                    return Ret;
                }

                //---レジストリの更新
                RegWrite("PCName", Environment.MachineName);
                // ValidDay is stored exactly as given, so it must be text that DateTime.Parse
                // accepts for RegUserCheck to evaluate it.
                RegWrite("UserID", UserID);
                RegWrite("MaxDate", ValidDay);
                RegClose();
                return Ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegGetUserInfo
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：レジストリから利用者情報を取得する。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public bool RegGetUserInfo(out string UserID, out string ValidDay)
        {
            // Returns true when the key is missing, with both outputs set to empty strings.
            // Returns false after reading, and a value that was never written comes back null.
            try
            {
                //---レジストリのOpen
                if (RegOpen(false))
                {
                    //---取得情報
                    UserID = "";
                    ValidDay = "";
                    return true;
                }

                //---レジストリから情報を取得
                UserID = (string)RegRead("UserID");
                ValidDay = (string)RegRead("MaxDate");
                RegClose();

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegDelete
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：レジストリを削除する。
        //--------------------------------------------------
        //---  作成日      ：2014/10/30
        //---  備考        ：なし
        //--------------------------------------------------
        public void RegDelete()
        {
            try
            {
                // DeleteSubKey throws ArgumentException when the key does not exist and
                // InvalidOperationException when it still has subkeys.
                Registry.CurrentUser.DeleteSubKey(DirName + RegName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegName
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：RegName ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2015/11/04
        //---  備考        ：なし
        //--------------------------------------------------
        public string RegName
        {
            get
            {
                return RegFileName;
            }
            // Changing RegName does not move an already open RegKey; the new name takes effect at
            // the next open, create or delete.
            set
            {
                RegFileName = value;
            }
        }

        //--------------------------------------------------
        //---  関数名      ：RegFullName
        //--------------------------------------------------
        //---  引数        ：なし
        //--------------------------------------------------
        //---  機能概要    ：RegFullName ： プロパティ
        //--------------------------------------------------
        //---  作成日      ：2015/11/04
        //---  備考        ：なし
        //--------------------------------------------------
        public string RegFullName
        {
            get
            {
                // Builds a display path from the same parent as DirName; while RegName is null the
                // path ends at the parent key.
                return @"HKEY_CURRENT_USER\Software\Quarorio\" + RegFileName;
            }
        }

    }
}
