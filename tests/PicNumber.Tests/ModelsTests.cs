/*
 * Unit tests for the plain model types: the slider-to-factor mapping and Reset of ColorAdjPar, and
 * the operators, constructors and text form of PointD.
 */
using Common;
using Models;
using Xunit;

namespace PicNumber.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void ColorAdjPar_MapsSlidersAndResets()
        {
            // A new object starts at a factor of 1.0. The expected values show the two halves of
            // the slider are not symmetric: -50 gives 0.5 while +50 gives 3.5, and the ends stop
            // just short of 0 and 6.
            var p = new ColorAdjPar();
            Assert.Equal(1.0, p.GetUseContrast, 6);
            p.ContrastUi = -50; Assert.Equal(0.5, p.GetUseContrast, 6);
            p.ContrastUi = 50; Assert.Equal(3.5, p.GetUseContrast, 6);
            p.ContrastUi = -100; Assert.Equal(0.005, p.GetUseContrast, 6);
            p.ContrastUi = 100; Assert.Equal(5.995, p.GetUseContrast, 6);
            p.SaturationScaleUi = 50; Assert.Equal(3.0, p.GetUseSaturationScale, 6);
            p.SaturationScaleUi = -50; Assert.Equal(0.5, p.GetUseSaturationScale, 6);
            p.SaturationScaleUi = 100; Assert.Equal(4.995, p.GetUseSaturationScale, 6);

            p.Brightness = 20; p.CdmCyanRed = 5; p.IsCdKeepLight = false; p.Whites = 2; p.brightnessAdj = 9;
            p.kali = BlendOperation.Add; p.comboSelectIndex = 3; p.Hueration = 0.3; p.kaliFixed = 100; p.isCompositeAdj = true;
            p.Reset();
            var fresh = new ColorAdjPar();
            // Reset is judged against a fresh object by comparing every public property through
            // reflection, so anything not exposed as a property is not checked here.
            foreach (var prop in typeof(ColorAdjPar).GetProperties())
            {
                Assert.Equal(prop.GetValue(fresh), prop.GetValue(p));
            }
        }

        [Fact]
        public void PointD_ArithmeticIsElementWise()
        {
            var a = new PointD(6, 8);
            var b = new PointD(2, 4);
            Assert.Equal("{X=8,Y=12}", (a + b).ToString());
            Assert.Equal("{X=4,Y=4}", (a - b).ToString());
            Assert.Equal("{X=12,Y=32}", (a * b).ToString());
            Assert.Equal("{X=3,Y=2}", (a / b).ToString());
            Assert.Equal("{X=7,Y=9}", (a + 1).ToString());
            Assert.Equal("{X=-5,Y=-7}", (1 - a).ToString());
            Assert.Equal("{X=12,Y=16}", (2 * a).ToString());
            Assert.Equal("{X=4,Y=3}", (24 / a).ToString());
            // Changing the copy must leave a untouched, so the copy constructor yields an
            // independent value.
            var c = new PointD(a);
            c.X = 0;
            Assert.Equal(6, a.X);
            Assert.Equal(1.5, new PointD(new System.Drawing.PointF(1.5f, 2f)).X);
        }
    }
}
