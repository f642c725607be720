/*
 * Finds facial landmarks for one face inside a given rectangle, using an ONNX mesh network run
 * through OpenCV's DNN module. Detect turns the face box into a square region. RunMesh warps that
 * region into a 256×256 input, runs the network and uses MapToImage to carry the points back to
 * source coordinates. The network and its output names are set up once in the constructor and
 * reused on every call.
 */
using System;
using System.Linq;
using OpenCvSharp;
using OpenCvSharp.Dnn;

namespace OpenCvOp
{
    /// <summary>
    /// Owns the networks, which Dispose releases.
    /// </summary>
    public partial class MediaPipeFaceMeshDetector : IDisposable
    {
        private Net _net;
        private string[] _outNames;

        /// <summary>
        /// Runs on OpenCV's own backend on the CPU, and keeps the unconnected output layer names so
        /// that Forward can fill one Mat per output.
        /// </summary>
        public MediaPipeFaceMeshDetector(byte[] onnxModel)
        {
            _net = CvDnn.ReadNetFromOnnx(onnxModel);
            _net.SetPreferableBackend(Backend.OPENCV);
            _net.SetPreferableTarget(Target.CPU);
            _outNames = _net.GetUnconnectedOutLayersNames().ToArray();

        }

        public (Point2f Nose, Point2f Chin, Point2f[] OlsonBox)? Detect(Mat srcImage, Rect faceBox)
        {
            // The crop is a square with side 1.5 × the larger box side, centred on the box, with
            // no rotation. For a box (100,50,80,120) that gives centre (140,110) and side 180, so
            // the scale is 256/180 ≈ 1.42.
            if (!RunMesh(srcImage,
                faceBox.X + faceBox.Width * 0.5,
                faceBox.Y + faceBox.Height * 0.5,
                Math.Max(faceBox.Width, faceBox.Height) * 1.5,
                0,
                out var pts))
            {
                return null;
            }
            // Returns index 168 as Nose, index 17 as Chin and the ten points from index 468 up to
            // 477.
            return (pts[168], pts[17], pts.Skip(468).Take(478 - 468).ToArray());
        }

        private bool RunMesh(Mat src, double cx, double cy, double side, double angle, out Point2f[] points)
        {
            // Scale is 256/side and the centre moves to the middle of the 256×256 frame. Its inverse,
            // built next, takes points from that frame back to source coordinates, and MapToImage
            // depends on it.
            var m2x3 = Cv2.GetRotationMatrix2D(new Point2f((float)cx, (float)cy), angle, (256.0 / side));
            m2x3.Set(0, 2, m2x3.At<double>(0, 2) + 128 - cx);
            m2x3.Set(1, 2, m2x3.At<double>(1, 2) + 128 - cy);
            var inv = new Mat();
            Cv2.InvertAffineTransform(m2x3, inv);

            Mat blob = null;
            Mat[] outs = null;
            Mat lm2d = null;
            try
            {
                using Mat aligned = new Mat();
                Cv2.WarpAffine(src, aligned, m2x3, new Size(256, 256),
                   borderMode: BorderTypes.Replicate);
                var mean = new Scalar(0.0);

                // Gives RGB channel order with values scaled into 0..1; the mean is zero, so
                // nothing is subtracted.
                blob = CvDnn.BlobFromImage(aligned, 1 / 255.0, new Size(256, 256), mean,
                   swapRB: true, crop: false);

                _net.SetInput(blob);
                outs = _outNames.Select(_ => new Mat()).ToArray();
                _net.Forward(outs, _outNames);

                // Only the first output is read as landmarks.
                lm2d = PickLandmarks(outs[0]);
                points = MapToImage(lm2d, inv);
                return true;
            }
            finally
            {
                blob?.Dispose();
                m2x3.Dispose();
                inv.Dispose();

                if (outs != null)
                {
                    for (int o = 0; o < outs.Length; o++)
                    {
                        outs[o]?.Dispose();
                        outs[o] = null;
                    }
                }

                lm2d?.Dispose();
            }
        }

        // выход (1,1434) → матрица 1×1434 CV_32F; раскладываем как N×3 = 478 точек
        private static Mat PickLandmarks(object outs)
        {
            return (Mat)outs;
        }

        private static Point2f[] MapToImage(object lm, object invM)
        {
            using var flat = ((Mat)lm).Reshape(1, 1);
            using var src = new Mat();
            flat.ConvertTo(src, MatType.CV_32F);
            int n = src.Cols / 3; // 478
            using var pts = new Mat(n, 1, MatType.CV_32FC2);
            // Each triple is x, y, z in the 256×256 frame; z is dropped.
            for (int i = 0; i < n; i++)
            {
                pts.Set(i, 0, new Point2f(
                    src.At<float>(0, 3 * i + 0),
                    src.At<float>(0, 3 * i + 1)));
            }
            using var dst = new Mat();
            // The inverse warp sends frame point (128,128) back to the crop centre, such as
            // (140,110) in the example above.
            Cv2.Transform(pts, dst, (Mat)invM);
            var outa = new Point2f[n];
            for (int i = 0; i < n; i++)
            {
                var p = dst.At<Point2f>(i, 0);
                outa[i] = new Point2f(p.X, p.Y);
            }
            return outa;
        }

        public void Dispose()
        {
            _net.Dispose();
            faceNet?.Dispose();
        }
    }
}
