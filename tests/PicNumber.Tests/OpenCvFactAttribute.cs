using System.Runtime.InteropServices;

using Xunit;

namespace PicNumber.Tests
{
    /// <summary>
    /// A test that loads OpenCV's native runtime (an OpenCV object, or a frmMain whose FaceDetect loads it):
    /// that runtime is served for linux-x64 only, so on any other process architecture the test is skipped.
    /// </summary>
    public sealed class OpenCvFactAttribute : FactAttribute
    {
        public OpenCvFactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "OpenCvSharp's native runtime is served for linux-x64 only, not for " + RuntimeInformation.ProcessArchitecture;
        }
    }
}
