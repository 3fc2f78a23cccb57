//
// Utility ライブラリ：呼び出し側から使う公開の関数
//
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Utility;
using Xunit;

/// <summary>
/// Checks the public helpers of the Utility library: byte-length text handling, input checks, ages
/// and weekday dates, rounding, file listing, Excel column letters, string encryption, database
/// settings, message lookup and registry storage. Tests that touch files or the registry run inside
/// a Sandbox, and the one that creates controls runs them through Ui.Run. DatabaseSettings writes a
/// config file beside the test binary and deletes it in finally.
/// </summary>
public class UtilityTests
{
    [Fact]
    public void TextChecks()
    {
        // The two wide characters count 2 bytes each and the three ASCII letters 1 each: 2+2+1+1+1
        // = 7.
        Assert.Equal(7, CommFunc.GetByteLength("あいabc"));
        // Start 0 with length 4 covers exactly the two wide characters.
        Assert.Equal("あい", CommFunc.GetBiteSubstring("あいabc", 0, 4));
        // 全角文字の途中で切れるときはその文字を含めない
        Assert.Equal("い", CommFunc.GetBiteSubstring("あいう", 1, 4));
        // Length 2 ends in the middle of あ (bytes 1 to 2), so only "a" is kept; the line above
        // shows the same rule at the start.
        Assert.Equal("a", CommFunc.GetBiteSubstring("aあ", 0, 2));
        // The percent sign and the apostrophe are not flagged, while the kanji text is.
        Assert.False(CommFunc.CheckUseErrorChar("100%"));
        Assert.False(CommFunc.CheckUseErrorChar("it's"));
        Assert.True(CommFunc.CheckUseErrorChar("港区"));
        // コントロールは UI スレッドで作る（Mono の Windows Forms は最初に使ったスレッドに結び付く）
        Ui.Run(() =>
        {
            // A TextBox reports its ReadOnly setting; a Label, which has no ReadOnly property,
            // reports false.
            Assert.True(CommFunc.IsReadOnly(new TextBox { ReadOnly = true }));
            Assert.False(CommFunc.IsReadOnly(new TextBox()));
            Assert.False(CommFunc.IsReadOnly(new Label()));
        });
        // A sign and a decimal point are accepted, but "1,5a" is not a number.
        Assert.True(CommFunc.IsNumber("-1.5"));
        Assert.False(CommFunc.IsNumber("1,5a"));
        // 2024 is a leap year and 2023 is not, so only the first February 29 is valid.
        Assert.True(CommFunc.IsDate("2024/02/29"));
        Assert.False(CommFunc.IsDate("2023/02/29"));
        // 23:59 is accepted and 24:01 is rejected.
        Assert.True(CommFunc.IsTime("23:59"));
        Assert.False(CommFunc.IsTime("24:01"));
    }

    [Fact]
    public void Dates()
    {
        // The age goes up on the birthday itself: one day earlier it is still 33. A reference date
        // before the birth date gives 0, not a negative age.
        Assert.Equal(33, CommFunc.GetAge(new DateTime(1990, 5, 10), new DateTime(2024, 5, 9)));
        Assert.Equal(34, CommFunc.GetAge(new DateTime(1990, 5, 10), new DateTime(2024, 5, 10)));
        Assert.Equal(0, CommFunc.GetAge(new DateTime(2024, 5, 10), new DateTime(2024, 1, 1)));
        // 2024年12月：1日は日曜、第2月曜は9日、第5月曜は30日、第5水曜はない
        Assert.Equal(1, CommFunc.GetWeekDay(new DateTime(2024, 12, 20), DayOfWeek.Sunday, 1));
        Assert.Equal(9, CommFunc.GetWeekDay(new DateTime(2024, 12, 20), DayOfWeek.Monday, 2));
        Assert.Equal(30, CommFunc.GetWeekDay(new DateTime(2024, 12, 20), DayOfWeek.Monday, 5));
        Assert.Equal(-1, CommFunc.GetWeekDay(new DateTime(2024, 12, 20), DayOfWeek.Wednesday, 5));
    }

    [Fact]
    public void Rounding()
    {
        // RoundDown cuts toward zero and RoundUp moves away from zero, the same for either sign.
        Assert.Equal(1.2, CommFunc.ToRoundDown(1.29, 1));
        Assert.Equal(-1.2, CommFunc.ToRoundDown(-1.29, 1));
        Assert.Equal(1.3, CommFunc.ToRoundUp(1.21, 1));
        Assert.Equal(-1.3, CommFunc.ToRoundUp(-1.21, 1));
        // ToRound sends halves away from zero (1.25 to 1.3, -1.25 to -1.3), and negative digits
        // round to the left of the point: 1249 at -2 gives 1200.
        Assert.Equal(1.3, CommFunc.ToRound(1.25, 1));
        Assert.Equal(-1.3, CommFunc.ToRound(-1.25, 1));
        Assert.Equal(1200, CommFunc.ToRound(1249, -2));
    }

    [Fact]
    public void OnlyInstanceStartsNormally()
    {
        // The test process is the only instance running, so false is expected.
        Assert.False(CommFunc.ShowPrevProcess());
    }

