//
// 検索：FrmSearch のハンドラーと BackgroundWorker を通して、作った .xls を検索する
//
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using E_Search;
using Xunit;

/// <summary>
/// Searches generated .xls books through FrmSearch's own handlers and background worker, then reads
/// the results from the DataTable behind the grid of the selected tab.
/// </summary>
public class SearchTests
{
    /// <summary>文字列とフォルダーを入れて「検索」を押し、終わるまで待つ</summary>
    internal static void Search(FrmSearch form, string text, string dir, bool subDirs = true)
    {
        Ui.Field<ComboBox>(form, "cbxTarget").Text = text;
        Ui.Call(form, "AddString", Ui.Field<ComboBox>(form, "cbxDirName"), dir);
        Ui.Field<CheckBox>(form, "cbxDir").Checked = subDirs;
        // The click starts the search and returns; the wait then holds until the search button is
        // visible again, which the tests use as the sign that the search is over.
        Ui.Click(form, "btnSearch_Click");
        Button search = Ui.Field<Button>(form, "btnSearch");
        Ui.WaitUntil(() => search.Visible);
    }

    internal static TabControl Tabs(FrmSearch form)
    {
        return Ui.Field<TabControl>(form, "tcSheet");
    }

    /// <summary>表示中のタブの結果（フォルダー, ファイル, シート, 行, 列, 内容）</summary>
    internal static List<string> Hits(FrmSearch form)
    {
        // Each row is joined with '|', so a hit compares as one string, for example
        // folder|file.xls|Sheet1|1|A|abc.
        DataTable dt = (DataTable)((DataGridView)Tabs(form).SelectedTab.Controls[0]).DataSource;
        return dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList();
    }

    internal static string Status(FrmSearch form)
    {
        return Ui.Field<ToolStripStatusLabel>(form, "tslJobMess").Text;
    }

