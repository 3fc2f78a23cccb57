//
// 試用期間とプロダクトキー：RegistryIO.RegUserCheck、起動時のキー入力、FrmKeyInput（キーは作らず、拒否だけを確かめる）
//
using System;
using System.IO;
using System.Windows.Forms;
using E_Search;
using Microsoft.Win32;
using Utility;
using Xunit;

/// <summary>
/// Drives the trial and product-key checks through RegistryIO against the sandbox registry key;
/// keys are only refused here, never created.
/// </summary>
public class LicenceTests
{
    /// <summary>ExSurch のレジストリに暗号化した値を書く</summary>
    private static void WriteEntry(string pcName, DateTime maxDate)
    {
        // Writing through RegistryIO stores the names and values in the same encrypted form that
        // the program reads back, as the first test checks directly.
        RegistryIO reg = new RegistryIO("ExSurch");
        reg.RegCreate();
        reg.RegWrite("PCName", pcName);
        reg.RegWrite("MaxDate", maxDate.ToString("yyyy/MM/dd"));
        reg.RegClose();
    }

    [Fact]
    public void FirstStartBeginsA30DayTrialOnThisMachine()
    {
        using (new Sandbox())
        {
            RegistryIO reg = new RegistryIO("ExSurch");
            // With no entry yet, the first check creates one and returns 0; the second call at the
            // end shows that the created entry also passes.
            Assert.Equal(0, reg.RegUserCheck());

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Sandbox.RegPath))
            {
                // Both the value name and the value are encrypted, so the raw value is looked up
                // by the encrypted name and decrypted before it is compared.
                string stored = (string)key.GetValue(BaseInfo.EncryptionCode("PCName"));
                Assert.Equal(Environment.MachineName, BaseInfo.DecryptionCode(stored));
            }
            string userId;
            string validDay;
            // During a trial RegGetUserInfo returns false, with an empty user id and an expiry
            // date 30 days from today.
            Assert.False(reg.RegGetUserInfo(out userId, out validDay));
            Assert.Equal(DateTime.Now.AddDays(30).ToString("yyyy/MM/dd"), validDay);
            Assert.True(string.IsNullOrEmpty(userId));
            Assert.Equal(0, reg.RegUserCheck());
        }
    }

    [Fact]
    public void ExpiredTrialOrAnotherMachineFailsTheCheck()
    {
        using (new Sandbox())
        {
            RegistryIO reg = new RegistryIO("ExSurch");
            WriteEntry(Environment.MachineName, DateTime.Now);
            Assert.Equal(0, reg.RegUserCheck());    // 有効期限の日のうちはまだ使える
            WriteEntry(Environment.MachineName, DateTime.Now.AddDays(-1));
            // Expected codes: 8 once the expiry date has passed, and 2 when the stored machine
            // name differs, even with days left.
            Assert.Equal(8, reg.RegUserCheck());
            WriteEntry("OTHER-PC", DateTime.Now.AddDays(10));
            Assert.Equal(2, reg.RegUserCheck());
        }
    }

    [Fact]
    public void ExpiredTrialAsksForAKeyAndCancelEndsTheProgram()
    {
        using (Sandbox box = new Sandbox())
        {
            // Forty days past expiry, so start-up asks for a key; the handler cancels the key
            // dialog, and Main, invoked through reflection, returns.
            WriteEntry(Environment.MachineName, DateTime.Now.AddDays(-40));
            bool asked = false;
            Ui.Run(() =>
            {
                Ui.WhenShown(form =>
                {
                    if (!(form is FrmKeyInput))
                    {
                        return false;
                    }
                    asked = true;
                    Ui.Click(form, "btnCancel_Click");
                    return true;
                });
                typeof(FrmSearch).Assembly.EntryPoint.Invoke(null, null);
                // BackData.ini exists in the sandbox folder after Main returns, so it is written
                // even when the program ends at the key dialog.
                Assert.True(File.Exists(Path.Combine(box.Dir, "BackData.ini")));
            });
            Assert.True(asked);
        }
    }

    [Fact]
    public void KeyDialogRefusesKeysThatAreNotKeys()
    {
        using (new Sandbox())
        {
            // Three inputs that must all be refused: an empty string and two encrypted strings
            // that are not product keys.
            string[] keys = { "", BaseInfo.EncryptionCode("EXS0001"), BaseInfo.EncryptionCode("これはプロダクトキーではありません") };
            int refused = 0;
            Ui.Run(() =>
            {
                FrmSearch main = Ui.Open();
                Ui.WhenShown(form =>
                {
                    if (!(form is FrmKeyInput))
                    {
                        return false;
                    }
                    foreach (string key in keys)
                    {
                        Ui.Field<TextBox>(form, "txtKeyData").Text = key;
                        Ui.Click(form, "btnEnter_Click");
                        // A key counts as refused only when the error label is shown and the
                        // dialog has stayed open.
                        if (Ui.Field<Label>(form, "lblErrMess").Visible && form.Visible)
                        {
                            refused++;
                        }
                    }
                    Ui.Click(form, "btnCancel_Click");
                    return true;
                });
                Ui.Click(main, "ToolStripKeyInput_Click");
                Assert.True(main.Visible);
            });
            Assert.Equal(keys.Length, refused);
            string userId;
            string validDay;
            // With no user id in the registry afterwards, none of the refused keys was saved.
            new RegistryIO("ExSurch").RegGetUserInfo(out userId, out validDay);
            Assert.True(string.IsNullOrEmpty(userId));
        }
    }
}
