/*
 * Reaches Excel workbooks in two separate ways. One uses OLE DB through the Jet provider to list a
 * file's sheets and read a sheet into a DataTable or DataView. The other uses COM automation to
 * show a given file at a given sheet and cell. The OLE DB methods take a caller-supplied
 * connection, open it, and close it before returning. The automation path keeps the Excel
 * application in xlApp. ExcelView first looks for an already open workbook in the Running Object
 * Table, otherwise starts Excel and opens the file, then activates the sheet and cell and brings
 * the window forward. AppDisp, AppClose and both WkbookOpen overloads need xlApp set first, by
 * AppOpen or ExcelView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;          // COMアクセスできるようにする
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace E_Search
{
    class ExcelDao
    {
        [DllImport("User32.dll")]
        private static extern int ShowWindow(IntPtr handle, int command);
        /// <summary>
        /// AppDisp uses these two imports to find Excel's main window by caption and bring it to
        /// the front.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SetForegroundWindow(IntPtr handle);
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        /// <summary>
        /// These two imports support RetrieveWorkbook's walk over the Running Object Table. Each
        /// display name needs its own bind context.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(uint reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable pprot);

        [DllImport("ole32.dll")]
        private static extern int CreateBindCtx(uint reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx pctx);

        /// <summary>
        /// This is the Excel instance the automation methods act on. It is either created by
        /// AppOpen or borrowed from a workbook found already running.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application xlApp;

        private const string APP_NAME = "Excel";
        private const int SW_RESTORE = 9;

        // コンストラクタ
        public ExcelDao()
        {
        }

        /// <summary>
        /// Excelファイルへのコネクション取得
        /// </summary>
        /// <returns>Excelファイルへのコネクション</returns>
        public System.Data.OleDb.OleDbConnection getExcelConnection(string strFullFileName)
        {


            try
            {
                // Only builds the connection and does not open it. Excel 8.0 is the .xls format.
                // HDR=No makes the first row data, so columns get default names. IMEX=1 reads
                // mixed-type columns as text.
                return new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" +
                                             "Data Source=" + strFullFileName +
                                             ";Extended Properties='Excel 8.0;HDR=No;IMEX=1';");

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// シート名取得
        /// </summary>
        /// <param name="oleConn">コネクション</param>
        /// <returns>シート名のリスト</returns>
        public List<string> getExcelSheetName(System.Data.OleDb.OleDbConnection oleConn, ref bool result)
        {
            List<string> sheet = new List<string>();
            // The flag becomes true only when the connection cannot be opened, and then the empty
            // list is returned.
            result = false;

            try
            {
                try
                {
                    oleConn.Open();
                }
                catch 
                {
                    result = true;
                    return sheet;
                }


                // The TABLE restriction returns worksheets and also named ranges, each as a row
                // whose TABLE_NAME ends in or contains '$'.
                DataTable dataTable = oleConn.GetOleDbSchemaTable(
                        System.Data.OleDb.OleDbSchemaGuid.Tables,
                        new object[] { null, null, null, "TABLE" });


                foreach (System.Data.DataRow dr in dataTable.Rows)
                {
                    string str = dr["TABLE_NAME"].ToString();
                    // Keeps the text before the first '$' and drops a leading quote. "'My Sheet$'"
                    // gives "My Sheet", and "Sheet1$" gives "Sheet1".
                    string[] sheetname = str.Split('$');
                    if (sheetname[0].Substring(0, 1).Equals("'"))
                    {
                        sheetname[0] = sheetname[0].Substring(1);
                    }
                    // A named range such as "Sheet1$Print_Area" reduces to the same sheet name, so
                    // each sheet is listed once, in schema order.
                    if (!sheet.Contains(sheetname[0]))
                    {
                        sheet.Add(sheetname[0]);
                    }
                }

 
                return sheet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every exit path, including the early return after a failed Open.
                if (oleConn != null)
                {
                    oleConn.Close();
                }
            }
        }
 
        /// <summary>
        /// Excelファイルからデータビュー取得
        /// </summary>
        /// <param name="oleConn">コネクション</param>
        /// <param name="strSheetName">シート名</param>
        /// <returns>データビュー</returns>
        public System.Data.DataView getExcelDataView(System.Data.OleDb.OleDbConnection oleConn, string strSheetName)
        {
            System.Data.OleDb.OleDbDataAdapter cmd = new
                System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + (strSheetName ?? "").Replace("]", "") + "$]", oleConn);

            System.Data.DataSet ds = new System.Data.DataSet();

            oleConn.Open();

            try
            {
                cmd.Fill(ds, "Excel Data");

                // Fill creates a single table named "Excel Data", and its default view is
                // returned.
                return ds.Tables[0].DefaultView;
            }
            finally
            {
                oleConn.Close();
            }
        }

        /// <summary>
        /// Excelファイルからデータテーブル取得
        /// </summary>
        /// <param name="oleConn">コネクション</param>
        /// <param name="strSheetName">シート名</param>
        /// <returns>データテーブル</returns>
        public System.Data.DataTable getExcelDataTable(System.Data.OleDb.OleDbConnection oleConn, string strSheetName)
        {
            // Opens before the adapter is built, unlike getExcelDataView. Either way the finally
            // block closes the connection once Fill finishes or throws.
            oleConn.Open();

            System.Data.OleDb.OleDbDataAdapter cmd = new
                System.Data.OleDb.OleDbDataAdapter("SELECT * FROM [" + (strSheetName ?? "").Replace("]", "") + "$]", oleConn);

            System.Data.DataSet ds = new System.Data.DataSet();

            try
            {
                cmd.Fill(ds, "Excel Data");

                return ds.Tables[0];
            }
            finally
            {
                oleConn.Close();
            }
        }


        #region -------------------------( ワークシート上の操作 )

        /// <summary>
        /// Excelアプリケーションを開く
        /// </summary>
        public void AppOpen()
        {
            // Starts a new Excel process on every call and replaces any earlier reference held in
            // xlApp.
            xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
        }

        /// <summary>
        /// Excelアプリケーションを表示 
        /// </summary>
        public void AppDisp()
        {
            // Excel's window title is its caption, so FindWindow looks up the top-level window
            // carrying that text.
            string title = xlApp.Caption;
            IntPtr hWnd = FindWindow(null, title);
            SetForegroundWindow(hWnd);
            xlApp.Visible = true;
        }

        /// <summary>
        /// Excelアプリケーションを閉じる
        /// </summary>
        public void AppClose()
        {
            xlApp.Quit();
        }
        /// <summary>
        /// Excelシートを開く
        /// </summary>
        public Microsoft.Office.Interop.Excel.Workbook WkbookOpen(string FileName)
        {
            // The third argument sets ReadOnly to false, so the workbook opens editable. The other
            // optional arguments keep Excel's defaults.
            return xlApp.Workbooks.Open(FileName,
                                        Type.Missing,
                                        false,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing);
        }
        public Microsoft.Office.Interop.Excel.Workbook WkbookOpen()
        {
            // With no file name, a new blank workbook is added to the current instance instead.
            return xlApp.Workbooks.Add();
        }

        /// <summary>
        /// シートのインデックス取得(見つからない場合は0)
        /// </summary>
        public int getSheetIndex(string sheetName, Microsoft.Office.Interop.Excel.Sheets shs)
        {
            // Returns a 1-based position to match Excel's Sheets indexing. The third sheet gives
            // 3, and 0 means no sheet has exactly that (case-sensitive) name.
            int i = 0;
            foreach (Microsoft.Office.Interop.Excel.Worksheet s in shs)
            {
                if (s.Name.Equals(sheetName))
                {
                    return ++i;
                }
                i++;
            }
            return 0;

        }

        /// <summary>
        /// 検索したブックを返します。
        /// </summary>
        /// <param name="xlfile"></param>
        /// <returns></returns>
        public Workbook RetrieveWorkbook(string xlfile)
        {


            // ROTへのポインタ
            System.Runtime.InteropServices.ComTypes.IRunningObjectTable iROT = null;
            System.Runtime.InteropServices.ComTypes.IEnumMoniker iEnumMk = null;
            // Any failure while walking the table is caught and returned as null, the same as "not
            // found", so ExcelView then starts a new Excel.
            try
            {

                // ROTから指定ファイルをさがす

                // ROTを取得
                IntPtr pFetched = IntPtr.Zero;
                int ret = GetRunningObjectTable(0, out iROT);
                if (ret != 0 || iROT == null)
                {
                    return null;
                }

                object retObj = null;
                iROT.EnumRunning(out iEnumMk);
                iEnumMk.Reset();
                System.Runtime.InteropServices.ComTypes.IMoniker[] pMk = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
                // Next returns 0 (S_OK) while it fetches one more moniker, and 1 once the table is
                // exhausted.
                while (iEnumMk.Next(1, pMk, pFetched) == 0)
                {
                    System.Runtime.InteropServices.ComTypes.IBindCtx bc;
                    CreateBindCtx(0, out bc);

                    string name;
                    pMk[0].GetDisplayName(bc, null, out name);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(bc);

                    // An open workbook registers under its full path, so the comparison is an
                    // exact, case-sensitive match against the given file name.
                    if (name.Equals(xlfile))
                    {
                        object oRunning;
                        iROT.GetObject(pMk[0], out oRunning);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pMk[0]);
                        return oRunning as Workbook;
                    }
                    else
                    {
                        // When the name does not match, the first running Excel workbook seen is
                        // kept as a fallback. That lets ExcelView reuse its Excel instance even
                        // though it holds another file.
                        if (retObj == null)
                        {
                            object oRunning;
                            iROT.GetObject(pMk[0], out oRunning);
                            // Workbooks are recognised by their runtime type name. Any other
                            // running object is released straight away.
                            if (oRunning.ToString().Equals("Microsoft.Office.Interop.Excel.WorkbookClass") ||
                                oRunning.GetType().Name.Equals("WorkbookClass"))
                            {
                                retObj = oRunning;
                            }
                            else
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(oRunning);
                            }
                        }
                    }
                    // Each fetched moniker is released before the next is requested.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pMk[0]);
                }

                if (retObj != null)
                {
                    return retObj as Workbook;
                }
                return null;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Releases the table and the enumerator whether the search found something, found
                // nothing or failed.
                if (iROT != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iROT);
                }
                if (iEnumMk != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iEnumMk);
                }
            }
        }

        /// <summary>
        /// Excel表示
        /// </summary>
        /// <param name="FileName">対象Excelファイル名(フルパス)</param>
        /// <param name="SheetName">対象シート名</param>
        public bool ExcelView(string FileName, string SheetName, string strCell)
        {
            try
            {
                // Excelが起動しているか調べる
                Microsoft.Office.Interop.Excel.Workbook oWorkbook = RetrieveWorkbook(FileName);
                // Nothing is running, so a new Excel instance is started and must open the file at
                // once, because the later steps need a workbook.
                if (oWorkbook == null)
                {
                    // AppOpenする時は必ずWkbookOpen
                    this.AppOpen();
                    oWorkbook = this.WkbookOpen(FileName);
                }
                else
                {
                    // Reuses the instance that owns the found workbook. If that was only the
                    // fallback for a different file, the requested file is opened in the same
                    // instance.
                    xlApp = oWorkbook.Application;
                    if (!oWorkbook.FullName.Equals(FileName))
                    {
                        // 起動しているExcelと指定ファイルが異なる場合には、AppOpenはせずにWkbookOpenで開く
                        oWorkbook = this.WkbookOpen(FileName);
                    }
                }

                Microsoft.Office.Interop.Excel.Worksheet oSheet;
                Microsoft.Office.Interop.Excel.Range rng;
                int index = 0;
                if ((index = getSheetIndex(SheetName, oWorkbook.Sheets)) > 0)
                {
                    oSheet = (Worksheet)oWorkbook.Sheets[index];
                    oSheet.Activate();
                    // strCell is an A1-style address such as "B3". The sheet is activated first so
                    // the cell can be activated on it.
                    rng = oSheet.get_Range(strCell, Type.Missing);
                    rng.Activate();
                    AppDisp();
                    // This follows KeyCheck's convention: false means success and true means the
                    // sheet was not found.
                    return false;
                }
                else
                {
                    //シートがない場合には閉じる。
                    //(シートが存在し、アプリケーションのみ起動している場合を考え
                    // アプリケーションはシートが存在しないからといって消去しない。)
                    AppClose();
                    return true;
                }
            } catch (Exception ex) {
                throw ex;
            }

        }

        #endregion
    }
}
