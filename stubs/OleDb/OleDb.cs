//
// 代替部品		：Jet OLE DB プロバイダー（Microsoft.Jet.OLEDB.4.0 / Excel 8.0）の代わり
// 概要			：Jet は Windows 専用のため、Windows 以外ではこのソースを E_Search に組み込み、
//				  System.Data の同名の型より優先させる（警告 CS0436）。ExcelDao が呼ぶメンバーだけを持ち、
//				  ExcelDao が作る接続文字列（Data Source、拡張プロパティの HDR）のとおりに
//				  .xls ブックを読む。ファイルの読み込みは ExcelDataReader に任せる。
//
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    /// <summary>スキーマの種類</summary>
    public static class OleDbSchemaGuid
    {
        /// <summary>テーブル（シート）の一覧</summary>
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>Excel ブックへの接続</summary>
    public class OleDbConnection
    {
        /// <summary>ブックのパス</summary>
        private readonly string dataSource;

        /// <summary>1 行目を列名とするか（HDR=Yes）</summary>
        private readonly bool header;

        /// <summary>開いている間のシート（シート名と各行の値）</summary>
        private List<KeyValuePair<string, List<object[]>>> sheets;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            dataSource = (string)builder["Data Source"];
            object extended;
            header = !(builder.TryGetValue("Extended Properties", out extended)
                       && Regex.IsMatch((string)extended, @"HDR\s*=\s*No", RegexOptions.IgnoreCase));
        }

        /// <summary>ブックを読む（開けないファイルでは例外）</summary>
        public void Open()
        {
            List<KeyValuePair<string, List<object[]>>> read = new List<KeyValuePair<string, List<object[]>>>();
            using (FileStream fs = File.Open(dataSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(fs))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.GetValue(i);
                        }
                        rows.Add(values);
                    }
                    read.Add(new KeyValuePair<string, List<object[]>>(reader.Name, rows));
                } while (reader.NextResult());
            }
            sheets = read;
        }

        public void Close()
        {
            sheets = null;
        }

        /// <summary>シートの一覧（TABLE_NAME は「シート名$」、空白を含むと「'シート名$'」）</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // The schema and restrictions arguments are ignored and only TABLE_NAME and TABLE_TYPE
            // are filled, whereas the real provider returns further schema columns and applies the
            // restrictions.
            DataTable table = new DataTable("Tables");
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            foreach (KeyValuePair<string, List<object[]>> sheet in sheets)
            {
                string name = sheet.Key + "$";
                table.Rows.Add(sheet.Key.Contains(" ") ? "'" + name + "'" : name, "TABLE");
            }
            return table;
        }

        /// <summary>シートの全行を表にする（列は A 列から F1, F2, ...）</summary>
        internal DataTable ReadSheet(string sheetName)
        {
            foreach (KeyValuePair<string, List<object[]>> sheet in sheets)
            {
                if (sheet.Key != sheetName)
                {
                    continue;
                }
                DataTable table = new DataTable();
                int width = 0;
                foreach (object[] row in sheet.Value)
                {
                    width = Math.Max(width, row.Length);
                }
                for (int col = 0; col < width; col++)
                {
                    string name = "F" + (col + 1);
                    if (header && sheet.Value.Count > 0 && col < sheet.Value[0].Length && sheet.Value[0][col] != null)
                    {
                        name = sheet.Value[0][col].ToString();
                    }
                    // Every column is typed object here, while the Jet provider infers a column
                    // type from the cell values.
                    table.Columns.Add(name, typeof(object));
                }
                for (int r = header ? 1 : 0; r < sheet.Value.Count; r++)
                {
                    table.Rows.Add(sheet.Value[r]);
                }
                return table;
            }
            throw new ArgumentException("シート '" + sheetName + "$' が見つかりません。");
        }
    }

    /// <summary>SELECT * FROM [シート名$] を実行するアダプター</summary>
    public class OleDbDataAdapter
    {
        private readonly string selectCommandText;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            this.selectCommandText = selectCommandText;
            this.connection = connection;
        }

        /// <summary>シートの全行を name の表として dataSet に加える</summary>
        public int Fill(DataSet dataSet, string name)
        {
            Match m = Regex.Match(selectCommandText, @"^\s*SELECT\s+\*\s+FROM\s+\[(.*)\$\]\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                throw new ArgumentException("SELECT * FROM [シート名$] のみ実行できます。");
            }
            // Open must already have run: unlike the real adapter, which opens a closed connection
            // for the fill and closes it again, this stub reads the sheets loaded by Open.
            DataTable table = connection.ReadSheet(m.Groups[1].Value);
            table.TableName = name;
            dataSet.Tables.Add(table);
            return table.Rows.Count;
        }
    }
}