    [Fact]
    public void Files()
    {
        using (Sandbox box = new Sandbox())
        {
            box.Book("a.xls", "S", 1, 1, "x");
            box.Book(Path.Combine("sub", "b.xls"), "S", 1, 1, "x");
            File.WriteAllText(Path.Combine(box.Dir, "c.txt"), "");
            ArrayList top = new ArrayList();
            // The helper returns false on success and fills the list by ref; without recursion
            // only a.xls is found, and the pattern leaves out c.txt.
            Assert.False(CommFunc.GetAllFiles(box.Dir, "*.xls", false, ref top));
            Assert.Equal(new[] { Path.Combine(box.Dir, "a.xls") }, top.ToArray());
            ArrayList all = new ArrayList();
            Assert.False(CommFunc.GetAllFiles(box.Dir, "*.xls", true, ref all));
            Assert.Equal(2, all.Count);
            // A folder that does not exist returns true.
            Assert.True(CommFunc.GetAllFiles(Path.Combine(box.Dir, "none"), "*.xls", true, ref all));

            string path = Path.Combine(box.Dir, "sub", "b.xls");
            // The folder comes back without a trailing separator, and a bare file name is returned
            // unchanged.
            Assert.Equal(Path.Combine(box.Dir, "sub"), CommFunc.GetDirName(path));
            Assert.Equal("b.xls", CommFunc.GetFileName(path));
            Assert.Equal("b.xls", CommFunc.GetFileName("b.xls"));
        }
    }

    [Fact]
    public void ColumnLetters()
    {
        // Columns are 0-based. AB is (A=1)*26 + (B=1) = 27, and IV is 9*26 + 21 = 255; each pair
        // is checked in both directions.
        string[] letters = { "A", "Z", "AA", "AB", "AZ", "BA", "IV" };
        int[] columns = { 0, 25, 26, 27, 51, 52, 255 };
        for (int i = 0; i < letters.Length; i++)
        {
            Assert.Equal(letters[i], CommFunc.GetColAnc(columns[i]));
            Assert.Equal(columns[i], CommFunc.GetAncCol(letters[i]));
        }
    }

    [Fact]
    public void Encryption()
    {
        // The code is lowercase hex, differs from the input, and round-trips text that has wide
        // characters and a space.
        string code = BaseInfo.EncryptionCode("港区 abc");
        Assert.Matches("^[0-9a-f]+$", code);
        Assert.NotEqual("港区 abc", code);
        Assert.Equal("港区 abc", BaseInfo.DecryptionCode(code));
        // A hex string that does not decrypt, and an empty string, both give "" rather than an
        // exception.
        Assert.Equal("", BaseInfo.DecryptionCode("0123456789abcdef"));
        Assert.Equal("", BaseInfo.DecryptionCode(""));
    }

    [Fact]
    public void DatabaseSettings()
    {
        BaseInfo fromProgram = new BaseInfo();
        Assert.Equal("Data Source=localhost;Initial Catalog=ESearch", fromProgram.DbConnectionSting);
        Assert.Equal("System.Data.SqlClient", fromProgram.DbProviderName);

        // BaseInfo(fileName) はプログラムのフォルダー（BaseDirectory）に続けたファイルを読む
        string file = AppDomain.CurrentDomain.BaseDirectory + "db-test.config";
        // A minimal configuration with a connection string named DBINFO; finally removes it even
        // when an assertion fails.
        File.WriteAllText(file, "<configuration><connectionStrings>"
            + "<add name=\"DBINFO\" connectionString=\"Data Source=db1\" providerName=\"System.Data.OleDb\" />"
            + "</connectionStrings></configuration>");
        try
        {
            BaseInfo fromFile = new BaseInfo("db-test.config");
            Assert.Equal("Data Source=db1", fromFile.DbConnectionSting);
            Assert.Equal("System.Data.OleDb", fromFile.DbProviderName);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void Messages()
    {
        CustMessage mess = new CustMessage(null, "題");
        // Code 103 keeps its @1 placeholder unreplaced, and 101 differs from it in having the
        // second button as default.
        mess.CreateMessage(103);
        Assert.Equal("タブ[ @1 ]を削除します。\nよろしいですか？", mess.Text);
        Assert.Equal(MessageBoxButtons.OKCancel, mess.Button);
        Assert.Equal(MessageBoxDefaultButton.Button1, mess.DefButton);
        mess.CreateMessage(101);
        Assert.Equal(MessageBoxDefaultButton.Button2, mess.DefButton);
        mess.CreateMessage(210);
        Assert.Equal("を指定して下さい。", mess.Text);
        Assert.Equal(MessageBoxIcon.Hand, mess.Icon);
        // An unknown code such as 150 falls back to the no-message text with OK and the
        // Exclamation icon.
        mess.CreateMessage(150);
        Assert.Equal("該当するメッセージがありません。", mess.Text);
        Assert.Equal(MessageBoxButtons.OK, mess.Button);
        Assert.Equal(MessageBoxIcon.Exclamation, mess.Icon);
    }

    [Fact]
    public void RegistryStore()
    {
        using (new Sandbox())
        {
            // "ExSurch" resolves to the same current-user path that Sandbox cleared.
            RegistryIO reg = new RegistryIO("ExSurch");
            Assert.Equal(@"HKEY_CURRENT_USER\Software\Quarorio\ExSurch", reg.RegFullName);
            // RegOpen returns true while the key does not exist yet, and RegCreate returns false
            // on success.
            Assert.True(reg.RegOpen(false));
            Assert.False(reg.RegCreate());
            reg.RegWrite("UserID", "利用者1");
            reg.RegClose();

            Assert.False(reg.RegOpen(false));
            Assert.Equal("利用者1", reg.RegRead("UserID"));
            reg.RegClose();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Sandbox.RegPath))
            {
                // The value is stored under the encrypted form of its name, and it is the only
                // value in the key.
                Assert.Equal(new[] { BaseInfo.EncryptionCode("UserID") }, key.GetValueNames());
            }
            reg.RegDelete();
            // After RegDelete, RegOpen reports a missing key again.
            Assert.True(reg.RegOpen(false));
        }
    }
}
