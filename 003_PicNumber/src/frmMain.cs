/*
 * Runs a Windows Forms tool that loads a list of photo files, finds a face in each with
 * OpenCvOp.FaceDetect, crops and resizes around it, adjusts colour and background, and writes the
 * results to disk. Settings move between the form's controls and a ParSave JSON file by reflection
 * on property names: initUi fills the controls at load and SaveUi writes them back at close.
 * DetectAndPreview runs detection on one image and keeps the result in curCutResult, which Preview
 * and the manual crop handlers reuse. The manual handlers move, rotate and resize a frame over
 * pcbSrc through the shared manual* fields. Batch saving goes item by item on the UI thread, with
 * detection sent to the thread pool, under a cancellation token checked between items.
 */
using Common;
using Models;
using OpenCvOp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PicNumber
{
    public partial class frmMain : Form
    {
        #region 页面加载
        /// <summary>
        /// Window title built from the assembly's product name and version; InitAuthNoDog reuses it
        /// and adds a warning when no dongle is found.
        /// </summary>
        private string Titol = Application.ProductName + " _Allrd_" + Application.ProductVersion;
        /// <summary>
        /// Order matters here. Authorization runs first, so the title and the dongle controls are
        /// set. initUi then loads settings from DefaultParPath. isParActive is set true only after
        /// that, so handlers that test it do nothing while initUi is changing control values. If
        /// initUi throws, the rest of this handler does not run.
        /// </summary>
        private void frmBathSizeNew_Load(object sender, EventArgs e)
        {
            this.Text = Titol;
            InitAuthNoDog();
            initUi(DefaultParPath);
            // Runs the kaliBar change handler once with the freshly loaded slider values, before
            // isParActive is switched on.
            kaliBar_ValueChanged(null, EventArgs.Empty);
            lbCount.Text = "图片数: " + LvFileName.Items.Count;
            btnClear.Enabled = (LvFileName.Items.Count > 0);
            isParActive = true;
            tabOutSet.TabPages.Remove(tabOutputLayout);
            // Sets the 300 ms wheel delay. pcbSrc_ManualMouseWheel restarts this timer on every
            // notch, so manualWheelTimer_Tick rebuilds the preview only after the wheel has been
            // still for that long.
            this.manualWheelTimer.Interval = 300;
            LvFileName.AllowDrop = true;
            cMenuWrong.ShowImageMargin = false;
            tabWrongAndParSave.TabPages.Remove(tbpParSave);
            panelMoreButton.Hide();
            isFrmLoad = false;
            tabWrongAndParSave.TabPages.Remove(tbpParSave);
        }

        /// <summary>
        /// True when FindDbDog returns a non-empty path. It decides whether mD8 is closed when the
        /// form closes and whether btnTestHart is shown.
        /// </summary>
        private bool isDog;
        private Common.D8 mD8 = new Common.D8();
        /// <summary>
        /// Initialises the trial information, then puts the form into its dongle or no-dongle
        /// state. An empty string from FindDbDog hides groupBox5 and adds a warning to the title.
        /// Any other result shows groupBox5 and replaces mD8 with a fresh instance.
        /// </summary>
        private void InitAuthNoDog()
        {
            // 初始化授权信息
            TrailInfoHelper.Init();
            TrailInfoHelper.SayHello();

            string p;
            if ((p = FindDbDog()) == "")
            {
                this.Text = Titol + "   这个是无Dog版,请勿外传！";
                groupBox5.Visible = false;
                isDog = false;
                this.btnTestHart.Visible = isDog;
            }
            else
            {
                this.Text = Titol;
                groupBox5.Visible = true;
                isDog = true;
                mD8 = new Common.D8();
            }

            this.btnTestHart.Visible = isDog;
        }
        #endregion 页面加载


        #region 状态栏显示
        /// <summary>
        /// Fires when the status delay ends: it switches off the timer that raised the event and
        /// then blanks the status line through ShowInfor.
        /// </summary>
        private void HideTimer_Tick(object sender, System.EventArgs e)
        {
            (sender as System.Windows.Forms.Timer).Enabled = false;
            ShowInfor(String.Empty);
        }

        /// <summary>
        /// Writes a status message and arms hideTimer with a 5000 ms interval, so HideTimer_Tick
        /// blanks the text afterwards.
        /// </summary>
        private void ShowInfor(string infor)
        {
            tslbStuInfor.Text = infor;
            hideTimer.Interval = 5000;
            hideTimer.Enabled = true;
        }
        #endregion  状态栏显示

        private string DevicePath;
        private string vercode = "";

        private readonly Random rnd = new Random();

        private string teaKey = "<tea-key>";
        private string privatekey = "<rsa-private-key-xml>";
        private bool isLastWrong = false;
        private string readQ;
        private string readH;
        private List<WrongInfor> wrongList = new List<WrongInfor>();
        /// <summary>
        /// Shared detector. Its eye classifier model sets the allowed image size range, and
        /// IsModelOk decides whether a batch may start.
        /// </summary>
        private OpenCvOp.FaceDetect detect = new OpenCvOp.FaceDetect();
        /// <summary>
        /// Last detection result for the previewed image. Null means there is no usable detection:
        /// swAutoCut is disabled and Preview goes back to detecting from the selected file.
        /// </summary>
        private GetImgResult curCutResult = null;
        /// <summary>
        /// Full-resolution copy of the image under manual crop. The form owns it, and
        /// DisposeManualImages releases it.
        /// </summary>
        private System.Drawing.Bitmap manualSrc = null;
        /// <summary>
        /// Frame centre in pcbSrc pixel coordinates. PointF.Empty means no frame has been placed
        /// yet, and the hit test, drag and render methods do nothing until it is set.
        /// </summary>
        private System.Drawing.PointF manualCenter = System.Drawing.PointF.Empty;
        /// <summary>
        /// Frame rotation in degrees. Both render methods apply it with Graphics.RotateTransform.
        /// </summary>
        private float manualAngle = 0f;
        /// <summary>
        /// Frame width in source pixels. The frame height is this width times 0.70866144 wherever
        /// the frame is drawn, hit-tested or cut.
        /// </summary>
        private float manualFrameW = 0f;
        /// <summary>
        /// Diagonal length of manualSrc in pixels. InitManualState sets it and DisposeManualImages
        /// resets it to zero.
        /// </summary>
        private float manualSigma = 0f;
        private bool manualDragging = false;
        /// <summary>
        /// Chosen on mouse-down: the right button rotates the frame, any other button moves it.
        /// </summary>
        private bool manualDragRotate = false;
        private Point manualLastMouse = Point.Empty;
        /// <summary>
        /// Pointer angle around the frame centre, in radians, taken at the last rotation step that
        /// was applied.
        /// </summary>
        private double manualLastPolar = 0d;
        private System.Windows.Forms.Timer manualWheelTimer = null;
        /// <summary>
        /// Reduced copy of manualSrc used for on-screen drawing. RenderManualPreview and the wheel
        /// handler do nothing while it is null.
        /// </summary>
        private System.Drawing.Bitmap manualSrcSmall = null;
        /// <summary>
        /// Zoom multiplied up since the small copy was last rebuilt. ApplyManualZoom rebuilds the
        /// copy once this reaches manualSrc.Width / 1000 and then resets the value to 1.
        /// </summary>
        private float manualSmallFactor = 1f;
        /// <summary>
        /// Manual cropping is active only while tbpSetCut is the selected page of tabSet.
        /// </summary>
        private bool IsManualActive => (tabSet != null && tbpSetCut != null && tabSet.SelectedTab == tbpSetCut);
        /// <summary>
        /// Frame width, falling back to the detected cut rectangle's width (at least 1) while
        /// manualFrameW is still zero or negative. The fallback reads curCutResult, so it must be
        /// set.
        /// </summary>
        private float ManualBoxW => (manualFrameW > 0f) ? manualFrameW : Math.Max(1, curCutResult.Rect.W);

        private bool isFrmLoad = false;
        private Rectangle pubCurDetectRect = default(Rectangle);

        private string DefaultParPath;

        /// <summary>
        /// Fills the controls from the ParSave JSON at path by reflection. Each property is passed
        /// by name to SetCheckControlValue, except names containing adj, GroupBox or runtime and a
        /// few colour and background text fields; those are set explicitly below or not at all.
        /// String values go through JsonHelper.ReplaceConvert, the same call SaveUi applies to its
        /// serialized text. Any exception is shown in the status bar and rethrown, so a bad file
        /// stops form loading.
        /// </summary>
        private void initUi(string path)
        {
            try
            {
                JsonHelper jp = new JsonHelper();
                ParSave s = jp.LoadJson<ParSave>(path);
                System.Type t = typeof(ParSave);
                this.cmbFileType.SelectedIndex = 0;
                foreach (System.Reflection.PropertyInfo fi in t.GetProperties())
                {
                    if (fi.Name.Contains("adj") || fi.Name == "txtYellowBlue" || fi.Name == "txtMagentaGreen" || fi.Name == "txtCyanRed" || fi.Name.Contains("GroupBox") || fi.Name.Contains("runtime") || fi.Name == "txtRepBgPath")
                    {
                        continue;
                    }
                    if (fi.PropertyType == typeof(System.String))
                    {
                        SetCheckControlValue(fi.Name, JsonHelper.ReplaceConvert(fi.GetValue(s).ToString()));
                    }
                    else
                    {
                        SetCheckControlValue(fi.Name, fi.GetValue(s));
                    }
                }
                LvFileName.View = View.Details;
                List<ListViewItem> items = new List<ListViewItem>();
                // Each stored entry is a path and its status text joined by Environment.NewLine,
                // as SaveUi writes them. For example, "d:/a.jpg" + NewLine + "人脸检测正常" becomes two
                // columns. An entry without the separator has no sss[1]; the exception lands in
                // the catch below.
                foreach (string ss in s.pathStringList)
                {
                    string[] sss = ss.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    ListViewItem listViewItem = new ListViewItem(new[] { sss[0], sss[1] });
                    items.Add(listViewItem);
                }
                LvFileName.Items.AddRange(items.ToArray());

                // Indexes are restored as stored. An index outside a combo's item range throws
                // ArgumentOutOfRangeException and stops loading.
                cmbOutputLayout.SelectedIndex = s.cmbOutputLayout;
                cmbCompression.SelectedIndex = s.upCopSelectedIndex;
                {
                    kaliBarBrightness.Value = s.kaliBarBrightness;
                    kaliBarContrast.Value = s.kaliBarContrast;
                    kaliBarCyanRed.Value = s.kaliBarCyanRed;
                    kaliBarHueDelta.Value = s.kaliBarHueDelta;
                    kaliBarMagentaGreen.Value = s.kaliBarMagentaGreen;
                    kaliBarSaturationScale.Value = s.kaliBarSaturationScale;
                    kaliBarYellowBlue.Value = s.kaliBarYellowBlue;

                    rdoMode0Per.Checked = s.rdoMode0Per;
                    rdoMode1SideDis.Checked = s.rdoMode1SideDis;
                    // The numeric boxes follow the restored mode: the side distance box is enabled
                    // in mode 1, the face percentage box in mode 0, and the head height box
                    // whenever mode 0 is off.
                    numSideDis.Enabled = rdoMode1SideDis.Checked;
                    numHeadHeight.Enabled = !rdoMode0Per.Checked;
                    numFacePer.Enabled = rdoMode0Per.Checked;

                    rdoOutPathSrcWrite.Checked = s.rdoOutPathSrcWrite;
                    rdoOutPathNew.Checked = s.rdoOutPathNew;
                    rdoOutPathSrcReName.Checked = s.rdoOutPathSrcReName;
                    // Writing over the source disables the path box and its browse button, but
                    // only when some path text is present. The name group follows the radio button
                    // in every case.
                    if (txtOutPath.Text.Trim() != "")
                    {
                        txtOutPath.Enabled = !rdoOutPathSrcWrite.Checked;
                        btnSelOutPath.Enabled = !rdoOutPathSrcWrite.Checked;
                    }
                    grbOutPathAndName.Enabled = !rdoOutPathSrcWrite.Checked;
                }

                // Applies the default-size selection once with null arguments. rdoCdm is then
                // checked whatever the file said.
                this.cmbDefaultSize_SelectedIndexChanged(null, null);
                rdoCdm.Checked = true;
            }
            catch (Exception er)
            {
                ShowInfor("错误:读取参数文件配种出错" + er.Message);
                throw;
            }
        }

        /// <summary>
        /// Copies control values into a new ParSave and writes it to path as UTF-8 JSON. When a
        /// control has the property's name, the property's type decides how it is read: Boolean
        /// from a CheckBox, Int32 and Single from a NumericUpDown, String from a trimmed TextBox
        /// with every ':' turned into '^'. Properties with no such control fall back to a form
        /// field of the same name. While isParActive is false it returns false without writing, and
        /// that also ends frmMain_FormClosing early.
        /// </summary>
        private bool SaveUi(string path)
        {
            if (isParActive == false)
            {
                return false;
            }
            ParSave s = new ParSave();
            JsonHelper jp = new JsonHelper();
            System.Type t = typeof(ParSave);
            foreach (System.Reflection.PropertyInfo fi in t.GetProperties())
            {
                Control rl;
                if ((rl = GetCheckControlByName(this, fi.Name)) != null)
                {
                    // The casts assume the control's type matches the property's type. With any
                    // other control, `as` yields null and the member access throws.
                    if (fi.PropertyType.Name == "Boolean")
                    {
                        fi.SetValue(s, (rl as CheckBox).Checked);
                    }
                    else if (fi.PropertyType.Name == "Int32")
                    {
                        fi.SetValue(s, (int)(rl as NumericUpDown).Value);
                    }
                    else if (fi.PropertyType.Name == "Single")
                    {
                        fi.SetValue(s, (float)(rl as NumericUpDown).Value);
                    }

                    char v = '^';
                    if (fi.PropertyType == typeof(System.String))
                    {
                        string text = (rl as TextBox).Text.Trim();
                        text = text.Replace(":", v.ToString());
                        fi.SetValue(s, text);
                    }
                    // A property served by a control never reaches the field fallback below.
                    continue;
                }

                if (fi.Name.Contains("adj") || fi.Name == "txtYellowBlue" || fi.Name == "txtMagentaGreen" || fi.Name == "txtCyanRed" || fi.Name.Contains("GroupBox") || fi.Name.Contains("runtime") || fi.Name == "txtRepBgPath")
                {
                    continue;
                }
                // A property with no control of its name takes the form's own field of that name.
                System.Reflection.FieldInfo tFormField = typeof(frmMain).GetField(fi.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (tFormField != null)
                {
                    fi.SetValue(s, tFormField.GetValue(this));
                }
            }

            // Sliders, combo indexes, radio states and the file list are written explicitly after
            // the loop, so they override anything the reflection pass set under the same names.
            s.kaliBarBrightness = kaliBarBrightness.Value;
            s.kaliBarContrast = kaliBarContrast.Value;
            s.kaliBarCyanRed = kaliBarCyanRed.Value;
            s.kaliBarHueDelta = kaliBarHueDelta.Value;
            s.kaliBarMagentaGreen = kaliBarMagentaGreen.Value;
            s.kaliBarSaturationScale = kaliBarSaturationScale.Value;
            s.kaliBarYellowBlue = kaliBarYellowBlue.Value;

            // Index -1 (nothing selected) keeps the value a new ParSave starts with.
            if (cmbFileType.SelectedIndex >= 0)
            {
                s.cmbFileType = cmbFileType.SelectedIndex;
            }
            s.upCopSelectedIndex = cmbCompression.SelectedIndex;
            s.pathStringList.Clear();
            // Joins the path column and the status column with Environment.NewLine, the separator
            // initUi splits on.
            foreach (ListViewItem ss in this.LvFileName.Items)
            {
                s.pathStringList.Add(ss.Text + Environment.NewLine + ss.SubItems[1].Text);
            }
            s.cmbOutputLayout = cmbOutputLayout.SelectedIndex;

            s.rdoMode0Per = rdoMode0Per.Checked;
            s.rdoMode1SideDis = rdoMode1SideDis.Checked;
            s.rdoOutPathSrcWrite = rdoOutPathSrcWrite.Checked;
            s.rdoOutPathNew = rdoOutPathNew.Checked;
            s.rdoOutPathSrcReName = rdoOutPathSrcReName.Checked;

            // 260 - 256 = 4, so the name prefix and suffix are each cut to at most 4 characters.
            // For example, "before_" is saved as "befo".
            int tNameLenthMax = 260 - 256;
            if (s.txtNameBefore.Length > tNameLenthMax)
            {
                s.txtNameBefore = s.txtNameBefore.Substring(0, tNameLenthMax);
            }
            if (s.txtNameAfter.Length > tNameLenthMax)
            {
                s.txtNameAfter = s.txtNameAfter.Substring(0, tNameLenthMax);
            }

            string tPathStr = jp.Serialize3(s);
            tPathStr = JsonHelper.ReplaceConvert(tPathStr);

            // File.WriteAllText replaces any existing settings file in full.
            File.WriteAllText(path, tPathStr, Encoding.UTF8);
            return true;
        }

        /// <summary>
        /// Flags an edited numeric box by painting it IndianRed. The sender must be a
        /// NumericUpDown.
        /// </summary>
        private void numPixValueChanged(object sender, EventArgs e)
        {
            (sender as NumericUpDown).BackColor = Color.IndianRed;
        }


        /// <summary>
        /// Replaces the list with the chosen files. selDirList and the list view are cleared first.
        /// Filling is posted with BeginInvoke, so it runs after the dialog has closed and this
        /// handler has returned.
        /// </summary>
        private void btnSelPic_Click(object sender, EventArgs e)
        {
            OpenFileDialog fbd = new OpenFileDialog();
            fbd.Title = "打开";
            fbd.InitialDirectory = "d://";
            fbd.ValidateNames = true;
            fbd.CheckFileExists = true;
            fbd.CheckPathExists = true;
            // The preview takes .tif and .dib files (DetectAndPreview), so the dialog offers them too.
            fbd.Filter = "图片文件(*.jpg,*.png,*.bmp,*jpeg,*.tif,*.dib)|*.jpg;*.png;*.bmp;*jpeg;*.tif;*.dib;";
            fbd.Multiselect = true;
            DialogResult Results = fbd.ShowDialog();
            if (Results == System.Windows.Forms.DialogResult.OK)
            {
                selDirList.Clear();
                this.LvFileName.Items.Clear();
                Debug.WriteLine("路径" + fbd.FileName);

                this.BeginInvoke((Action)(() =>
                {
                    // loadDir appends to selDirList, which was cleared above, so the list shows
                    // only this selection.
                    this.loadDir(fbd.FileNames, selDirList);
                    foreach (string sel in selDirList)
                    {
                        ListViewItem li = new ListViewItem(new string[] { sel, "" });
                        LvFileName.Items.Add(li);
                    }
                    lbCount.Text = "图片数: " + LvFileName.Items.Count;
                    btnClear.Enabled = (LvFileName.Items.Count > 0);
                }));

            }
        }

        /// <summary>
        /// Collects image paths recursively. An entry that is an existing directory is expanded
        /// with Directory.GetFiles and walked again. Any other entry is kept when its lowercased
        /// path contains one of the listed extensions anywhere, not only at the end. GetFiles
        /// returns only files, so folders nested inside a chosen folder are not entered.
        /// </summary>
        private void loadDir(string[] dirStr, List<string> dirListPar)
        {
            for (int i = 0; i < dirStr.Length; i++)
            {
                string[] imgDir = getDirbyDir(dirStr[i]);
                if (imgDir != null)
                {
                    loadDir(imgDir, dirListPar);
                    continue;
                }
                string lowDir = dirStr[i].ToLowerInvariant();
                if (lowDir.Contains(".jpg") || lowDir.Contains(".tif") || lowDir.Contains(".dib") || lowDir.Contains(".bmp") || lowDir.Contains(".jpeg") || lowDir.Contains(".jpe") || lowDir.Contains(".jp2") || lowDir.Contains(".png") || lowDir.Contains(".webp") || lowDir.Contains(".pbm") || lowDir.Contains(".pgm") || lowDir.Contains(".ppm") || lowDir.Contains(".sr") || lowDir.Contains(".ras"))
                {
                    dirListPar.Add(dirStr[i]);
                }
            }
        }

        /// <summary>
        /// Returns the files of ysDir when it is an existing directory, and null otherwise; loadDir
        /// treats null as "this entry is a file".
        /// </summary>
        private string[] getDirbyDir(string ysDir)
        {
            if (Directory.Exists(ysDir))
            {
                return Directory.GetFiles(ysDir);
            }
            return null;
        }

        private List<string> selDirList = new List<string>();
        private System.Windows.Forms.Timer hideTimer;
        /// <summary>
        /// Created for each run by btnBathSave_Click and disposed and nulled in its finally block.
        /// RunBatchSaveAsync checks its token before each item.
        /// </summary>
        private CancellationTokenSource batchCancellation;

        private void btnSelOutPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dig = new FolderBrowserDialog();
            dig.Description = "请选择图片输出的目录";
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //目录位置为dig.SelectedPath
                txtOutPath.Text = dig.SelectedPath;
            }
        }

        /// <summary>
        /// Builds the output settings from the three path radio buttons. Mode 0 overwrites the
        /// source. Mode 1 writes into txtOutPath using the name prefix and suffix. Mode 2 renames
        /// the file next to its source. In mode 1 it shows a warning and returns null when the path
        /// is empty, has no ':', or cannot be created, and callers stop on null. OpSetData.OutPath2
        /// is cleared first and set only in mode 1.
        /// </summary>
        private OutPathHelper CheckAndGetOutPar()
        {
            OutPathHelper par = new OutPathHelper();
            OpSetData.OutPath2 = "";
            if (rdoOutPathSrcWrite.Checked)
            {
                par.OutMode = 0;//源文件覆盖
            }
            else if (rdoOutPathNew.Checked)
            {
                par.OutMode = 1;//输出到新路径
                par.OutPath = txtOutPath.Text;
                par.BeforeName = txtNameBefore.Text;
                par.AfterName = txtNameAfter.Text;
                if (txtOutPath.Text == "")
                {
                    ShowInfor("警告:输出路径不允许为空！");
                    ActiveControl = txtOutPath;
                    txtOutPath.Select();
                    return null;
                }
                else if (txtOutPath.Text.Contains(":") == false)
                {
                    ShowInfor("警告:输出路径格式不正确，打开文件夹选择按钮直接选择！");
                    ActiveControl = txtOutPath;
                    txtOutPath.Select();
                    return null;
                }
                else if (Directory.Exists(txtOutPath.Text) == false)
                {
                    // The existence check follows CreateDirectory. An exception thrown by
                    // CreateDirectory itself propagates to the caller.
                    Directory.CreateDirectory(txtOutPath.Text);
                    if (Directory.Exists(txtOutPath.Text) == false)
                    {
                        ShowInfor("警告:输出路径创建失败！");
                        ActiveControl = txtOutPath;
                        txtOutPath.Select();
                        return null;
                    }
                }

                // Appends '/' to the text box, so "d:\out" becomes "d:\out/". Because of the
                // EndsWith test, the second call a batch makes does not add another. par.OutPath
                // was copied earlier and keeps the text without the slash.
                if (txtOutPath.Text.EndsWith("/") == false)
                {
                    txtOutPath.Text += '/';
                }
                OpSetData.OutPath2 = txtOutPath.Text;

                if (txtOutPath.Text.Trim() == "" && rdoOutPathNew.Checked == true)
                {
                    ShowInfor("警告:输出路径不可为空，但您没有输入");
                    ActiveControl = txtOutPath;
                    txtOutPath.Select();
                    return null;
                }
            }
            else if (rdoOutPathSrcReName.Checked)
            {
                par.OutMode = 2;//输出到原始路径_重命名
                par.BeforeName = txtNameBefore.Text;
                par.AfterName = txtNameAfter.Text;
            }

            return par;
        }

        /// <summary>
        /// Releases the encoder settings, then saves the settings file. When SaveUi returns false
        /// the handler stops there, which skips closing the dongle, the trial goodbye and the
        /// release of the manual-crop images. An exception from SaveUi propagates out of the
        /// handler.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.DisposeEncoderSettings();
            if (SaveUi(DefaultParPath) != true)
            {
                return;
            }
            if (isDog == true)
            {
                mD8.d8Close(mD8.Handle);
            }
            TrailInfoHelper.SayBye();

            this.DisposeManualImages();
        }

        private bool isBatchProcessing = false;
        private System.Windows.Forms.Timer InforTimer;

        /// <summary>
        /// Locks or unlocks every control that could change the list or the settings during a
        /// batch; while running, only btnStop stays usable. On unlock, btnClear depends on the list
        /// having items and swAutoCut on curCutResult being set.
        /// </summary>
        private void SetBatchUiState(bool isRunning)
        {
            if (isRunning)
            {
                isBatchProcessing = true;
                btnReg.Enabled = false;
                btnStop.Enabled = true;
                btnBathSave.Enabled = false;
                btnSelPic.Enabled = false;
                btnClear.Enabled = false;
                LvFileName.Enabled = false;
                tabSet.Enabled = false;
                tabOutSet.Enabled = false;
                swAutoCut.EnabledSwitch = false;
                this.UseWaitCursor = true;
                pcbResult.Cursor = Cursors.WaitCursor;
                pcbSrc.Cursor = Cursors.WaitCursor;
                return;
            }

            isBatchProcessing = false;
            btnReg.Enabled = true;
            btnStop.Enabled = false;
            btnBathSave.Enabled = true;
            btnSelPic.Enabled = true;
            btnClear.Enabled = (LvFileName.Items.Count > 0);
            LvFileName.Enabled = true;
            tabSet.Enabled = true;
            tabOutSet.Enabled = true;
            swAutoCut.EnabledSwitch = (curCutResult != null);
            this.UseWaitCursor = false;
            pcbResult.Cursor = Cursors.Default;
            pcbSrc.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Disposes and nulls the encoder parameter collection and the single parameter
        /// independently. Null fields are skipped, so a repeated call does nothing more.
        /// </summary>
        private void DisposeEncoderSettings()
        {
            if (myEncoderParameters != null)
            {
                myEncoderParameters.Dispose();
                myEncoderParameters = null;
            }
            if (myEncoderParameter == null)
            {
                return;
            }
            myEncoderParameter.Dispose();
            myEncoderParameter = null;
        }


        #region 几个共用的方法

        /// <summary>
        /// True for the three images held in OpSetData. SetPreviewImage must not dispose them
        /// because other code holds the same references.
        /// </summary>
        private static bool IsSharedPreviewImage(object image)
        {
            return ReferenceEquals(image, OpSetData.ThumbCuttedImage) || ReferenceEquals(image, OpSetData.CurCuttedImage) || ReferenceEquals(image, OpSetData.SrcImage);
        }

        /// <summary>
        /// Puts image into box, then disposes the image it replaced, unless that is the same object
        /// or one of the shared OpSetData images. Assigning first means the box never holds a
        /// disposed image. Ownership of image passes to the box, and the next call here may dispose
        /// it. A null box is ignored.
        /// </summary>
        private static void SetPreviewImage(PictureBox box, Image image)
        {
            if (box == null)
            {
                return;
            }
            Image tOldImage = box.Image;
            box.Image = image;
            if (tOldImage != null && !ReferenceEquals(tOldImage, image) && !IsSharedPreviewImage(tOldImage))
            {
                tOldImage.Dispose();
            }
        }
        #endregion

        private void InforTimer_Tick(object sender, EventArgs e)
        {
            Point point = PointToClient(Cursor.Position);
        }

        #region 批处理保存

        /// <summary>
        /// Checks the output path, the resize settings and the eye model before starting; on any
        /// failure it returns with the UI untouched. It then creates a new cancellation source,
        /// locks the UI and awaits RunBatchSaveAsync. Errors that escape the per-item handling are
        /// shown in the status bar. The finally block always scrolls the list, disposes the token
        /// source and unlocks the UI, in that order.
        /// </summary>
        private async void btnBathSave_Click(object sender, EventArgs e)
        {
            if (this.isParActive == false)
            {
                return;
            }

            OutPathHelper tFilePar = CheckAndGetOutPar();
            if (tFilePar == null)
            {
                return;
            }
            ImageResize tImgResize = CheckAndGetImgResize();
            if (tImgResize == null)
            {
                return;
            }

            // When detect is null this check is skipped; a detector whose model is not ready stops
            // the batch.
            if (detect != null && detect.IsModelOk == false)
            {
                ShowInfor("错误：眼睛检测未正确完成，需要 eyeModel.xml 位于 bin/Debug/@demo作品/");
                return;
            }

            batchCancellation = new CancellationTokenSource();
            SetBatchUiState(true);
            isLastWrong = false;

            try
            {
                await RunBatchSaveAsync(batchCancellation.Token);
            }
            catch (Exception ex)
            {
                ShowInfor("错误，" + ex.Message);
                Infor("错误，坏图片:" + ex.Message, Color.Red.ToArgb());
                Debug.WriteLine("[单滚:第{0}个];图片保存出错:" + ex.ToString(), (1 + LvFileName.Items.Count - curIndex));
            }
            finally
            {
                RefreshManualAfterBatch();
                if (batchCancellation != null)
                {
                    batchCancellation.Dispose();
                    batchCancellation = null;
                }
                SetBatchUiState(false);
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// After a batch, scrolls the selected item, or the first item when none is selected, into
        /// view. The call is posted with BeginInvoke and repeats the IsDisposed and bounds checks,
        /// because the form or the list may change before it runs. Errors are ignored.
        /// </summary>
        private void RefreshManualAfterBatch()
        {
            try
            {
                int tIndex = LvFileName.SelectedIndices.Count > 0 ? LvFileName.SelectedIndices[0] : (LvFileName.Items.Count > 0 ? 0 : -1);
                if (tIndex >= 0 && tIndex < LvFileName.Items.Count)
                {
                    BeginInvoke((Action)(() =>
                    {
                        if (!IsDisposed && tIndex >= 0 && tIndex < LvFileName.Items.Count)
                        {
                            LvFileName.Items[tIndex].EnsureVisible();
                        }
                    }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Processes every list item in order. Each item is loaded, detected on the thread pool,
        /// cropped and resized, colour-adjusted, given a new background, laid out and optionally
        /// compressed. It is then saved to the output path, with a second image saved under the
        /// name from PubFuncUrl.GetCutPicAfterPath. Output settings are checked again here, and
        /// FixWidth, FixHeight, preSize and the encoder fields are set once before the loop. When
        /// one item fails, the error goes to Infor and the loop moves on.
        /// </summary>
        private async System.Threading.Tasks.Task RunBatchSaveAsync(CancellationToken cancellationToken)
        {
            OutPathHelper tFilePar = CheckAndGetOutPar();
            if (tFilePar == null)
            {
                return;
            }
            ImageResize imgResize = this.CheckAndGetImgResize();
            if (imgResize == null)
            {
                return;
            }
            bool tIsCorrectionAngle = this.ckbIsCorrectionAngle.Checked;
            // Batch detection always runs with angle correction on, whatever the check box holds.
            tIsCorrectionAngle = true;
            this.preSize = new Size(this.pcbSrc.Width, this.pcbSrc.Height);
            if (this.rdoMode2WPerHHeight.Checked)
            {
                // rdoMode2WPerHHeight swaps the two box values. Conversion: value / 10 to
                // centimetres, / 2.54 to inches, × dpi to pixels. For example, 48 at 300 dpi gives
                // 4.8 / 2.54 × 300 ≈ 566 px.
                this.FixWidth = (int)(((int)this.numCmH.Value / 10f) / 2.54f * dpi);
                this.FixHeight = (int)(((int)this.numCmW.Value / 10f) / 2.54f * dpi);
            }
            else
            {
                this.FixWidth = (int)(((int)this.numCmW.Value / 10f) / 2.54f * dpi);
                this.FixHeight = (int)(((int)this.numCmH.Value / 10f) / 2.54f * dpi);
            }
            // 输出类型：第0项与源文件相同；有大小限制时只有JPEG可调质量，一律存为jpg
            lastFileExtName = imgResize.MaxFileSize > Int32.MinValue ? "jpg" : (cmbFileType.SelectedIndex > 0 ? cmbFileType.Text : "");
            // True only when the extension is png, jpg or jpeg and a matching encoder exists. Only
            // then are output names switched to the new extension and myImageCodecInfo passed to
            // the saver.
            bool tIsNewType = this.UpImgCodeInforByExtName(lastFileExtName);
            this.ShowInfor("准备批处理");
            int i = 0;
            while (i < LvFileName.Items.Count)
            {
                // Cancellation is checked only here, so an item that has started always runs to
                // completion.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                int itemIndex = i;
                string fileName = LvFileName.Items[i].Text;
                string fileNamePre;
                string fileNameNext;
                // OpSetData.OutPath2 holds the folder of the new-path mode and is empty in the other
                // modes (CheckAndGetOutPar).
                string outFilePath = OpSetData.OutPath2 + this.ParseNewname(fileName, tFilePar.BeforeName, tFilePar.AfterName, out fileNamePre, out fileNameNext);
                if (tIsNewType)
                {
                    outFilePath = Path.ChangeExtension(outFilePath, lastFileExtName);
                }
                // Progress counts down: with 10 items, the first is reported as item 10 and the
                // last as item 1.
                this.Infor("单滚：正在处理第" + (LvFileName.Items.Count - itemIndex) + "项-" + fileName, Color.Black.ToArgb());
                this.ShowInfor("正在处理第" + (LvFileName.Items.Count - itemIndex) + "项-" + fileName);
                // Yields so the status texts above are painted before the item's work starts.
                await System.Threading.Tasks.Task.Yield();
                try
                {
                    if (System.IO.File.Exists(fileName) == false)
                    {
                        this.Infor("错误:文件不存在", Color.Red.ToArgb());
                        Debug.WriteLine("[批量处理:第{0}项]-错误:文件不存在", itemIndex + 1);
                    }
                    else
                    {
                        // The source bitmap is disposed when the item ends. The 180-degree flip
                        // below changes it in place.
                        using (Bitmap bmp = ImgProcHelper.LoadBitmapFromFile(fileName))
                        {
                            if (bmp == null)
                            {
                                this.Infor("错误:图片无法读取", Color.Red.ToArgb());
                                Debug.WriteLine("[批量处理:第{0}项]-错误:图片无法读取", itemIndex + 1);
                                // Each early skip increments i itself, because continue bypasses
                                // the increment at the bottom of the loop.
                                i++;
                                continue;
                            }

                            // Detection runs on a thread-pool thread with preSize, which was set
                            // to the pcbSrc size above. The loop awaits it, so items never
                            // overlap.
                            GetImgResult tImgResult = await System.Threading.Tasks.Task.Run<GetImgResult>(() => ProcessBatchImage(bmp, preSize, tIsCorrectionAngle));
                            if (tImgResult == null)
                            {
                                this.Infor("错误:人脸检测失败", Color.Red.ToArgb());
                                Debug.WriteLine("[批量处理:第{0}项]-错误:人脸检测失败", itemIndex + 1);
                                i++;
                                continue;
                            }
                            ApplyBatchPreview(tImgResult);
                            this.Infor("单滚：第" + (LvFileName.Items.Count - itemIndex) + "项-" + fileName);
                            // Ratio of output DPI to source DPI. It scales the numWidth ×
                            // numHeight target into the size passed to CalcSizeByPx.
                            float tScaleFactor = imgResize.Dpi / tImgResult.SrcImgDpi;
                            Bitmap result = this.CalcSizeByPx(tImgResult.SrcImg, tImgResult.Rect, GetFixWidthAndFixHegihtByScale(new Size((int)this.numWidth.Value, (int)this.numHeight.Value), tScaleFactor), imgResize, imgResize.IsAutoAdjV);
                            // A Rotate value of 1 turns both the source and the cropped result by
                            // 180 degrees (a flip on both axes).
                            bool isRotate = imgResize.Rotate == 1;
                            if (isRotate)
                            {
                                bmp.RotateFlip(RotateFlipType.RotateNoneFlipXY);
                                result.RotateFlip(RotateFlipType.RotateNoneFlipXY);
                            }
                            // Without keep-proportion, the result is fitted to exactly numWidth ×
                            // numHeight. A null from the fit skips the item without a log line.
                            if (imgResize.IsKeepProportion == false)
                            {
                                result = UpSrcImgToCutImgSize(result, new Size((int)numWidth.Value, (int)numHeight.Value), imgResize.IsTransparent, tImgResult.ThumbRect1, ImgProcHelper.GetFitRect);
                                if (result == null)
                                {
                                    i++;
                                    continue;
                                }
                            }

                            Image srcProcessed = null;
                            if (tImgResult != null)
                            {
                                // Position of the extension dot in the output path; the saver
                                // receives it together with the extension's length.
                                int dotIndex = outFilePath.LastIndexOf('.');
                                // The background colour comes from the form's imageResize field,
                                // while every other setting comes from imgResize.
                                Color col = ImageResize.ConvertHEXToRGB(imageResize.ColorStr);
                                // With transparency on and a non-PNG source, the second image
                                // starts from the whole source filled with the background colour
                                // at the result's size. Otherwise both images start from the
                                // colour-adjusted crop.
                                if (imgResize.IsTransparent && !fileName.ToLowerInvariant().Contains(".png"))
                                {
                                    srcProcessed = this.SetImgBg(bmp, result.Size, col, null);
                                    //传原始图片
                                    srcProcessed = ImageColorAdjTest.Adj(srcProcessed as Bitmap, colorAdj); //调色
                                    result = ImageColorAdjTest.Adj(result, colorAdj); //调色
                                }
                                else
                                {
                                    srcProcessed = ImageColorAdjTest.Adj(result, colorAdj);//调色
                                    result = ImageColorAdjTest.Adj(result, colorAdj);//调色
                                }
                                // Background replacement and the centre cut apply only to result;
                                // srcProcessed goes straight to layout.
                                result = this.ReplaceBackGround(result, tImgResult, imgResize); //换背景
                                result = result.CutCenter(imgResize.Size1, tImgResult.Rect, FixWidth, FixHeight);

                                //生成输出图片
                                int tDpi = imgResize.Dpi;
                                Size tResultSize;
                                // The layout size from this call is overwritten by the second
                                // CreateLayoutImage call.
                                Image tSaveImage = CreateLayoutImage(result, imgResize, out tResultSize);
                                Image dstImgProcessed = null;
                                if (srcProcessed != null)
                                {
                                    dstImgProcessed = CreateLayoutImage(srcProcessed, imgResize, out tResultSize);
                                }
                                if (imgResize.MaxFileSize > Int32.MinValue)
                                {
                                    // CompressImg works toward the MaxFileSize limit. A null from
                                    // it is reported below as a resize failure.
                                    tSaveImage = this.CompressImg(tSaveImage, tDpi, imgResize.MaxFileSize);
                                }
                                string savePath = outFilePath;
                                // Metadata is copied only when no size limit applies.
                                bool copyExif = imgResize.MaxFileSize <= Int32.MinValue;
                                if (tSaveImage != null)
                                {
                                    // The saver receives myImageCodecInfo only when the extension
                                    // changed. For a .png path the image is then saved again as
                                    // PNG over the same file.
                                    ImageExifMetadata.Save(tSaveImage, savePath, dotIndex, savePath.Length - dotIndex, imgResize.Dpi, copyExif, tIsNewType ? myImageCodecInfo : null, myEncoderParameters);
                                    if (savePath.ToLowerInvariant().EndsWith(".png"))
                                    {
                                        tSaveImage.Save(savePath, ImageFormat.Png);
                                    }
                                    // The laid-out image is disposed unless layout or compression
                                    // returned result itself.
                                    if (tSaveImage != result)
                                    {
                                        tSaveImage.Dispose();
                                    }
                                    tSaveImage = null;
                                    if (dstImgProcessed != null)
                                    {
                                        // When the second image differs in size from result,
                                        // result is refitted to that size and laid out again.
                                        if (!dstImgProcessed.Size.Equals(result.Size))
                                        {
                                            // Each replaced bitmap is released.
                                            Bitmap tOldResult = result;
                                            result = UpSrcImgToCutImgSize(result, dstImgProcessed.Size, imgResize.IsTransparent, tImgResult.ThumbRect1, ImgProcHelper.GetFitRect);
                                            tOldResult.Dispose();
                                            tOldResult = result;
                                            result = CreateLayoutImage(result, imgResize, out tResultSize);
                                            if (tOldResult != result)
                                            {
                                                tOldResult.Dispose();
                                            }
                                        }
                                        // Second output path, built from the source name with the
                                        // prefix and suffix and given the new extension when the
                                        // type changes. ResetFileProp is called on it before
                                        // writing.
                                        string path = Common.PubFuncUrl.GetCutPicAfterPath(fileName, tFilePar.BeforeName, tFilePar.AfterName);
                                        if (tIsNewType)
                                        {
                                            path = Path.ChangeExtension(path, lastFileExtName);
                                        }
                                        Common.PubFuncUrl.ResetFileProp(path);
                                        if (imgResize.MaxFileSize > Int32.MinValue)
                                        {
                                            dstImgProcessed = CompressImg(dstImgProcessed, tDpi, imgResize.MaxFileSize); //防止第一次填充出现白底,再调一次
                                        }
                                        if (dstImgProcessed != null)
                                        {
                                            ImageExifMetadata.Save(dstImgProcessed, path, path.LastIndexOf('.'), path.Length - path.LastIndexOf('.'), imgResize.Dpi, copyExif, tIsNewType ? myImageCodecInfo : null, myEncoderParameters);
                                            if (path.ToLowerInvariant().EndsWith(".png"))
                                            {
                                                dstImgProcessed.Save(path, ImageFormat.Png);
                                            }
                                            if (dstImgProcessed != result)
                                            {
                                                dstImgProcessed.Dispose();
                                            }
                                            dstImgProcessed = null;
                                        }
                                    }
                                    this.Infor("单滚:处理结果已成功保存至[" + outFilePath + "]", Color.Black.ToArgb());
                                    Debug.WriteLine("[批量处理:第{0}项]-处理结果已成功保存至:[" + outFilePath + "]", itemIndex + 1);
                                }
                                else
                                {
                                    this.Infor("错误:保存时调整图片大小失败", Color.Red.ToArgb());
                                    Debug.WriteLine("[批量处理:第{0}项]-错误:保存时调整图片大小失败", itemIndex + 1);
                                }

                                // result is disposed unless the preview box is showing it.
                                // srcProcessed is always disposed here.
                                if (result != null && result != this.pcbResult.Image)
                                {
                                    result.Dispose();
                                }
                                if (srcProcessed != null)
                                {
                                    srcProcessed.Dispose();
                                }
                            }
                            else
                            {
                                Infor("错误:执行裁剪时出错", Color.Red.ToArgb());
                                Debug.WriteLine("[单滚:第{0}项]-错误:执行裁剪时出错", itemIndex + 1);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception between loading and saving is logged for this item, and the
                    // loop goes on with the next one.
                    Infor("错误,坏图片:" + fileName, Color.Red.ToArgb());
                    Debug.WriteLine(string.Format("[单滚:第{0}项];图片保存出错:" + ex.ToString(), itemIndex + 1));
                }

                i++;
                continue;
            }
            this.ShowInfor("批量处理完毕");
        }

        /// <summary>
        /// Runs on a thread-pool thread for RunBatchSaveAsync. It returns null, after an Infor
        /// message, when the model is ready and the image size falls outside its bounds, or on any
        /// exception. Detection runs when swAutoCut is checked or the preview parameters are
        /// unchanged. Otherwise the result is null, with an error message only when no earlier
        /// result with a source image is cached.
        /// </summary>
        private GetImgResult ProcessBatchImage(Bitmap bmp, Size previewSize, bool isCorrectionAngle)
        {
            if (bmp == null) return null;

            try
            {
                GetImgResult result = null;

                // 检查图片尺寸
                if (detect.eyeClassifierModel.IfInitModelComplete())
                {
                    if (!ImgProcHelper.IfYsImgSizeIsOk(new Size(bmp.Width, bmp.Height),
                        detect.eyeClassifierModel.resizeHormalMinWidth,
                        detect.eyeClassifierModel.resizeHormalMaxWidth,
                        detect.eyeClassifierModel.resizeHormalMinHeight,
                        detect.eyeClassifierModel.resizeHormalMaxHeight))
                    {
                        Infor("错误:图片太大", System.Drawing.Color.Red.ToArgb());
                        return null;
                    }
                }
                if (swAutoCut.Checked == true || this.isPreviewCutParamsChanged == false)
                {
                    result = detect.GetImgDetectResult(bmp, previewSize, isCorrectionAngle);
                }
                else if (curCutResult != null && curCutResult.SrcImg != null)
                {
                    //人工截图，但第一次截图没有人脸结果，一般在批处理时出现
                    result = null;
                }
                else
                {
                    Infor("错误:人脸检测失败", System.Drawing.Color.Red.ToArgb());
                    return null;
                }
                return result;
            }
            catch (Exception ex)
            {
                Infor("错误:处理图片失败", System.Drawing.Color.Red.ToArgb());
                Debug.WriteLine("处理图片失败:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Shows the crop bitmap, or CurBmp when there is no crop, in pcbResult through
        /// SetPreviewImage, so the previous preview is released. Errors are ignored so the batch
        /// continues.
        /// </summary>
        private void ApplyBatchPreview(GetImgResult result)
        {
            if (result == null) return;
            try
            {
                Bitmap tShowBmp = ImgProcHelper.FlipImg(result.CutBmp ?? result.CurBmp, false, false);
                if (tShowBmp != null)
                {
                    SetPreviewImage(pcbResult, tShowBmp);
                }
            }
            catch { }
        }
        #endregion 批处理保存

        #region bmp转换格式

        /// <summary>
        /// Quality encoder identifier. UpImgCodeInforByExtName assigns it again each time it picks
        /// a codec.
        /// </summary>
        static System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
        EncoderParameter myEncoderParameter;
        EncoderParameters myEncoderParameters;
        /// <summary>
        /// Encoder chosen by UpImgCodeInforByExtName. The batch passes it to the saver only when
        /// the output type changes.
        /// </summary>
        ImageCodecInfo myImageCodecInfo;

        /// <summary>
        /// Searches the installed GDI+ encoders one by one for the MIME type and returns null when
        /// none matches.
        /// </summary>
        private ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
        /// <summary>
        /// Maps an extension to a GDI+ encoder: png to image/png, jpg and jpeg to image/jpeg. It
        /// returns false for an empty extension (keep the source type), for any other extension,
        /// and when no encoder is installed. The switch is case-sensitive, so "JPG" returns false.
        /// Old encoder parameters are disposed before the lookup.
        /// </summary>
        public bool UpImgCodeInforByExtName(string extName)
        {
            if (extName == "")
            {
                return false;
            }

            string mimeTypeName = "";
            switch (extName)
            {
                case "png":
                    mimeTypeName = "image/png";
                    break;
                case "jpg":
                case "jpeg":
                    mimeTypeName = "image/jpeg";
                    break;
                default:
                    return false;
            }

            this.DisposeEncoderSettings();
            myImageCodecInfo = GetEncoderInfo(mimeTypeName);

            if (myImageCodecInfo == null)
            {
                return false;
            }

            myEncoder = System.Drawing.Imaging.Encoder.Quality;
            return true;
        }

        /// <summary>
        /// Extension chosen for the current batch. Empty means the outputs keep their source
        /// extension.
        /// </summary>
        string lastFileExtName = "";

        #endregion

        int curIndex = 0;
        #region 预览

        /// <summary>
        /// Checks that the file exists, then accepts only names whose lowercased path contains .tif
        /// or .dib anywhere. It loads the bitmap and hands it to the Bitmap overload together with
        /// the preview size.
        /// </summary>
        private void DetectAndPreview(string filePath, Size pcbSize)
        {
            if (!File.Exists(filePath))
            {
                ShowInfor("错误:文件不存在！");
                return;
            }
            if (filePath.ToLowerInvariant().Contains(".tif") || (filePath.ToLowerInvariant().Contains(".dib")))
            {
            }
            else
            {
                ShowInfor("当前仅支持.tif .dib格式图片");
                return;
            }
            Bitmap bmp = ImgProcHelper.LoadBitmapFromFile(filePath);
            if (bmp == null)
            {
                ShowInfor("错误:图片无法读取");
                return;
            }
            DetectAndPreview(bmp, pcbSize);
        }

        /// <summary>
        /// Detects on bmp at the preview size pcbSize and builds the previews. An unready model
        /// returns at once. An oversized image or a failed detection also clears curCutResult and
        /// resets tkbVPer to its minimum. The selected list item's status column records
        /// CutOverFlow: 2 means the head is too large, 3 means normal, and any other value means it
        /// was fitted automatically. An item must be selected, since SelectedItems[0] is read.
        /// </summary>
        private void DetectAndPreview(Bitmap bmp, Size pcbSize)
        {
            if (!detect.eyeClassifierModel.IfInitModelComplete())
            {
                ShowInfor("错误:标识线模型未初始化完成！");
                return;
            }
            if (ImgProcHelper.IfYsImgSizeIsOk(new Size(bmp.Width, bmp.Height), detect.eyeClassifierModel.resizeHormalMinWidth, detect.eyeClassifierModel.resizeHormalMaxWidth, detect.eyeClassifierModel.resizeHormalMinHeight, detect.eyeClassifierModel.resizeHormalMaxHeight) == false)
            {
                ShowInfor("错误:图片太大,请您旋转后重试");
                curCutResult = null;
                tkbVPer.Value = tkbVPer.Minimum;
                return;
            }

            preSize = pcbSize;

            if (rdoMode2WPerHHeight.Checked)
            {
                // As in the batch, the box value is taken as millimetres with the fraction dropped.
                // For example, 35 at 300 dpi gives 3.5 / 2.54 × 300 ≈ 413 px.
                FixWidth = (int)((int)numCmH.Value / 10f / 2.54f * dpi);
                FixHeight = (int)((int)numCmW.Value / 10f / 2.54f * dpi);
            }
            else
            {
                FixWidth = (int)((int)numCmW.Value / 10f / 2.54f * dpi);
                FixHeight = (int)((int)numCmH.Value / 10f / 2.54f * dpi);
            }

            GetImgResult tImgResult = detect.GetImgDetectResult(bmp, this.preSize, ckbIsCorrectionAngle.Checked);
            if (tImgResult == null)
            {
                ShowInfor("人脸检测未成功");
                curCutResult = null;
                tkbVPer.Value = tkbVPer.Minimum;
                return;
            }
            UpHelpLineEnable();
            ListViewItem selectedItem = LvFileName.SelectedItems[0];
            selectedItem.SubItems[1].Text = tImgResult.CutOverFlow == 2 ? "人头过大，请重新裁剪" : (tImgResult.CutOverFlow == 3 ? "人脸检测正常" : "人头过大，已自动适应裁剪,改好全身照批量处理会更好");
            // Same DPI ratio as in the batch; it scales the numWidth × numHeight target before
            // cropping.
            float tScaleFactor = imageResize.Dpi / tImgResult.SrcImgDpi;
            Size tResultSrcSize = GetFixWidthAndFixHegihtByScale(new Size((int)numWidth.Value, (int)numHeight.Value), tScaleFactor);
            Size tResultSize;

            Bitmap result = CalcSizeByPx(tImgResult.SrcImg, tImgResult.Rect, tResultSrcSize, this.imageResize, out tResultSize);
            Image processedImage = null;
            Bitmap showBmp = ImgProcHelper.FlipImg(tImgResult.CutBmp ?? tImgResult.CurBmp, false, false);
            // Switches on the PictureBox's non-public DoubleBuffered property by reflection, so
            // repeated updates flicker less.
            typeof(PictureBox).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(this.pcbResult, true, null);
            if (tImgResult != null)
            {
                // A fresh detection clears the changed-parameters flag, which lets
                // ProcessBatchImage detect again during a batch.
                isPreviewCutParamsChanged = false;
                pcbResult.Image = showBmp;

                Color col = ImageResize.ConvertHEXToRGB(imageResize.ColorStr);
                if (ckbTransparent.Checked == true)
                {
                    // With transparency on, the second image is built from the whole source at the
                    // result's size, and only that image is colour-adjusted. result itself is
                    // adjusted only in the other branch.
                    processedImage = SetImgBg(tImgResult.SrcImg, result.Size, col, ImgProcHelper.GetFitRect);
                    //传原始图片
                    processedImage = ImageColorAdjTest.Adj(processedImage as Bitmap, colorAdj);//调色
                }
                else
                {
                    processedImage = ImageColorAdjTest.Adj(result, colorAdj);//调色
                    result = ImageColorAdjTest.Adj(result, colorAdj);//调色
                }

                result = ReplaceBackGround(result, tImgResult, imageResize);
                // Unlike the batch, the centre cut here uses Rect1's size.
                result = result.CutCenter(tImgResult.Rect1.Size, tImgResult.Rect, FixWidth, FixHeight);
                rtbView2.SetImageWithRotate(result, true, 0, true, true, true);
            }
            else
            {
                Infor("错误:执行裁剪时出错");
            }

            // Stored after rendering. swAutoCut can be used only while a result is held.
            curCutResult = tImgResult;
            swAutoCut.EnabledSwitch = (curCutResult != null);
            // SetPreviewImage disposes the bitmap set above (showBmp), unless it is shared.
            SetPreviewImage(this.pcbSrc, tImgResult == null ? null : tImgResult.GrayBmp_ThumbPic);
            SetPreviewImage(this.pcbResult, tImgResult == null ? null : tImgResult.GrayBmp_ThumbPicWithRec);
        }

        /// <summary>
        /// Re-renders the previews from the current settings and does nothing until isParActive is
        /// set. On the cached path, the background is replaced on the full source before the crop,
        /// the reverse of DetectAndPreview's order. The crop there uses numWidth × numHeight
        /// without the DPI ratio.
        /// </summary>
        private void Preview()
        {
            if (!isParActive)
            {
                return;
            }
            // With no cached result, detection is repeated on the selected source file, if any.
            // Otherwise the cached result is reused without detecting again.
            if (curCutResult == null || curCutResult.SrcImg == null)
            {
                if (LvFileName.SelectedItems.Count > 0)
                {
                    DetectAndPreview(LvFileName.SelectedItems[0].Text, new Size(pcbSrc.Width, pcbSrc.Height));
                }
            }
            else
            {

                Size tResultSrcSize;
                Bitmap showBmp = ImgProcHelper.FlipImg(curCutResult.CutBmp ?? curCutResult.CurBmp, false, false);
                if (curCutResult != null)
                {
                    pcbResult.Image = showBmp;

                    Color col = ImageResize.ConvertHEXToRGB(imageResize.ColorStr);

                    Image repedImg = ReplaceBackGround(curCutResult.SrcImg, curCutResult, imageResize);

                    tResultSrcSize = new Size((int)numWidth.Value, (int)numHeight.Value);
                    Size tResultSize;
                    Bitmap result = CalcSizeByPx(repedImg as Bitmap, curCutResult.Rect, tResultSrcSize, this.imageResize, out tResultSize);
                    if (ckbTransparent.Checked == true)
                    {
                        result = SetImgBg(result, result.Size, col, ImgProcHelper.GetFitRect);
                        //传原始图片
                        result = ImageColorAdjTest.Adj(result, colorAdj);//调色
                    }
                    else
                    {
                        result = ImageColorAdjTest.Adj(result, colorAdj);//调色
                    }
                    rtbView2.SetImageWithRotate(result, true, 0, true, true, true);
                }
                else
                {
                    Infor("错误:执行裁剪时出错");
                }
            }
        }
        #endregion 预览

        #region 手动裁剪

        /// <summary>
        /// Each slider change runs Preview again. Any exception is shown in the status bar instead
        /// of escaping the event.
        /// </summary>
        private void tkbVPer_Scroll(object sender, EventArgs e)
        {
            if (isParActive == false)
            {
                return;
            }
            try
            {
                Preview();
            }
            catch (Exception es)
            {
                ShowInfor("错误:拖动滚动条" + es.Message);
            }
        }
        #endregion 手动裁剪

        #region 遮罩变化
        /// <summary>
        /// Doubles the face rectangle's position and size; for example, (10, 20, 30, 40) becomes
        /// (20, 40, 60, 80).
        /// </summary>
        private Rectangle CalcManualCutRectByPer(Rectangle faceRect)
        {
            float k = 2.0f;
            return new Rectangle((int)(faceRect.X * k), (int)(faceRect.Y * k), faceRect.Width * 2, faceRect.Height * 2);
        }
        /// <summary>
        /// Resets manual-crop state for a new image. The old copies are released, bmp is cloned so
        /// the caller keeps its own bitmap, and the centre and angle are reset. The frame starts at
        /// the detected cut width and the diagonal is stored, e.g. 3000 × 4000 gives 5000.
        /// curCutResult must be set. manualSrcSmall stays null after DisposeManualImages, so
        /// rendering and the wheel stay idle until a small copy is assigned.
        /// </summary>
        private void InitManualState(System.Drawing.Bitmap bmp)
        {
            DisposeManualImages();
            manualSrc = bmp == null ? null : (System.Drawing.Bitmap)bmp.Clone();
            manualCenter = System.Drawing.PointF.Empty;
            manualAngle = 0f;
            manualFrameW = Math.Max(1, curCutResult.Rect.W);
            manualSigma = manualSrc == null ? 0f : (float)Math.Sqrt(Math.Pow(manualSrc.Width, 2d) + Math.Pow(manualSrc.Height, 2d));
            manualWheelTimer.Stop();
            manualDragging = false;
            manualDragRotate = false;
        }

        /// <summary>
        /// Largest allowed frame width: the detected cut rectangle's width, at least 1.
        /// </summary>
        private float GetManualFrameMaxW()
        {
            return Math.Max(1, curCutResult.Rect.W);
        }

        /// <summary>
        /// Keeps manualFrameW within range. A zero or negative width becomes the maximum, a width
        /// above the maximum is cut to it, and any other width is raised to at least 10. With a
        /// maximum of 800, 900 becomes 800 and 5 becomes 10.
        /// </summary>
        private void UpdateManualFrameClamp()
        {
            if (manualFrameW <= 0f)
            {
                manualFrameW = GetManualFrameMaxW();
                return;
            }

            float maxW = Math.Max(1, curCutResult.Rect.W);
            if (manualFrameW > maxW)
            {
                manualFrameW = maxW;
                return;
            }
            manualFrameW = Math.Max(10f, manualFrameW);
        }

        /// <summary>
        /// Disposes both source copies and resets the zoom factor and diagonal. It can be called
        /// repeatedly, because null copies are skipped.
        /// </summary>
        private void DisposeManualImages()
        {
            if (manualSrc != null)
            {
                manualSrc.Dispose();
                manualSrc = null;
            }
            if (manualSrcSmall != null)
            {
                manualSrcSmall.Dispose();
                manualSrcSmall = null;
            }
            manualSmallFactor = 1f;
            manualSigma = 0f;
        }

        /// <summary>
        /// Turns the point by -manualAngle around the frame centre into the frame's own axes, then
        /// compares it with half the frame size plus half a pixel. The width is converted from
        /// source to preview pixels: 600 source px with a preview width of 400 and a source width
        /// of 1200 gives 200 px, and a height of about 141.7.
        /// </summary>
        private bool IsPointInManualFrame(Point pt)
        {
            if (manualSrc == null || manualCenter.IsEmpty)
            {
                return false;
            }

            float cos = (float)Math.Cos(-manualAngle * Math.PI / 180d);
            float sin = (float)Math.Sin(-manualAngle * Math.PI / 180d);
            float dx = pt.X - manualCenter.X;
            float dy = pt.Y - manualCenter.Y;
            float localX = dx * cos - dy * sin;
            float localY = dx * sin + dy * cos;
            float frameW = Math.Min(manualFrameW, 100000f) * preSize.Width / manualSrc.Width;
            float frameH = frameW * 0.70866144f;
            return Math.Abs(localX) <= (frameW * 0.5f + 0.5f) && Math.Abs(localY) <= (frameH * 0.5f + 0.5f);
        }

        /// <summary>
        /// Angle of the point around the frame centre in radians, from Math.Atan2, in the range
        /// (-π, π]. With screen y pointing down, clockwise motion increases it.
        /// </summary>
        private double GetManualPolar(Point pt)
        {
            return Math.Atan2(pt.Y - manualCenter.Y, pt.X - manualCenter.X);
        }

        /// <summary>
        /// Resizes the frame by factor, and with zoomImage also the image scale. Growing stops at
        /// the cut width: a 500 px frame, a 600 px maximum and a factor of 1.44 give 720, which is
        /// cut to 600 with the factor reduced to 1.2. Shrinking stops at the smaller preview side.
        /// Below that limit the call ends when zoomImage is false; otherwise the frame is set to
        /// the limit and the factor is changed to limit / new size. With zoomImage, the small copy
        /// may be rebuilt and SetPicForManual replaces curCutResult.
        /// </summary>
        private void ApplyManualZoom(bool zoomImage, double factor)
        {
            if (factor > 1d)
            {
                float frameW = manualFrameW;
                float maxW = Math.Max(1, curCutResult.Rect.W);

                if (frameW >= maxW)
                {
                    if (!zoomImage)
                    {
                        return;
                    }
                }
                else
                {
                    double newW = frameW * factor;
                    if (newW > maxW)
                    {
                        factor = (double)maxW / frameW;
                        if (factor <= 1d)
                        {
                            return;
                        }
                        newW = maxW;
                    }
                    manualFrameW = (float)newW;
                }
            }
            else if (factor < 1d)
            {
                float minSide = manualFrameW * (float)factor;
                float minFrameW = Math.Min(preSize.Width, preSize.Height);

                if (minSide <= minFrameW)
                {
                    if (!zoomImage)
                    {
                        return;
                    }
                    manualFrameW = minFrameW;
                    factor = (double)minFrameW / minSide;
                }
                else
                {
                    manualFrameW = minSide;
                }
            }
            if (zoomImage)
            {
                if (manualSrc != null && manualSrcSmall != null)
                {
                    this.manualSmallFactor *= (float)factor;
                    if (manualSmallFactor >= manualSrc.Width / 1000f)
                    {
                        manualSrcSmall.Dispose();
                        manualSrcSmall = ImgProcHelper.ResizeByMinSide(manualSrc, 1000);
                        manualSmallFactor = 1f;
                    }
                }
                if (manualSrc != null && curCutResult.PreviewRotateBmpSrcSize.Width > 0 && curCutResult.PreviewRotateBmpSrcSize.Height > 0)
                {
                    curCutResult = SetPicForManual(new Size(curCutResult.PreviewRotateBmpSrcSize.Width, curCutResult.PreviewRotateBmpSrcSize.Height));
                    return;
                }
            }
        }

        /// <summary>
        /// Redraws pcbSrc: the small copy rotated by manualAngle about the preview centre, then the
        /// frame outline. The frame is scaled from source to preview pixels, so 600 source px, a
        /// preview width of 400 and a source width of 3000 give 80 px. It renders the full-quality
        /// result first, then hands the new bitmap to SetPreviewImage, which releases the old one.
        /// </summary>
        private void RenderManualPreview()
        {
            if (manualSrcSmall == null || manualSrc == null)
            {
                return;
            }
            Bitmap st = new Bitmap(pcbSrc.Width, pcbSrc.Height);
            PointF destPoint = new PointF(pcbSrc.Width / 2.0f, pcbSrc.Height / 2.0f);
            using (Graphics graphics = Graphics.FromImage(st))
            {
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.TranslateTransform(destPoint.X, destPoint.Y);
                graphics.RotateTransform(manualAngle);
                graphics.TranslateTransform(-destPoint.X, -destPoint.Y);
                // The small copy is drawn at the preview width, centred and rotated about the
                // preview centre. The yellow frame is drawn after ResetTransform, so it stays
                // upright at manualCenter; manualFrameW is in source pixels.
                float srcW = (float)preSize.Width / manualSrcSmall.Width;
                graphics.DrawImage(manualSrcSmall, destPoint.X - manualSrcSmall.Width * srcW / 2, destPoint.Y - manualSrcSmall.Height * srcW / 2, manualSrcSmall.Width * srcW, manualSrcSmall.Height * srcW);
                graphics.ResetTransform();
                float frameW = manualFrameW * preSize.Width / manualSrc.Width;
                RectangleF rect = new RectangleF(manualCenter.X - 0.5f * frameW, manualCenter.Y - 0.5f * (frameW * 0.70866144f), frameW, frameW * 0.70866144f);
                graphics.DrawRectangle(Pens.Yellow, rect.X, rect.Y, rect.Width, rect.Height);
            }
            RenderManualResult(false);
            SetPreviewImage(pcbSrc, st);
        }

        /// <summary>
        /// Cuts the frame out of the source into a bitmap of frameW × frameW·0.70866144 source
        /// pixels and shows it in pcbResult. The graphics transform maps the frame centre to the
        /// bitmap centre and rotates it, so the red face rectangle is drawn in source coordinates.
        /// With fast, the small copy is stretched to full source size and drawn with cheaper
        /// settings.
        /// </summary>
        private void RenderManualResult(bool fast)
        {
            if (this.manualSrc == null || manualCenter.IsEmpty)
            {
                return;
            }
            Bitmap bitmap = fast ? this.manualSrcSmall : manualSrc;
            // srcW maps the source onto the preview width. r is the frame centre's offset from
            // the preview centre, turned back by manualAngle into source pixels.
            float srcW = (float)preSize.Width / manualSrc.Width;
            // Example: with a preview width of 400 and a source width of 2000, srcW is 0.2. A
            // frame centre 50 px right of the preview centre is therefore 250 source px right of
            // the source centre, before the rotation back.
            PointF r = new PointF((manualCenter.X - pcbSrc.Width / 2.0f) / srcW, (manualCenter.Y - pcbSrc.Height / 2.0f) / srcW);
            r = ImgProcHelper.transftPointByAnti_Clockwise(r, SizeF.Empty, ImgProcHelper.GetRotatedPointByAngle(manualAngle));
            PointF centerPoint = new PointF((manualSrc.Width / 2.0f) + r.X, (manualSrc.Height / 2.0f) + r.Y);
            Bitmap resultBmp = new Bitmap(Math.Max(1, (int)manualFrameW), Math.Max(1, (int)(manualFrameW * 0.70866144f)));
            using (Graphics graphics = Graphics.FromImage(resultBmp))
            {
                graphics.InterpolationMode = (fast ? InterpolationMode.NearestNeighbor : InterpolationMode.Bilinear);
                graphics.PixelOffsetMode = (fast ? PixelOffsetMode.HighSpeed : PixelOffsetMode.HighQuality);
                graphics.TranslateTransform(resultBmp.Width / 2.0f, resultBmp.Height / 2.0f);
                graphics.RotateTransform(manualAngle);
                graphics.TranslateTransform(-centerPoint.X, -centerPoint.Y);
                graphics.DrawImage(bitmap, 0f, 0f, manualSrc.Width, manualSrc.Height);

                Rectangle faceRect = new Rectangle(curCutResult.Rect.X, curCutResult.Rect.Y, curCutResult.Detect_UpWidth, curCutResult.Detect_UpHeight);

                graphics.DrawRectangle(Pens.Red, faceRect.X, faceRect.Y, faceRect.Width, faceRect.Height);
            }
            SetPreviewImage(pcbResult, resultBmp);
        }

        /// <summary>
        /// Preview box size used to map source pixels to screen pixels. DetectAndPreview and the
        /// batch set it.
        /// </summary>
        private Size preSize;
        /// <summary>
        /// Target crop size in pixels, from the centimetre boxes and dpi. CutCenter uses it.
        /// </summary>
        private int FixWidth;
        private int FixHeight;
        #endregion 遮罩旋转

        #region 手动裁剪
        private void pcbSrc_ManualMouseEnter(object sender, EventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            if (IsManualActive)
            {
                // Mono sends the wheel to the focused control, and a PictureBox takes focus only
                // when asked.
                pcbSrc.Focus();
                pcbSrc.Cursor = Cursors.Cross;
                return;
            }
            pcbSrc.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts a drag only when manual cropping is active, a frame is placed and the press lands
        /// inside it. The right button rotates and any other button moves. The press position and
        /// the pointer angle become the reference points for the following moves.
        /// </summary>
        private void pcbSrc_ManualMouseDown(object sender, MouseEventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            if (!IsManualActive || manualSrc == null || manualCenter.IsEmpty || !IsPointInManualFrame(e.Location))
            {
                return;
            }
            manualDragging = true;
            manualDragRotate = e.Button == MouseButtons.Right;
            manualLastMouse = e.Location;
            manualLastPolar = GetManualPolar(e.Location);
        }

        /// <summary>
        /// While dragging, either turns the frame by the change in pointer angle or moves its
        /// centre by the pointer's movement, then redraws. When not dragging, it only sets the
        /// cursor for the active or inactive mode.
        /// </summary>
        private void pcbSrc_ManualMouseMove(object sender, MouseEventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            if (manualDragging && manualSrc != null && !manualCenter.IsEmpty)
            {
                if (manualDragRotate)
                {
                    double polar = GetManualPolar(e.Location);
                    // delta is brought back into [-π, π] so that crossing the ±π line of Atan2
                    // does not read as a full turn. Steps under one degree (0.01745 rad) are left
                    // to build up, because manualLastPolar only advances when a step is applied. A
                    // pointer turn of +10° gives a delta of -10° and raises manualAngle by 10.
                    double delta = manualLastPolar - polar;
                    if (!(delta > 3.141592653589791d))
                    {
                        if (delta < -3.141592653589791d)
                        {
                            delta += 6.283185307179586d;
                        }
                    }
                    else
                    {
                        delta -= 6.283185307179586d;
                    }
                    if (Math.Abs(delta) >= 0.017453292519943295d)
                    {
                        manualAngle -= (float)(delta * 180d / Math.PI);
                        manualLastPolar = polar;
                        // Each applied rotation step rebuilds curCutResult at the full source
                        // size.
                        curCutResult = SetPicForManual(manualSrc.Size);
                    }
                }
                else
                {
                    // The centre moves in preview pixels by exactly the pointer's movement since
                    // the last event.
                    manualCenter.X += (e.X - manualLastMouse.X);
                    manualCenter.Y += (e.Y - manualLastMouse.Y);
                }
                manualLastMouse = e.Location;
                RenderManualPreview();
                return;
            }
            if (IsManualActive)
            {
                pcbSrc.Cursor = Cursors.Cross;
                return;
            }
            pcbSrc.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Ends any drag and restores the cursor for the current mode.
        /// </summary>
        private void pcbSrc_ManualMouseUp(object sender, MouseEventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            manualDragging = false;
            manualDragRotate = false;
            if (IsManualActive)
            {
                pcbSrc.Cursor = Cursors.Cross;
                return;
            }
            pcbSrc.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Wheel zoom, active only with manual cropping on, a source loaded, a small copy present
        /// and a positive stored preview size. The first wheel event places the frame centre under
        /// the pointer. Only the frame is resized here; the expensive rebuild waits for
        /// manualWheelTimer.
        /// </summary>
        private void pcbSrc_ManualMouseWheel(object sender, MouseEventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            if (!IsManualActive || manualSrc == null)
            {
                return;
            }
            if (manualSrcSmall != null && curCutResult.PreviewRotateBmpSrcSize.Width > 0 && curCutResult.PreviewRotateBmpSrcSize.Height > 0)
            {
                if (manualCenter.IsEmpty)
                {
                    manualCenter = new PointF(e.X, e.Y);
                }
                // One notch up (Delta 120) gives a factor of 1.2, and one notch down gives 1/1.2 ≈
                // 0.833. Two notches at once give 1.44.
                ApplyManualZoom(false, Math.Pow(1.2f, e.Delta / 120.0));
                RenderManualPreview();
                // Stop then Start restarts the 300 ms countdown, so a run of wheel events causes a
                // single rebuild.
                manualWheelTimer.Stop();
                manualWheelTimer.Start();
            }
        }

        /// <summary>
        /// When the box is resized, the frame width is clamped again and the preview redrawn.
        /// Errors are ignored so resizing never throws.
        /// </summary>
        private void pcbSrc_ManualResize(object sender, EventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            try
            {
                if (manualSrc == null || pcbSrc == null || manualCenter.IsEmpty)
                {
                    return;
                }
                UpdateManualFrameClamp();
                RenderManualPreview();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fires once per wheel pause and stops itself, so it acts as a one-shot timer. It then
        /// rebuilds curCutResult at the stored preview size.
        /// </summary>
        private void manualWheelTimer_Tick(object sender, EventArgs e)
        {
            if (!isParActive)
            {
                return;
            }
            manualWheelTimer.Stop();
            // The same condition as the wheel handler's: the tick only rebuilds when both source
            // copies exist and the stored preview size is positive.
            if (!(manualSrc == null || manualSrcSmall == null || curCutResult.PreviewRotateBmpSrcSize.Width <= 0 || curCutResult.PreviewRotateBmpSrcSize.Height <= 0))
            {
                curCutResult = SetPicForManual(new Size(curCutResult.PreviewRotateBmpSrcSize.Width, curCutResult.PreviewRotateBmpSrcSize.Height));
            }
        }
        #endregion 手动裁剪
    }
}
