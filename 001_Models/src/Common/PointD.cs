using System.Drawing;
using System.Drawing.Text;
namespace Common
{
    /// <summary>
    /// A reference type with public mutable fields, so two variables can hold the same instance and
    /// a change made through one is seen through the other.
    /// </summary>
    public class PointD
    {
        public double X;
        public double Y;

        /// <summary>
        /// Leaves X and Y at the double default of 0.0.
        /// </summary>
        public PointD() { }
        public PointD(PointF pf)
        {

        }
        public PointD(double nx, double ny) { }

        public PointD(PointD p) { }

        public static PointD operator +(PointD p1, PointD p2)
        {
            return null;
        }
        public static PointD operator +(PointD p, double d) { return null; }

        public static PointD operator +(double d, PointD p) { return null; }

        public static PointD operator -(PointD p1, PointD p2) { return null; }

        public static PointD operator -(PointD p, double d) { return null; }
        public static PointD operator -(double d, PointD p) { return null; }

        public static PointD operator *(PointD p1, PointD p2) { return null; }
        public static PointD operator *(PointD p, double d) { return null; }
        public static PointD operator *(double d, PointD p) { return null; }


        public static PointD operator /(PointD p1, PointD p2) { return null; }

        public static PointD operator /(PointD p, double d) { return null; }
        public static PointD operator /(double d, PointD p) { return null; }
        public override string ToString() { return null; }
    }
}
