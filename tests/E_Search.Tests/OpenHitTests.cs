//
// 検索結果のダブルクリック：スタンドインの Excel がそのブック・シート・セルで表示される
//
using System;
using System.IO;
using System.Windows.Forms;
using E_Search;
using Xunit;

public class OpenHitTests
{
    /// <summary>Excel（スタンドイン）が標準出力に書いた行</summary>
    private static string ExcelOutput(Action action)
    {
        // Console output is redirected only around the action and restored in finally, so a
        // failing action cannot leave it captured.
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString().Trim();
    }

    [Fact]
    public void DoubleClickOpensTheHitInExcel()
    {
        using (Sandbox box = new Sandbox())
        {
            // The hit is written at row 12, column 3 of sheet 売上, so the expected active cell is
            // C12.
            string book = box.Book(Path.Combine("sub", "a.xls"), "Sheet1", 1, 1, "x", "売上", 12, 3, "目標");
            string shown = null;
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                SearchTests.Search(form, "目標", box.Dir);
                DataGridView grid = (DataGridView)SearchTests.Tabs(form).SelectedTab.Controls[0];
                // Column index 5 is the content cell of the first hit row: folder, file, sheet,
                // row and column come before it.
                shown = ExcelOutput(() => Ui.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(5, 0)));
            });
            Assert.Equal("Excel: " + book + " 売上!C12", shown);
        }
    }

    [Fact]
    public void MissingSheetClosesExcelWithoutShowingIt()
    {
        using (Sandbox box = new Sandbox())
        {
            string book = box.Book("a.xls", "Sheet1", 1, 1, "x");
            bool missing = false;
            string shown = ExcelOutput(() => missing = new ExcelDao().ExcelView(book, "ない", "A1"));
            Assert.True(missing);
            // Empty output means Visible was never set to true for the book.
            Assert.Equal("", shown);
        }
    }
}
