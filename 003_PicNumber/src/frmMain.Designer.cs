namespace PicNumber
{
    partial class frmMain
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
            this.hideTimer = new System.Windows.Forms.Timer(this.components);
            this.manualWheelTimer = new System.Windows.Forms.Timer(this.components);
            this.InforTimer = new System.Windows.Forms.Timer(this.components);
            this.cMenuWrong = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiClearWrong = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tslbStuInfor = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.LvFileName = new System.Windows.Forms.ListView();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.panelLeftTop = new System.Windows.Forms.Panel();
            this.btnSelPic = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.lbCount = new System.Windows.Forms.Label();
            this.lbDefaultSize = new System.Windows.Forms.Label();
            this.cmbDefaultSize = new System.Windows.Forms.ComboBox();
            this.panelLeftBottom = new System.Windows.Forms.Panel();
            this.btnBathSave = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnReg = new System.Windows.Forms.Button();
            this.panelMoreButton = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.btnTestHart = new System.Windows.Forms.Button();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.tlpPics = new System.Windows.Forms.TableLayoutPanel();
            this.pcbSrc = new System.Windows.Forms.PictureBox();
            this.pcbResult = new System.Windows.Forms.PictureBox();
            this.rtbView2 = new PicNumber.RotateImageBox();
            this.panelCenterBottom = new System.Windows.Forms.Panel();
            this.lbVPer = new System.Windows.Forms.Label();
            this.tkbVPer = new System.Windows.Forms.TrackBar();
            this.lbAutoCut = new System.Windows.Forms.Label();
            this.swAutoCut = new PicNumber.SwitchButton();
            this.panelRight = new System.Windows.Forms.Panel();
            this.tabOutSet = new System.Windows.Forms.TabControl();
            this.tbpOutSet = new System.Windows.Forms.TabPage();
            this.grbOutMode = new System.Windows.Forms.GroupBox();
            this.rdoOutPathSrcWrite = new System.Windows.Forms.RadioButton();
            this.rdoOutPathNew = new System.Windows.Forms.RadioButton();
            this.rdoOutPathSrcReName = new System.Windows.Forms.RadioButton();
            this.grbOutPathAndName = new System.Windows.Forms.GroupBox();
            this.lbOutPath = new System.Windows.Forms.Label();
            this.txtOutPath = new System.Windows.Forms.TextBox();
            this.btnSelOutPath = new System.Windows.Forms.Button();
            this.lbNameBefore = new System.Windows.Forms.Label();
            this.txtNameBefore = new System.Windows.Forms.TextBox();
            this.lbNameAfter = new System.Windows.Forms.Label();
            this.txtNameAfter = new System.Windows.Forms.TextBox();
            this.lbFileType = new System.Windows.Forms.Label();
            this.cmbFileType = new System.Windows.Forms.ComboBox();
            this.lbCompression = new System.Windows.Forms.Label();
            this.cmbCompression = new System.Windows.Forms.ComboBox();
            this.tabOutputLayout = new System.Windows.Forms.TabPage();
            this.lbOutputLayout = new System.Windows.Forms.Label();
            this.cmbOutputLayout = new System.Windows.Forms.ComboBox();
            this.layOutView1 = new PicNumber.layOutView();
            this.tabSet = new System.Windows.Forms.TabControl();
            this.tbpSetCut = new System.Windows.Forms.TabPage();
            this.lbCmSize = new System.Windows.Forms.Label();
            this.numCmW = new System.Windows.Forms.NumericUpDown();
            this.lbCmX = new System.Windows.Forms.Label();
            this.numCmH = new System.Windows.Forms.NumericUpDown();
            this.lbPixSize = new System.Windows.Forms.Label();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.lbPixX = new System.Windows.Forms.Label();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.grbCutMode = new System.Windows.Forms.GroupBox();
            this.rdoMode0Per = new System.Windows.Forms.RadioButton();
            this.numFacePer = new System.Windows.Forms.NumericUpDown();
            this.lbFacePer = new System.Windows.Forms.Label();
            this.rdoMode1SideDis = new System.Windows.Forms.RadioButton();
            this.numSideDis = new System.Windows.Forms.NumericUpDown();
            this.rdoMode2WPerHHeight = new System.Windows.Forms.RadioButton();
            this.lbHeadHeight = new System.Windows.Forms.Label();
            this.numHeadHeight = new System.Windows.Forms.NumericUpDown();
            this.ckbIsCorrectionAngle = new System.Windows.Forms.CheckBox();
            this.ckbTransparent = new System.Windows.Forms.CheckBox();
            this.tbpColor = new System.Windows.Forms.TabPage();
            this.lbBrightness = new System.Windows.Forms.Label();
            this.kaliBarBrightness = new PicNumber.kaliBarNew();
            this.lbContrast = new System.Windows.Forms.Label();
            this.kaliBarContrast = new PicNumber.kaliBarNew();
            this.lbHueDelta = new System.Windows.Forms.Label();
            this.kaliBarHueDelta = new PicNumber.kaliBarNew();
            this.lbSaturationScale = new System.Windows.Forms.Label();
            this.kaliBarSaturationScale = new PicNumber.kaliBarNew();
            this.lbColorRange = new System.Windows.Forms.Label();
            this.panelColorRange = new System.Windows.Forms.Panel();
            this.rdoCdl = new System.Windows.Forms.RadioButton();
            this.rdoCdm = new System.Windows.Forms.RadioButton();
            this.rdoCdh = new System.Windows.Forms.RadioButton();
            this.lbCyanRed = new System.Windows.Forms.Label();
            this.kaliBarCyanRed = new PicNumber.kaliBarNew();
            this.lbMagentaGreen = new System.Windows.Forms.Label();
            this.kaliBarMagentaGreen = new PicNumber.kaliBarNew();
            this.lbYellowBlue = new System.Windows.Forms.Label();
            this.kaliBarYellowBlue = new PicNumber.kaliBarNew();
            this.tabWrongAndParSave = new System.Windows.Forms.TabControl();
            this.tbpLog = new System.Windows.Forms.TabPage();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.tbpParSave = new System.Windows.Forms.TabPage();
            this.cMenuWrong.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelLeftTop.SuspendLayout();
            this.panelLeftBottom.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panelCenter.SuspendLayout();
            this.tlpPics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbSrc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbResult)).BeginInit();
            this.panelCenterBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tkbVPer)).BeginInit();
            this.panelRight.SuspendLayout();
            this.tabOutSet.SuspendLayout();
            this.tbpOutSet.SuspendLayout();
            this.grbOutMode.SuspendLayout();
            this.grbOutPathAndName.SuspendLayout();
            this.tabOutputLayout.SuspendLayout();
            this.tabSet.SuspendLayout();
            this.tbpSetCut.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCmW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCmH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.grbCutMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFacePer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSideDis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeadHeight)).BeginInit();
            this.tbpColor.SuspendLayout();
            this.panelColorRange.SuspendLayout();
            this.tabWrongAndParSave.SuspendLayout();
            this.tbpLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // hideTimer
            // 
            this.hideTimer.Interval = 5000;
            this.hideTimer.Tick += new System.EventHandler(this.HideTimer_Tick);
            // 
            // manualWheelTimer
            // 
            this.manualWheelTimer.Interval = 300;
            this.manualWheelTimer.Tick += new System.EventHandler(this.manualWheelTimer_Tick);
            // 
            // InforTimer
            // 
            this.InforTimer.Interval = 1000;
            this.InforTimer.Tick += new System.EventHandler(this.InforTimer_Tick);
            // 
            // cMenuWrong
            // 
            this.cMenuWrong.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiClearWrong});
            this.cMenuWrong.Name = "cMenuWrong";
            this.cMenuWrong.Size = new System.Drawing.Size(101, 26);
            // 
            // tsmiClearWrong
            // 
            this.tsmiClearWrong.Name = "tsmiClearWrong";
            this.tsmiClearWrong.Size = new System.Drawing.Size(100, 22);
            this.tsmiClearWrong.Text = "清空";
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslbStuInfor});
            this.statusStrip1.Location = new System.Drawing.Point(0, 739);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1184, 22);
            // 
            // tslbStuInfor
            // 
            this.tslbStuInfor.Name = "tslbStuInfor";
            this.tslbStuInfor.Size = new System.Drawing.Size(1169, 17);
            this.tslbStuInfor.Spring = true;
            this.tslbStuInfor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.LvFileName);
            this.panelLeft.Controls.Add(this.panelLeftBottom);
            this.panelLeft.Controls.Add(this.panelLeftTop);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(220, 599);
            // 
            // LvFileName
            // 
            this.LvFileName.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPath,
            this.colState});
            this.LvFileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LvFileName.FullRowSelect = true;
            this.LvFileName.HideSelection = false;
            this.LvFileName.Location = new System.Drawing.Point(0, 94);
            this.LvFileName.Name = "LvFileName";
            this.LvFileName.Size = new System.Drawing.Size(220, 405);
            this.LvFileName.UseCompatibleStateImageBehavior = false;
            this.LvFileName.View = System.Windows.Forms.View.Details;
            // 
            // colPath
            // 
            this.colPath.Text = "文件路径";
            this.colPath.Width = 130;
            // 
            // colState
            // 
            this.colState.Text = "状态";
            this.colState.Width = 70;
            // 
            // panelLeftTop
            // 
            this.panelLeftTop.Controls.Add(this.btnSelPic);
            this.panelLeftTop.Controls.Add(this.btnClear);
            this.panelLeftTop.Controls.Add(this.lbCount);
            this.panelLeftTop.Controls.Add(this.lbDefaultSize);
            this.panelLeftTop.Controls.Add(this.cmbDefaultSize);
            this.panelLeftTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLeftTop.Location = new System.Drawing.Point(0, 0);
            this.panelLeftTop.Name = "panelLeftTop";
            this.panelLeftTop.Size = new System.Drawing.Size(220, 94);
            // 
            // btnSelPic
            // 
            this.btnSelPic.Location = new System.Drawing.Point(8, 8);
            this.btnSelPic.Name = "btnSelPic";
            this.btnSelPic.Size = new System.Drawing.Size(98, 28);
            this.btnSelPic.Text = "选择图片";
            this.btnSelPic.UseVisualStyleBackColor = true;
            this.btnSelPic.Click += new System.EventHandler(this.btnSelPic_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(114, 8);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(98, 28);
            this.btnClear.Text = "清空列表";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // lbCount
            // 
            this.lbCount.AutoSize = true;
            this.lbCount.Location = new System.Drawing.Point(8, 44);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(65, 12);
            this.lbCount.Text = "图片数: 0";
            // 
            // lbDefaultSize
            // 
            this.lbDefaultSize.AutoSize = true;
            this.lbDefaultSize.Location = new System.Drawing.Point(8, 70);
            this.lbDefaultSize.Name = "lbDefaultSize";
            this.lbDefaultSize.Size = new System.Drawing.Size(53, 12);
            this.lbDefaultSize.Text = "窗口大小";
            // 
            // cmbDefaultSize
            // 
            this.cmbDefaultSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultSize.Location = new System.Drawing.Point(76, 66);
            this.cmbDefaultSize.Name = "cmbDefaultSize";
            this.cmbDefaultSize.Size = new System.Drawing.Size(136, 20);
            this.cmbDefaultSize.SelectedIndexChanged += new System.EventHandler(this.cmbDefaultSize_SelectedIndexChanged);
            // 
            // panelLeftBottom
            // 
            this.panelLeftBottom.Controls.Add(this.btnBathSave);
            this.panelLeftBottom.Controls.Add(this.btnStop);
            this.panelLeftBottom.Controls.Add(this.btnReg);
            this.panelLeftBottom.Controls.Add(this.panelMoreButton);
            this.panelLeftBottom.Controls.Add(this.groupBox5);
            this.panelLeftBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLeftBottom.Location = new System.Drawing.Point(0, 495);
            this.panelLeftBottom.Name = "panelLeftBottom";
            this.panelLeftBottom.Size = new System.Drawing.Size(220, 104);
            // 
            // btnBathSave
            // 
            this.btnBathSave.Location = new System.Drawing.Point(8, 6);
            this.btnBathSave.Name = "btnBathSave";
            this.btnBathSave.Size = new System.Drawing.Size(98, 32);
            this.btnBathSave.Text = "批量保存";
            this.btnBathSave.UseVisualStyleBackColor = true;
            this.btnBathSave.Click += new System.EventHandler(this.btnBathSave_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(114, 6);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(98, 32);
            this.btnStop.Text = "停止";
            this.btnStop.UseVisualStyleBackColor = true;
            // 
            // btnReg
            // 
            this.btnReg.Location = new System.Drawing.Point(8, 44);
            this.btnReg.Name = "btnReg";
            this.btnReg.Size = new System.Drawing.Size(98, 26);
            this.btnReg.Text = "注册";
            this.btnReg.UseVisualStyleBackColor = true;
            // 
            // panelMoreButton
            // 
            this.panelMoreButton.Location = new System.Drawing.Point(114, 44);
            this.panelMoreButton.Name = "panelMoreButton";
            this.panelMoreButton.Size = new System.Drawing.Size(98, 26);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btnTestHart);
            this.groupBox5.Location = new System.Drawing.Point(8, 72);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(204, 30);
            this.groupBox5.TabStop = false;
            // 
            // btnTestHart
            // 
            this.btnTestHart.Location = new System.Drawing.Point(6, 6);
            this.btnTestHart.Name = "btnTestHart";
            this.btnTestHart.Size = new System.Drawing.Size(100, 22);
            this.btnTestHart.Text = "测试加密狗";
            this.btnTestHart.UseVisualStyleBackColor = true;
            // 
            // panelCenter
            // 
            this.panelCenter.Controls.Add(this.tlpPics);
            this.panelCenter.Controls.Add(this.panelCenterBottom);
            this.panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenter.Location = new System.Drawing.Point(220, 0);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(604, 599);
            // 
            // tlpPics
            // 
            this.tlpPics.ColumnCount = 2;
            this.tlpPics.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPics.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPics.Controls.Add(this.pcbSrc, 0, 0);
            this.tlpPics.Controls.Add(this.pcbResult, 1, 0);
            this.tlpPics.Controls.Add(this.rtbView2, 1, 1);
            this.tlpPics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPics.Location = new System.Drawing.Point(0, 0);
            this.tlpPics.Name = "tlpPics";
            this.tlpPics.RowCount = 2;
            this.tlpPics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPics.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPics.Size = new System.Drawing.Size(604, 549);
            // 
            // pcbSrc
            // 
            this.pcbSrc.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pcbSrc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pcbSrc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbSrc.Location = new System.Drawing.Point(3, 3);
            this.pcbSrc.Name = "pcbSrc";
            this.tlpPics.SetRowSpan(this.pcbSrc, 2);
            this.pcbSrc.Size = new System.Drawing.Size(296, 543);
            this.pcbSrc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pcbSrc.TabStop = false;
            this.pcbSrc.MouseEnter += new System.EventHandler(this.pcbSrc_ManualMouseEnter);
            this.pcbSrc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pcbSrc_ManualMouseDown);
            this.pcbSrc.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pcbSrc_ManualMouseMove);
            this.pcbSrc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pcbSrc_ManualMouseUp);
            this.pcbSrc.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pcbSrc_ManualMouseWheel);
            this.pcbSrc.Resize += new System.EventHandler(this.pcbSrc_ManualResize);
            // 
            // pcbResult
            // 
            this.pcbResult.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pcbResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pcbResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbResult.Location = new System.Drawing.Point(305, 3);
            this.pcbResult.Name = "pcbResult";
            this.pcbResult.Size = new System.Drawing.Size(296, 268);
            this.pcbResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pcbResult.TabStop = false;
            // 
            // rtbView2
            // 
            this.rtbView2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.rtbView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbView2.Location = new System.Drawing.Point(305, 277);
            this.rtbView2.Name = "rtbView2";
            this.rtbView2.Size = new System.Drawing.Size(296, 269);
            // 
            // panelCenterBottom
            // 
            this.panelCenterBottom.Controls.Add(this.lbVPer);
            this.panelCenterBottom.Controls.Add(this.tkbVPer);
            this.panelCenterBottom.Controls.Add(this.lbAutoCut);
            this.panelCenterBottom.Controls.Add(this.swAutoCut);
            this.panelCenterBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCenterBottom.Location = new System.Drawing.Point(0, 549);
            this.panelCenterBottom.Name = "panelCenterBottom";
            this.panelCenterBottom.Size = new System.Drawing.Size(604, 50);
            // 
            // lbVPer
            // 
            this.lbVPer.AutoSize = true;
            this.lbVPer.Location = new System.Drawing.Point(4, 14);
            this.lbVPer.Name = "lbVPer";
            this.lbVPer.Size = new System.Drawing.Size(53, 12);
            this.lbVPer.Text = "上下位置";
            // 
            // tkbVPer
            // 
            this.tkbVPer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tkbVPer.Location = new System.Drawing.Point(62, 4);
            this.tkbVPer.Maximum = 100;
            this.tkbVPer.Name = "tkbVPer";
            this.tkbVPer.Size = new System.Drawing.Size(420, 45);
            this.tkbVPer.TickFrequency = 10;
            this.tkbVPer.Value = 50;
            this.tkbVPer.Scroll += new System.EventHandler(this.tkbVPer_Scroll);
            // 
            // lbAutoCut
            // 
            this.lbAutoCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAutoCut.AutoSize = true;
            this.lbAutoCut.Location = new System.Drawing.Point(490, 14);
            this.lbAutoCut.Name = "lbAutoCut";
            this.lbAutoCut.Size = new System.Drawing.Size(53, 12);
            this.lbAutoCut.Text = "自动裁剪";
            // 
            // swAutoCut
            // 
            this.swAutoCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.swAutoCut.Location = new System.Drawing.Point(548, 8);
            this.swAutoCut.Name = "swAutoCut";
            this.swAutoCut.Size = new System.Drawing.Size(48, 24);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.tabOutSet);
            this.panelRight.Controls.Add(this.tabSet);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(824, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(360, 739);
            // 
            // tabOutSet
            // 
            this.tabOutSet.Controls.Add(this.tbpOutSet);
            this.tabOutSet.Controls.Add(this.tabOutputLayout);
            this.tabOutSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabOutSet.Location = new System.Drawing.Point(0, 290);
            this.tabOutSet.Name = "tabOutSet";
            this.tabOutSet.SelectedIndex = 0;
            this.tabOutSet.Size = new System.Drawing.Size(360, 449);
            // 
            // tbpOutSet
            // 
            this.tbpOutSet.Controls.Add(this.grbOutMode);
            this.tbpOutSet.Controls.Add(this.lbFileType);
            this.tbpOutSet.Controls.Add(this.cmbFileType);
            this.tbpOutSet.Controls.Add(this.lbCompression);
            this.tbpOutSet.Controls.Add(this.cmbCompression);
            this.tbpOutSet.Location = new System.Drawing.Point(4, 22);
            this.tbpOutSet.Name = "tbpOutSet";
            this.tbpOutSet.Padding = new System.Windows.Forms.Padding(3);
            this.tbpOutSet.Size = new System.Drawing.Size(352, 423);
            this.tbpOutSet.Text = "输出设置";
            this.tbpOutSet.UseVisualStyleBackColor = true;
            // 
            // grbOutMode
            // 
            this.grbOutMode.Controls.Add(this.rdoOutPathSrcWrite);
            this.grbOutMode.Controls.Add(this.rdoOutPathNew);
            this.grbOutMode.Controls.Add(this.rdoOutPathSrcReName);
            this.grbOutMode.Controls.Add(this.grbOutPathAndName);
            this.grbOutMode.Location = new System.Drawing.Point(6, 6);
            this.grbOutMode.Name = "grbOutMode";
            this.grbOutMode.Size = new System.Drawing.Size(340, 156);
            this.grbOutMode.TabStop = false;
            this.grbOutMode.Text = "输出方式";
            // 
            // rdoOutPathSrcWrite
            // 
            this.rdoOutPathSrcWrite.AutoSize = true;
            this.rdoOutPathSrcWrite.Location = new System.Drawing.Point(8, 20);
            this.rdoOutPathSrcWrite.Name = "rdoOutPathSrcWrite";
            this.rdoOutPathSrcWrite.Size = new System.Drawing.Size(83, 16);
            this.rdoOutPathSrcWrite.Text = "覆盖源文件";
            this.rdoOutPathSrcWrite.UseVisualStyleBackColor = true;
            // 
            // rdoOutPathNew
            // 
            this.rdoOutPathNew.AutoSize = true;
            this.rdoOutPathNew.Checked = true;
            this.rdoOutPathNew.Location = new System.Drawing.Point(112, 20);
            this.rdoOutPathNew.Name = "rdoOutPathNew";
            this.rdoOutPathNew.Size = new System.Drawing.Size(95, 16);
            this.rdoOutPathNew.TabStop = true;
            this.rdoOutPathNew.Text = "输出到新路径";
            this.rdoOutPathNew.UseVisualStyleBackColor = true;
            // 
            // rdoOutPathSrcReName
            // 
            this.rdoOutPathSrcReName.AutoSize = true;
            this.rdoOutPathSrcReName.Location = new System.Drawing.Point(226, 20);
            this.rdoOutPathSrcReName.Name = "rdoOutPathSrcReName";
            this.rdoOutPathSrcReName.Size = new System.Drawing.Size(95, 16);
            this.rdoOutPathSrcReName.Text = "原路径重命名";
            this.rdoOutPathSrcReName.UseVisualStyleBackColor = true;
            // 
            // grbOutPathAndName
            // 
            this.grbOutPathAndName.Controls.Add(this.lbOutPath);
            this.grbOutPathAndName.Controls.Add(this.txtOutPath);
            this.grbOutPathAndName.Controls.Add(this.btnSelOutPath);
            this.grbOutPathAndName.Controls.Add(this.lbNameBefore);
            this.grbOutPathAndName.Controls.Add(this.txtNameBefore);
            this.grbOutPathAndName.Controls.Add(this.lbNameAfter);
            this.grbOutPathAndName.Controls.Add(this.txtNameAfter);
            this.grbOutPathAndName.Location = new System.Drawing.Point(8, 42);
            this.grbOutPathAndName.Name = "grbOutPathAndName";
            this.grbOutPathAndName.Size = new System.Drawing.Size(324, 106);
            this.grbOutPathAndName.TabStop = false;
            this.grbOutPathAndName.Text = "输出路径和文件名";
            // 
            // lbOutPath
            // 
            this.lbOutPath.AutoSize = true;
            this.lbOutPath.Location = new System.Drawing.Point(8, 26);
            this.lbOutPath.Name = "lbOutPath";
            this.lbOutPath.Size = new System.Drawing.Size(29, 12);
            this.lbOutPath.Text = "路径";
            // 
            // txtOutPath
            // 
            this.txtOutPath.Location = new System.Drawing.Point(48, 22);
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new System.Drawing.Size(228, 21);
            // 
            // btnSelOutPath
            // 
            this.btnSelOutPath.Location = new System.Drawing.Point(282, 18);
            this.btnSelOutPath.Name = "btnSelOutPath";
            this.btnSelOutPath.Size = new System.Drawing.Size(34, 24);
            this.btnSelOutPath.Text = "...";
            this.btnSelOutPath.UseVisualStyleBackColor = true;
            this.btnSelOutPath.Click += new System.EventHandler(this.btnSelOutPath_Click);
            // 
            // lbNameBefore
            // 
            this.lbNameBefore.AutoSize = true;
            this.lbNameBefore.Location = new System.Drawing.Point(8, 52);
            this.lbNameBefore.Name = "lbNameBefore";
            this.lbNameBefore.Size = new System.Drawing.Size(29, 12);
            this.lbNameBefore.Text = "前缀";
            // 
            // txtNameBefore
            // 
            this.txtNameBefore.Location = new System.Drawing.Point(48, 48);
            this.txtNameBefore.Name = "txtNameBefore";
            this.txtNameBefore.Size = new System.Drawing.Size(120, 21);
            // 
            // lbNameAfter
            // 
            this.lbNameAfter.AutoSize = true;
            this.lbNameAfter.Location = new System.Drawing.Point(8, 80);
            this.lbNameAfter.Name = "lbNameAfter";
            this.lbNameAfter.Size = new System.Drawing.Size(29, 12);
            this.lbNameAfter.Text = "后缀";
            // 
            // txtNameAfter
            // 
            this.txtNameAfter.Location = new System.Drawing.Point(48, 76);
            this.txtNameAfter.Name = "txtNameAfter";
            this.txtNameAfter.Size = new System.Drawing.Size(120, 21);
            // 
            // lbFileType
            // 
            this.lbFileType.AutoSize = true;
            this.lbFileType.Location = new System.Drawing.Point(8, 172);
            this.lbFileType.Name = "lbFileType";
            this.lbFileType.Size = new System.Drawing.Size(53, 12);
            this.lbFileType.Text = "文件类型";
            // 
            // cmbFileType
            // 
            this.cmbFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileType.Items.AddRange(new object[] {
            "同源文件",
            "jpg",
            "png"});
            this.cmbFileType.Location = new System.Drawing.Point(76, 168);
            this.cmbFileType.Name = "cmbFileType";
            this.cmbFileType.Size = new System.Drawing.Size(120, 20);
            // 
            // lbCompression
            // 
            this.lbCompression.AutoSize = true;
            this.lbCompression.Location = new System.Drawing.Point(8, 200);
            this.lbCompression.Name = "lbCompression";
            this.lbCompression.Size = new System.Drawing.Size(53, 12);
            this.lbCompression.Text = "文件大小";
            // 
            // cmbCompression
            // 
            this.cmbCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompression.Items.AddRange(new object[] {
            "不限制",
            "20KB",
            "30KB",
            "50KB",
            "100KB",
            "200KB",
            "500KB"});
            this.cmbCompression.Location = new System.Drawing.Point(76, 196);
            this.cmbCompression.Name = "cmbCompression";
            this.cmbCompression.Size = new System.Drawing.Size(120, 20);
            // 
            // tabOutputLayout
            // 
            this.tabOutputLayout.Controls.Add(this.lbOutputLayout);
            this.tabOutputLayout.Controls.Add(this.cmbOutputLayout);
            this.tabOutputLayout.Controls.Add(this.layOutView1);
            this.tabOutputLayout.Location = new System.Drawing.Point(4, 22);
            this.tabOutputLayout.Name = "tabOutputLayout";
            this.tabOutputLayout.Padding = new System.Windows.Forms.Padding(3);
            this.tabOutputLayout.Size = new System.Drawing.Size(352, 423);
            this.tabOutputLayout.Text = "排版";
            this.tabOutputLayout.UseVisualStyleBackColor = true;
            // 
            // lbOutputLayout
            // 
            this.lbOutputLayout.AutoSize = true;
            this.lbOutputLayout.Location = new System.Drawing.Point(8, 14);
            this.lbOutputLayout.Name = "lbOutputLayout";
            this.lbOutputLayout.Size = new System.Drawing.Size(53, 12);
            this.lbOutputLayout.Text = "排版方式";
            // 
            // cmbOutputLayout
            // 
            this.cmbOutputLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputLayout.Items.AddRange(new object[] {
            "单张",
            "竖排9张1寸",
            "横排8张1寸",
            "横排10张1寸",
            "横排8张小二寸",
            "竖排4张2寸",
            "混合4张1寸+2张2寸",
            "混合10张1寸+6张2寸"});
            this.cmbOutputLayout.Location = new System.Drawing.Point(76, 10);
            this.cmbOutputLayout.Name = "cmbOutputLayout";
            this.cmbOutputLayout.Size = new System.Drawing.Size(180, 20);
            // 
            // layOutView1
            // 
            this.layOutView1.Location = new System.Drawing.Point(8, 40);
            this.layOutView1.Name = "layOutView1";
            this.layOutView1.Size = new System.Drawing.Size(320, 190);
            // 
            // tabSet
            // 
            this.tabSet.Controls.Add(this.tbpSetCut);
            this.tabSet.Controls.Add(this.tbpColor);
            this.tabSet.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabSet.Location = new System.Drawing.Point(0, 0);
            this.tabSet.Name = "tabSet";
            this.tabSet.SelectedIndex = 0;
            this.tabSet.Size = new System.Drawing.Size(360, 290);
            // 
            // tbpSetCut
            // 
            this.tbpSetCut.Controls.Add(this.lbCmSize);
            this.tbpSetCut.Controls.Add(this.numCmW);
            this.tbpSetCut.Controls.Add(this.lbCmX);
            this.tbpSetCut.Controls.Add(this.numCmH);
            this.tbpSetCut.Controls.Add(this.lbPixSize);
            this.tbpSetCut.Controls.Add(this.numWidth);
            this.tbpSetCut.Controls.Add(this.lbPixX);
            this.tbpSetCut.Controls.Add(this.numHeight);
            this.tbpSetCut.Controls.Add(this.grbCutMode);
            this.tbpSetCut.Controls.Add(this.ckbIsCorrectionAngle);
            this.tbpSetCut.Controls.Add(this.ckbTransparent);
            this.tbpSetCut.Location = new System.Drawing.Point(4, 22);
            this.tbpSetCut.Name = "tbpSetCut";
            this.tbpSetCut.Padding = new System.Windows.Forms.Padding(3);
            this.tbpSetCut.Size = new System.Drawing.Size(352, 264);
            this.tbpSetCut.Text = "裁剪设置";
            this.tbpSetCut.UseVisualStyleBackColor = true;
            // 
            // lbCmSize
            // 
            this.lbCmSize.AutoSize = true;
            this.lbCmSize.Location = new System.Drawing.Point(8, 14);
            this.lbCmSize.Name = "lbCmSize";
            this.lbCmSize.Size = new System.Drawing.Size(77, 12);
            this.lbCmSize.Text = "尺寸(毫米)";
            // 
            // numCmW
            // 
            this.numCmW.Location = new System.Drawing.Point(100, 10);
            this.numCmW.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numCmW.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCmW.Name = "numCmW";
            this.numCmW.Size = new System.Drawing.Size(70, 21);
            this.numCmW.Value = new decimal(new int[] { 25, 0, 0, 0 });
            // 
            // lbCmX
            // 
            this.lbCmX.AutoSize = true;
            this.lbCmX.Location = new System.Drawing.Point(176, 14);
            this.lbCmX.Name = "lbCmX";
            this.lbCmX.Size = new System.Drawing.Size(11, 12);
            this.lbCmX.Text = "×";
            // 
            // numCmH
            // 
            this.numCmH.Location = new System.Drawing.Point(196, 10);
            this.numCmH.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numCmH.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCmH.Name = "numCmH";
            this.numCmH.Size = new System.Drawing.Size(70, 21);
            this.numCmH.Value = new decimal(new int[] { 35, 0, 0, 0 });
            // 
            // lbPixSize
            // 
            this.lbPixSize.AutoSize = true;
            this.lbPixSize.Location = new System.Drawing.Point(8, 42);
            this.lbPixSize.Name = "lbPixSize";
            this.lbPixSize.Size = new System.Drawing.Size(77, 12);
            this.lbPixSize.Text = "尺寸(像素)";
            // 
            // numWidth
            // 
            this.numWidth.Location = new System.Drawing.Point(100, 38);
            this.numWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(70, 21);
            this.numWidth.Value = new decimal(new int[] { 295, 0, 0, 0 });
            this.numWidth.ValueChanged += new System.EventHandler(this.numPixValueChanged);
            // 
            // lbPixX
            // 
            this.lbPixX.AutoSize = true;
            this.lbPixX.Location = new System.Drawing.Point(176, 42);
            this.lbPixX.Name = "lbPixX";
            this.lbPixX.Size = new System.Drawing.Size(11, 12);
            this.lbPixX.Text = "×";
            // 
            // numHeight
            // 
            this.numHeight.Location = new System.Drawing.Point(196, 38);
            this.numHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(70, 21);
            this.numHeight.Value = new decimal(new int[] { 413, 0, 0, 0 });
            this.numHeight.ValueChanged += new System.EventHandler(this.numPixValueChanged);
            // 
            // grbCutMode
            // 
            this.grbCutMode.Controls.Add(this.rdoMode0Per);
            this.grbCutMode.Controls.Add(this.numFacePer);
            this.grbCutMode.Controls.Add(this.lbFacePer);
            this.grbCutMode.Controls.Add(this.rdoMode1SideDis);
            this.grbCutMode.Controls.Add(this.numSideDis);
            this.grbCutMode.Controls.Add(this.rdoMode2WPerHHeight);
            this.grbCutMode.Controls.Add(this.lbHeadHeight);
            this.grbCutMode.Controls.Add(this.numHeadHeight);
            this.grbCutMode.Location = new System.Drawing.Point(6, 66);
            this.grbCutMode.Name = "grbCutMode";
            this.grbCutMode.Size = new System.Drawing.Size(340, 146);
            this.grbCutMode.TabStop = false;
            this.grbCutMode.Text = "裁剪方式";
            // 
            // rdoMode0Per
            // 
            this.rdoMode0Per.AutoSize = true;
            this.rdoMode0Per.Checked = true;
            this.rdoMode0Per.Location = new System.Drawing.Point(10, 22);
            this.rdoMode0Per.Name = "rdoMode0Per";
            this.rdoMode0Per.Size = new System.Drawing.Size(71, 16);
            this.rdoMode0Per.TabStop = true;
            this.rdoMode0Per.Text = "人脸比例";
            this.rdoMode0Per.UseVisualStyleBackColor = true;
            // 
            // numFacePer
            // 
            this.numFacePer.Location = new System.Drawing.Point(150, 20);
            this.numFacePer.Name = "numFacePer";
            this.numFacePer.Size = new System.Drawing.Size(70, 21);
            this.numFacePer.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // lbFacePer
            // 
            this.lbFacePer.AutoSize = true;
            this.lbFacePer.Location = new System.Drawing.Point(226, 24);
            this.lbFacePer.Name = "lbFacePer";
            this.lbFacePer.Size = new System.Drawing.Size(11, 12);
            this.lbFacePer.Text = "%";
            // 
            // rdoMode1SideDis
            // 
            this.rdoMode1SideDis.AutoSize = true;
            this.rdoMode1SideDis.Location = new System.Drawing.Point(10, 52);
            this.rdoMode1SideDis.Name = "rdoMode1SideDis";
            this.rdoMode1SideDis.Size = new System.Drawing.Size(71, 16);
            this.rdoMode1SideDis.Text = "两侧距离";
            this.rdoMode1SideDis.UseVisualStyleBackColor = true;
            // 
            // numSideDis
            // 
            this.numSideDis.Enabled = false;
            this.numSideDis.Location = new System.Drawing.Point(150, 50);
            this.numSideDis.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numSideDis.Name = "numSideDis";
            this.numSideDis.Size = new System.Drawing.Size(70, 21);
            this.numSideDis.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // rdoMode2WPerHHeight
            // 
            this.rdoMode2WPerHHeight.AutoSize = true;
            this.rdoMode2WPerHHeight.Location = new System.Drawing.Point(10, 82);
            this.rdoMode2WPerHHeight.Name = "rdoMode2WPerHHeight";
            this.rdoMode2WPerHHeight.Size = new System.Drawing.Size(119, 16);
            this.rdoMode2WPerHHeight.Text = "宽高对调+头顶距离";
            this.rdoMode2WPerHHeight.UseVisualStyleBackColor = true;
            // 
            // lbHeadHeight
            // 
            this.lbHeadHeight.AutoSize = true;
            this.lbHeadHeight.Location = new System.Drawing.Point(28, 116);
            this.lbHeadHeight.Name = "lbHeadHeight";
            this.lbHeadHeight.Size = new System.Drawing.Size(53, 12);
            this.lbHeadHeight.Text = "头顶距离";
            // 
            // numHeadHeight
            // 
            this.numHeadHeight.Enabled = false;
            this.numHeadHeight.Location = new System.Drawing.Point(150, 112);
            this.numHeadHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numHeadHeight.Name = "numHeadHeight";
            this.numHeadHeight.Size = new System.Drawing.Size(70, 21);
            this.numHeadHeight.Value = new decimal(new int[] { 40, 0, 0, 0 });
            // 
            // ckbIsCorrectionAngle
            // 
            this.ckbIsCorrectionAngle.AutoSize = true;
            this.ckbIsCorrectionAngle.Checked = true;
            this.ckbIsCorrectionAngle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbIsCorrectionAngle.Location = new System.Drawing.Point(10, 222);
            this.ckbIsCorrectionAngle.Name = "ckbIsCorrectionAngle";
            this.ckbIsCorrectionAngle.Size = new System.Drawing.Size(96, 16);
            this.ckbIsCorrectionAngle.Text = "自动校正角度";
            this.ckbIsCorrectionAngle.UseVisualStyleBackColor = true;
            // 
            // ckbTransparent
            // 
            this.ckbTransparent.AutoSize = true;
            this.ckbTransparent.Location = new System.Drawing.Point(156, 222);
            this.ckbTransparent.Name = "ckbTransparent";
            this.ckbTransparent.Size = new System.Drawing.Size(72, 16);
            this.ckbTransparent.Text = "更换背景";
            this.ckbTransparent.UseVisualStyleBackColor = true;
            // 
            // tbpColor
            // 
            this.tbpColor.Controls.Add(this.lbBrightness);
            this.tbpColor.Controls.Add(this.kaliBarBrightness);
            this.tbpColor.Controls.Add(this.lbContrast);
            this.tbpColor.Controls.Add(this.kaliBarContrast);
            this.tbpColor.Controls.Add(this.lbHueDelta);
            this.tbpColor.Controls.Add(this.kaliBarHueDelta);
            this.tbpColor.Controls.Add(this.lbSaturationScale);
            this.tbpColor.Controls.Add(this.kaliBarSaturationScale);
            this.tbpColor.Controls.Add(this.lbColorRange);
            this.tbpColor.Controls.Add(this.panelColorRange);
            this.tbpColor.Controls.Add(this.lbCyanRed);
            this.tbpColor.Controls.Add(this.kaliBarCyanRed);
            this.tbpColor.Controls.Add(this.lbMagentaGreen);
            this.tbpColor.Controls.Add(this.kaliBarMagentaGreen);
            this.tbpColor.Controls.Add(this.lbYellowBlue);
            this.tbpColor.Controls.Add(this.kaliBarYellowBlue);
            this.tbpColor.Location = new System.Drawing.Point(4, 22);
            this.tbpColor.Name = "tbpColor";
            this.tbpColor.Padding = new System.Windows.Forms.Padding(3);
            this.tbpColor.Size = new System.Drawing.Size(352, 264);
            this.tbpColor.Text = "调色";
            this.tbpColor.UseVisualStyleBackColor = true;
            // 
            // lbBrightness
            // 
            this.lbBrightness.AutoSize = true;
            this.lbBrightness.Location = new System.Drawing.Point(8, 16);
            this.lbBrightness.Name = "lbBrightness";
            this.lbBrightness.Size = new System.Drawing.Size(29, 12);
            this.lbBrightness.Text = "亮度";
            // 
            // kaliBarBrightness
            // 
            this.kaliBarBrightness.EndColor = System.Drawing.Color.White;
            this.kaliBarBrightness.Location = new System.Drawing.Point(90, 10);
            this.kaliBarBrightness.Max = 100;
            this.kaliBarBrightness.Min = -100;
            this.kaliBarBrightness.Name = "kaliBarBrightness";
            this.kaliBarBrightness.Size = new System.Drawing.Size(250, 24);
            this.kaliBarBrightness.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarBrightness.StartColor = System.Drawing.Color.Black;
            this.kaliBarBrightness.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarBrightness.Value = 0;
            // 
            // lbContrast
            // 
            this.lbContrast.AutoSize = true;
            this.lbContrast.Location = new System.Drawing.Point(8, 46);
            this.lbContrast.Name = "lbContrast";
            this.lbContrast.Size = new System.Drawing.Size(41, 12);
            this.lbContrast.Text = "对比度";
            // 
            // kaliBarContrast
            // 
            this.kaliBarContrast.EndColor = System.Drawing.Color.Black;
            this.kaliBarContrast.Location = new System.Drawing.Point(90, 40);
            this.kaliBarContrast.Max = 100;
            this.kaliBarContrast.Min = -100;
            this.kaliBarContrast.Name = "kaliBarContrast";
            this.kaliBarContrast.Size = new System.Drawing.Size(250, 24);
            this.kaliBarContrast.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarContrast.StartColor = System.Drawing.Color.Gainsboro;
            this.kaliBarContrast.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarContrast.Value = 0;
            // 
            // lbHueDelta
            // 
            this.lbHueDelta.AutoSize = true;
            this.lbHueDelta.Location = new System.Drawing.Point(8, 76);
            this.lbHueDelta.Name = "lbHueDelta";
            this.lbHueDelta.Size = new System.Drawing.Size(29, 12);
            this.lbHueDelta.Text = "色相";
            // 
            // kaliBarHueDelta
            // 
            this.kaliBarHueDelta.EndColor = System.Drawing.Color.Blue;
            this.kaliBarHueDelta.Location = new System.Drawing.Point(90, 70);
            this.kaliBarHueDelta.Max = 100;
            this.kaliBarHueDelta.Min = -100;
            this.kaliBarHueDelta.Name = "kaliBarHueDelta";
            this.kaliBarHueDelta.Size = new System.Drawing.Size(250, 24);
            this.kaliBarHueDelta.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarHueDelta.StartColor = System.Drawing.Color.Red;
            this.kaliBarHueDelta.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarHueDelta.Value = 0;
            // 
            // lbSaturationScale
            // 
            this.lbSaturationScale.AutoSize = true;
            this.lbSaturationScale.Location = new System.Drawing.Point(8, 106);
            this.lbSaturationScale.Name = "lbSaturationScale";
            this.lbSaturationScale.Size = new System.Drawing.Size(41, 12);
            this.lbSaturationScale.Text = "饱和度";
            // 
            // kaliBarSaturationScale
            // 
            this.kaliBarSaturationScale.EndColor = System.Drawing.Color.Red;
            this.kaliBarSaturationScale.Location = new System.Drawing.Point(90, 100);
            this.kaliBarSaturationScale.Max = 100;
            this.kaliBarSaturationScale.Min = -100;
            this.kaliBarSaturationScale.Name = "kaliBarSaturationScale";
            this.kaliBarSaturationScale.Size = new System.Drawing.Size(250, 24);
            this.kaliBarSaturationScale.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarSaturationScale.StartColor = System.Drawing.Color.Gray;
            this.kaliBarSaturationScale.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarSaturationScale.Value = 0;
            // 
            // lbColorRange
            // 
            this.lbColorRange.AutoSize = true;
            this.lbColorRange.Location = new System.Drawing.Point(8, 136);
            this.lbColorRange.Name = "lbColorRange";
            this.lbColorRange.Size = new System.Drawing.Size(53, 12);
            this.lbColorRange.Text = "色调平衡";
            // 
            // panelColorRange
            // 
            this.panelColorRange.Controls.Add(this.rdoCdl);
            this.panelColorRange.Controls.Add(this.rdoCdm);
            this.panelColorRange.Controls.Add(this.rdoCdh);
            this.panelColorRange.Location = new System.Drawing.Point(90, 130);
            this.panelColorRange.Name = "panelColorRange";
            this.panelColorRange.Size = new System.Drawing.Size(250, 24);
            // 
            // rdoCdl
            // 
            this.rdoCdl.AutoSize = true;
            this.rdoCdl.Location = new System.Drawing.Point(0, 4);
            this.rdoCdl.Name = "rdoCdl";
            this.rdoCdl.Size = new System.Drawing.Size(47, 16);
            this.rdoCdl.Text = "阴影";
            this.rdoCdl.UseVisualStyleBackColor = true;
            // 
            // rdoCdm
            // 
            this.rdoCdm.AutoSize = true;
            this.rdoCdm.Checked = true;
            this.rdoCdm.Location = new System.Drawing.Point(76, 4);
            this.rdoCdm.Name = "rdoCdm";
            this.rdoCdm.Size = new System.Drawing.Size(59, 16);
            this.rdoCdm.TabStop = true;
            this.rdoCdm.Text = "中间调";
            this.rdoCdm.UseVisualStyleBackColor = true;
            // 
            // rdoCdh
            // 
            this.rdoCdh.AutoSize = true;
            this.rdoCdh.Location = new System.Drawing.Point(164, 4);
            this.rdoCdh.Name = "rdoCdh";
            this.rdoCdh.Size = new System.Drawing.Size(47, 16);
            this.rdoCdh.Text = "高光";
            this.rdoCdh.UseVisualStyleBackColor = true;
            // 
            // lbCyanRed
            // 
            this.lbCyanRed.AutoSize = true;
            this.lbCyanRed.Location = new System.Drawing.Point(8, 166);
            this.lbCyanRed.Name = "lbCyanRed";
            this.lbCyanRed.Size = new System.Drawing.Size(59, 12);
            this.lbCyanRed.Text = "青色-红色";
            // 
            // kaliBarCyanRed
            // 
            this.kaliBarCyanRed.EndColor = System.Drawing.Color.Red;
            this.kaliBarCyanRed.Location = new System.Drawing.Point(90, 160);
            this.kaliBarCyanRed.Max = 100;
            this.kaliBarCyanRed.Min = -100;
            this.kaliBarCyanRed.Name = "kaliBarCyanRed";
            this.kaliBarCyanRed.Size = new System.Drawing.Size(250, 24);
            this.kaliBarCyanRed.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarCyanRed.StartColor = System.Drawing.Color.Cyan;
            this.kaliBarCyanRed.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarCyanRed.Value = 0;
            // 
            // lbMagentaGreen
            // 
            this.lbMagentaGreen.AutoSize = true;
            this.lbMagentaGreen.Location = new System.Drawing.Point(8, 196);
            this.lbMagentaGreen.Name = "lbMagentaGreen";
            this.lbMagentaGreen.Size = new System.Drawing.Size(59, 12);
            this.lbMagentaGreen.Text = "洋红-绿色";
            // 
            // kaliBarMagentaGreen
            // 
            this.kaliBarMagentaGreen.EndColor = System.Drawing.Color.Lime;
            this.kaliBarMagentaGreen.Location = new System.Drawing.Point(90, 190);
            this.kaliBarMagentaGreen.Max = 100;
            this.kaliBarMagentaGreen.Min = -100;
            this.kaliBarMagentaGreen.Name = "kaliBarMagentaGreen";
            this.kaliBarMagentaGreen.Size = new System.Drawing.Size(250, 24);
            this.kaliBarMagentaGreen.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarMagentaGreen.StartColor = System.Drawing.Color.Magenta;
            this.kaliBarMagentaGreen.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarMagentaGreen.Value = 0;
            // 
            // lbYellowBlue
            // 
            this.lbYellowBlue.AutoSize = true;
            this.lbYellowBlue.Location = new System.Drawing.Point(8, 226);
            this.lbYellowBlue.Name = "lbYellowBlue";
            this.lbYellowBlue.Size = new System.Drawing.Size(59, 12);
            this.lbYellowBlue.Text = "黄色-蓝色";
            // 
            // kaliBarYellowBlue
            // 
            this.kaliBarYellowBlue.EndColor = System.Drawing.Color.Blue;
            this.kaliBarYellowBlue.Location = new System.Drawing.Point(90, 220);
            this.kaliBarYellowBlue.Max = 100;
            this.kaliBarYellowBlue.Min = -100;
            this.kaliBarYellowBlue.Name = "kaliBarYellowBlue";
            this.kaliBarYellowBlue.Size = new System.Drawing.Size(250, 24);
            this.kaliBarYellowBlue.SliderColor = System.Drawing.Color.DimGray;
            this.kaliBarYellowBlue.StartColor = System.Drawing.Color.Yellow;
            this.kaliBarYellowBlue.TrackColor = System.Drawing.Color.Gray;
            this.kaliBarYellowBlue.Value = 0;
            // 
            // tabWrongAndParSave
            // 
            this.tabWrongAndParSave.Controls.Add(this.tbpLog);
            this.tabWrongAndParSave.Controls.Add(this.tbpParSave);
            this.tabWrongAndParSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabWrongAndParSave.Location = new System.Drawing.Point(0, 599);
            this.tabWrongAndParSave.Name = "tabWrongAndParSave";
            this.tabWrongAndParSave.SelectedIndex = 0;
            this.tabWrongAndParSave.Size = new System.Drawing.Size(824, 140);
            // 
            // tbpLog
            // 
            this.tbpLog.Controls.Add(this.rtbLog);
            this.tbpLog.Location = new System.Drawing.Point(4, 22);
            this.tbpLog.Name = "tbpLog";
            this.tbpLog.Size = new System.Drawing.Size(816, 114);
            this.tbpLog.Text = "运行日志";
            this.tbpLog.UseVisualStyleBackColor = true;
            // 
            // rtbLog
            // 
            this.rtbLog.BackColor = System.Drawing.Color.White;
            this.rtbLog.ContextMenuStrip = this.cMenuWrong;
            this.rtbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbLog.Location = new System.Drawing.Point(0, 0);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(816, 114);
            this.rtbLog.Text = "";
            // 
            // tbpParSave
            // 
            this.tbpParSave.Location = new System.Drawing.Point(4, 22);
            this.tbpParSave.Name = "tbpParSave";
            this.tbpParSave.Size = new System.Drawing.Size(816, 114);
            this.tbpParSave.Text = "参数保存";
            this.tbpParSave.UseVisualStyleBackColor = true;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.tabWrongAndParSave);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PicNumber";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmBathSizeNew_Load);
            this.cMenuWrong.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelLeftTop.ResumeLayout(false);
            this.panelLeftTop.PerformLayout();
            this.panelLeftBottom.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panelCenter.ResumeLayout(false);
            this.tlpPics.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbSrc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbResult)).EndInit();
            this.panelCenterBottom.ResumeLayout(false);
            this.panelCenterBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tkbVPer)).EndInit();
            this.panelRight.ResumeLayout(false);
            this.tabOutSet.ResumeLayout(false);
            this.tbpOutSet.ResumeLayout(false);
            this.tbpOutSet.PerformLayout();
            this.grbOutMode.ResumeLayout(false);
            this.grbOutMode.PerformLayout();
            this.grbOutPathAndName.ResumeLayout(false);
            this.grbOutPathAndName.PerformLayout();
            this.tabOutputLayout.ResumeLayout(false);
            this.tabOutputLayout.PerformLayout();
            this.tabSet.ResumeLayout(false);
            this.tbpSetCut.ResumeLayout(false);
            this.tbpSetCut.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCmW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCmH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.grbCutMode.ResumeLayout(false);
            this.grbCutMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFacePer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSideDis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeadHeight)).EndInit();
            this.tbpColor.ResumeLayout(false);
            this.tbpColor.PerformLayout();
            this.panelColorRange.ResumeLayout(false);
            this.panelColorRange.PerformLayout();
            this.tabWrongAndParSave.ResumeLayout(false);
            this.tbpLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cMenuWrong;
        private System.Windows.Forms.ToolStripMenuItem tsmiClearWrong;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tslbStuInfor;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.ListView LvFileName;
        private System.Windows.Forms.ColumnHeader colPath;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.Panel panelLeftTop;
        private System.Windows.Forms.Button btnSelPic;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lbCount;
        private System.Windows.Forms.Label lbDefaultSize;
        private System.Windows.Forms.ComboBox cmbDefaultSize;
        private System.Windows.Forms.Panel panelLeftBottom;
        private System.Windows.Forms.Button btnBathSave;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.Panel panelMoreButton;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnTestHart;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.TableLayoutPanel tlpPics;
        private System.Windows.Forms.PictureBox pcbSrc;
        private System.Windows.Forms.PictureBox pcbResult;
        private PicNumber.RotateImageBox rtbView2;
        private System.Windows.Forms.Panel panelCenterBottom;
        private System.Windows.Forms.Label lbVPer;
        private System.Windows.Forms.TrackBar tkbVPer;
        private System.Windows.Forms.Label lbAutoCut;
        private PicNumber.SwitchButton swAutoCut;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.TabControl tabOutSet;
        private System.Windows.Forms.TabPage tbpOutSet;
        private System.Windows.Forms.GroupBox grbOutMode;
        private System.Windows.Forms.RadioButton rdoOutPathSrcWrite;
        private System.Windows.Forms.RadioButton rdoOutPathNew;
        private System.Windows.Forms.RadioButton rdoOutPathSrcReName;
        private System.Windows.Forms.GroupBox grbOutPathAndName;
        private System.Windows.Forms.Label lbOutPath;
        private System.Windows.Forms.TextBox txtOutPath;
        private System.Windows.Forms.Button btnSelOutPath;
        private System.Windows.Forms.Label lbNameBefore;
        private System.Windows.Forms.TextBox txtNameBefore;
        private System.Windows.Forms.Label lbNameAfter;
        private System.Windows.Forms.TextBox txtNameAfter;
        private System.Windows.Forms.Label lbFileType;
        private System.Windows.Forms.ComboBox cmbFileType;
        private System.Windows.Forms.Label lbCompression;
        private System.Windows.Forms.ComboBox cmbCompression;
        private System.Windows.Forms.TabPage tabOutputLayout;
        private System.Windows.Forms.Label lbOutputLayout;
        private System.Windows.Forms.ComboBox cmbOutputLayout;
        private PicNumber.layOutView layOutView1;
        private System.Windows.Forms.TabControl tabSet;
        private System.Windows.Forms.TabPage tbpSetCut;
        private System.Windows.Forms.Label lbCmSize;
        private System.Windows.Forms.NumericUpDown numCmW;
        private System.Windows.Forms.Label lbCmX;
        private System.Windows.Forms.NumericUpDown numCmH;
        private System.Windows.Forms.Label lbPixSize;
        private System.Windows.Forms.NumericUpDown numWidth;
        private System.Windows.Forms.Label lbPixX;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.GroupBox grbCutMode;
        private System.Windows.Forms.RadioButton rdoMode0Per;
        private System.Windows.Forms.NumericUpDown numFacePer;
        private System.Windows.Forms.Label lbFacePer;
        private System.Windows.Forms.RadioButton rdoMode1SideDis;
        private System.Windows.Forms.NumericUpDown numSideDis;
        private System.Windows.Forms.RadioButton rdoMode2WPerHHeight;
        private System.Windows.Forms.Label lbHeadHeight;
        private System.Windows.Forms.NumericUpDown numHeadHeight;
        private System.Windows.Forms.CheckBox ckbIsCorrectionAngle;
        private System.Windows.Forms.CheckBox ckbTransparent;
        private System.Windows.Forms.TabPage tbpColor;
        private System.Windows.Forms.Label lbBrightness;
        private PicNumber.kaliBarNew kaliBarBrightness;
        private System.Windows.Forms.Label lbContrast;
        private PicNumber.kaliBarNew kaliBarContrast;
        private System.Windows.Forms.Label lbHueDelta;
        private PicNumber.kaliBarNew kaliBarHueDelta;
        private System.Windows.Forms.Label lbSaturationScale;
        private PicNumber.kaliBarNew kaliBarSaturationScale;
        private System.Windows.Forms.Label lbColorRange;
        private System.Windows.Forms.Panel panelColorRange;
        private System.Windows.Forms.RadioButton rdoCdl;
        private System.Windows.Forms.RadioButton rdoCdm;
        private System.Windows.Forms.RadioButton rdoCdh;
        private System.Windows.Forms.Label lbCyanRed;
        private PicNumber.kaliBarNew kaliBarCyanRed;
        private System.Windows.Forms.Label lbMagentaGreen;
        private PicNumber.kaliBarNew kaliBarMagentaGreen;
        private System.Windows.Forms.Label lbYellowBlue;
        private PicNumber.kaliBarNew kaliBarYellowBlue;
        private System.Windows.Forms.TabControl tabWrongAndParSave;
        private System.Windows.Forms.TabPage tbpLog;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.TabPage tbpParSave;
    }
}
