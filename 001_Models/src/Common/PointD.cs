/*
 * Holds a 2D point in doubles, with component-wise operators that each return a new PointD and
 * leave their operands unchanged.
 */
using System.Drawing;
using System.Drawing.Text;
namespace Common
{
    public class PointD
    {
        public double X;
        public double Y;

        public PointD() { }
        /// <summary>
        /// Widens the PointF's float coordinates to double.
        /// </summary>
        public PointD(PointF pf)
        {
            X = pf.X;
            Y = pf.Y;
        }
        public PointD(double nx, double ny) { X = nx; Y = ny; }

        /// <summary>
        /// Copies the values, so the two points change independently.
        /// </summary>
        public PointD(PointD p) { X = p.X; Y = p.Y; }

        public static PointD operator +(PointD p1, PointD p2)
        {
            return new PointD(p1.X + p2.X, p1.Y + p2.Y);
        }
        /// <summary>
        /// The scalar applies to both coordinates: (1,2)+3 gives (4,5).
        /// </summary>
        public static PointD operator +(PointD p, double d) { return new PointD(p.X + d, p.Y + d); }

        public static PointD operator +(double d, PointD p) { return new PointD(d + p.X, d + p.Y); }

        public static PointD operator -(PointD p1, PointD p2) { return new PointD(p1.X - p2.X, p1.Y - p2.Y); }

        public static PointD operator -(PointD p, double d) { return new PointD(p.X - d, p.Y - d); }
        public static PointD operator -(double d, PointD p) { return new PointD(d - p.X, d - p.Y); }

        /// <summary>
        /// Works per coordinate, not as a dot product: (2,3)*(4,5) gives (8,15).
        /// </summary>
        public static PointD operator *(PointD p1, PointD p2) { return new PointD(p1.X * p2.X, p1.Y * p2.Y); }
        public static PointD operator *(PointD p, double d) { return new PointD(p.X * d, p.Y * d); }
        public static PointD operator *(double d, PointD p) { return new PointD(d * p.X, d * p.Y); }


        public static PointD operator /(PointD p1, PointD p2) { return new PointD(p1.X / p2.X, p1.Y / p2.Y); }

        public static PointD operator /(PointD p, double d) { return new PointD(p.X / d, p.Y / d); }
        /// <summary>
        /// Divides the scalar by each coordinate: 6/(2,3) gives (3,2); a zero coordinate yields
        /// infinity or NaN.
        /// </summary>
        public static PointD operator /(double d, PointD p) { return new PointD(d / p.X, d / p.Y); }
        /// <summary>
        /// Doubles are formatted with the current culture, e.g. "{X=1.5,Y=2}".
        /// </summary>
        public override string ToString() { return "{X=" + X + ",Y=" + Y + "}"; }
    }
}
