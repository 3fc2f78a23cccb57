//
// ヘルプとプロダクトキー購入：設定したプログラムにページのパスを渡して起動する
//
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using E_Search;
using Xunit;

/// <summary>
/// Checks that each help menu handler and the key dialog's purchase button pass the path of a page
/// in the help folder under the startup path to an external program, and that the page is present
/// in the build output.
/// </summary>
public class HelpTests
{
    /// <summary>handler を押し、設定したプログラム（record-page.sh）が受け取ったパス</summary>
    private static string Opened(Func<Form> open, string handler)
    {
        // The script writes opened.tmp and then renames it, so opened.txt appears only once its
        // content is complete and WaitUntil never reads a half-written path.
        File.WriteAllText("record-page.sh", "#!/bin/sh\necho \"$1\" > opened.tmp && mv opened.tmp opened.txt\n");
        Process.Start("chmod", "+x record-page.sh").WaitForExit();
        Ui.Run(() =>
        {
            Form form = open();
            Ui.Click(form, handler);
            Ui.WaitUntil(() => File.Exists("opened.txt"));
        });
        // Trim drops the newline that echo adds.
        return File.ReadAllText("opened.txt").Trim();
    }

    [Theory]
    [InlineData("toolStripUsedUsed_Click", "operation.htm")]
    [InlineData("toolStripUsedMess_Click", "message.htm")]
    [InlineData("toolStripUsedSave_Click", "saveinfo.htm")]
    public void HelpMenuOpensThePageInTheBrowserProgram(string handler, string page)
    {
        using (new Sandbox())
        {
            // The expected path is joined with '/', matching the Unix-style paths of the system
            // that runs the shell script.
            Assert.Equal(Application.StartupPath + "/help/" + page, Opened(Ui.Open, handler));
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", page)));
        }
    }

    [Fact]
    public void PurchaseButtonOpensTheKeyPage()
    {
        using (new Sandbox())
        {
            Func<Form> open = () =>
            {
                FrmKeyInput dialog = new FrmKeyInput();
                dialog.Show();
                return dialog;
            };
            Assert.Equal(Application.StartupPath + "/help/getprokey.htm", Opened(open, "btnInfo_Click"));
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", "getprokey.htm")));
        }
    }
}
