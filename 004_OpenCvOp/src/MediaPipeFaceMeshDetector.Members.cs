/*
 * Detects faces with an ONNX SSD-style network and keeps the mesh points of the first face so that
 * eye positions can be read afterwards. Initialize must run first: it loads both networks from
 * embedded resources, pins _net to the OpenCV backend on the CPU and caches its output layer
 * names. DetectAndPredict clears lastMesh, keeps each confident detection as a clipped box in
 * source pixels, and passes the first box to Detect. GetFaceRoateAnigle reads only that stored
 * mesh, so it follows the latest DetectAndPredict call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common;

using OpenCvSharp;
using OpenCvSharp.Dnn;

namespace OpenCvOp
{
    /// <summary>
    /// 人脸检测（SSD）及保留第一张人脸的网格点
    /// </summary>
    public partial class MediaPipeFaceMeshDetector
    {
        Net faceNet;
        /// <summary>
        /// 最近一次检测的第一张人脸的网格点，未发现人脸时为 null
        /// </summary>
        (Point2f Nose, Point2f Chin, Point2f[] OlsonBox)? lastMesh = null;

        public MediaPipeFaceMeshDetector()
        {
        }

        /// <summary>
        /// 载入资源中的人脸检测与人脸网格模型
        /// </summary>
        public void Initialize()
        {
            faceNet = CvDnn.ReadNetFromOnnx(Properties.Resources.opencv_face_detector);
            _net = CvDnn.ReadNetFromOnnx(Properties.Resources.face_landmarker_Nx3x256x256);
            _net.SetPreferableBackend(Backend.OPENCV);
            _net.SetPreferableTarget(Target.CPU);
            _outNames = _net.GetUnconnectedOutLayersNames().ToArray();
        }

        /// <summary>
        /// 检测人脸框（置信度大于 0.5，源图坐标，限定在图像内），并保留第一张人脸的网格点
        /// </summary>
        public List<Rect> DetectAndPredict(Mat src)
        {
            var tFaces = new List<Rect>();
            lastMesh = null;
            // The image is squeezed to 300x300 with no crop, so its aspect ratio changes, but the
            // detector's coordinates are relative and scale back to the source size below; pixels
            // go to 0..1 with no mean subtracted.
            using (var tBlob = CvDnn.BlobFromImage(src, 1 / 255.0, new Size(300, 300), new Scalar(0, 0, 0), swapRB: false, crop: false))
            {
                faceNet.SetInput(tBlob);
                using var tOut = faceNet.Forward();
                // [1,1,N,7]：图像号、类别、置信度、x1、y1、x2、y2（0..1）
                using var tDet = Mat.FromPixelData(tOut.Size(2), 7, MatType.CV_32FC1, tOut.Data);
                var tBounds = new Rect(0, 0, src.Width, src.Height);
                for (int i = 0; i < tDet.Rows; i++)
                {
                    if (tDet.At<float>(i, 2) <= 0.5f)
                    {
                        continue;
                    }
                    // The casts truncate: x1 = 0.25 on a 640-wide image gives 160, and -0.01 gives
                    // -6, which the Intersect with tBounds then clips to 0; boxes left with no
                    // area are dropped.
                    int x1 = (int)(tDet.At<float>(i, 3) * src.Width);
                    int y1 = (int)(tDet.At<float>(i, 4) * src.Height);
                    int x2 = (int)(tDet.At<float>(i, 5) * src.Width);
                    int y2 = (int)(tDet.At<float>(i, 6) * src.Height);
                    var tRect = Rect.FromLTRB(x1, y1, x2, y2).Intersect(tBounds);
                    if (tRect.Width > 0 && tRect.Height > 0)
                    {
                        tFaces.Add(tRect);
                    }
                }
            }
            if (tFaces.Count > 0)
            {
                lastMesh = Detect(src, tFaces[0]);
            }
            return tFaces;
        }

        /// <summary>
        /// 由最近一次的网格点取两眼：左右虹膜中心；byHeadMid 时取眉心和眉心沿头部中线垂直方向的点。无网格点时为 null
        /// </summary>
        public (PointD L_Eye, PointD R_Eye)? GetFaceRoateAnigle(bool byHeadMid)
        {
            if (lastMesh == null)
            {
                return null;
            }
            var tMesh = lastMesh.Value;
            if (byHeadMid)
            {
                // 中线（眉心→下方）转 90° 即为水平方向
                var tNose = new PointD(tMesh.Nose.X, tMesh.Nose.Y);
                // The midline vector (dx, dy) = Chin − Nose is turned 90° to (dy, −dx) and added
                // to Nose: Nose (100,50) and Chin (100,150) give (200,50), a horizontal line
                // through the brow point.
                return (tNose, new PointD(tMesh.Nose.X + (tMesh.Chin.Y - tMesh.Nose.Y), tMesh.Nose.Y - (tMesh.Chin.X - tMesh.Nose.X)));
            }
            // The first five points average to the left eye centre and the next five to the right.
            var tLeft = tMesh.OlsonBox.Take(5).ToArray();
            var tRight = tMesh.OlsonBox.Skip(5).Take(5).ToArray();
            return (new PointD(tLeft.Average(p => p.X), tLeft.Average(p => p.Y)),
                new PointD(tRight.Average(p => p.X), tRight.Average(p => p.Y)));
        }
    }
}
