//
// テストの補助：フォームを STA スレッドで動かし、非公開のハンドラーを呼び、
// 作業フォルダーとレジストリを元に戻し、NPOI でテスト用の .xls を作る
//
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using E_Search;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

/// <summary>
/// Runs Windows Forms test code on one shared background STA thread, reaches non-public fields,
/// methods and handlers by reflection, and answers message boxes from a timer. Ui.Run queues a
/// delegate to that thread, waits up to 60 seconds, closes any forms still open and rethrows a
/// failure wrapped in TargetInvocationException. WhenShown and Answer must be set up before the
/// code that shows a dialog, because the dialog's modal message loop is what lets the timer tick.
/// Sandbox moves the working directory to a fresh temp folder and clears one current-user registry
/// key for the life of a test, then restores both; Book writes .xls fixtures there with NPOI.
/// </summary>
static class Ui
{
    /// <summary>
    /// Only instance members are covered, so Field and Call cannot reach static members.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// フォームを動かす一つの STA スレッド（Mono の WindowsFormsSynchronizationContext は
    /// 最初に使ったスレッドへ送るので、すべてのテストが同じスレッドを使う）
    /// </summary>
    private static readonly BlockingCollection<Action> jobs = StartThread();

    /// <summary>
    /// The loop runs jobs one at a time in the order they were added and blocks while the queue is
    /// empty; only Add is ever called on the queue, so the thread serves every later test.
    /// </summary>
    private static BlockingCollection<Action> StartThread()
    {
        BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread thread = new Thread(() =>
        {
            foreach (Action job in queue.GetConsumingEnumerable())
            {
                job();
            }
        });
        thread.IsBackground = true;
        // The apartment state has to be set before Start, or it cannot be changed.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return queue;
    }

    /// <summary>UI スレッドで実行し、例外はテストに返す</summary>
    public static void Run(Action action)
    {
        // error is written on the UI thread and read here only after done.Wait returns, and the
        // event orders the two.
        Exception error = null;
        ManualResetEventSlim done = new ManualResetEventSlim();
        jobs.Add(() =>
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // 開いたままの画面は閉じる（閉じるときの保存は作業フォルダーへ）
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
            done.Set();
        });
        // On timeout the test fails, but the job may still be running and will hold up every job
        // queued after it.
        Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "UI スレッドが終わりません");
        if (error != null)
        {
            // Wrapping keeps the UI-thread exception, with its stack trace, as InnerException.
            throw new TargetInvocationException(error);
        }
    }

    /// <summary>画面を開く（Load で試用期間のチェックまで行う）</summary>
    public static FrmSearch Open()
    {
        FrmSearch form = new FrmSearch();
        form.Show();
        return form;
    }

    /// <summary>非公開のフィールド</summary>
    public static T Field<T>(object target, string name)
    {
        // GetField returns null for an unknown name, which ends in a NullReferenceException here;
        // private fields declared on a base class are not found.
        return (T)target.GetType().GetField(name, Any).GetValue(target);
    }

    /// <summary>非公開のメソッド</summary>
    public static object Call(object target, string name, params object[] args)
    {
        // An overloaded name makes GetMethod throw AmbiguousMatchException, and exceptions from
        // the method arrive wrapped in TargetInvocationException.
        return target.GetType().GetMethod(name, Any).Invoke(target, args);
    }

    /// <summary>イベントハンドラーをクリックとして呼ぶ</summary>
    public static void Click(object form, string handler)
    {
        // The form is passed as sender to match the usual (object, EventArgs) handler signature.
        Call(form, handler, form, EventArgs.Empty);
    }

    /// <summary>メッセージを処理しながら条件を待つ</summary>
    public static void WaitUntil(Func<bool> condition)
    {
        // Must run on the UI thread, inside Run; DoEvents lets queued messages and timer ticks run
        // while waiting, for up to 30 seconds.
        DateTime limit = DateTime.Now.AddSeconds(30);
        while (!condition())
        {
            Assert.True(DateTime.Now < limit, "待ち切れません");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>表示されたフォームに act が true を返すまで、タイマーで act を呼ぶ</summary>
    public static void WhenShown(Func<Form, bool> act)
    {
        // The Windows Forms timer ticks every 50 ms, but only while this thread pumps messages;
        // act is tried on each visible form, and the first true stops the timer.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Visible && act(form))
                {
                    timer.Stop();
                    return;
                }
            }
        };
        timer.Start();
    }

    /// <summary>次のメッセージボックスに answer で答え、その文を texts に加える</summary>
    public static void Answer(DialogResult answer, List<string> texts)
    {
        WhenShown(form =>
        {
            // Only the message box window, recognised by its runtime type name, is answered; any
            // other form returns false so the timer keeps looking.
            if (form.GetType().Name != "MessageBoxForm")
            {
                return false;
            }
            texts.Add(Field<string>(form, "msgbox_text"));
            // Setting DialogResult on a modal form closes it, and the message box call returns
            // that value.
            form.DialogResult = answer;
            return true;
        });
    }
}

/// <summary>一時フォルダーを作業フォルダーにし、ExSurch のレジストリを空にする。終わると元に戻す</summary>
sealed class Sandbox : IDisposable
{
    public const string RegPath = @"Software\Quarorio\ExSurch";

    /// <summary>
    /// Captured before the constructor changes the working directory.
    /// </summary>
    private readonly string oldDir = Environment.CurrentDirectory;
    private readonly Dictionary<string, object> oldValues;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "esearch-" + Guid.NewGuid().ToString("N"));

    public Sandbox()
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegPath))
        {
            // Snapshot of the key's values, or null when the key is absent, so Dispose knows
            // whether to recreate it; SetValue later infers each value's kind from its object
            // type.
            oldValues = key == null ? null : key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
        }
        // false means an absent key raises no exception.
        Registry.CurrentUser.DeleteSubKeyTree(RegPath, false);
        Directory.CreateDirectory(Dir);
        Environment.CurrentDirectory = Dir;
    }

    public void Dispose()
    {
        // The working directory is moved back first, so the folder being deleted is no longer the
        // current one.
        Environment.CurrentDirectory = oldDir;
        Directory.Delete(Dir, true);
        // Removes whatever the test wrote before the snapshot is put back.
        Registry.CurrentUser.DeleteSubKeyTree(RegPath, false);
        if (oldValues != null)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegPath))
            {
                foreach (KeyValuePair<string, object> v in oldValues)
                {
                    key.SetValue(v.Key, v.Value);
                }
            }
        }
    }

    /// <summary>ブックを作る：cells は「シート名, 行(1から), 列(1から), 文字列」</summary>
    public string Book(string relativePath, params object[] cells)
    {
        string path = Path.Combine(Dir, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        HSSFWorkbook book = new HSSFWorkbook();
        // cells comes in groups of four; for example ("S", 1, 1, "x") makes sheet S and writes "x"
        // at row index 0, cell index 0. An existing sheet or row is reused.
        for (int i = 0; i < cells.Length; i += 4)
        {
            ISheet sheet = book.GetSheet((string)cells[i]) ?? book.CreateSheet((string)cells[i]);
            IRow row = sheet.GetRow((int)cells[i + 1] - 1) ?? sheet.CreateRow((int)cells[i + 1] - 1);
            row.CreateCell((int)cells[i + 2] - 1).SetCellValue((string)cells[i + 3]);
        }
        using (FileStream fs = File.Create(path))
        {
            book.Write(fs);
        }
        return path;
    }
}
