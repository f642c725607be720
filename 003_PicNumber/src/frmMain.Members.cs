/*
 * Holds the main form's event wiring and image helpers for a tool that crops photos to a chosen
 * print size, recolours them and writes them out. Selecting a list item runs detection and
 * preview; switching to the manual tab restarts manual cropping from the current result. The
 * colour sliders, the preview and SetPicForManual all share colorAdj and curCutResult.
 * CheckAndGetImgResize turns the millimetre fields into a pixel size on the shared imageResize,
 * which the cropping, background, layout and compression helpers then read. CompressImg leaves its
 * chosen JPEG quality in the form's encoder fields for the later save.
 */
using Common;
using Models;
using OpenCvOp;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

namespace PicNumber
{
    public partial class frmMain
    {
        #region 字段
        /// <summary>
        /// 参数已加载，界面操作生效
        /// </summary>
        private bool isParActive = false;
        /// <summary>
        /// 预览后裁剪参数被手动修改
        /// </summary>
        private bool isPreviewCutParamsChanged = false;
        /// <summary>
        /// Output resolution in dots per inch, copied into imageResize by CheckAndGetImgResize and
        /// used for every millimetre-to-pixel conversion.
        /// </summary>
        private int dpi = 300;
        /// <summary>
        /// One colour setting shared by all slider handlers and previews, so a change on one slider
        /// keeps the values of the others.
        /// </summary>
        private ColorAdjPar colorAdj = new ColorAdjPar();
        /// <summary>
        /// Reused instance: CheckAndGetImgResize overwrites its fields and returns this same object
        /// on every call.
        /// </summary>
        private ImageResize imageResize = new ImageResize();
        #endregion

        #region 构造函数
        public frmMain()
        {
            InitializeComponent();
            // The parameter file is resolved next to the executable, not the working directory.
            DefaultParPath = Path.Combine(Application.StartupPath, "ParSave.json");
            // 加载人脸、关键点及分割模型
            string tInitRst = detect.InitCade(new outParStru());
            // InitCade reports success with an empty string; any other text is the failure reason
            // and is logged in red, which also records it in wrongList.
            if (tInitRst != "")
            {
                Infor("错误:模型加载失败," + tInitRst, Color.Red.ToArgb());
            }
            cmbDefaultSize.Items.AddRange(new ParaOp().ReadDefaultSizeList().ToArray());

            LvFileName.SelectedIndexChanged += LvFileName_SelectedIndexChanged;
            LvFileName.DragEnter += LvFileName_DragEnter;
            LvFileName.DragDrop += LvFileName_DragDrop;
            // The null-conditional call makes Stop a no-op when no batch token exists.
            btnStop.Click += (s, e) => batchCancellation?.Cancel();
            btnClear.Click += btnClear_Click;
            tsmiClearWrong.Click += (s, e) => { rtbLog.Clear(); wrongList.Clear(); };
            cmbOutputLayout.SelectedIndexChanged += (s, e) => layOutView1.LayoutType = cmbOutputLayout.SelectedIndex;
            // All seven sliders share one handler, which re-reads every slider rather than only
            // the one that moved.
            foreach (kaliBarNew tBar in new[] { kaliBarBrightness, kaliBarContrast, kaliBarHueDelta, kaliBarSaturationScale, kaliBarCyanRed, kaliBarMagentaGreen, kaliBarYellowBlue })
            {
                tBar.ValueChanged += kaliBar_ValueChanged;
            }
            tabSet.SelectedIndexChanged += tabSet_SelectedIndexChanged;
        }
        #endregion

        #region 列表操作
        private void LvFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips detection before parameters are loaded, during a batch run, and when the
            // change left nothing selected.
            if (!isParActive || isBatchProcessing || LvFileName.SelectedItems.Count == 0)
            {
                return;
            }
            try
            {
                DetectAndPreview(LvFileName.SelectedItems[0].Text, new Size(pcbSrc.Width, pcbSrc.Height));
                // 在裁剪页预览时，以新检测的图片开始手动裁剪
                tabSet_SelectedIndexChanged(tabSet, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ShowInfor("错误:预览失败" + ex.Message);
            }
        }

