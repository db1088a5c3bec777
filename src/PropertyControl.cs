/*
 * Provides the property panel for one RipSyncImage. The first tab shows the loaded config file
 * path and lets the user pick a lip-sync table from the time-table manager. The second tab lists
 * the image's trigger events (time, trigger name, ON/OFF), with a settings form for adding events
 * and a button for deleting them. Every edit is written into the shared rsi object and then
 * followed by a preview redraw. Refresh rebuilds both lists from rsi, and a flag keeps the combo
 * box handler quiet while its items are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RipSync.Managers;
using RipSync.RSTimeTable;

namespace RipSync.Plugins.Extensions.RipSyncImage {
    class PropertyControl : UserControl {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.tabControlTrigger = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.comboBoxRipSyncTable = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxRSI = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonRSIBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.listViewTriggerEvents = new System.Windows.Forms.ListView();
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonSetting = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tabControlTrigger.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlTrigger
            // 
            this.tabControlTrigger.Controls.Add(this.tabPage1);
            this.tabControlTrigger.Controls.Add(this.tabPage2);
            this.tabControlTrigger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlTrigger.Location = new System.Drawing.Point(0, 0);
            this.tabControlTrigger.Name = "tabControlTrigger";
            this.tabControlTrigger.SelectedIndex = 0;
            this.tabControlTrigger.Size = new System.Drawing.Size(277, 496);
            this.tabControlTrigger.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.comboBoxRipSyncTable);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(269, 470);
            this.tabPage1.TabIndex = 2;
            this.tabPage1.Text = "基本";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // comboBoxRipSyncTable
            // 
            this.comboBoxRipSyncTable.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxRipSyncTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRipSyncTable.FormattingEnabled = true;
            this.comboBoxRipSyncTable.Location = new System.Drawing.Point(3, 73);
            this.comboBoxRipSyncTable.Name = "comboBoxRipSyncTable";
            this.comboBoxRipSyncTable.Size = new System.Drawing.Size(263, 20);
            this.comboBoxRipSyncTable.TabIndex = 3;
            this.comboBoxRipSyncTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxRipSyncTable_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(3, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(263, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "　リップシンクテーブル";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxRSI);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(263, 24);
            this.panel1.TabIndex = 1;
            // 
            // textBoxRSI
            // 
            this.textBoxRSI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxRSI.Location = new System.Drawing.Point(0, 0);
            this.textBoxRSI.Name = "textBoxRSI";
            this.textBoxRSI.ReadOnly = true;
            this.textBoxRSI.Size = new System.Drawing.Size(178, 19);
            this.textBoxRSI.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonRSIBrowse);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(178, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(85, 24);
            this.panel2.TabIndex = 0;
            // 
            // buttonRSIBrowse
            // 
            this.buttonRSIBrowse.Location = new System.Drawing.Point(3, 0);
            this.buttonRSIBrowse.Name = "buttonRSIBrowse";
            this.buttonRSIBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonRSIBrowse.TabIndex = 0;
            this.buttonRSIBrowse.Text = "参照";
            this.buttonRSIBrowse.UseVisualStyleBackColor = true;
            this.buttonRSIBrowse.Click += new System.EventHandler(this.buttonRSIBrowse_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(263, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "　RSIファイル";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.listViewTriggerEvents);
            this.tabPage2.Controls.Add(this.panelButtons);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(269, 470);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "トリガー（ポーズ・表情）";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // listViewTriggerEvents
            // 
            this.listViewTriggerEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listViewTriggerEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTriggerEvents.FullRowSelect = true;
            this.listViewTriggerEvents.GridLines = true;
            this.listViewTriggerEvents.HideSelection = false;
            this.listViewTriggerEvents.Location = new System.Drawing.Point(3, 36);
            this.listViewTriggerEvents.Name = "listViewTriggerEvents";
            this.listViewTriggerEvents.Size = new System.Drawing.Size(263, 431);
            this.listViewTriggerEvents.TabIndex = 17;
            this.listViewTriggerEvents.UseCompatibleStateImageBehavior = false;
            this.listViewTriggerEvents.View = System.Windows.Forms.View.Details;
            this.listViewTriggerEvents.SelectedIndexChanged += new System.EventHandler(this.listViewTriggerEvents_SelectedIndexChanged);
            this.listViewTriggerEvents.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewTriggerEvents_MouseDown);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "時間";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "トリガー名";
            this.columnHeader3.Width = 92;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "状態";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonDelete);
            this.panelButtons.Controls.Add(this.buttonSetting);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(3, 3);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(263, 33);
            this.panelButtons.TabIndex = 16;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Enabled = false;
            this.buttonDelete.Location = new System.Drawing.Point(84, 4);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "削除";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSetting
            // 
            this.buttonSetting.Location = new System.Drawing.Point(3, 3);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(75, 23);
            this.buttonSetting.TabIndex = 0;
            this.buttonSetting.Text = "設定";
            this.buttonSetting.UseVisualStyleBackColor = true;
            this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "リップシンクイメージConfig(*.rsi)|*.rsi|XMLファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
            // 
            // PropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlTrigger);
            this.Name = "PropertyControl";
            this.Size = new System.Drawing.Size(277, 496);
            this.VisibleChanged += new System.EventHandler(this.PropertyControl_VisibleChanged);
            this.tabControlTrigger.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        private TabControl tabControlTrigger;

        private TabPage tabPage2;
        private ListView listViewTriggerEvents;
        private Panel panelButtons;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private Button buttonSetting;
        private Button buttonDelete;
        private TabPage tabPage1;
        private ComboBox comboBoxRipSyncTable;
        private Label label2;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private TextBox textBoxRSI;
        private Button buttonRSIBrowse;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Set only while RefreshTableList rebuilds the combo box. Clearing the items and assigning
        /// the selection raise SelectedIndexChanged, and without this flag those events would write
        /// back into rsi.Table and redraw the preview.
        /// </summary>
        private bool RSTableRefreshing;

        RipSyncImage rsi;
        TriggerConfigForm configForm;

        /// <summary>
        /// Only stores the image and builds the controls; the lists stay empty until Refresh or the
        /// Refresh* methods are called.
        /// </summary>
        public PropertyControl(RipSyncImage _rsi) {
            this.rsi = _rsi;
            InitializeComponent();
        }
        public override void Refresh() {
            SuspendLayout();
            this.textBoxRSI.Text = rsi.FileName;
            this.RefreshTableList();
            this.RefreshTriggerEventList();
            base.Refresh();
            ResumeLayout();
        }

        public void RefreshTableList() {
            this.comboBoxRipSyncTable.SuspendLayout();
            this.RSTableRefreshing = true;
            this.comboBoxRipSyncTable.Items.Clear();
            foreach (Table table in ApplicationManager.GetInstance().TimeTableManager.Tables) {
                this.comboBoxRipSyncTable.Items.Add(table);
            }
            // The current table is reselected while the flag is still true, so the change handler
            // returns early and rsi is left untouched.
            this.comboBoxRipSyncTable.SelectedItem = this.rsi.Table;
            this.RSTableRefreshing = false;
            this.comboBoxRipSyncTable.ResumeLayout();
        }

        #region トリガーイベントリスト

        public void RefreshTriggerEventList() {
            RefreshTriggerEventList(null);
        }
        /// <summary>
        /// _te names the event to select after the rebuild; it is matched by reference, and null
        /// leaves nothing selected. Each item's Tag keeps its TriggerEvent so the delete handler
        /// can map items back to events.
        /// </summary>
        public void RefreshTriggerEventList(TriggerEvent _te) {
            this.listViewTriggerEvents.SuspendLayout();
            this.listViewTriggerEvents.Items.Clear();

            ListViewItem select = null;

            ListViewItem item;
            foreach (TriggerEvent te in this.rsi.Triggers.Triggers) {
                item = new ListViewItem();
                item.Text = te.Time.ToString();
                item.SubItems.Add(te.Trigger.Name);
                item.SubItems.Add(te.Status ? "ON" : "OFF");
                item.Tag = te;

                if (te == _te) {
                    select = item;
                }
                this.listViewTriggerEvents.Items.Add(item);
            }

            if (select != null) {
                select.Selected = true;
            }

            this.listViewTriggerEvents.ResumeLayout();
        }
        #endregion

        /// <summary>
        /// The form is created on first use and again after it has been closed and disposed.
        /// ItemAdd is subscribed only at creation, so the handler is never attached twice. It is
        /// shown modeless with this panel as owner.
        /// </summary>
        private void buttonSetting_Click(object sender, EventArgs e) {
            if (configForm == null || configForm.IsDisposed) {
                configForm = new TriggerConfigForm(this.rsi.Configure, this.rsi.Triggers);
                configForm.ItemAdd += new ItemAddEvent(configForm_ItemAdd);
            }
            if (!configForm.Visible) {
                configForm.Show(this);
            }
        }

        /// <summary>
        /// Rebuilds the list with the new event selected, then calls SetDefault on the trigger list
        /// before the preview redraws.
        /// </summary>
        void configForm_ItemAdd(object sender, ItemAddEventArg e) {
            rsi.Triggers.AddTrigger(e.Event);
            RefreshTriggerEventList(e.Event);

            rsi.Triggers.SetDefault();
            ApplicationManager.GetInstance().PreviewManager.RefreshDraw();
        }

        private void listViewTriggerEvents_SelectedIndexChanged(object sender, EventArgs e) {
            this.buttonDelete.Enabled = (listViewTriggerEvents.SelectedItems.Count > 0);
        }

        /// <summary>
        /// Every selected event is removed before the list is rebuilt, so SelectedItems does not
        /// change while the loop runs. The rebuild passes no event, so nothing is selected
        /// afterwards.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e) {
            foreach (ListViewItem item in listViewTriggerEvents.SelectedItems) {
                TriggerEvent te = (TriggerEvent)item.Tag;
                rsi.Triggers.RemoveTrigger(te);
            }
            RefreshTriggerEventList();

            rsi.Triggers.SetDefault();
            ApplicationManager.GetInstance().PreviewManager.RefreshDraw();
        }

        /// <summary>
        /// Clicks &gt; 1 means a double click. It moves the preview time to the first selected row,
        /// whose time is parsed from its text.
        /// </summary>
        private void listViewTriggerEvents_MouseDown(object sender, MouseEventArgs e) {
            if (e.Clicks > 1 && listViewTriggerEvents.SelectedItems.Count > 0) {
                ListViewItem item = listViewTriggerEvents.SelectedItems[0];
                double d = Convert.ToDouble(item.Text);
                ApplicationManager.GetInstance().PreviewManager.Now = d;
            }
        }

        /// <summary>
        /// Ignored during a table rebuild. It also ignores any selection that is not a Table, such
        /// as no selection at all.
        /// </summary>
        private void comboBoxRipSyncTable_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.RSTableRefreshing) {
                return;
            }

            if (this.comboBoxRipSyncTable.SelectedItem is Table) {
                Table table = (Table)this.comboBoxRipSyncTable.SelectedItem;
                this.rsi.Table = table;
                ApplicationManager.GetInstance().PreviewManager.RefreshDraw();
            }
        }

        /// <summary>
        /// Starts in the last used folder, falling back to an empty directory if reading the config
        /// throws. Picking the same file that is already loaded does nothing. Otherwise the file is
        /// read together with the currently selected table (or null), and its folder is saved for
        /// the next browse.
        /// </summary>
        private void buttonRSIBrowse_Click(object sender, EventArgs e) {
            try {
                openFileDialog.InitialDirectory = Config.GetInstance().FilePath;
            }
            catch {
                openFileDialog.InitialDirectory = "";
            }
            if (openFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }

            if (openFileDialog.FileName != this.rsi.FileName) {
                Table ta = null;
                if (comboBoxRipSyncTable.SelectedItem is Table) {
                    ta = (Table)comboBoxRipSyncTable.SelectedItem;
                }
                this.rsi.ReadConfig(openFileDialog.FileName, ta);
                ApplicationManager.GetInstance().PreviewManager.RefreshDraw();
                Config.GetInstance().FilePath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Hiding the panel only hides the settings form and does not dispose it, so the same
        /// instance can be shown again.
        /// </summary>
        private void PropertyControl_VisibleChanged(object sender, EventArgs e) {
            if (!this.Visible && configForm != null && !configForm.IsDisposed) {
                configForm.Hide();
            }
        }
    }
}
