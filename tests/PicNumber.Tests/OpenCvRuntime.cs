namespace PicNumber.Tests
{
    /// <summary>
    /// The tests that load OpenCV's native runtime (an OpenCV object, or a frmMain whose FaceDetect loads it)
    /// carry [Fact(Skip = OpenCvRuntime.Missing)]: that runtime is served for linux-x64 only, so on any other
    /// process architecture (NO_OPENCV_RUNTIME, set by the build) they are skipped. A constant, so that no code of
    /// this assembly runs while xunit discovers the tests.
    /// </summary>
    internal static class OpenCvRuntime
    {
#if NO_OPENCV_RUNTIME
        public const string Missing = "OpenCvSharp's native runtime is served for linux-x64 only";
#else
        public const string Missing = null;
#endif
    }
}
