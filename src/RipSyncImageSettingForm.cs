/*
 * Dialog for choosing an RSI file and one of the host's lip-sync tables; callers read FileName and
 * Table after it closes with OK. The table list is copied once, in the constructor, from the
 * TimeTableManager, so tables registered later are not offered.
 */
using System;
using System.Windows.Forms;

using RipSync.Managers;
using RipSync.RSTimeTable;


namespace RipSync.Plugins.Extensions.RipSyncImage
{
    /// <summary>
    /// RSIファイルとリップシンクテーブルを選ぶ設定フォーム
    /// </summary>
    partial class RipSyncImageSettingForm : Form
    {
        public RipSyncImageSettingForm() {
            InitializeComponent();

            foreach (Table table in ApplicationManager.GetInstance().TimeTableManager.Tables) {
                comboBoxTable.Items.Add(table);
            }
        }

        /// <summary>
        /// RSIファイルのパスを設定または取得する。
        /// </summary>
        public string FileName { get { return textBoxFileName.Text; } set { textBoxFileName.Text = value; } }

        /// <summary>
        /// リップシンクテーブルを設定または取得する。未選択ならnull。
        /// </summary>
        public Table Table { get { return comboBoxTable.SelectedItem as Table; } set { comboBoxTable.SelectedItem = value; } }

        private void buttonBrowse_Click(object sender, EventArgs e) {
            // If reading the start folder from the shared Config throws, an empty start folder is
            // used. After OK, the chosen folder is written back so the next browse opens there;
            // Cancel changes nothing.
            try {
                openFileDialog.InitialDirectory = Config.GetInstance().FilePath;
            } catch {
                openFileDialog.InitialDirectory = "";
            }
            if (openFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            textBoxFileName.Text = openFileDialog.FileName;
            Config.GetInstance().FilePath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
        }
    }
}
