namespace RipSync.Plugins.Extensions.RipSyncImage
{
    partial class TriggerConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelRight = new System.Windows.Forms.Panel();
            this.groupBoxTime = new System.Windows.Forms.GroupBox();
            this.buttonMove = new System.Windows.Forms.Button();
            this.buttonGetNow = new System.Windows.Forms.Button();
            this.textBoxTime = new System.Windows.Forms.TextBox();
            this.buttonTimeAppend = new System.Windows.Forms.Button();
            this.textBoxdTime = new System.Windows.Forms.TextBox();
            this.buttonOFF = new System.Windows.Forms.Button();
            this.buttonOn = new System.Windows.Forms.Button();
            this.panelRightBottom = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewTriggers = new System.Windows.Forms.ListView();
            this.panelRight.SuspendLayout();
            this.groupBoxTime.SuspendLayout();
            this.panelRightBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(64, 64);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.groupBoxTime);
            this.panelRight.Controls.Add(this.buttonOFF);
            this.panelRight.Controls.Add(this.buttonOn);
            this.panelRight.Controls.Add(this.panelRightBottom);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(342, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(178, 303);
            this.panelRight.TabIndex = 2;
            // 
            // groupBoxTime
            // 
            this.groupBoxTime.Controls.Add(this.buttonMove);
            this.groupBoxTime.Controls.Add(this.buttonGetNow);
            this.groupBoxTime.Controls.Add(this.textBoxTime);
            this.groupBoxTime.Controls.Add(this.buttonTimeAppend);
            this.groupBoxTime.Controls.Add(this.textBoxdTime);
            this.groupBoxTime.Location = new System.Drawing.Point(6, 86);
            this.groupBoxTime.Name = "groupBoxTime";
            this.groupBoxTime.Size = new System.Drawing.Size(156, 181);
            this.groupBoxTime.TabIndex = 3;
            this.groupBoxTime.TabStop = false;
            this.groupBoxTime.Text = "時間\u3000数値調整";
            // 
            // buttonMove
            // 
            this.buttonMove.Location = new System.Drawing.Point(6, 152);
            this.buttonMove.Name = "buttonMove";
            this.buttonMove.Size = new System.Drawing.Size(144, 23);
            this.buttonMove.TabIndex = 4;
            this.buttonMove.Text = "移動";
            this.buttonMove.UseVisualStyleBackColor = true;
            this.buttonMove.Click += new System.EventHandler(this.buttonMove_Click);
            // 
            // buttonGetNow
            // 
            this.buttonGetNow.Location = new System.Drawing.Point(6, 123);
            this.buttonGetNow.Name = "buttonGetNow";
            this.buttonGetNow.Size = new System.Drawing.Size(144, 23);
            this.buttonGetNow.TabIndex = 3;
            this.buttonGetNow.Text = "現在を取得";
            this.buttonGetNow.UseVisualStyleBackColor = true;
            this.buttonGetNow.Click += new System.EventHandler(this.buttonGetNow_Click);
            // 
            // textBoxTime
            // 
            this.textBoxTime.Location = new System.Drawing.Point(6, 98);
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.Size = new System.Drawing.Size(144, 19);
            this.textBoxTime.TabIndex = 2;
            this.textBoxTime.Text = "0.0";
            // 
            // buttonTimeAppend
            // 
            this.buttonTimeAppend.Location = new System.Drawing.Point(6, 43);
            this.buttonTimeAppend.Name = "buttonTimeAppend";
            this.buttonTimeAppend.Size = new System.Drawing.Size(144, 23);
            this.buttonTimeAppend.TabIndex = 1;
            this.buttonTimeAppend.Text = "時間を進める";
            this.buttonTimeAppend.UseVisualStyleBackColor = true;
            this.buttonTimeAppend.Click += new System.EventHandler(this.buttonTimeAppend_Click);
            // 
            // textBoxdTime
            // 
            this.textBoxdTime.Location = new System.Drawing.Point(6, 18);
            this.textBoxdTime.Name = "textBoxdTime";
            this.textBoxdTime.Size = new System.Drawing.Size(144, 19);
            this.textBoxdTime.TabIndex = 0;
            this.textBoxdTime.Text = "0.0";
            // 
            // buttonOFF
            // 
            this.buttonOFF.Enabled = false;
            this.buttonOFF.Location = new System.Drawing.Point(6, 41);
            this.buttonOFF.Name = "buttonOFF";
            this.buttonOFF.Size = new System.Drawing.Size(75, 23);
            this.buttonOFF.TabIndex = 2;
            this.buttonOFF.Text = "OFF";
            this.buttonOFF.UseVisualStyleBackColor = true;
            this.buttonOFF.Click += new System.EventHandler(this.buttonOFF_Click);
            // 
            // buttonOn
            // 
            this.buttonOn.Enabled = false;
            this.buttonOn.Location = new System.Drawing.Point(6, 12);
            this.buttonOn.Name = "buttonOn";
            this.buttonOn.Size = new System.Drawing.Size(75, 23);
            this.buttonOn.TabIndex = 1;
            this.buttonOn.Text = "ON";
            this.buttonOn.UseVisualStyleBackColor = true;
            this.buttonOn.Click += new System.EventHandler(this.buttonOn_Click);
            // 
            // panelRightBottom
            // 
            this.panelRightBottom.Controls.Add(this.buttonOK);
            this.panelRightBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelRightBottom.Location = new System.Drawing.Point(0, 273);
            this.panelRightBottom.Name = "panelRightBottom";
            this.panelRightBottom.Size = new System.Drawing.Size(178, 30);
            this.panelRightBottom.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(100, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "閉じる";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // listViewTriggers
            // 
            this.listViewTriggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTriggers.HideSelection = false;
            this.listViewTriggers.LargeImageList = this.imageList;
            this.listViewTriggers.Location = new System.Drawing.Point(0, 0);
            this.listViewTriggers.MultiSelect = false;
            this.listViewTriggers.Name = "listViewTriggers";
            this.listViewTriggers.Size = new System.Drawing.Size(342, 303);
            this.listViewTriggers.TabIndex = 4;
            this.listViewTriggers.UseCompatibleStateImageBehavior = false;
            this.listViewTriggers.SelectedIndexChanged += new System.EventHandler(this.listViewTriggers_SelectedIndexChanged);
            // 
            // TriggerConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 303);
            this.Controls.Add(this.listViewTriggers);
            this.Controls.Add(this.panelRight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TriggerConfigForm";
            this.Text = "トリガー設定";
            this.panelRight.ResumeLayout(false);
            this.groupBoxTime.ResumeLayout(false);
            this.groupBoxTime.PerformLayout();
            this.panelRightBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox groupBoxTime;
        private System.Windows.Forms.Button buttonTimeAppend;
        private System.Windows.Forms.TextBox textBoxdTime;
        private System.Windows.Forms.Button buttonOFF;
        private System.Windows.Forms.Button buttonOn;
        private System.Windows.Forms.Panel panelRightBottom;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ListView listViewTriggers;
        private System.Windows.Forms.TextBox textBoxTime;
        private System.Windows.Forms.Button buttonMove;
        private System.Windows.Forms.Button buttonGetNow;
    }
}