    [Fact]
    public void SearchListsEveryHitInSubfolders()
    {
        using (Sandbox box = new Sandbox())
        {
            // Book takes the path, then groups of sheet name, row, column and cell value; this
            // book has two cells on sheet 一覧.
            box.Book("top.xls", "一覧", 1, 1, "見出し", "一覧", 12, 3, "東京都港区");
            // Column 28 is shown as AB (26 is Z, 27 is AA), and the sheet name keeps its space;
            // 東京都港区 is a hit because it contains 港.
            box.Book(Path.Combine("sub", "deep.xls"), "Sheet1", 2, 2, "なし", "My Sheet", 5, 28, "港");
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                Search(form, "港", box.Dir);
                Assert.Equal("完了", Status(form));
                // The new tab is named after the search text and carries the searched folder as
                // its tooltip.
                Assert.Equal("港", Tabs(form).SelectedTab.Text);
                Assert.Equal(box.Dir, Tabs(form).SelectedTab.ToolTipText);
                List<string> hits = Hits(form);
                // Hits are sorted because the files and folders may be visited in any order.
                hits.Sort();
                Assert.Equal(new[] {
                    Path.Combine(box.Dir, "sub") + "|deep.xls|My Sheet|5|AB|港",
                    box.Dir + "|top.xls|一覧|12|C|東京都港区" }, hits);
            });
        }
    }

    [Fact]
    public void SearchRulesOfFoldersAndFiles()
    {
        using (Sandbox box = new Sandbox())
        {
            box.Book("good.xls", "Sheet1", 1, 1, "abc");
            box.Book(Path.Combine("sub", "lower.xls"), "Sheet1", 1, 1, "abc");
            File.WriteAllText(Path.Combine(box.Dir, "broken.xls"), "これはブックではありません");
            box.Book(Path.Combine("err", "c.xls"), "a$b", 1, 1, "abc");
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                // 下位フォルダーなし：sub の中は探さない。壊れたファイルがあっても他の結果は出る
                Search(form, "abc", box.Dir, false);
                Assert.Equal("開けないファイルがありました！！", Status(form));
                Assert.Equal(new[] { box.Dir + "|good.xls|Sheet1|1|A|abc" }, Hits(form));

                // どこにもない文字列：空のタブで完了
                Search(form, "xyz", Path.Combine(box.Dir, "sub"));
                Assert.Equal("完了", Status(form));
                Assert.Empty(Hits(form));

                // 検索できないフォルダー
                Search(form, "abc", Path.Combine(box.Dir, "none"));
                Assert.Equal("フォルダーが検索できません！！", Status(form));

                // 読めないシート（名前の $ で切られる）：メッセージを出して中断し、検索できる状態に戻る
                List<string> texts = new List<string>();
                // Ui.Answer closes the next message box with OK and records its text; exactly one
                // message is expected.
                Ui.Answer(DialogResult.OK, texts);
                Search(form, "abc", Path.Combine(box.Dir, "err"));
                Assert.Equal("中断", Status(form));
                Assert.Single(texts);
            });
        }
    }

    [Fact]
    public void SameTextAndFolderReusesTheTab()
    {
        using (Sandbox box = new Sandbox())
        {
            string book = box.Book("a.xls", "Sheet1", 1, 1, "abc");
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                Search(form, "abc", box.Dir);
                // A different folder, here the parent that contains the first one, opens a second
                // tab.
                Search(form, "abc", Path.Combine(box.Dir, "..")); // 別のフォルダーは別のタブ
                // The book is rewritten with a second matching cell, abcd at row 2, so the
                // repeated search has to read the file again.
                box.Book("a.xls", "Sheet1", 1, 1, "abc", "Sheet1", 2, 1, "abcd");
                Search(form, "abc", box.Dir);
                // The same text and folder select and refresh the first tab instead of adding a
                // third, now with two hits.
                Assert.Equal(2, Tabs(form).TabCount);
                Assert.Equal(0, Tabs(form).SelectedIndex);
                Assert.Equal(2, Hits(form).Count);
            });
        }
    }

    [Fact]
    public void CancelStopsTheSearch()
    {
        using (Sandbox box = new Sandbox())
        {
            // Forty books keep the search running long enough for the cancel click that follows to
            // arrive while it works.
            for (int i = 0; i < 40; i++)
            {
                box.Book("b" + i + ".xls", "Sheet1", 1, 1, "abc");
            }
            // 作業スレッドから画面に触れると例外にする
            bool check = Control.CheckForIllegalCrossThreadCalls;
            // The old value is saved and restored in finally because this setting is static and
            // shared with other tests.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Ui.Run(() =>
                {
                    FrmSearch form = Ui.Open();
                    Ui.Field<ComboBox>(form, "cbxTarget").Text = "abc";
                    Ui.Call(form, "AddString", Ui.Field<ComboBox>(form, "cbxDirName"), box.Dir);
                    Ui.Click(form, "btnSearch_Click");
                    Ui.Click(form, "btnCancel_Click");
                    Button search = Ui.Field<Button>(form, "btnSearch");
                    Ui.WaitUntil(() => search.Visible);
                    Assert.Equal("キャンセルされました", Status(form));
                    // A cancelled search adds no tab.
                    Assert.Equal(0, Tabs(form).TabCount);
                });
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = check;
            }
        }
    }

    [Fact]
    public void MissingTextOrFolderIsAskedFor()
    {
        using (new Sandbox())
        {
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                List<string> texts = new List<string>();
                // Each Answer is set up before the click whose message box it answers: the first
                // click has no search text, the second no folder.
                Ui.Answer(DialogResult.OK, texts);
                Ui.Click(form, "btnSearch_Click");
                Ui.Field<ComboBox>(form, "cbxTarget").Text = "abc";
                Ui.Answer(DialogResult.OK, texts);
                Ui.Click(form, "btnSearch_Click");
                Assert.Equal(new[] { "検索文字を入力して下さい。", "フォルダーを指定して下さい。" }, texts);
                Assert.Equal(0, Tabs(form).TabCount);
            });
        }
    }

    [Fact]
    public void TabsAreDeletedAndListsClearedOnlyWhenConfirmed()
    {
        using (Sandbox box = new Sandbox())
        {
            box.Book("a.xls", "Sheet1", 1, 1, "abc");
            Ui.Run(() =>
            {
                FrmSearch form = Ui.Open();
                Search(form, "abc", box.Dir);
                Search(form, "ab", box.Dir);
                // Three searches of one folder with different text give three tabs.
                Search(form, "a", box.Dir);
                List<string> texts = new List<string>();

                // Cancel in the confirmation keeps all three tabs.
                Ui.Answer(DialogResult.Cancel, texts);
                Ui.Click(form, "tabStripDelete_Click");
                Assert.Equal(3, Tabs(form).TabCount);

                Ui.Answer(DialogResult.OK, texts);
                // With OK only the selected tab, from the last search for "a", is deleted;
                // texts[1] is the text of this second confirmation.
                Ui.Click(form, "tabStripDelete_Click");
                Assert.Equal(new[] { "abc", "ab" }, Tabs(form).TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.Equal("タブ[ a ]\nフォルダー[ " + box.Dir + " ]を削除します。\nよろしいですか？", texts[1]);

                Ui.Answer(DialogResult.OK, texts);
                // Deleting all tabs also disables the delete-tab menu item.
                Ui.Click(form, "toolStripTabDellAll_Click");
                Assert.Equal(0, Tabs(form).TabCount);
                Assert.False(Ui.Field<ToolStripMenuItem>(form, "toolStripTabDell").Enabled);

                ComboBox targets = Ui.Field<ComboBox>(form, "cbxTarget");
                ComboBox dirs = Ui.Field<ComboBox>(form, "cbxDirName");
                // The search-text list holds each searched string once, newest first.
                Assert.Equal(new object[] { "a", "ab", "abc" }, targets.Items.Cast<object>());
                Ui.Answer(DialogResult.OK, texts);
                Ui.Click(form, "toolStripDelete_Click");
                Ui.Answer(DialogResult.OK, texts);
                Ui.Click(form, "toolStripDirDelete_Click");
                Assert.Empty(targets.Items);
                Assert.Empty(dirs.Items);
                // Five confirmations were answered: two single-tab deletions, delete all, and the
                // two list clears.
                Assert.Equal(5, texts.Count);
            });
        }
    }
}