        private void LvFileName_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void LvFileName_DragDrop(object sender, DragEventArgs e)
        {
            // Non-file drops such as text give no string array and are ignored.
            if (!(e.Data.GetData(DataFormats.FileDrop) is string[] tFiles))
            {
                return;
            }
            // selDirList is refilled with only this drop's files, while the list view keeps
            // earlier items and appends the new ones.
            selDirList.Clear();
            loadDir(tFiles, selDirList);
            foreach (string sel in selDirList)
            {
                LvFileName.Items.Add(new ListViewItem(new string[] { sel, "" }));
            }
            lbCount.Text = "图片数: " + LvFileName.Items.Count;
            btnClear.Enabled = (LvFileName.Items.Count > 0);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            selDirList.Clear();
            LvFileName.Items.Clear();
            lbCount.Text = "图片数: 0";
            btnClear.Enabled = false;
        }
        #endregion

        #region 调色
        /// <summary>
        /// The seven slider values are copied into colorAdj, and the preview is redrawn only when a
        /// cut result exists.
        /// </summary>
        private void kaliBar_ValueChanged(object sender, EventArgs e)
        {
            colorAdj.Brightness = kaliBarBrightness.Value;
            colorAdj.ContrastUi = kaliBarContrast.Value;
            colorAdj.HueDelta = kaliBarHueDelta.Value;
            colorAdj.SaturationScaleUi = kaliBarSaturationScale.Value;
            // 色彩平衡写入当前选择的色调范围
            if (rdoCdl.Checked)
            {
                colorAdj.CdlCyanRed = kaliBarCyanRed.Value;
                colorAdj.CdlMagentaGreen = kaliBarMagentaGreen.Value;
                colorAdj.CdlYellowBlue = kaliBarYellowBlue.Value;
            }
            else if (rdoCdh.Checked)
            {
                colorAdj.CdhCyanRed = kaliBarCyanRed.Value;
                colorAdj.CdhMagentaGreen = kaliBarMagentaGreen.Value;
                colorAdj.CdhYellowBlue = kaliBarYellowBlue.Value;
            }
            else
            {
                colorAdj.CdmCyanRed = kaliBarCyanRed.Value;
                colorAdj.CdmMagentaGreen = kaliBarMagentaGreen.Value;
                colorAdj.CdmYellowBlue = kaliBarYellowBlue.Value;
            }
            if (isParActive && !isBatchProcessing && curCutResult != null)
            {
                Preview();
            }
        }
        #endregion

