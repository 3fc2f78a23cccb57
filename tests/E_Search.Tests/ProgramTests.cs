//
// 起動：Program が開く主画面、バージョン画面、保存する一覧と画面の大きさ
//
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using E_Search;
using Xunit;

/// <summary>
/// Starts the program and its forms in the sandbox to check the trial expiry shown at start, the
/// version dialog, and that the search lists, file patterns and window size survive a close and
/// reopen.
/// </summary>
public class ProgramTests
{
    [Fact]
    public void MainWindowOpensWithTrialExpiry()
    {
        using (new Sandbox())
        {
            string expiry = null;
            Ui.Run(() =>
            {
                Ui.WhenShown(form =>
                {
                    if (!(form is FrmSearch))
                    {
                        return false;
                    }
                    expiry = Ui.Field<ToolStripStatusLabel>(form, "tsMaxDay").Text;
                    form.Close();
                    return true;
                });
                // Main runs through reflection; the shown-form handler closes the search form, so
                // the message loop ends and Invoke returns.
                typeof(FrmSearch).Assembly.EntryPoint.Invoke(null, null);
            });
            // A fresh sandbox has no licence entry, so start-up begins a 30-day trial and the
            // status label shows that date.
            Assert.Equal("有効期限：" + DateTime.Now.AddDays(30).ToString("yyyy/MM/dd"), expiry);
        }
    }

    [Fact]
    public void VersionShowsProductNameAndVersion()
    {
        using (new Sandbox())
        {
            string shown = null;
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                Ui.WhenShown(dialog =>
                {
                    if (!(dialog is FrmVersion))
                    {
                        return false;
                    }
                    shown = Ui.Field<Label>(dialog, "lblProduct").Text + " " + Ui.Field<Label>(dialog, "lblVersion").Text;
                    Ui.Click(dialog, "btnOK_Click");
                    return true;
                });
                Ui.Click(form, "ToolStripVersion_Click");
            });
            Assert.Equal("Excelファイルグローバル検索 バージョン 1.0.0", shown);
        }
    }

    [Fact]
    public void ListsAndWindowAreSavedAndReadBack()
    {
        using (Sandbox box = new Sandbox())
        {
            // The two pattern lines in bkSearchFile.ini are expected back in the pattern text box,
            // joined with ';'.
            File.WriteAllLines(Path.Combine(box.Dir, "bkSearchFile.ini"), new[] { "*.xls", "*.xlt" });
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                ComboBox targets = Ui.Field<ComboBox>(form, "cbxTarget");
                ComboBox dirs = Ui.Field<ComboBox>(form, "cbxDirName");
                // Eleven search strings are added but ten are kept, newest first, so 文字11 heads
                // the list after reopening.
                for (int i = 1; i <= 11; i++)
                {
                    Ui.Call(form, "AddString", targets, "文字" + i);
                }
                Ui.Call(form, "AddString", dirs, "/tmp/b");
                Ui.Call(form, "AddString", dirs, "/tmp/a");
                // Adding /tmp/b again leaves it listed once, at the top, and after reopening that
                // top entry is the combo box text.
                Ui.Call(form, "AddString", dirs, "/tmp/b");
                // Only the size is checked after reopening; the position set here is not asserted.
                form.Bounds = new System.Drawing.Rectangle(30, 40, 700, 500);
                form.Close();

                form = Ui.Open();
                Assert.Equal(10, Ui.Field<ComboBox>(form, "cbxTarget").Items.Count);
                Assert.Equal("文字11", Ui.Field<ComboBox>(form, "cbxTarget").Items[0]);
                Assert.Equal(new object[] { "/tmp/b", "/tmp/a" }, Ui.Field<ComboBox>(form, "cbxDirName").Items.Cast<object>());
                Assert.Equal("/tmp/b", Ui.Field<ComboBox>(form, "cbxDirName").Text);
                Assert.Equal("*.xls;*.xlt", Ui.Field<TextBox>(form, "txtPattern").Text);
                Assert.Equal(new System.Drawing.Size(700, 500), form.Size);
            });
        }
    }
}
