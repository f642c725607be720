/*
 * Drives frmMain in process: each check builds the window as start-up would, points its parameter
 * file at a temp path, sets controls and invokes private handlers through reflection, then
 * inspects controls, written files and the static OpSetData. Get, Call and TempDir are internal so
 * that other test classes can reuse them. Every Fact takes its Skip reason from
 * OpenCvRuntime.Missing, and a non-null reason skips it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Common;
using Models;

using OpenCvSharp;

using Xunit;

using Size = System.Drawing.Size;

namespace PicNumber.Tests
{
    /// <summary>
    /// The main window's jobs through frmMain's own handlers; its members are private, so they are
    /// reached by reflection.
    /// </summary>
    public class FrmMainTests
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// GetField finds instance fields of any visibility declared on the runtime type; a
        /// misspelt name gives null, so GetValue throws NullReferenceException, and the wrong T
        /// throws InvalidCastException.
        /// </summary>
        internal static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);

        /// <summary>
        /// Takes whichever method GetMethods lists first with that name and argument count, so the
        /// argument types decide nothing; an exception inside the handler arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        internal static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

        internal static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pn" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The window as the start makes it: constructed, then loaded from the parameter file.</summary>
        private static frmMain NewForm(string parPath)
        {
            // Relative paths the window opens then resolve against the test binary folder rather
            // than wherever the runner started.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var f = new frmMain();
            // The path is replaced after construction and before the Load handler runs, so both
            // the load and the save on closing use the test's own file.
            f.GetType().GetField("DefaultParPath", All).SetValue(f, parPath);
            Call(f, "frmBathSizeNew_Load", f, EventArgs.Empty);
            return f;
        }

        private static string WritePhoto(string dir, string name, double angle = 0)
        {
            string path = Path.Combine(dir, name);
            // Written through GDI+ as a user's photo would be: OpenCV's own image codecs clash with
            // GDI+'s libjpeg and libtiff in one process.
            using (Mat m = OpenCvOpTests.DrawFace(angle))
            using (Bitmap bmp = OpenCvOp.FaceDetect.MatToBitmapDirect(m))
            {
                // Only a name ending in .tif is saved as TIFF; every other name is saved as JPEG.
                bmp.Save(path, name.EndsWith(".tif") ? System.Drawing.Imaging.ImageFormat.Tiff : System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            return path;
        }

        private static void List(frmMain f, params string[] paths)
        {
            var lv = Get<ListView>(f, "LvFileName");
            lv.Items.Clear();
            foreach (string p in paths)
            {
                // The empty second column is where the preview check later finds the detection
                // status.
                lv.Items.Add(new ListViewItem(new[] { p, "" }));
            }
        }

        /// <summary>Clicks the batch button and pumps the window's messages until it is enabled again.</summary>
        private static void RunBatch(frmMain f)
        {
            var btn = Get<Button>(f, "btnBathSave");
            Call(f, "btnBathSave_Click", btn, EventArgs.Empty);
            // Waits at most 1200 × 50 ms, about 60 seconds; if the button is still disabled by
            // then, the assert fails.
            for (int i = 0; i < 1200 && !btn.Enabled; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(btn.Enabled);
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void Start_NoDongleTitleDefaultsThenSavedValuesComeBack()
        {
            string dir = TempDir();
            string parPath = Path.Combine(dir, "ParSave.json");
            using (var f = NewForm(parPath))
            {
                Assert.Contains("无Dog版", f.Text);
                Assert.False(Get<GroupBox>(f, "groupBox5").Visible);
                Assert.Equal(25, Get<NumericUpDown>(f, "numCmW").Value);
                Get<TextBox>(f, "txtOutPath").Text = "D:/out/";
                Get<NumericUpDown>(f, "numCmW").Value = 33;
                Get<CheckBox>(f, "ckbTransparent").Checked = true;
                Get<kaliBarNew>(f, "kaliBarBrightness").Value = 20;
                Get<ComboBox>(f, "cmbOutputLayout").SelectedIndex = 3;
                List(f, "/x/a.jpg");
                // FormClosing is invoked with null event args, so this check passes only if the
                // handler never reads them; the handler writes the values set above to parPath.
                Call(f, "frmMain_FormClosing", f, null);
            }
            using (var f = NewForm(parPath))
            {
                Assert.Equal("D:/out/", Get<TextBox>(f, "txtOutPath").Text);
                Assert.Equal(33, Get<NumericUpDown>(f, "numCmW").Value);
                Assert.True(Get<CheckBox>(f, "ckbTransparent").Checked);
                Assert.Equal(20, Get<kaliBarNew>(f, "kaliBarBrightness").Value);
                // After the reload, the slider's value has also reached colorAdj, so loading feeds
                // the slider values into ColorAdjPar.
                Assert.Equal(20, Get<ColorAdjPar>(f, "colorAdj").Brightness);
                Assert.Equal(3, Get<ComboBox>(f, "cmbOutputLayout").SelectedIndex);
                Assert.Equal("/x/a.jpg", Get<ListView>(f, "LvFileName").Items[0].Text);
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void OutputPlace_ChecksThePathAndNamesEachMode()
        {
            string dir = TempDir();
            using (var f = NewForm(Path.Combine(dir, "p.json")))
            {
                var txtOutPath = Get<TextBox>(f, "txtOutPath");
                Get<TextBox>(f, "txtNameBefore").Text = "P";
                Get<TextBox>(f, "txtNameAfter").Text = "S";
                Get<RadioButton>(f, "rdoOutPathNew").Checked = true;
                txtOutPath.Text = "";
                // An empty path and the folder dir/new both give null, the empty one with the
                // warning in tslbStuInfor; the name containing a colon is created and a parameter
                // object is returned.
                Assert.Null(Call(f, "CheckAndGetOutPar"));
                Assert.Equal("警告:输出路径不允许为空！", Get<ToolStripStatusLabel>(f, "tslbStuInfor").Text);
                txtOutPath.Text = dir + "/new";
                Assert.Null(Call(f, "CheckAndGetOutPar"));
                txtOutPath.Text = dir + "/a:b";
                var par = (OutPathHelper)Call(f, "CheckAndGetOutPar");
                Assert.True(Directory.Exists(dir + "/a:b"));
                // OutPath2 is static, so it outlives the window and is checked after each call;
                // here it gains a trailing slash.
                Assert.Equal(dir + "/a:b/", OpSetData.OutPath2);

                // The name is prefix + main name + suffix + extension: P + x + S + .jpg; the last
                // two arguments are passed as null.
                var args = new object[] { "/src/x.jpg", par.BeforeName, par.AfterName, null, null };
                Assert.Equal("PxS.jpg", Call(f, "ParseNewname", args));
                Get<RadioButton>(f, "rdoOutPathSrcReName").Checked = true;
                Call(f, "CheckAndGetOutPar");
                Assert.Equal("", OpSetData.OutPath2);
                // Renaming beside the source clears OutPath2, and the source folder is put in
                // front; the overwrite case below gets the source path back without calling
                // CheckAndGetOutPar again, so ParseNewname reads the radio buttons itself.
                Assert.Equal("/src/PxS.jpg", Call(f, "ParseNewname", args));
                Get<RadioButton>(f, "rdoOutPathSrcWrite").Checked = true;
                Assert.Equal("/src/x.jpg", Call(f, "ParseNewname", args));
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void BatchSave_SavesEachPhotoAtTheWindowsSizeAndLogsTheMissingOne()
        {
            string dir = TempDir();
            // The output folder name contains a colon, and the missing file sits between two real
            // photos, so one bad entry must not stop the others.
            string outDir = Path.Combine(dir, "out:1");
            using (var f = NewForm(Path.Combine(dir, "p.json")))
            {
                Get<RadioButton>(f, "rdoOutPathNew").Checked = true;
                Get<TextBox>(f, "txtOutPath").Text = outDir;
                Get<TextBox>(f, "txtNameBefore").Text = "P";
                Get<ComboBox>(f, "cmbFileType").SelectedIndex = 1; // jpg
                List(f, WritePhoto(dir, "a.jpg"), Path.Combine(dir, "missing.jpg"), WritePhoto(dir, "b.tif", 10));
                RunBatch(f);

                foreach (string name in new[] { "Pa.jpg", "Pb.jpg" })
                {
                    using (var img = Image.FromFile(Path.Combine(outDir, name)))
                    {
                        // 295x413 at 300 dpi is 25 x 35 mm; both outputs share this size even
                        // though b.tif's face is drawn at 10 degrees.
                        Assert.Equal(new Size(295, 413), img.Size);
                        Assert.Equal(300f, img.HorizontalResolution, 0);
                    }
                    // Each source also gets a cut copy beside it, at the path GetCutPicAfterPath
                    // builds from the source path and the prefix.
                    Assert.True(File.Exists(PubFuncUrl.GetCutPicAfterPath(Path.Combine(dir, name.Substring(1)), "P", "")));
                }
                var wrong = Get<System.Collections.Generic.List<WrongInfor>>(f, "wrongList");
                Assert.Single(wrong);
                Assert.Equal("错误:文件不存在", wrong[0].wrongInfor);
                // Only the two photos land in outDir, since the cut copies are written in dir.
                Assert.Equal(2, Directory.GetFiles(outDir).Length);
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void Layout_SheetOfTheChosenLayout()
        {
            using (var f = NewForm(Path.Combine(TempDir(), "p.json")))
            using (var photo = new Bitmap(295, 413))
            {
                var res = new ImageResize { Dpi = 300 };
                var args = new object[] { photo, res, null };
                // With the default layout the same photo object comes back, not a copy.
                Assert.Same(photo, Call(f, "CreateLayoutImage", args));
                Get<ComboBox>(f, "cmbOutputLayout").SelectedIndex = 2;
                using (var sheet = (Image)Call(f, "CreateLayoutImage", args))
                {
                    // 5-inch sheet, 127 × 89 mm at 300 dpi
                    Assert.Equal(new Size(1500, 1051), sheet.Size);
                    // The third argument is an out parameter, so Invoke writes the sheet size back
                    // into args[2].
                    Assert.Equal(sheet.Size, args[2]);
                }
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void Compression_SavesJpgUnderTheLimitKeepingTheSheetsPixelsAndDpi()
        {
            string dir = TempDir();
            using (var f = NewForm(Path.Combine(dir, "p.json")))
            {
                Get<RadioButton>(f, "rdoOutPathSrcReName").Checked = true;
                Get<TextBox>(f, "txtNameBefore").Text = "R";
                Get<ComboBox>(f, "cmbOutputLayout").SelectedIndex = 2;
                Get<ComboBox>(f, "cmbCompression").SelectedIndex = 3; // 50KB
                string src = WritePhoto(dir, "c.tif");
                List(f, src);
                RunBatch(f);

                // Only JPEG has a quality to lower, so the .tif source gives .jpg files.
                foreach (string path in new[] { Path.Combine(dir, "Rc.jpg"), Path.Combine(dir, "Rc_cut.jpg") })
                {
                    // Each file must be non-empty and at most 51,200 bytes.
                    Assert.InRange(new FileInfo(path).Length, 1, 50 * 1024);
                    using (var img = Image.FromFile(path))
                    {
                        Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, img.RawFormat);
                        Assert.Equal(new Size(1500, 1051), img.Size);
                        Assert.Equal(300f, img.HorizontalResolution, 0);
                    }
                }
                // The source c.tif stays and nothing else matching *c* is written; ordinal order
                // puts R before c and '.' before '_'.
                Assert.Equal(new[] { "Rc.jpg", "Rc_cut.jpg", "c.tif" }, Directory.GetFiles(dir, "*c*").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void Preview_DetectsTifOnlyAndWritesTheStatus()
        {
            string dir = TempDir();
            using (var f = NewForm(Path.Combine(dir, "p.json")))
            {
                string jpg = WritePhoto(dir, "a.jpg");
                string tif = WritePhoto(dir, "a.tif", 8);
                List(f, jpg, tif);
                var lv = Get<ListView>(f, "LvFileName");
                // Reading Handle makes the ListView create its native window before any items are
                // selected.
                Assert.NotEqual(IntPtr.Zero, lv.Handle);
                lv.Items[0].Selected = true;
                // Selecting an item does not invoke the handler here, so it is called after each
                // change: the JPEG is only rejected with a status message, while the TIFF is
                // detected, cut and shown.
                Call(f, "LvFileName_SelectedIndexChanged", lv, EventArgs.Empty);
                Assert.Equal("当前仅支持.tif .dib格式图片", Get<ToolStripStatusLabel>(f, "tslbStuInfor").Text);
                lv.Items[0].Selected = false;
                lv.Items[1].Selected = true;
                Call(f, "LvFileName_SelectedIndexChanged", lv, EventArgs.Empty);
                // The detection status is written to the item's second column.
                Assert.Equal("人脸检测正常", lv.Items[1].SubItems[1].Text);
                Assert.NotNull(Get<GetImgResult>(f, "curCutResult"));
                Assert.NotNull(Get<PictureBox>(f, "pcbSrc").Image);
            }
        }

        [Fact(Skip = OpenCvRuntime.Missing)]
        public void ColourSliders_FeedColorAdjParInTheChosenToneRange()
        {
            using (var f = NewForm(Path.Combine(TempDir(), "p.json")))
            {
                // OnMouseDown is protected on Control, so it is fetched by reflection; with a
                // width of 200, x = 150, 50, 200 and 0 give 50, -50, 100 and -100.
                var press = typeof(Control).GetMethod("OnMouseDown", All);
                void Drag(string bar, int x)
                {
                    var b = Get<kaliBarNew>(f, bar);
                    b.Width = 200;
                    press.Invoke(b, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0) });
                }
                var adj = Get<ColorAdjPar>(f, "colorAdj");
                Drag("kaliBarBrightness", 150);
                Assert.Equal(50, adj.Brightness);
                Drag("kaliBarSaturationScale", 50);
                Assert.Equal(-50, adj.SaturationScaleUi);
                Drag("kaliBarCyanRed", 200);
                Assert.Equal(100, adj.CdmCyanRed);
                // With rdoCdh checked, the yellow-blue slider writes the Cdh value and leaves the
                // Cdm one at 0, so the radio button picks which tone range the colour sliders
                // feed.
                Get<RadioButton>(f, "rdoCdh").Checked = true;
                Drag("kaliBarYellowBlue", 0);
                Assert.Equal(-100, adj.CdhYellowBlue);
                Assert.Equal(0, adj.CdmYellowBlue);
            }
        }
    }
}