        #region 信息输出
        /// <summary>
        /// 输出一行日志，红色为错误并记入错误列表
        /// </summary>
        private void Infor(string infor, int argb = -16777216)
        {
            // Worker threads can log here; BeginInvoke queues the call on the UI thread without
            // waiting, because RichTextBox must only be touched on the thread that created it.
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => Infor(infor, argb)));
                return;
            }
            // Moving the caret to the end first makes SelectionColor colour only the appended
            // line.
            rtbLog.SelectionStart = rtbLog.TextLength;
            rtbLog.SelectionColor = Color.FromArgb(argb);
            rtbLog.AppendText(DateTime.Now.ToString("HH:mm:ss ") + infor + Environment.NewLine);
            rtbLog.ScrollToCaret();
            // Only an exact match with Color.Red counts as an error; the failing file is taken as
            // the selected list item, or empty when nothing is selected.
            if (argb == Color.Red.ToArgb())
            {
                isLastWrong = true;
                wrongList.Add(new WrongInfor() { wrongFileName = LvFileName.Items.Count > 0 && LvFileName.SelectedItems.Count > 0 ? LvFileName.SelectedItems[0].Text : "", wrongInfor = infor });
            }
        }
        #endregion

        #region 授权
        /// <summary>
        /// 查找加密狗，未找到返回空
        /// </summary>
        private string FindDbDog()
        {
            return mD8.d8Find();
        }
        #endregion

        #region 参数
        private Control GetCheckControlByName(Control parent, string name)
        {
            // Searches all nested child controls and returns the first match, or null, in which
            // case the caller changes nothing.
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        /// <summary>
        /// 把保存的值写回同名控件
        /// </summary>
        private void SetCheckControlValue(string name, object value)
        {
            Control rl = GetCheckControlByName(this, name);
            if (rl is CheckBox tCkb)
            {
                // The saved value must really be a bool; any other type makes the cast throw.
                tCkb.Checked = (bool)value;
            }
            else if (rl is NumericUpDown tNum)
            {
                // Clamped into the control's range because NumericUpDown.Value throws
                // ArgumentOutOfRangeException for values outside Minimum to Maximum; e.g. a saved
                // 500 on a control with Maximum 300 becomes 300.
                tNum.Value = Math.Min(tNum.Maximum, Math.Max(tNum.Minimum, Convert.ToDecimal(value)));
            }
            else if (rl is TextBox tTxt)
            {
                tTxt.Text = (string)value;
            }
        }

        private void cmbDefaultSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDefaultSize.SelectedIndex < 0)
            {
                return;
            }
            // 每项为“宽,高”
            string[] tWh = cmbDefaultSize.Text.Split(',');
            // "1024,768" resizes the form to 1024×768; text without a comma or with non-numbers
            // makes int.Parse or the index throw.
            this.Size = new Size(int.Parse(tWh[0]), int.Parse(tWh[1]));
        }

        private ImageResize CheckAndGetImgResize()
        {
            if (numCmW.Value <= 0 || numCmH.Value <= 0)
            {
                ShowInfor("警告:照片尺寸不能为0！");
                return null;
            }
            imageResize.Dpi = dpi;
            imageResize.IsTransparent = ckbTransparent.Checked;
            // The field values are treated as millimetres: /10 gives cm, /2.54 inches, ×dpi
            // pixels. Example at 300 dpi: 35 → 3.5 cm → 1.378 in → 413 px. Decimal parts of the
            // field are dropped by the inner int cast.
            imageResize.Size1 = new Size((int)((int)numCmW.Value / 10f / 2.54f * dpi), (int)((int)numCmH.Value / 10f / 2.54f * dpi));
            // 第0项不限制，其余为“数字KB”
            imageResize.MaxFileSize = cmbCompression.SelectedIndex <= 0 ? Int32.MinValue : int.Parse(new string(cmbCompression.Text.TakeWhile(char.IsDigit).ToArray()));
            return imageResize;
        }

        /// <summary>
        /// 按输出方式生成新文件名：覆盖源文件为源路径，输出到新路径为文件名，重命名为源目录加新文件名
        /// </summary>
        private string ParseNewname(string fileName, string before, string after, out string fileNamePre, out string fileNameNext)
        {
            OutPathHelper tHelper = new OutPathHelper();
            // Null prefix or suffix is treated as empty, so they can be concatenated safely.
            fileNamePre = before ?? "";
            fileNameNext = after ?? "";
            if (rdoOutPathSrcWrite.Checked)
            {
                return fileName;
            }
            // The prefix and suffix wrap the main name and the original extension is kept, e.g.
            // prefix "x_" and suffix "_1" give "x_" + main name + "_1" + extension.
            string tName = fileNamePre + tHelper.GetMainFileName(fileName) + fileNameNext + Path.GetExtension(fileName);
            return rdoOutPathNew.Checked ? tName : tHelper.GetPathByFullFileName(fileName) + tName;
        }

        private Size GetFixWidthAndFixHegihtByScale(Size size, float scale)
        {
            // Each side is truncated and kept at least 1 so a small scale never yields a
            // zero-sized bitmap; 413×531 at 0.5 gives 206×265.
            return new Size(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
        }

        /// <summary>
        /// 检测成功后启用辅助线位置调整
        /// </summary>
        private void UpHelpLineEnable()
        {
            tkbVPer.Enabled = true;
        }
        #endregion

        #region 图片处理
        /// <summary>
        /// 以裁剪区域中心取与输出尺寸同比例的区域（至少包含裁剪区域），缩放到输出尺寸，图外部分填白
        /// </summary>
        private Bitmap CalcSizeByPx(Bitmap src, CutRect rect, Size size, ImageResize imgResize, out Size resultSize)
        {
            // The crop box is widened or heightened to the output aspect ratio around its own
            // centre. Example: box 200×300, output 413×531 → ratio 0.778, tW = max(200, 233.3) =
            // 233.3, tH = 300.
            float tRate = (float)size.Width / size.Height;
            float tW = Math.Max(rect.W, rect.H * tRate);
            float tH = tW / tRate;
            RectangleF tSrcRect = new RectangleF(rect.X + rect.W / 2f - tW / 2f, rect.Y + rect.H / 2f - tH / 2f, tW, tH);
            Bitmap tBmp = new Bitmap(size.Width, size.Height);
            tBmp.SetResolution(imgResize.Dpi, imgResize.Dpi);
            using (Graphics g = Graphics.FromImage(tBmp))
            {
                // The white fill stays where the widened source rectangle runs past the image
                // edges.
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(src, new RectangleF(0, 0, size.Width, size.Height), tSrcRect, GraphicsUnit.Pixel);
            }
            resultSize = tBmp.Size;
            return tBmp;
        }

        private Bitmap CalcSizeByPx(Bitmap src, CutRect rect, Size size, ImageResize imgResize, bool isAutoAdjV)
        {
            return CalcSizeByPx(src, rect, size, imgResize, out _);
        }

        /// <summary>
        /// 按适配方法把图片放入指定尺寸，背景白色或透明
        /// </summary>
        private Bitmap UpSrcImgToCutImgSize(Bitmap src, Size size, bool isTransparent, Rectangle thumbRect, Func<Size, Size, Rectangle> fitRect)
        {
            // fitRect gets the source size and target size and returns where to draw; only
            // isTransparent picks the background colour.
            return SetImgBg(src, size, isTransparent ? Color.Transparent : Color.White, fitRect);
        }

        /// <summary>
        /// 在指定颜色的底上放置图片，无适配方法时拉伸铺满
        /// </summary>
        private Bitmap SetImgBg(Bitmap src, Size size, Color col, Func<Size, Size, Rectangle> fitRect)
        {
            Bitmap tBmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(tBmp))
            {
                g.Clear(col);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // A null fitRect stretches the image to the full target, ignoring aspect ratio.
                g.DrawImage(src, fitRect == null ? new Rectangle(Point.Empty, size) : fitRect(src.Size, size));
            }
            return tBmp;
        }

        /// <summary>
        /// 用分割网络找出背景，替换为背景颜色（透明时按透明背景合成）
        /// </summary>
        private Bitmap ReplaceBackGround(Bitmap img, GetImgResult imgResult, ImageResize imgResize)
        {
            // SetPubPar sets state on the shared detector, so it must run before ReplaceBg for
            // this call's colour and transparency to apply.
            Color tCol = ImageResize.ConvertHEXToRGB(imgResize.ColorStr);
            outParStru tPar = new outParStru();
            tPar.IsUseRepBg = true;
            tPar.replacePar = new ReplacePar() { ReType = 1, R = tCol.R, G = tCol.G, B = tCol.B, IsTransparent = imgResize.IsTransparent };
            detect.SetPubPar(tPar);
            using (Mat tSrc = FaceDetect.ToMat(img))
            using (Mat tBgr = tSrc.Channels() == 4 ? tSrc.CvtColor(ColorConversionCodes.BGRA2BGR) : tSrc.Clone())
            using (Mat tDst = detect.ReplaceBg(tBgr, imgResize.IsTransparent))
            {
                return FaceDetect.MatToBitmapDirect(tDst);
            }
        }

        /// <summary>
        /// 按排版类型生成输出图片：0单张原样返回，其余按layOutView的相纸和张数排版
        /// </summary>
        private Bitmap CreateLayoutImage(Image img, ImageResize imgResize, out Size resultSize)
        {
            // 每种排版：相纸宽高mm（5寸127×89，6寸152×102，8寸203×152），及各组（宽mm,高mm,张数）；1寸25×35，小2寸33×48，2寸35×49
            int tLayout = Math.Max(0, cmbOutputLayout.SelectedIndex);
            var tGroups = new List<(float W, float H, int Count)>();
            (float W, float H) tSheet = (127, 89);
            switch (tLayout)
            {
                case 1: tSheet = (89, 127); tGroups.Add((25, 35, 9)); break;
                case 2: tGroups.Add((25, 35, 8)); break;
                case 3: tSheet = (152, 102); tGroups.Add((25, 35, 10)); break;
                case 4: tSheet = (152, 102); tGroups.Add((33, 48, 8)); break;
                case 5: tSheet = (89, 127); tGroups.Add((35, 49, 4)); break;
                case 6: tSheet = (89, 127); tGroups.Add((35, 49, 2)); tGroups.Add((25, 35, 4)); break;
                case 7: tSheet = (203, 152); tGroups.Add((35, 49, 6)); tGroups.Add((25, 35, 10)); break;
                default:
                    // Single-image layout returns the caller's own object, not a copy, so it must
                    // not be disposed separately from the source.
                    resultSize = img.Size;
                    return (Bitmap)img;
            }
            // Pixels per millimetre; at 300 dpi this is 11.811, and the 2 mm gap is 23.6 px.
            float tMmPx = imgResize.Dpi / 25.4f;
            float tSheetW = tSheet.W * tMmPx;
            float tSheetH = tSheet.H * tMmPx;
            float tGap = 2 * tMmPx;
            // 逐行排列，排不下时整体缩小
            var tCards = new List<RectangleF>();
            float tScale = 1f;
            // Each pass lays cards left to right and wraps to a new row; if the last row ends
            // below the bottom margin, all cards shrink by 10% and the pass repeats. The loop
            // stops after 20 attempts and keeps the last pass's layout.
            for (int tTry = 0; tTry < 20; tTry++)
            {
                tCards.Clear();
                float x = tGap, y = tGap, tRowH = 0;
                foreach (var tGroup in tGroups)
                {
                    float w = tGroup.W * tMmPx * tScale, h = tGroup.H * tMmPx * tScale;
                    for (int n = 0; n < tGroup.Count; n++)
                    {
                        // The x > tGap test keeps at least one card per row, so a card wider than
                        // the sheet cannot cause endless wrapping.
                        if (x + w > tSheetW - tGap && x > tGap)
                        {
                            x = tGap;
                            y += tRowH + tGap;
                            tRowH = 0;
                        }
                        tCards.Add(new RectangleF(x, y, w, h));
                        x += w + tGap;
                        tRowH = Math.Max(tRowH, h);
                    }
                }
                // Example, layout 3 at 300 dpi: sheet 1795×1205 px, card 295×413 px; five cards
                // fit per row, and two rows end at 874 ≤ 1181, so scale 1 is kept.
                if (y + tRowH <= tSheetH - tGap)
                {
                    break;
                }
                tScale *= 0.9f;
            }
            Bitmap tSheetBmp = new Bitmap((int)tSheetW, (int)tSheetH);
            tSheetBmp.SetResolution(imgResize.Dpi, imgResize.Dpi);
            using (Graphics g = Graphics.FromImage(tSheetBmp))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                foreach (RectangleF tCard in tCards)
                {
                    g.DrawImage(img, tCard);
                    // The light grey outline marks each card's cutting edge.
                    g.DrawRectangle(Pens.LightGray, tCard.X, tCard.Y, tCard.Width, tCard.Height);
                }
            }
            resultSize = tSheetBmp.Size;
            return tSheetBmp;
        }

        /// <summary>
        /// 压缩图片使保存后的文件不超过maxKB：像素大小和DPI不变，以JPEG质量从高到低试存，
        /// 合适的质量留在myEncoderParameters中供保存时使用；最低质量仍超过时返回null
        /// </summary>
        private Image CompressImg(Image img, int dpi, int maxKB)
        {
            string tTmp = Path.Combine(Path.GetTempPath(), "PicNumber_compress.jpg");
            bool tIsOk = false;
            // Quality goes 100, 95, …, 5 and stops at the first that fits, so the encoder fields
            // keep the fitting quality; if none fit they are left at 5.
            for (long tQuality = 100; tQuality > 0 && !tIsOk; tQuality -= 5)
            {
                this.DisposeEncoderSettings();
                myEncoderParameter = new EncoderParameter(myEncoder, tQuality);
                myEncoderParameters = new EncoderParameters(1);
                myEncoderParameters.Param[0] = myEncoderParameter;
                // The trial file is written with the same encoder settings the final save will
                // use, so its length predicts the real file size.
                ImageExifMetadata.Save(img, tTmp, tTmp.LastIndexOf('.'), 4, dpi, false, myImageCodecInfo, myEncoderParameters);
                // The long cast keeps maxKB × 1024 from overflowing int for large limits.
                tIsOk = new FileInfo(tTmp).Length <= (long)maxKB * 1024;
            }
            File.Delete(tTmp);
            return tIsOk ? img : null;
        }
        #endregion

        #region 手动裁剪启动
        /// <summary>
        /// 切到裁剪页时，以检测后的图片开始手动裁剪
        /// </summary>
        private void tabSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing unless manual mode is active and a detection result exists.
            if (!IsManualActive || curCutResult == null)
            {
                return;
            }
            InitManualState(curCutResult.SrcImg);
            // manualSrcSmall is derived from manualSrc, so InitManualState must run first.
            manualSrcSmall = ImgProcHelper.ResizeByMinSide(manualSrc, 1000);
        }
        #endregion

        #region 手动裁剪
        /// <summary>
        /// 按预览中的框和旋转角度从原图裁剪，结果显示在结果框
        /// </summary>
        private GetImgResult SetPicForManual(Size size)
        {
            outParStru tPar = new outParStru();
            // 框（原图像素）在预览中相对预览中心的位置，即在按图中心旋转后的原图中相对图中心的位置
            float tScal = (float)preSize.Width / manualSrc.Width;
            // The frame height follows the width by a fixed ratio, so only manualFrameW sets the
            // crop size.
            float tW = manualFrameW, tH = manualFrameW * 0.70866144f;
            // The frame's preview offset from the picture-box centre is converted to source
            // pixels, then added to the top-left of a frame centred in the source. Example: source
            // 2000×1500, preview width 1000 (scale 0.5), box 1200×900, centre (700,450), width 800
            // → offset (200,0), cut at X 800, Y 466.5, size 800×566.9.
            RectangleF tCut = new RectangleF((manualCenter.X - pcbSrc.Width / 2f) / tScal + (manualSrc.Width - tW) / 2, (manualCenter.Y - pcbSrc.Height / 2f) / tScal + (manualSrc.Height - tH) / 2, tW, tH);
            tPar.finalSize = new OpenCvSharp.Size((int)tW, (int)tH);
            // 预览里正角为顺时针，OpenCV 正角为逆时针
            GetImgResult tRst = detect.GetImgByManualPar(manualSrc, tCut, -manualAngle, tPar, false);
            if (tRst.handleBmp != null)
            {
                curCutResult.CutBmp = tRst.handleBmp;
                // The colour settings are applied only to the displayed copy; CutBmp keeps the
                // unadjusted crop.
                rtbView2.SetImageWithRotate(ImageColorAdjTest.Adj(tRst.handleBmp, colorAdj), true, 0, true, true, true);
            }
            // The source size is recorded even when the crop produced no bitmap, in which case the
            // previous CutBmp stays.
            curCutResult.PreviewRotateBmpSrcSize = size;
            return curCutResult;
        }
        #endregion
    }

    /// <summary>
    /// 位图扩展方法
    /// </summary>
    internal static class BitmapExtension
    {
        /// <summary>
        /// 缩放到覆盖输出尺寸后居中裁剪；未给出输出宽高时用size1
        /// </summary>
        public static Bitmap CutCenter(this Bitmap bmp, Size size1, CutRect rect, int fixWidth, int fixHeight)
        {
            // A target size is used only when both of its sides are positive; otherwise size1 is
            // the target.
            Size tSize = (fixWidth > 0 && fixHeight > 0) ? new Size(fixWidth, fixHeight) : size1;
            // Returns the same object when no usable size is given or the sizes already match, so
            // the caller may hold one bitmap under two references.
            if (tSize.Width <= 0 || tSize.Height <= 0 || bmp.Size == tSize)
            {
                return bmp;
            }
            // The larger ratio makes the scaled image cover the target fully. Example: 400×600 to
            // 300×300 → scale 0.75 → 300×450, drawn at y = −75, trimming 75 px from top and
            // bottom.
            float tScale = Math.Max((float)tSize.Width / bmp.Width, (float)tSize.Height / bmp.Height);
            float tW = bmp.Width * tScale, tH = bmp.Height * tScale;
            Bitmap tBmp = new Bitmap(tSize.Width, tSize.Height);
            using (Graphics g = Graphics.FromImage(tBmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmp, (tSize.Width - tW) / 2f, (tSize.Height - tH) / 2f, tW, tH);
            }
            return tBmp;
        }
    }
}
