/*
 * Searches the cells of spreadsheet files under a chosen folder for a string and lists every hit
 * in a result tab of a WinForms window. On Search the inputs are copied into fields, then a
 * BackgroundWorker collects file names for each pattern, reads each file through ExcelDao and
 * appends one row per matching cell to the shared pvDT table while reporting percent progress.
 * When the worker finishes, a copy of pvDT is bound to a DataGridView in a tab identified by
 * search string and folder, and the Search and Cancel buttons swap back. Input history and window
 * placement are restored from Shift_JIS text files on load and written back on close. A
 * registry-backed license check on load may open a product key dialog and close the window, and
 * double-clicking a result row asks ExcelDao to show that file, sheet and cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Utility;

namespace E_Search
{

    #region 説明
    //
    // クラス名		：グローバル検索クラスフォーム
    // クラス概要	：指定フォルダ決めて、検索した結果を画面に一覧表示
    // 作成日時		：2016/09/01
    // 更新日時		：2019/09/01
    // 
    #endregion

    public class FrmSearch : BaseForm
    {
        #region メンバ変数

        /// <summary> 検索結果格納用データテーブル </summary>
        private DataTable pvDT = new DataTable();

        /// <summary> 検索文字列リストの保存ファイル名 </summary>
        private const string BackupTargets = "BackData.ini";

        /// <summary> 検索フォルダリストの保存ファイル名 </summary>
        private const string BackupDirNames = "bkDirNames.ini";

        /// <summary> フォーム位置・サイズの保存ファイル名 </summary>
        private const string BackupForm = "bkForm.ini";

        /// <summary> 検索対象ファイルパターンの保存ファイル名 </summary>
        private const string BackupSearchFile = "bkSearchFile.ini";

        /// <summary> 検索文字列 </summary>
        private string strTARGET;

        /// <summary> 検索フォルダ名 </summary>
        private string strDIR;

        /// <summary> 検索条件 </summary>
        private string[] strPATTERNs;

        /// <summary> 下位フォルダ検索条件 </summary>
        private bool blDownDirSearch;

        /// <summary> レジストリ読み書き用 </summary>
        private RegistryIO RegIO = new RegistryIO( "ExSurch" ); //バージョンつける場合はここ

        #endregion

        #region "構築・破棄子"

        /// <summary> レジストリを作成するためのサブディレクトリ名 </summary>
        private const string RegSubKeyName = "ExSurch";   //バージョンつける場合はここ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FrmSearch()
        {
            // Designer setup is the only work here; any exception it raises is rethrown unchanged
            // to whoever constructs the form.
            try
            {
                InitializeComponent();
            }
            catch ( Exception )
            {
                throw;
            }
        }

        #endregion

        #region "コンポーネント コード"

        /// <summary> 必要なデザイナー変数です。</summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> ラベル1 </summary>
        private System.Windows.Forms.Label label1;
        /// <summary> Groupbox1 </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary> ラベル2 </summary>
        private System.Windows.Forms.Label label2;
        /// <summary> ファイル検索パターン </summary>
        private System.Windows.Forms.TextBox txtPattern;
        /// <summary> ラベル3 </summary>
        private System.Windows.Forms.Label label3;
        /// <summary> フォルダ参照ボタン </summary>
        private System.Windows.Forms.Button btnFolder;
        /// <summary> 検索ボタン </summary>
        private System.Windows.Forms.Button btnSearch;
        /// <summary> 下位のフォルダも検索するかチェックボックス </summary>
        private System.Windows.Forms.CheckBox cbxDir;
        /// <summary> 検索文字列コンボボックス </summary>
        private System.Windows.Forms.ComboBox cbxTarget;
        /// <summary> コンテキストメニュー1 </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary> コンテキストメニュー1削除 </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripDelete;
        /// <summary> Groupbox2 </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary> シート表示タブ </summary>
        private System.Windows.Forms.TabControl tcSheet;
        /// <summary> コンテキストメニュー2 </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        /// <summary> コンテキストメニュー2削除 </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripTabDeleteMenuItem;
        /// <summary> ステータスストリップ1 </summary>
        private StatusStrip statusStrip1;
        /// <summary> プログレスバー1 </summary>
        private ToolStripProgressBar tspBar;
        /// <summary> GUIメッセージ </summary>
        private ToolStripStatusLabel tslJobMess;
        /// <summary> バックグラウンドワーカ 検索動作用 </summary>
        private System.ComponentModel.BackgroundWorker bgWorker;
        /// <summary> キャンセルボタン </summary>
        private Button btnCancel;
        /// <summary> フォルダ名コンボボックス </summary>
        private ComboBox cbxDirName;
        /// <summary> コンテキストメニュー3 </summary>
        private ContextMenuStrip contextMenuStrip3;
        /// <summary> コンテキストメニュー3 削除 </summary>
        private ToolStripMenuItem toolStripDirDelete;
        /// <summary> メニューメニュー </summary>
        private MenuStrip menuStripMenu;
        /// <summary> ヘルプメニュー </summary>
        private ToolStripMenuItem toolStripHelpUsed;
        /// <summary> 削除メニュー </summary>
        private ToolStripMenuItem toolStripDell;
        /// <summary> ターゲット文字削除メニュー </summary>
        private ToolStripMenuItem toolStripTargetDell;
        /// <summary> フォルダ名削除メニュー </summary>
        private ToolStripMenuItem toolStripDirDell;
        /// <summary> 表示タブ削除メニュー </summary>
        private ToolStripMenuItem toolStripTabDell;
        /// <summary> 全表示タブ削除メニュー </summary>
        private ToolStripMenuItem toolStripTabDellAll;
        /// <summary> 使用方法メニュー </summary>
        private ToolStripMenuItem toolStripUsedUsed;
        /// <summary> イベントログメニュー </summary>
        private ToolStripMenuItem toolStripUsedMess;
        /// <summary> 情報ファイル保存メニュー </summary>
        private ToolStripMenuItem toolStripUsedSave;
        /// <summary> 有効期限表示 </summary>
        private ToolStripStatusLabel tsMaxDay;
        /// <summary> ユーザID </summary>
        private ToolStripStatusLabel tsUserId;
        /// <summary> レジストリ削除ボタン </summary>
        private ToolStripMenuItem toolStripRegDel;
        /// <summary> キー入力 </summary>
        private ToolStripMenuItem ToolStripKeyInput;
        /// <summary> バージョン </summary>
        private ToolStripMenuItem ToolStripVersion;
        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the three context menu strips created
            // with it, before the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSearch));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxDirName = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripDirDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxTarget = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cbxDir = new System.Windows.Forms.CheckBox();
            this.txtPattern = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnFolder = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tcSheet = new System.Windows.Forms.TabControl();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripTabDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tspBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tslJobMess = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMaxDay = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsUserId = new System.Windows.Forms.ToolStripStatusLabel();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.menuStripMenu = new System.Windows.Forms.MenuStrip();
            this.toolStripDell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTargetDell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDirDell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTabDell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTabDellAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRegDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripHelpUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUsedUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUsedMess = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripUsedSave = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripKeyInput = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStripMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "検索する文字列";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.cbxDirName);
            this.groupBox1.Controls.Add(this.btnSearch);
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.cbxTarget);
            this.groupBox1.Controls.Add(this.cbxDir);
            this.groupBox1.Controls.Add(this.txtPattern);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnFolder);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(718, 131);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Excelファイル文字列検索";
            // 
            // cbxDirName
            // 
            this.cbxDirName.ContextMenuStrip = this.contextMenuStrip3;
            this.cbxDirName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDirName.FormattingEnabled = true;
            this.cbxDirName.Location = new System.Drawing.Point(105, 47);
            this.cbxDirName.MaxDropDownItems = 10;
            this.cbxDirName.Name = "cbxDirName";
            this.cbxDirName.Size = new System.Drawing.Size(502, 20);
            this.cbxDirName.TabIndex = 1;
            this.cbxDirName.Tag = "フォルダ";
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDirDelete});
            this.contextMenuStrip3.Name = "contextMenuStrip1";
            this.contextMenuStrip3.Size = new System.Drawing.Size(208, 26);
            // 
            // toolStripDirDelete
            // 
            this.toolStripDirDelete.Name = "toolStripDirDelete";
            this.toolStripDirDelete.Size = new System.Drawing.Size(207, 22);
            this.toolStripDirDelete.Text = "検索フォルダリストを全て削除";
            this.toolStripDirDelete.Click += new System.EventHandler(this.toolStripDirDelete_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.AutoSize = true;
            this.btnSearch.Location = new System.Drawing.Point(584, 98);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(39, 22);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "検索";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.Location = new System.Drawing.Point(565, 98);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 22);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbxTarget
            // 
            this.cbxTarget.ContextMenuStrip = this.contextMenuStrip1;
            this.cbxTarget.FormattingEnabled = true;
            this.cbxTarget.ImeMode = System.Windows.Forms.ImeMode.On;
            this.cbxTarget.Location = new System.Drawing.Point(105, 21);
            this.cbxTarget.MaxDropDownItems = 10;
            this.cbxTarget.Name = "cbxTarget";
            this.cbxTarget.Size = new System.Drawing.Size(280, 20);
            this.cbxTarget.TabIndex = 0;
            this.cbxTarget.Tag = "検索文字列";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(197, 26);
            // 
            // toolStripDelete
            // 
            this.toolStripDelete.Name = "toolStripDelete";
            this.toolStripDelete.Size = new System.Drawing.Size(196, 22);
            this.toolStripDelete.Text = "検索文字リストを全て削除";
            this.toolStripDelete.Click += new System.EventHandler(this.toolStripDelete_Click);
            // 
            // cbxDir
            // 
            this.cbxDir.AutoSize = true;
            this.cbxDir.Checked = true;
            this.cbxDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDir.Location = new System.Drawing.Point(105, 72);
            this.cbxDir.Name = "cbxDir";
            this.cbxDir.Size = new System.Drawing.Size(216, 16);
            this.cbxDir.TabIndex = 3;
            this.cbxDir.Text = "下位のフォルダ内も検索対象とする";
            this.cbxDir.UseVisualStyleBackColor = true;
            // 
            // txtPattern
            // 
            this.txtPattern.AutoCompleteCustomSource.AddRange(new string[] {
            "123",
            "456",
            "789"});
            this.txtPattern.Location = new System.Drawing.Point(105, 101);
            this.txtPattern.Name = "txtPattern";
            this.txtPattern.ReadOnly = true;
            this.txtPattern.Size = new System.Drawing.Size(142, 19);
            this.txtPattern.TabIndex = 3;
            this.txtPattern.TabStop = false;
            this.txtPattern.Text = "*.xls";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(34, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "ファイル名";
            // 
            // btnFolder
            // 
            this.btnFolder.AutoSize = true;
            this.btnFolder.Location = new System.Drawing.Point(613, 43);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(27, 24);
            this.btnFolder.TabIndex = 2;
            this.btnFolder.Text = "▼";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(46, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "フォルダ";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.tcSheet);
            this.groupBox2.Location = new System.Drawing.Point(12, 169);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(718, 240);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "検索リスト";
            // 
            // tcSheet
            // 
            this.tcSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcSheet.ContextMenuStrip = this.contextMenuStrip2;
            this.tcSheet.Location = new System.Drawing.Point(10, 20);
            this.tcSheet.Name = "tcSheet";
            this.tcSheet.SelectedIndex = 0;
            this.tcSheet.ShowToolTips = true;
            this.tcSheet.Size = new System.Drawing.Size(702, 217);
            this.tcSheet.TabIndex = 108;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTabDeleteMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(155, 26);
            // 
            // toolStripTabDeleteMenuItem
            // 
            this.toolStripTabDeleteMenuItem.Name = "toolStripTabDeleteMenuItem";
            this.toolStripTabDeleteMenuItem.Size = new System.Drawing.Size(154, 22);
            this.toolStripTabDeleteMenuItem.Text = "表示のタブを削除";
            this.toolStripTabDeleteMenuItem.Click += new System.EventHandler(this.tabStripDelete_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspBar,
            this.tslJobMess,
            this.tsMaxDay,
            this.tsUserId});
            this.statusStrip1.Location = new System.Drawing.Point(0, 414);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(742, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tspBar
            // 
            this.tspBar.ForeColor = System.Drawing.Color.LawnGreen;
            this.tspBar.Name = "tspBar";
            this.tspBar.Size = new System.Drawing.Size(300, 16);
            // 
            // tslJobMess
            // 
            this.tslJobMess.Name = "tslJobMess";
            this.tslJobMess.Size = new System.Drawing.Size(0, 17);
            this.tslJobMess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsMaxDay
            // 
            this.tsMaxDay.ActiveLinkColor = System.Drawing.Color.Black;
            this.tsMaxDay.AutoToolTip = true;
            this.tsMaxDay.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsMaxDay.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.tsMaxDay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsMaxDay.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tsMaxDay.Name = "tsMaxDay";
            this.tsMaxDay.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.tsMaxDay.Size = new System.Drawing.Size(421, 17);
            this.tsMaxDay.Spring = true;
            this.tsMaxDay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tsUserId
            // 
            this.tsUserId.ActiveLinkColor = System.Drawing.Color.Black;
            this.tsUserId.AutoToolTip = true;
            this.tsUserId.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsUserId.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.tsUserId.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsUserId.Name = "tsUserId";
            this.tsUserId.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsUserId.Size = new System.Drawing.Size(4, 17);
            this.tsUserId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.WorkerSupportsCancellation = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
            // 
            // menuStripMenu
            // 
            this.menuStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDell,
            this.toolStripHelpUsed});
            this.menuStripMenu.Location = new System.Drawing.Point(0, 0);
            this.menuStripMenu.Name = "menuStripMenu";
            this.menuStripMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStripMenu.Size = new System.Drawing.Size(742, 24);
            this.menuStripMenu.TabIndex = 4;
            this.menuStripMenu.Text = "メニュー";
            // 
            // toolStripDell
            // 
            this.toolStripDell.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTargetDell,
            this.toolStripDirDell,
            this.toolStripTabDell,
            this.toolStripTabDellAll,
            this.toolStripRegDel});
            this.toolStripDell.Name = "toolStripDell";
            this.toolStripDell.Size = new System.Drawing.Size(56, 20);
            this.toolStripDell.Text = "編集(&E)";
            // 
            // toolStripTargetDell
            // 
            this.toolStripTargetDell.Enabled = false;
            this.toolStripTargetDell.Name = "toolStripTargetDell";
            this.toolStripTargetDell.Size = new System.Drawing.Size(199, 22);
            this.toolStripTargetDell.Text = "検索文字列リスト全削除";
            this.toolStripTargetDell.Click += new System.EventHandler(this.toolStripDelete_Click);
            // 
            // toolStripDirDell
            // 
            this.toolStripDirDell.Enabled = false;
            this.toolStripDirDell.Name = "toolStripDirDell";
            this.toolStripDirDell.Size = new System.Drawing.Size(199, 22);
            this.toolStripDirDell.Text = "検索フォルダーリスト全削除";
            this.toolStripDirDell.Click += new System.EventHandler(this.toolStripDirDelete_Click);
            // 
            // toolStripTabDell
            // 
            this.toolStripTabDell.Enabled = false;
            this.toolStripTabDell.Name = "toolStripTabDell";
            this.toolStripTabDell.Size = new System.Drawing.Size(199, 22);
            this.toolStripTabDell.Text = "表示タブの削除";
            this.toolStripTabDell.Click += new System.EventHandler(this.tabStripDelete_Click);
            // 
            // toolStripTabDellAll
            // 
            this.toolStripTabDellAll.Enabled = false;
            this.toolStripTabDellAll.Name = "toolStripTabDellAll";
            this.toolStripTabDellAll.Size = new System.Drawing.Size(199, 22);
            this.toolStripTabDellAll.Text = "全タブ削除";
            this.toolStripTabDellAll.Click += new System.EventHandler(this.toolStripTabDellAll_Click);
            // 
            // toolStripRegDel
            // 
            this.toolStripRegDel.Name = "toolStripRegDel";
            this.toolStripRegDel.Size = new System.Drawing.Size(199, 22);
            this.toolStripRegDel.Text = "レジストリ削除";
            this.toolStripRegDel.Visible = false;
            this.toolStripRegDel.Click += new System.EventHandler(this.toolStripRegDel_Click);
            // 
            // toolStripHelpUsed
            // 
            this.toolStripHelpUsed.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripVersion,
            this.toolStripUsedUsed,
            this.toolStripUsedMess,
            this.toolStripUsedSave,
            this.ToolStripKeyInput});
            this.toolStripHelpUsed.Name = "toolStripHelpUsed";
            this.toolStripHelpUsed.Size = new System.Drawing.Size(62, 20);
            this.toolStripHelpUsed.Text = "ヘルプ(&H)";
            // 
            // toolStripUsedUsed
            // 
            this.toolStripUsedUsed.Name = "toolStripUsedUsed";
            this.toolStripUsedUsed.Size = new System.Drawing.Size(157, 22);
            this.toolStripUsedUsed.Text = "操作方法";
            this.toolStripUsedUsed.Click += new System.EventHandler(this.toolStripUsedUsed_Click);
            // 
            // toolStripUsedMess
            // 
            this.toolStripUsedMess.Name = "toolStripUsedMess";
            this.toolStripUsedMess.Size = new System.Drawing.Size(157, 22);
            this.toolStripUsedMess.Text = "メッセージ情報";
            this.toolStripUsedMess.Click += new System.EventHandler(this.toolStripUsedMess_Click);
            // 
            // toolStripUsedSave
            // 
            this.toolStripUsedSave.Name = "toolStripUsedSave";
            this.toolStripUsedSave.Size = new System.Drawing.Size(157, 22);
            this.toolStripUsedSave.Text = "保存情報";
            this.toolStripUsedSave.Click += new System.EventHandler(this.toolStripUsedSave_Click);
            // 
            // ToolStripKeyInput
            // 
            this.ToolStripKeyInput.Name = "ToolStripKeyInput";
            this.ToolStripKeyInput.Size = new System.Drawing.Size(157, 22);
            this.ToolStripKeyInput.Text = "プロダクトキー入力";
            this.ToolStripKeyInput.ToolTipText = "プロダクトキー入力、及び、購入方法";
            this.ToolStripKeyInput.Click += new System.EventHandler(this.ToolStripKeyInput_Click);
            // 
            // ToolStripVersion
            // 
            this.ToolStripVersion.Name = "ToolStripVersion";
            this.ToolStripVersion.Size = new System.Drawing.Size(157, 22);
            this.ToolStripVersion.Text = "バージョン";
            this.ToolStripVersion.Click += new System.EventHandler(this.ToolStripVersion_Click);
            // 
            // FrmSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(742, 436);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStripMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMenu;
            this.Name = "FrmSearch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Excelファイルグローバル検索";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSearch_FormClosed);
            this.Load += new System.EventHandler(this.FrmSearch_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenuStrip3.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStripMenu.ResumeLayout(false);
            this.menuStripMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region イベント処理

        /// <summary>
        /// フォーム表示イベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void FrmSearch_Load(object sender, EventArgs e)
        {
            // Order matters: history is restored into the combo boxes first, then pvDT gets its
            // column schema, then the license state is checked and shown. pvDtCleate must run only
            // once per form, since adding the same column names again would throw. When
            // RegUserCheck returns a positive value the product key dialog opens, and ProKeyInput
            // returns true when the user does not confirm it, which closes the form at once.
            try
            {
                // 共通部品の生成する
                CreateCommonInstance();

                //保存された入力履歴を読み込む
                backRead();

                //検索場所の置き場所
                pvDtCleate();

                //ライセンス認証
                int iSt = RegIO.RegUserCheck();
                //表示
                RegKeyReadSet();
                //キー入力→ 終了
                if (iSt > 0 && ProKeyInput())
                {
                    Close();
                }

            }
            catch ( Exception ex )
            {
                // Any failure is only reported, so the form stays open in whatever state the steps
                // above reached.
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// Saves the search-string list, folder list and window placement when the form closes; a
        /// write failure is reported in a message box and does not stop the close.
        /// </summary>
        private void FrmSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                backWrite();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// フォルダ名参照ボタンのクリック処理
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void btnFolder_Click(object sender, EventArgs e)
        {
            // Opens the folder picker at the folder currently shown. On OK it moves the chosen
            // path to the top of the folder history and enables the Edit menu entry that clears
            // that history.
            try
            {
                string oDirName;

                string DirName = "";
                // A blank or whitespace-only entry leaves DirName empty, so the dialog opens
                // without a preselected folder.
                if (cbxDirName.Text.Trim() != "")
                {
                    DirName = cbxDirName.Text.Trim();
                }

                // GetDirName returns false when the dialog is cancelled or fails, leaving the
                // history untouched.
                if ( GetDirName( DirName , out oDirName ) )
                {
                    AddString ( cbxDirName , oDirName );
                    toolStripDirDell.Enabled = true;
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// 検索ボタンのクリック処理
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Checks that both a search string and a folder are present and records each in its
            // history. It then snapshots the inputs into fields, starts the background search and
            // swaps the Search button for Cancel.
            try
            {
                //入力チェック
                if ( string.IsNullOrEmpty ( cbxTarget.Text.Trim () ) )
                {
                    utyMess.ShowMessage ( 200 , "検索文字" );
                    return;
                }
                // The search string enters the history before the folder is checked, so it is kept
                // even when the search then stops on an empty folder; the untrimmed text is what
                // gets stored.
                AddString ( cbxTarget , cbxTarget.Text );

                //入力チェック
                if ( string.IsNullOrEmpty ( cbxDirName.Text.Trim () ) )
                {
                    utyMess.ShowMessage ( 210 , "フォルダー" );
                    return;
                }
                // cbxDirName is a drop-down list, so its Text is an existing item and AddString
                // moves it to the top rather than adding a second copy.
                AddString ( cbxDirName , cbxDirName.Text );
                toolStripTargetDell.Enabled = true;
                toolStripDirDell.Enabled = true;

                //処理にわたす
                SetTransferData ();

                //検索
                tslJobMess.Text = "検索中";
                // The bar is reset so the previous run's final value does not show while the first
                // file of the new run is read.
                tspBar.Value = 0;
                // The Search button stays hidden from here until RunWorkerCompleted shows it
                // again, so this call is not reached while the worker is still busy.
                bgWorker.RunWorkerAsync();

                //ボタンの表示を切り換える
                ButtonModeChange ( ButtonPattern.Cancel );

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// キャンセルボタンのクリック処理
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending; DoWork checks it between files, so the
            // file being read is finished before the run stops.
            bgWorker.CancelAsync();
        }

        /// <summary>
        /// 使用方法プルダウンメニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void toolStripUsedUsed_Click(object sender, EventArgs e)
        {
            // Launches the program named by the IeProgram setting with the help page path as its
            // argument; the three help menu handlers differ only in the page file name.
            try
            {
                string strIe = ConfigurationManager.AppSettings[ "IeProgram" ];

                // The path is built by plain concatenation and StartupPath has no trailing
                // separator, so HelpDir must carry its own leading separator; for example a
                // HelpDir of \help under C:\App gives C:\App\help\operation.htm.
                string strPath = Application.StartupPath + ConfigurationManager.AppSettings[ "HelpDir" ] + Path.DirectorySeparatorChar + "operation.htm";
                Process.Start ( strIe , strPath );
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// メッセージ情報プルダウンメニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void toolStripUsedMess_Click(object sender, EventArgs e)
        {
            // Same launch as the operation help, pointing at message.htm instead.
            try
            {
                string strIe = ConfigurationManager.AppSettings[ "IeProgram" ];

                string strPath = Application.StartupPath + ConfigurationManager.AppSettings[ "HelpDir" ] + Path.DirectorySeparatorChar + "message.htm";
                Process.Start ( strIe , strPath );
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// 保存情報プルダウンメニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void toolStripUsedSave_Click(object sender, EventArgs e)
        {
            // Same launch as the operation help, pointing at saveinfo.htm instead.
            try
            {
                string strIe = ConfigurationManager.AppSettings[ "IeProgram" ];

                string strPath = Application.StartupPath + ConfigurationManager.AppSettings[ "HelpDir" ] + Path.DirectorySeparatorChar + "saveinfo.htm";
                Process.Start ( strIe , strPath );
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// バージョンプルダウンメニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void ToolStripVersion_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the version dialog modally through VersionInfo.
                VersionInfo();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// 削除プルダウンメニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void toolStripDelete_Click(object sender, EventArgs e)
        {
            // Shared by the search-string context menu and the Edit menu item. After the
            // confirmation returns OK it empties the list and the typed text, and it disables the
            // Edit menu entry until a new string is recorded.
            try
            {
                if ( utyMess.ShowMessage ( 104 ) == DialogResult.OK )
                {
                    cbxTarget.Items.Clear ();
                    cbxTarget.Text = "";
                    toolStripTargetDell.Enabled = false;
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Shared by the folder combo's context menu and the Edit menu item. Only Items is cleared,
        /// because the combo is a drop-down list whose text comes from its items.
        /// </summary>
        private void toolStripDirDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if ( utyMess.ShowMessage ( 105 ) == DialogResult.OK )
                {
                    cbxDirName.Items.Clear ();
                    toolStripDirDell.Enabled = false;
                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Shared by the result tab context menu and the Edit menu item; TabDel asks for
        /// confirmation and removes the selected tab.
        /// </summary>
        private void tabStripDelete_Click(object sender, EventArgs e)
        {
            try
            {
                TabDel();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Removes every result tab after one confirmation, through TabDelAll.
        /// </summary>
        private void toolStripTabDellAll_Click(object sender, EventArgs e)
        {
            try
            {
                TabDelAll();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// レジストリー削除メニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void toolStripRegDel_Click(object sender, EventArgs e)
        {
            // This item is hidden in the designer. It deletes the registry data through RegIO and
            // then closes the form, which runs the history save in FormClosed.
            try
            {
                // レジストリー削除
                RegIO.RegDelete();

                // 終了する
                Close ();

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// キー入力メニュークリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void ToolStripKeyInput_Click(object sender, System.EventArgs e)
        {
            // The result of ProKeyInput is ignored here, so cancelling the dialog from the menu
            // never closes the form, unlike the check at load.
            try
            {
                ProKeyInput();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// ダブルクリックイベント
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void dgvSheet_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // 行を確定
            int iRow = e.RowIndex; //行
            // ヘッダー行は対象外
            if ( iRow < 0 )
            {
                return;
            }
            // 選択されたタブからデータテーブルを取得
            DataGridView cDgv = ( DataGridView )tcSheet.SelectedTab.Controls[ 0 ];
            // The grid is the first control on the selected tab, since TabAdd keeps exactly one
            // grid per tab. Its DataSource is the table copy TabAdd bound. Every column is
            // NotSortable and adding rows is off, so the grid row index equals the DataTable row
            // index.
            DataTable dt = ( DataTable )cDgv.DataSource;
            DataRow dr = dt.Rows[ iRow ];

            // フォルダー情報とイベント通知
            string strPath = dr[ 0 ].ToString () + Path.DirectorySeparatorChar + dr[ 1 ].ToString ();
            // Columns are read by position in the order pvDtCleate created them: 0 folder, 1 file,
            // 2 sheet, 3 row, 4 column. The path joins folder and file with the platform
            // separator, e.g. C:\Data and a.xls give C:\Data\a.xls.
            string strSheetName = dr[ 2 ].ToString ();
            ExcelDao exControl = new ExcelDao ();
            // The cell reference is the column text followed by the 1-based row; if GetColAnc had
            // produced C for the hit and the row were 7, ExcelView would receive C7.
            exControl.ExcelView ( strPath , strSheetName , dr[ 4 ].ToString () + dr[ 3 ].ToString () );

        }

        /// <summary>
        /// 検索処理（バックグラウンド）
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and reads only the fields SetTransferData filled, never the
            // controls. It first gathers file names for every pattern into one list, then reads
            // the files in order and adds hits to the shared pvDT. e.Result ends as the most
            // recent warning set, or as the completion status string when nothing went wrong.
            BackgroundWorker worker = ( BackgroundWorker )sender;

            // ファイル名リストを取得
            ArrayList alGetData = new ArrayList ();
            foreach(string str in strPATTERNs )
            {
                // A true return means the folder or one of its subfolders could not be searched.
                // The remaining patterns are skipped, but any files already collected are still
                // searched below.
                if(CommFunc.GetAllFiles ( strDIR , str , blDownDirSearch , ref alGetData ))
                {
                    e.Result = "フォルダーが検索できません！！"; //結果検索できない警告
                    break;
                }

            }


            // 検索
            int iFileMax = alGetData.Count;
            // With no files found, iFileMax is 0 and the loop body never runs, so the percent
            // division below cannot divide by zero and no progress is reported.
            int iFileCount = 0;
            foreach ( string strFile in alGetData )
            {
                if ( worker.CancellationPending )
                {
                    // Setting Cancel makes RunWorkerCompleted see Cancelled, and the Result
                    // assigned next is not read there, because the Result property throws for a
                    // cancelled run.
                    e.Cancel = true;
                    e.Result = "中断"; //中断
                    // UseWaitCursor has to be set through Invoke because this code runs on the
                    // worker thread; RunWorkerCompleted turns it off again.
                    Invoke ( ( MethodInvoker )delegate { UseWaitCursor = true; } );
                    return;
                }

                // A file whose sheet list cannot be read sets a warning, but the loop goes on to
                // the next file; this warning replaces any folder warning set above.
                if ( DataRead ( strFile , strTARGET , ref pvDT ) )
                {
                    e.Result = "開けないファイルがありました！！"; //結果検索できない警告
                }

                // 経過
                iFileCount++;
                // Integer percent of files finished: with 3 files, progress goes 33, 66, 100, and
                // the last file always reports 100.
                int per = iFileCount * 100 / iFileMax;
                // ReportProgress raises bgWorker_ProgressChanged on the UI thread, where the label
                // and bar are updated.
                worker.ReportProgress ( per );

            }

            // Null here means neither a folder warning nor a file warning was raised.
            if ( e.Result == null )
            {
                e.Result = "完了";
            }

        }

        /// <summary>
        /// プログレス処理
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void bgWorker_ProgressChanged( object sender, ProgressChangedEventArgs e )
        {
            // Runs on the UI thread for each ReportProgress call; the value stays within 0 to 100,
            // matching the progress bar's default range.
            tslJobMess.Text = "検索中 .... " + e.ProgressPercentage + "％完了";
            tspBar.Value = e.ProgressPercentage;

        }

        /// <summary>
        /// 終了時処理
        /// </summary>
        /// <param name="sender">引数</param>
        /// <param name="e">引数</param>
        private void bgWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // Cancelled must be tested first: for a cancelled or failed run reading e.Result
            // throws, so only the final branch touches it.
            if ( e.Cancelled )
            {
                tslJobMess.Text = "キャンセルされました";
            }
            else if ( e.Error != null )
            {
                // 検索中の例外（読めないシートなど）は e.Result を持たないので、メッセージを表示して中断とする
                MessageBox.Show( this , e.Error.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
                tslJobMess.Text = "中断";
            }
            else
            {
                // A copy is bound so the tab keeps its rows when the next search clears pvDT in
                // SetTransferData.
                DataTable dt = pvDT.Copy();
                // The tab is named by the search string, so repeating a search for the same string
                // in the same folder replaces that tab's grid rather than adding a tab.
                TabAdd ( strTARGET , dt );

                // e.Result is always set by DoWork when it neither was cancelled nor threw, so
                // ToString is applied to one of the status strings.
                tslJobMess.Text = e.Result.ToString();

            }
            // Runs for every outcome, so Search becomes available again and the wait cursor set
            // during cancellation is cleared.
            ButtonModeChange(ButtonPattern.Search);
            UseWaitCursor = false;

        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// フォルダ名参照処理
        /// </summary>
        private bool GetDirName( string DirName , out string oDirName )
        {
            // Shows a folder picker seeded with DirName, with new-folder creation off. It returns
            // true and the chosen path only when the user presses OK. Cancel gives false and an
            // empty path, and an exception is shown and then treated like cancel.
            try
            {
                bool blSearch = false;
                oDirName = "";

                using ( FolderBrowserDialog dlg = new FolderBrowserDialog() )
                {
                    dlg.SelectedPath = DirName;
                    dlg.ShowNewFolderButton = false;
                    dlg.Description = "検索するフォルダーを指定してください。";
                    if ( dlg.ShowDialog () == DialogResult.OK )
                    {
                        oDirName = dlg.SelectedPath;
                        blSearch = true;
                    }
                    dlg.Dispose ();
                }
                return blSearch;
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
                oDirName = "";
                return false;
            }
        }

        /// <summary>
        /// コンボボックスへの文字列追加処理
        /// </summary>
        /// <param name="cbx">引用：コンボボックス</param>
        /// <param name="strText">引用：追加文字列</param>
        /// <returns>追加するとtrue</returns>
        private bool AddString( ComboBox cbx , string strText )
        {
            // Keeps the combo as a most-recent-first list of at most 10 entries. An equal entry is
            // removed, the tail is trimmed to 9, and the text is inserted at index 0. With 10
            // items and a new string, the tenth is dropped and the new one becomes first;
            // re-adding the third item simply moves it to the top. Contains and Remove use string
            // equality, so entries differing only in case are kept apart.
            try
            {
                //重複しているのがあったら一端削除
                if ( cbx.Items.Contains ( strText ) )
                {
                    cbx.Items.Remove ( strText );
                }
                // コンボボックスが10件になっていたら削除
                while ( cbx.Items.Count > 9 )
                    cbx.Items.RemoveAt ( cbx.Items.Count - 1 );

                // コンボボックスへ先頭に追加
                cbx.Items.Insert ( 0 , strText );
                // Selecting index 0 also makes the combo's text the inserted string.
                cbx.SelectedIndex = 0;

                return true;
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return false;
            }


        }

        /// <summary>
        /// 読み込む
        /// </summary>
        /// <param name="strFileName">引用：対象ファイル名</param>
        /// <param name="strTarget">引用：検索文字</param>
        private bool DataRead( string strFileName , string strTarget , ref DataTable refDT )
        {
            // Opens the workbook through ExcelDao, lists its sheets and scans every cell of each
            // sheet as text, adding one refDT row per cell that contains strTarget. It returns
            // true only when the sheet list could not be read, and in that case nothing is added.
            // Contains is an ordinal, case-sensitive match, so searching ab does not hit AB.
            bool blErr = false;
            ExcelDao exControl = new ExcelDao();
            OleDbConnection Cn = exControl.getExcelConnection ( strFileName );
            List<string> lstSheet = exControl.getExcelSheetName ( Cn , ref blErr );
            if (blErr)
            {
                return blErr;
            }

            // 検索文字列を取得
            foreach ( string strSheet in lstSheet )
            {
                DataTable dt = exControl.getExcelDataTable ( Cn , strSheet );

                for ( int row = 0 ; row < dt.Rows.Count ; row++ )
                {
                    for ( int col = 0 ; col < dt.Columns.Count ; col++ )
                    {
                        if ( dt.Rows[ row ][ col ].ToString ().Contains ( strTarget ) )
                        {
                            //抽出データ
                            DataRow dr = refDT.NewRow();
                            // Folder and file name are split from the full path so the
                            // double-click handler can join them again.
                            dr[ "colDir" ] = CommFunc.GetDirName ( strFileName );
                            dr[ "colFile" ] = CommFunc.GetFileName ( strFileName );
                            dr[ "colSheet" ] = strSheet;
                            // Row numbers are stored 1-based: a hit at data row index 4 is
                            // recorded as 5.
                            dr[ "colRow" ] = row + 1;
                            // The 0-based column index is converted by CommFunc.GetColAnc and
                            // stored as text, matching the string column defined in pvDtCleate.
                            dr[ "colCol" ] = CommFunc.GetColAnc ( col );
                            dr[ "colStr" ] = dt.Rows[ row ][ col ].ToString ();
                            refDT.Rows.Add ( dr );
                        }
                    }
                }
            }
            return blErr;
        }

        /// <summary>
        /// タブの追加処理
        /// </summary>
        /// <param name="str">引用：表示タブ名</param>
        /// <param name="dt">引用：表示情報</param>
        private void TabAdd( string str , DataTable dt )
        {
            // Shows a result table in a tab identified by the pair of search string (tab Name) and
            // folder (ToolTipText). If such a tab exists, its old grid is disposed and a fresh one
            // takes its place; otherwise a new tab is created. Either way the new grid is
            // configured, bound to dt and wired to the double-click handler, and the tab delete
            // menus are enabled.
            try
            {
                bool blAdd = true;

                // タブ名を作成
                string strSheet = GetSheetName ( str );
                // データグリッドを新規作成
                DataGridView DgvData = new DataGridView();

                // タブの要素分繰り返し
                for ( int i = 0 ; i < tcSheet.TabCount ; i++ )
                {
                    // 同じタブ名・フォルダが存在したら、そのタブを再利用する
                    if ( tcSheet.TabPages[ i ].Name.Equals ( str ) && tcSheet.TabPages[i].ToolTipText.Equals(strDIR) )
                    {
                        // The old grid is looked up by the name GetSheetName gives, which is the
                        // same name set on every grid below, so it finds the grid added by the
                        // earlier search for this tab.
                        tcSheet.TabPages[ i ].Controls[ strSheet ].Dispose ();      // 対象タブのデータグリッドを消去
                        tcSheet.TabPages[ i ].Controls.Add ( DgvData );             // タブにデータグリッドを入替
                        tcSheet.SelectedTab = tcSheet.TabPages[ i ];                // タブ選択
                        blAdd = false;
                        break;
                    }
                }
                // タブ生成条件を満たしているとき
                if ( blAdd )
                {
                    // タブを追加する
                    TabPage Tp = new TabPage();
                    tcSheet.TabPages.Add ( Tp );

                    // タブの情報を設定
                    Tp.Controls.Add ( DgvData );                                        //対象タブにデータグリッドを追加
                    Tp.Location = new Point ( 4 , 21 );                                 //このタブのフォーム上の位置
                    Tp.Name = str;                                                      //このタブコントロールの名前
                    Tp.ToolTipText = strDIR;                                            //ツールチップ表示
                    Tp.Padding = new System.Windows.Forms.Padding ( 3 );                //境界線
                    Tp.Text = str;                                                      //タブのヘッダテキストを検索文字列に
                    Tp.UseVisualStyleBackColor = true;                                      //親スタイルに依存
                    tcSheet.SelectedTab = Tp;                                           //追加されたタブを選択
                }

                // データグリッドを編集
                DgvData.AllowUserToAddRows = false;                                  //追加することを許可しない
                DgvData.AllowUserToDeleteRows = false;                               //削除することを許可しない
                DgvData.Anchor =                                                     //位置固定設定
                    AnchorStyles.Top | AnchorStyles.Bottom
                    | AnchorStyles.Left | AnchorStyles.Right;
                DgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;//列幅の自動調整
                DgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;//列ヘッダの高さ調整
                DgvData.Location = new Point ( 0 , 0 );                              //表示位置
                DgvData.Name = strSheet;                                             //名前
                DgvData.EditMode = DataGridViewEditMode.EditProgrammatically;        //編集不可
                DgvData.ScrollBars = ScrollBars.Both;                           //垂直、水平のスクロールバーを表示
                // The grid takes its size from the tab control, e.g. 702 by 217 gives 692 by 191,
                // and its Anchor makes it follow later resizes.
                DgvData.Size = new Size ( tcSheet.Width - 10 , tcSheet.Height - 26 );//表示サイズ
                DgvData.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;   //コピー操作禁止
                DgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;      //セルの選択方法
                DgvData.Columns.Add ( "colDir" , "フォルダー名" );                         //カラムヘッダー
                DgvData.Columns.Add ( "colFile" , "ファイル名" );                         //カラムヘッダー
                DgvData.Columns.Add ( "colSheet" , "シート名" );                          //カラムヘッダー
                DgvData.Columns.Add ( "colRow" , "行" );                                 //カラムヘッダー
                DgvData.Columns.Add ( "colCol" , "列" );                                 //カラムヘッダー
                DgvData.Columns.Add ( "colStr" , "内容" );                                //カラムヘッダー
                DgvData.Columns[ "colDir" ].DataPropertyName = "colDir";             //バインドするデータのカラム名
                DgvData.Columns[ "colFile" ].DataPropertyName = "colFile";           //バインドするデータのカラム名
                DgvData.Columns[ "colSheet" ].DataPropertyName = "colSheet";         //バインドするデータのカラム名
                DgvData.Columns[ "colRow" ].DataPropertyName = "colRow";                     //バインドするデータのカラム名
                DgvData.Columns[ "colCol" ].DataPropertyName = "colCol";                     //バインドするデータのカラム名
                DgvData.Columns[ "colStr" ].DataPropertyName = "colStr";             //バインドするデータのカラム名
                DgvData.Columns[ "colDir" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                            //ソート禁止
                DgvData.Columns[ "colFile" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                            //ソート禁止
                DgvData.Columns[ "colSheet" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                            //ソート禁止
                DgvData.Columns[ "colRow" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                            //ソート禁止
                DgvData.Columns[ "colCol" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                            //ソート禁止
                DgvData.Columns[ "colStr" ].SortMode =
                    DataGridViewColumnSortMode.NotSortable;                           //ソート禁止
                DgvData.ColumnHeadersVisible = true;                                 //カラムヘッダー表示
                DgvData.DataSource = dt;                                                //データテーブルをバインド

                // ダブルクリックイベント
                DgvData.CellDoubleClick += 
                    new DataGridViewCellEventHandler ( dgvSheet_CellContentDoubleClick );

                //削除メニュー
                toolStripTabDell.Enabled = true;
                toolStripTabDellAll.Enabled = true;

                // レイアウト更新
                tcSheet.Update ();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

            return;
        }

        /// <summary>
        /// タブ削除処理
        /// </summary>
        private void TabDel()
        {
            try
            {
                // Works on the selected tab, whose Name and ToolTipText supply the search string
                // and folder shown in the confirmation.
                int iSelect = tcSheet.SelectedIndex;
                string strName = tcSheet.TabPages[ iSelect ].Name;
                string strDir = tcSheet.TabPages[ iSelect ].ToolTipText;

                if ( utyMess.ShowMessage ( 103 , "@1" , strName + " ]\nフォルダー[ " + strDir ) == DialogResult.OK )
                {
                    //データグリッドの削除
                    string strSheet = GetSheetName ( strName );
                    // The grid is disposed before its tab, and disposing the TabPage removes it
                    // from the tab control, so the count below reflects the deletion.
                    tcSheet.TabPages[ iSelect ].Controls[ strSheet ].Dispose ();

                    //現在フォーカスされているタブの削除
                    tcSheet.TabPages[ iSelect ].Dispose ();

                    //全タブ削除
                    if ( tcSheet.TabPages.Count == 0 )
                    {
                        //削除メニュー
                        toolStripTabDell.Enabled = false;
                        toolStripTabDellAll.Enabled = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }
        /// <summary>
        /// 全タブ削除処理
        /// </summary>
        private void TabDelAll()
        {
            try
            {
                // After one confirmation, walks the tabs from last to first, because disposing a
                // page removes it from TabPages and would shift the indices of the pages after it.
                if ( utyMess.ShowMessage ( 106 ) == DialogResult.OK )
                {
                    //全タブ削除
                    for ( int i = tcSheet.TabPages.Count - 1 ; i >= 0 ; i-- )
                    {
                        string strName = tcSheet.TabPages[ i ].Name;
                        string strDir = tcSheet.TabPages[ i ].ToolTipText;

                        //データグリッドの削除
                        string strSheet = GetSheetName ( strName );
                        tcSheet.TabPages[ i ].Controls[ strSheet ].Dispose ();

                        //タブの削除
                        tcSheet.TabPages[ i ].Dispose ();
                    }

                    //削除メニュー
                    toolStripTabDell.Enabled = false;
                    toolStripTabDellAll.Enabled = false;

                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// シート名の取得（固定文字を付けた文字列を返す）
        /// </summary>
        /// <param name="str">引用：変換前文字列</param>
        /// <returns>前に“dgvData_”を付けた文字列</returns>
        private string GetSheetName( string str )
        {
            try
            {
                // Leading and trailing spaces are dropped, so the strings abc and " abc " both map
                // to the grid name dgvData_abc.
                return "dgvData_" + str.Trim();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return "";
            }
        }

        /// <summary>
        /// 処理に渡す
        /// </summary>
        private void SetTransferData()
        {
            // Copies the inputs into fields before RunWorkerAsync, so the worker thread never
            // reads the controls, and empties pvDT so results do not pile up across searches. The
            // pattern text is split on semicolons: *.xls;*.xlsx gives two patterns, and text
            // without a semicolon gives a single one.
            try
            {
                // メンバ変数に格納
                strTARGET = cbxTarget.Text;
                strDIR = cbxDirName.Text;
                strPATTERNs = txtPattern.Text.Split ( ';' );
                blDownDirSearch = cbxDir.Checked;

                // リストを初期化
                pvDT.Clear ();

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// Sheetデータをおく変数の初期化
        /// </summary>
        private void pvDtCleate()
        {
            try
            {
                // Defines the six result columns. DataRead fills them by these names and TabAdd
                // binds grid columns to them, so a rename must change all three places. colRow is
                // typed int, so the row number is held as a number rather than text.
                pvDT.Clear ();
                pvDT.Columns.Add ( "colDir" , typeof ( string ) );
                pvDT.Columns.Add ( "colFile" , typeof ( string ) );
                pvDT.Columns.Add ( "colSheet" , typeof ( string ) );
                pvDT.Columns.Add ( "colRow" , typeof ( int ) );
                pvDT.Columns.Add ( "colCol" , typeof ( string ) );
                pvDT.Columns.Add ( "colStr" , typeof ( string ) );

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// 検索・キャンセルボタンの表示切り替え
        /// </summary>
        /// <param name="btnPattern">引用：ボタンの表示パターン</param>
        private void ButtonModeChange( ButtonPattern btnPattern )
        {
            try
            {
                // Search and Cancel sit at overlapping spots in the same group box, so exactly one
                // of them is made visible; any value other than Cancel shows Search.
                switch ( btnPattern )
                {
                    case ButtonPattern.Search:
                        btnSearch.Visible = true;
                        btnCancel.Visible = false;
                        break;
                    case ButtonPattern.Cancel:
                        btnSearch.Visible = false;
                        btnCancel.Visible = true;
                        break;
                    default:
                        btnSearch.Visible = true;
                        btnCancel.Visible = false;
                        break;

                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// バックアップファイルを読み込む
        /// </summary>
        private void backRead()
        {
            // Restores state from four Shift_JIS text files, opened as relative paths against the
            // current working directory. Each file is read in its own try with an empty catch, so
            // a missing or malformed file only leaves its control at the designer default while
            // the others still load.
            try
            {

                string sAction = "";

                // ファイル読み込み
                try
                {
                    using ( StreamReader sr = new StreamReader(
                        BackupTargets ,
                        Encoding.GetEncoding ( "Shift_JIS" ) ) )
                    {
                        // 読込場所まで繰り返す
                        while ( ( sAction = sr.ReadLine () ) != null )
                        {
                            // Each line becomes one history entry in file order; backWrite saves
                            // the top item first, so the most recent string stays first.
                            cbxTarget.Items.Add ( sAction );
                            toolStripTargetDell.Enabled = true;
                        }
                    }
                }
                catch
                {
                }


                // ファイル読み込み
                try
                {
                    using ( StreamReader sr = new StreamReader(
                        BackupDirNames ,
                        Encoding.GetEncoding ( "Shift_JIS" ) ) )
                    {
                        // 読込場所まで繰り返す
                        while ( ( sAction = sr.ReadLine () ) != null )
                        {
                            cbxDirName.Items.Add ( sAction );
                        }

                        // Selecting the first saved folder restores the most recently used one.
                        if ( cbxDirName.Items.Count > 0 )
                        {
                            cbxDirName.SelectedIndex = 0;
                            toolStripDirDell.Enabled = true;
                        }

                    }
                }
                catch
                {
                }


                // ファイル読み込み
                try
                {
                    using ( StreamReader sr = new StreamReader(
                        BackupForm ,
                        Encoding.GetEncoding ( "Shift_JIS" ) ) )
                    {
                        // 読込場所まで繰り返す
                        int iRowCnt = 0;
                        while ( ( sAction = sr.ReadLine () ) != null )
                        {
                            // Line positions mean: 0 window state, then Top, Left, Width, Height,
                            // the order backWrite writes them. For a saved Maximized state the
                            // counter goes up by 4 and then by 1, to 5, so any later lines fall to
                            // default and are ignored. Any other state, Minimized included, is
                            // restored as Normal with the bounds that follow.
                            switch ( iRowCnt )
                            {
                                case 0 :
                                    if ( sAction == "Maximized" )
                                    {
                                        WindowState = FormWindowState.Maximized;
                                        iRowCnt = iRowCnt + 4;
                                    }
                                    else
                                    {
                                        WindowState = FormWindowState.Normal;
                                    }
                                    break;
                                case 1 :
                                    // int.Parse throws on a malformed number; the empty catch
                                    // swallows it and keeps the values already applied.
                                    Top = int.Parse ( sAction );
                                    break;
                                case 2 :
                                    Left = int.Parse ( sAction );
                                    break;
                                case 3 :
                                    Width = int.Parse ( sAction );
                                    break;
                                case 4 :
                                    Height = int.Parse ( sAction );
                                    break;

                                default:
                                    break;
                            }
                            iRowCnt++;
                        }
                    }
                }
                catch
                {
                }

                //検索対象ファイル()
                try
                {
                    using ( StreamReader sr = new StreamReader(
                        BackupSearchFile ,
                        Encoding.GetEncoding ( "Shift_JIS" ) ) )
                    {

                        // Lines are joined with semicolons so SetTransferData can split them
                        // again: the lines *.xls and *.xlsx give *.xls;*.xlsx. An empty file keeps
                        // the designer pattern.
                        StringBuilder sb = new StringBuilder();
                        // 読込場所まで繰り返す
                        while ( ( sAction = sr.ReadLine () ) != null )
                        {
                            //区切り文字
                            if ( sb.Length > 0 )
                            {
                                sb.Append ( ";" );
                            }
                            sb.Append ( sAction );
                        }
                        if ( sb.Length > 0 )
                        {
                            txtPattern.Text = sb.ToString ();
                        }

                    }
                }
                catch
                {
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// バックアップファイルを書き込む
        /// </summary>
        private void backWrite()
        {
            // Overwrites (append is false) the history and placement files in the same encoding
            // backRead uses. Combo items are written top first, so a reload keeps the
            // most-recent-first order. A failure is reported once, and the files after it in this
            // sequence are not written.
            try
            {
                using ( StreamWriter sw = new StreamWriter (
                    BackupTargets ,
                    false ,
                    Encoding.GetEncoding ( "Shift_JIS" ) ) )
                {
                    foreach ( string str in cbxTarget.Items )
                    {
                        sw.WriteLine ( str );
                    }
                }

                using ( StreamWriter sw = new StreamWriter (
                    BackupDirNames ,
                    false ,
                    Encoding.GetEncoding ( "Shift_JIS" ) ) )
                {
                    foreach ( string str in cbxDirName.Items )
                    {
                        sw.WriteLine ( str );
                    }
                }

                using ( StreamWriter sw = new StreamWriter (
                    BackupForm ,
                    false ,
                    Encoding.GetEncoding ( "Shift_JIS" ) ) )
                {
                    sw.WriteLine ( WindowState.ToString () );
                    // When maximized only the state line is written, matching backRead, which
                    // skips the position lines in that case.
                    if ( ! WindowState.Equals ( FormWindowState.Maximized ) )
                    {
                        // 最小化のときは元に戻したときの位置と大きさを書く
                        Rectangle rcForm = WindowState.Equals ( FormWindowState.Minimized ) ? RestoreBounds : Bounds;
                        sw.WriteLine ( rcForm.Top.ToString () );
                        sw.WriteLine ( rcForm.Left.ToString () );
                        sw.WriteLine ( rcForm.Width.ToString () );
                        sw.WriteLine ( rcForm.Height.ToString () );
                    }
                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }


        }

        /// <summary>
        /// プロダクトキー入力
        /// </summary>
        private bool ProKeyInput()
        {
            try
            {
                // Shows the key dialog modally. On OK the registry gets the UserID and ValidDay
                // the dialog exposes, the status bar is refreshed and false is returned.
                // Cancelling or an error returns true, which FrmSearch_Load treats as the signal
                // to close.
                using ( FrmKeyInput frm = new FrmKeyInput () )
                {
                    if ( frm.ShowDialog () == DialogResult.OK )
                    {
                        // レジストリー更新
                        RegIO.RegUserUpdate ( frm.UserID , frm.ValidDay );

                        // 表示する
                        RegKeyReadSet ();

                        //終了しない
                        return false;
                    }
                }

                return true;

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
                return true;
            }
        }

        /// <summary>
        /// バーション情報
        /// </summary>
        private void VersionInfo()
        {
            try
            {
                using ( FrmVersion oFrmVersion = new FrmVersion () )
                {
                    oFrmVersion.ShowDialog ();
                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// レジストリー情報の取得と表示
        /// </summary>
        /// <returns> なし</returns>
        private void RegKeyReadSet()
        {
            // Fills the status bar from the registry, and does so only when RegGetUserInfo returns
            // false. The expiry label is cleared and stops springing when the valid day is more
            // than 30 days ahead, and is shown otherwise: a day 20 days from now is shown, one 45
            // days from now is hidden. The user label is shown only for a non-empty user id.
            string sUserId = "";
            string sValidDay = "";
            try
            {
                // レジストリーからユーザー情報を取得する
                if ( RegIO.RegGetUserInfo ( out sUserId , out sValidDay ).Equals ( false ) )
                {
                    // DateTime.Parse throws for a value it cannot read; the catch shows the
                    // message, and both labels keep their previous text.
                    if ( DateTime.Parse ( sValidDay ) > DateTime.Now.AddDays ( 30 ) )
                    {
                        tsMaxDay.Text = "";
                        // With Spring off the empty label no longer takes the status bar's spare
                        // width.
                        tsMaxDay.Spring = false;
                    }
                    else
                    {
                        tsMaxDay.Spring = true;
                        tsMaxDay.Text = "有効期限：" + sValidDay;
                        tsMaxDay.ToolTipText = "有効期限：" + sValidDay;

                    }

                    if ( string.IsNullOrEmpty ( sUserId ) )
                    {
                        tsUserId.Text = "";
                        tsUserId.Spring = false;
                    }
                    else
                    {
                        tsUserId.Spring = true;
                        tsUserId.Text = sUserId;
                        tsUserId.ToolTipText = sUserId + "様に使用許可されています。";
                    }

                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( this , ex.Message , Text , MessageBoxButtons.OK , MessageBoxIcon.Error );
            }
        }

        #endregion

        #region 列挙内
        /// <summary>
        /// ボタン状態
        /// </summary>
        public enum ButtonPattern
        {
            /// <summary>検索モード</summary>
            Search
            /// <summary>中断モード</summary>
            ,Cancel
        }



        #endregion

    }
}
