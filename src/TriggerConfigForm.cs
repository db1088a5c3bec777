/*
 * Lists the triggers from the config as large icons, grouped by each trigger's Group, with a
 * preview image where one loads. ON and OFF turn the selected trigger into a TriggerEvent at the
 * preview's current time and hand it to ItemAdd subscribers. The form does not add the event
 * anywhere itself. The time buttons read the preview position, move it, or step it forward by a
 * typed amount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RipSync.Plugins.Extensions.RipSyncImage.Singer;
using RipSync.Managers;
using System.Runtime.CompilerServices;


namespace RipSync.Plugins.Extensions.RipSyncImage
{
    /// <summary>
    /// トリガー設定フォーム
    /// </summary>
    partial class TriggerConfigForm : Form
    {
        SingerConfig config;
        TriggerEventList triggerEventList = null;

        public TriggerConfigForm(SingerConfig _config, TriggerEventList _tel) {
            config = _config;
            triggerEventList = _tel;

            InitializeComponent();

            IList<string> triggerNames = config.Triggers.GetTriggerNames();
            
            foreach (string triggerName in triggerNames) {
                Trigger t = config.Triggers.GetTrigger(triggerName);
                ListViewItem item = new ListViewItem();
                item.Text = t.Name;
                item.Tag = t;
                // The group key is the group name plus ".key". The first trigger of a group
                // creates the group, and later triggers in it reuse it.
                if (listViewTriggers.Groups[t.Group + ".key"] == null) {
                    listViewTriggers.Groups.Add(t.Group + ".key", t.Group);
                }
                item.Group = listViewTriggers.Groups[t.Group + ".key"];
                Image image = null;
                // Copying into a new Bitmap lets the using block dispose the loaded image, which
                // frees the file. Any load failure, such as a missing path, leaves the item with
                // no icon.
                try { using (Image _image = Image.FromFile(t.Preview)) { image = new Bitmap(_image); } } catch { }
                if (image != null) {
                    // Keys are built from trigger names, and these are unique because TriggerList
                    // stores triggers by name.
                    imageList.Images.Add("ikey__" + t.Name, image);
                    item.ImageKey = "ikey__" + t.Name;
                }
                listViewTriggers.Items.Add(item);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private ItemAddEvent itemAdd;
        /// <summary>
        /// With no subscribers, the ON and OFF buttons do nothing.
        /// </summary>
        protected void OnItemAdd(ItemAddEventArg e) { if (itemAdd != null) { itemAdd(this, e); } }
        /// <summary>
        /// Synchronized makes add and remove lock on the form instance.
        /// </summary>
        public event ItemAddEvent ItemAdd { [MethodImpl(MethodImplOptions.Synchronized)]add { itemAdd += value; } [MethodImpl(MethodImplOptions.Synchronized)]remove { itemAdd -= value; } }

        private void buttonTimeAppend_Click(object sender, EventArgs e) {
            try {
                // Text that does not parse goes to the catch, shows an error, and leaves the
                // preview time as it was. For example, Now 2.0 plus 0.5 gives 2.5, and a negative
                // step moves back.
                double dTime = Convert.ToDouble(textBoxdTime.Text);

                double now = ApplicationManager.GetInstance().PreviewManager.Now;
                ApplicationManager.GetInstance().PreviewManager.Now = now + dTime;
            } catch {
                MessageBox.Show("不正な値です。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonGetNow_Click(object sender, EventArgs e) {
            this.textBoxTime.Text = ApplicationManager.GetInstance().PreviewManager.Now.ToString();
        }

        private void buttonMove_Click(object sender, EventArgs e) {
            try {
                double time = Convert.ToDouble(textBoxTime.Text);

                ApplicationManager.GetInstance().PreviewManager.Now = time;
            } catch {
                MessageBox.Show("不正な値です。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonOn_Click(object sender, EventArgs e) {
            // The buttons are enabled only for a single selection, but the count is still checked
            // before reading SelectedItems[0].
            if (listViewTriggers.SelectedItems.Count != 1) { return; }
            ListViewItem item = listViewTriggers.SelectedItems[0];
            Trigger t = (Trigger)item.Tag;
            // true marks the trigger ON at this moment, and the OFF handler builds the same event
            // with false.
            TriggerEvent ev = new TriggerEvent(ApplicationManager.GetInstance().PreviewManager.Now, t, true);
            this.OnItemAdd(new ItemAddEventArg(ev));
        }

        private void buttonOFF_Click(object sender, EventArgs e) {
            if (listViewTriggers.SelectedItems.Count != 1) { return; }
            ListViewItem item = listViewTriggers.SelectedItems[0];
            Trigger t = (Trigger)item.Tag;
            TriggerEvent ev = new TriggerEvent(ApplicationManager.GetInstance().PreviewManager.Now, t, false);
            this.OnItemAdd(new ItemAddEventArg(ev));
        }

        private void listViewTriggers_SelectedIndexChanged(object sender, EventArgs e) {
            // Both buttons follow the selection, so neither can be pressed with nothing or several
            // items selected.
            this.buttonOn.Enabled = (listViewTriggers.SelectedItems.Count == 1);
            this.buttonOFF.Enabled = (listViewTriggers.SelectedItems.Count == 1);
        }
    }
}
