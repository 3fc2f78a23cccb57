//
// スタンドイン	：Microsoft Excel（COM 相互運用 Microsoft.Office.Interop.Excel）の代わり
// 概要			：Excel はこのマシンでは動かない（COM もない）ため、ExcelDao が呼ぶメンバーだけを持つ。
//				  Open はブックの実際のシート名を ExcelDataReader で読み、開けないファイルでは
//				  Excel と同じく例外を投げる。シートとセルのアクティブ化を覚え、Visible を true に
//				  すると、ブックのパス・アクティブなシート・アクティブなセルを標準出力に 1 行書く。
//
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel アプリケーション</summary>
    public class Application
    {
        /// <summary>開いているブック</summary>
        private readonly Workbooks books;

        /// <summary>表示状態</summary>
        private bool visible;

        public Application()
        {
            books = new Workbooks(this);
        }

        /// <summary>ウィンドウのタイトル</summary>
        public string Caption
        {
            get { return "Microsoft Excel"; }
        }

        /// <summary>開いているブック</summary>
        public Workbooks Workbooks
        {
            get { return books; }
        }

        /// <summary>表示（true でブック・シート・セルを 1 行出力する）</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Workbook book = books.Active;
                if (visible && book != null)
                {
                    // Real Excel shows its window when Visible becomes true; this stub only keeps
                    // the flag and prints the workbook's FullName, the active sheet's Name and the
                    // active cell as one line, which OpenHitTests reads from standard output.
                    Console.WriteLine("Excel: " + book.FullName + " " + book.ActiveSheet.Name + "!" + book.ActiveSheet.ActiveCell);
                }
            }
        }

        /// <summary>Excel を終了する</summary>
        public void Quit()
        {
            visible = false;
            books.Clear();
        }
    }

    /// <summary>Excel アプリケーションの生成クラス</summary>
    public class ApplicationClass : Application
    {
    }

    /// <summary>ブックの一覧</summary>
    public class Workbooks
    {
        private readonly Application app;
        private readonly List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        /// <summary>最後に開いたブック</summary>
        internal Workbook Active
        {
            get { return books.Count == 0 ? null : books[books.Count - 1]; }
        }

        internal void Clear()
        {
            books.Clear();
        }

        /// <summary>ブックを開く（Filename 以外の引数は使わない）</summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
                             object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
                             object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            // Every argument except Filename is ignored here, unlike Excel, which applies them;
            // only sheet names are read, no cell contents.
            List<string> names = new List<string>();
            using (FileStream fs = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(fs))
            {
                do
                {
                    names.Add(reader.Name);
                } while (reader.NextResult());
            }
            return Add(Filename, names);
        }

        /// <summary>新しいブックを追加する</summary>
        public Workbook Add()
        {
            return Add("Book" + (books.Count + 1), new List<string> { "Sheet1" });
        }

        private Workbook Add(string fullName, List<string> sheetNames)
        {
            Workbook book = new Workbook(app, fullName, sheetNames);
            books.Add(book);
            return book;
        }
    }

    /// <summary>ブック</summary>
    public class Workbook
    {
        private readonly Application app;
        private readonly string fullName;
        private readonly Sheets sheets;

        internal Workbook(Application app, string fullName, List<string> sheetNames)
        {
            this.app = app;
            this.fullName = fullName;
            sheets = new Sheets(this, sheetNames);
            ActiveSheet = (Worksheet)sheets[1];
        }

        /// <summary>アクティブなシート</summary>
        internal Worksheet ActiveSheet;

        public Application Application
        {
            get { return app; }
        }

        public string FullName
        {
            get { return fullName; }
        }

        public Sheets Sheets
        {
            get { return sheets; }
        }
    }

    /// <summary>シートの一覧</summary>
    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Sheets(Workbook book, List<string> names)
        {
            foreach (string name in names)
            {
                sheets.Add(new Worksheet(book, name));
            }
        }

        /// <summary>シート（1 から数える）</summary>
        public object this[int index]
        {
            get { return sheets[index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return sheets.GetEnumerator();
        }
    }

    /// <summary>シート</summary>
    public class Worksheet
    {
        private readonly Workbook book;
        private readonly string name;

        internal Worksheet(Workbook book, string name)
        {
            this.book = book;
            this.name = name;
            ActiveCell = "A1";
        }

        /// <summary>アクティブなセル</summary>
        internal string ActiveCell;

        public string Name
        {
            get { return name; }
        }

        /// <summary>シートをアクティブにする</summary>
        public void Activate()
        {
            book.ActiveSheet = this;
        }

        /// <summary>セル範囲を取得する</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            // Cell2 is ignored and Cell1 is kept as text without checking that it is an address,
            // whereas Excel throws on an address it cannot parse.
            return new Range(this, (string)Cell1);
        }
    }

    /// <summary>セル範囲</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly string address;

        internal Range(Worksheet sheet, string address)
        {
            this.sheet = sheet;
            this.address = address;
        }

        /// <summary>セルをアクティブにする</summary>
        public void Activate()
        {
            sheet.ActiveCell = address;
        }
    }
}
