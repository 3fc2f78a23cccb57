//
// 起動：Program が開く主画面、バージョン画面
//
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using E_Search;
using Xunit;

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
                typeof(FrmSearch).Assembly.EntryPoint.Invoke(null, null);
            });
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
}
