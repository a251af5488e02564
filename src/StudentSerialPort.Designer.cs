namespace StudentSerialPort
{
    partial class StudentSerialPort
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.labelCmd = new System.Windows.Forms.Label();
            this.comboBoxCmd = new System.Windows.Forms.ComboBox();
            this.listViewData = new System.Windows.Forms.ListView();
            this.columnTime = new System.Windows.Forms.ColumnHeader();
            this.columnSeq = new System.Windows.Forms.ColumnHeader();
            this.columnCmd = new System.Windows.Forms.ColumnHeader();
            this.columnGap = new System.Windows.Forms.ColumnHeader();
            this.columnData = new System.Windows.Forms.ColumnHeader();
            this.labelData1 = new System.Windows.Forms.Label();
            this.textBoxData1 = new System.Windows.Forms.TextBox();
            this.labelData2 = new System.Windows.Forms.Label();
            this.textBoxData2 = new System.Windows.Forms.TextBox();
            this.labelData3 = new System.Windows.Forms.Label();
            this.textBoxData3 = new System.Windows.Forms.TextBox();
            this.labelMask = new System.Windows.Forms.Label();
            this.textBoxMask = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.timerReceive = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 15);
            this.labelPort.Text = "串口：";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.Location = new System.Drawing.Point(60, 12);
            this.comboBoxPort.Size = new System.Drawing.Size(260, 21);
            this.comboBoxPort.DropDown += new System.EventHandler(this.comboBoxPort_DropDown);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(330, 10);
            this.buttonOpen.Size = new System.Drawing.Size(90, 25);
            this.buttonOpen.Text = "打开串口";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // labelCmd
            // 
            this.labelCmd.AutoSize = true;
            this.labelCmd.Location = new System.Drawing.Point(440, 15);
            this.labelCmd.Text = "命令：";
            // 
            // comboBoxCmd
            // 
            this.comboBoxCmd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCmd.Items.AddRange(new object[] { "0 全部", "1", "2", "3", "4", "5", "6", "7", "8" });
            this.comboBoxCmd.Location = new System.Drawing.Point(488, 12);
            this.comboBoxCmd.Size = new System.Drawing.Size(80, 21);
            this.comboBoxCmd.SelectedIndexChanged += new System.EventHandler(this.comboBoxCmd_SelectedIndexChanged);
            // 
            // listViewData
            // 
            this.listViewData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnTime,
            this.columnSeq,
            this.columnCmd,
            this.columnGap,
            this.columnData});
            this.listViewData.FullRowSelect = true;
            this.listViewData.Location = new System.Drawing.Point(12, 45);
            this.listViewData.Size = new System.Drawing.Size(616, 290);
            this.listViewData.View = System.Windows.Forms.View.Details;
            // 
            // columnTime, columnSeq, columnCmd, columnGap, columnData
            // 
            this.columnTime.Text = "时间(ms)";
            this.columnTime.Width = 70;
            this.columnSeq.Text = "序号";
            this.columnSeq.Width = 45;
            this.columnCmd.Text = "命令";
            this.columnCmd.Width = 60;
            this.columnGap.Text = "间隔(ms)";
            this.columnGap.Width = 70;
            this.columnData.Text = "数据";
            this.columnData.Width = 360;
            // 
            // labelData1, textBoxData1, labelData2, textBoxData2, labelData3, textBoxData3, labelMask, textBoxMask
            // 
            this.labelData1.AutoSize = true;
            this.labelData1.Location = new System.Drawing.Point(12, 353);
            this.labelData1.Text = "data1";
            this.textBoxData1.Location = new System.Drawing.Point(52, 350);
            this.textBoxData1.Size = new System.Drawing.Size(70, 21);
            this.labelData2.AutoSize = true;
            this.labelData2.Location = new System.Drawing.Point(132, 353);
            this.labelData2.Text = "data2";
            this.textBoxData2.Location = new System.Drawing.Point(172, 350);
            this.textBoxData2.Size = new System.Drawing.Size(70, 21);
            this.labelData3.AutoSize = true;
            this.labelData3.Location = new System.Drawing.Point(252, 353);
            this.labelData3.Text = "data3";
            this.textBoxData3.Location = new System.Drawing.Point(292, 350);
            this.textBoxData3.Size = new System.Drawing.Size(70, 21);
            this.labelMask.AutoSize = true;
            this.labelMask.Location = new System.Drawing.Point(372, 353);
            this.labelMask.Text = "mask";
            this.textBoxMask.Location = new System.Drawing.Point(408, 350);
            this.textBoxMask.Size = new System.Drawing.Size(50, 21);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(470, 348);
            this.buttonSend.Size = new System.Drawing.Size(90, 25);
            this.buttonSend.Text = "发送";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // timerReceive
            // 
            this.timerReceive.Interval = 20;
            this.timerReceive.Tick += new System.EventHandler(this.timerReceive_Tick);
            // 
            // StudentSerialPort
            // 
            this.ClientSize = new System.Drawing.Size(640, 385);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.labelCmd);
            this.Controls.Add(this.comboBoxCmd);
            this.Controls.Add(this.listViewData);
            this.Controls.Add(this.labelData1);
            this.Controls.Add(this.textBoxData1);
            this.Controls.Add(this.labelData2);
            this.Controls.Add(this.textBoxData2);
            this.Controls.Add(this.labelData3);
            this.Controls.Add(this.textBoxData3);
            this.Controls.Add(this.labelMask);
            this.Controls.Add(this.textBoxMask);
            this.Controls.Add(this.buttonSend);
            this.Text = "学生串口";
            this.Load += new System.EventHandler(this.StudentSerialPort_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPort;
        internal System.Windows.Forms.ComboBox comboBoxPort;
        internal System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Label labelCmd;
        internal System.Windows.Forms.ComboBox comboBoxCmd;
        internal System.Windows.Forms.ListView listViewData;
        private System.Windows.Forms.ColumnHeader columnTime;
        private System.Windows.Forms.ColumnHeader columnSeq;
        private System.Windows.Forms.ColumnHeader columnCmd;
        private System.Windows.Forms.ColumnHeader columnGap;
        private System.Windows.Forms.ColumnHeader columnData;
        private System.Windows.Forms.Label labelData1;
        internal System.Windows.Forms.TextBox textBoxData1;
        private System.Windows.Forms.Label labelData2;
        internal System.Windows.Forms.TextBox textBoxData2;
        private System.Windows.Forms.Label labelData3;
        internal System.Windows.Forms.TextBox textBoxData3;
        private System.Windows.Forms.Label labelMask;
        internal System.Windows.Forms.TextBox textBoxMask;
        internal System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Timer timerReceive;
    }
}
