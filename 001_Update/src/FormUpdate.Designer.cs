namespace Update
{
    partial class FormUpdate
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdate));
            this.label_msg = new System.Windows.Forms.Label();
            this.button_StartClient = new System.Windows.Forms.Button();
            this.button_Exit = new System.Windows.Forms.Button();
            this.label_lastVersion_content = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label_progressBar = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label_currentVersion = new System.Windows.Forms.Label();
            this.label_currVersion_content = new System.Windows.Forms.Label();
            this.lblPic = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_msg
            // 
            this.label_msg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_msg.Location = new System.Drawing.Point(0, 0);
            this.label_msg.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label_msg.Name = "label_msg";
            this.label_msg.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label_msg.Size = new System.Drawing.Size(302, 36);
            this.label_msg.TabIndex = 1;
            // 
            // button_StartClient
            // 
            this.button_StartClient.AutoSize = true;
            this.button_StartClient.Enabled = false;
            this.button_StartClient.Location = new System.Drawing.Point(232, 3);
            this.button_StartClient.Name = "button_StartClient";
            this.button_StartClient.Size = new System.Drawing.Size(90, 30);
            this.button_StartClient.TabIndex = 2;
            this.button_StartClient.Text = "启动客户端";
            this.button_StartClient.UseVisualStyleBackColor = true;
            this.button_StartClient.Visible = false;
            this.button_StartClient.Click += new System.EventHandler(this.button_StartClient_Click);
            // 
            // button_Exit
            // 
            this.button_Exit.AutoSize = true;
            this.button_Exit.Location = new System.Drawing.Point(328, 3);
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Size = new System.Drawing.Size(90, 30);
            this.button_Exit.TabIndex = 3;
            this.button_Exit.Text = "退 出";
            this.button_Exit.UseVisualStyleBackColor = true;
            this.button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // label_lastVersion_content
            // 
            this.label_lastVersion_content.AutoSize = true;
            this.label_lastVersion_content.Location = new System.Drawing.Point(49, 47);
            this.label_lastVersion_content.Name = "label_lastVersion_content";
            this.label_lastVersion_content.Size = new System.Drawing.Size(153, 17);
            this.label_lastVersion_content.TabIndex = 7;
            this.label_lastVersion_content.Text = "label_lastVersion_content";
            this.label_lastVersion_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(306, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(122, 147);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_Exit);
            this.panel1.Controls.Add(this.button_StartClient);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panel1.Location = new System.Drawing.Point(7, 207);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(421, 47);
            this.panel1.TabIndex = 11;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStatus.Location = new System.Drawing.Point(48, 18);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(65, 20);
            this.lblStatus.TabIndex = 12;
            this.lblStatus.Text = "正在更新";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label_msg);
            this.panel2.Controls.Add(this.label_progressBar);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(7, 171);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(421, 36);
            this.panel2.TabIndex = 13;
            // 
            // label_progressBar
            // 
            this.label_progressBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.label_progressBar.Location = new System.Drawing.Point(302, 0);
            this.label_progressBar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.label_progressBar.Name = "label_progressBar";
            this.label_progressBar.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label_progressBar.Size = new System.Drawing.Size(119, 36);
            this.label_progressBar.TabIndex = 2;
            this.label_progressBar.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label_progressBar.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.progressBar1.Location = new System.Drawing.Point(7, 157);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(421, 14);
            this.progressBar1.TabIndex = 0;
            // 
            // label_currentVersion
            // 
            this.label_currentVersion.AutoSize = true;
            this.label_currentVersion.Location = new System.Drawing.Point(45, 49);
            this.label_currentVersion.Name = "label_currentVersion";
            this.label_currentVersion.Size = new System.Drawing.Size(68, 17);
            this.label_currentVersion.TabIndex = 4;
            this.label_currentVersion.Text = "当前版本：";
            this.label_currentVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_currentVersion.Visible = false;
            // 
            // label_currVersion_content
            // 
            this.label_currVersion_content.Location = new System.Drawing.Point(117, 51);
            this.label_currVersion_content.Name = "label_currVersion_content";
            this.label_currVersion_content.Size = new System.Drawing.Size(122, 18);
            this.label_currVersion_content.TabIndex = 6;
            this.label_currVersion_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_currVersion_content.Visible = false;
            // 
            // lblPic
            // 
            this.lblPic.Location = new System.Drawing.Point(19, 21);
            this.lblPic.Name = "lblPic";
            this.lblPic.Size = new System.Drawing.Size(20, 20);
            this.lblPic.TabIndex = 14;
            // 
            // FormUpdate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(435, 254);
            this.Controls.Add(this.lblPic);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_lastVersion_content);
            this.Controls.Add(this.label_currVersion_content);
            this.Controls.Add(this.label_currentVersion);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormUpdate";
            this.Padding = new System.Windows.Forms.Padding(7, 10, 7, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "直达交易系统-更新";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpdate_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormUpdate_FormClosed);
            this.Load += new System.EventHandler(this.FormUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label_msg;
        private System.Windows.Forms.Button button_StartClient;
        private System.Windows.Forms.Button button_Exit;
        private System.Windows.Forms.Label label_lastVersion_content;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel panel1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label_progressBar;
        private System.Windows.Forms.Label label_currentVersion;
        private System.Windows.Forms.Label label_currVersion_content;
        private System.Windows.Forms.Label lblPic;
    }
}
