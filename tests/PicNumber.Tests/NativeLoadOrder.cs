using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

// The windows and the native libraries are not shared across threads: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace PicNumber.Tests
{
    /// <summary>
    /// Loads Windows Forms (with visual styles, as Program.Main) and GDI+'s JPEG codec before
    /// OpenCV, in the order the program itself loads them: libOpenCvSharpExtern carries its own libjpeg and GTK 3, which otherwise take
    /// the place of GDI+'s libjpeg and clash with Windows Forms' GTK 2 in the one test process.
    /// </summary>
    internal static class NativeLoadOrder
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Application.EnableVisualStyles();
            using (var tForm = new Form())
            {
                tForm.CreateControl();
            }
            using (var tBmp = new Bitmap(2, 2))
            using (var tStream = new MemoryStream())
            {
                tBmp.Save(tStream, ImageFormat.Jpeg);
                tStream.Position = 0;
                Image.FromStream(tStream).Dispose();
            }
        }
    }
}
