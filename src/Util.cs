using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace SAS
{
    /// <summary>
    /// Utility functions that are used by multiple classes.
    /// </summary>
    internal class Util
    {
        /// <summary>
        /// A one-unit step from a segment's midpoint, used by GetTestPoint to probe one side of the
        /// line.
        /// </summary>
        protected const int TEST_REGION_OFFSET = 1;
        protected enum AdjacentEnum { Left, Right, Top, Bottom }

        /// <summary>
        /// The error log full path
        /// </summary>
        protected static string errorLogFullPath = Path.Combine(Constants.SAS_PATH, "SASError.log");

        /// <summary>
        /// Converts millimeters to pixels.
        /// </summary>
        /// <param name="mm">The mm.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static int MMToPixel(float mm, float dpi, float scale)
        {
            // The value is millimetres over 25.4 (inches), times dpi and scale, with halves
            // rounded away from zero. 10 mm at 96 dpi and scale 1 is 37.795, which gives 38.
            return (int)Math.Round(mm * scale * dpi / 25.4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Converts millimeters to pixels with a float.
        /// </summary>
        /// <param name="mm">The mm.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static double MMToPixelF(float mm, float dpi, float scale)
        {
            return mm * scale * dpi / 25.4;
        }

        /// <summary>
        /// Converts a millimeters rectangle to a pixels rectangle.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static Rectangle MMToPixel(RectangleF r, float dpi, float scale)
        {
            // Each field is converted and rounded on its own, so Right can differ by a pixel from
            // converting Left + Width.
            return new Rectangle(
                MMToPixel(r.Left, dpi, scale),
                MMToPixel(r.Top, dpi, scale),
                MMToPixel(r.Width, dpi, scale),
                MMToPixel(r.Height, dpi, scale));
        }

        /// <summary>
        /// Converts pixels to millimeters.
        /// </summary>
        /// <param name="pixels">The pixels.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static float PixelToMM(double pixels, double dpi, double scale)
        {
            return PixelToMM((float)pixels, (float)dpi, (float)scale);
        }

        /// <summary>
        /// Converts pixels to millimeters.
        /// </summary>
        /// <param name="pixels">The pixels.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static float PixelToMM(float pixels, float dpi, float scale = 1)
        {
            // This is the inverse of MMToPixelF: 96 pixels at 96 dpi and scale 1 is 25.4 mm. A
            // zero dpi or scale gives infinity or NaN rather than an exception.
            return (float)(pixels * 25.4 / (dpi * scale));
        }

        /// <summary>
        /// Converts a pixels rectangle to a millimeters rectangle.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static RectangleF PixelToMM(RectangleF r, float dpi, float scale)
        {
            return new RectangleF(
                PixelToMM(r.Left, dpi, scale),
                PixelToMM(r.Top, dpi, scale),
                PixelToMM(r.Width, dpi, scale),
                PixelToMM(r.Height, dpi, scale));
        }

        /// <summary>
        /// Converts a pixels point to a millimeters point.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <param name="dpi">The dpi.</param>
        /// <param name="scale">The scale.</param>
        /// <returns></returns>
        public static PointF PixelToMM(PointF p, float dpi, float scale)
        {
            return new PointF(PixelToMM(p.X, dpi, scale), PixelToMM(p.Y, dpi, scale));
        }

        /// <summary>
        /// Converts millimeters to inch.
        /// </summary>
        /// <param name="mm">The mm.</param>
        /// <returns></returns>
        public static float MMToInch(float mm)
        {
            return mm / 25.4f;
        }

        /// <summary>
        /// Converts inch to millimeters.
        /// </summary>
        /// <param name="inch">The inch.</param>
        /// <returns></returns>
        public static float InchToMM(float inch)
        {
            return inch * 25.4f;
        }

        /// <summary>
        /// Converts millimeters to hundreds of inch.
        /// </summary>
        /// <param name="mm">The mm.</param>
        /// <returns></returns>
        public static int MMToHundredsOfInch(float mm)
        {
            // At 100 dpi a pixel is one hundredth of an inch. 210 mm gives 826.77, rounded to 827.
            return Util.MMToPixel(mm, 100, 1);
        }

        /// <summary>
        /// Converts hundreds of inch to millimeters.
        /// </summary>
        /// <param name="hundredsOfInch">The hundreds of inch.</param>
        /// <returns></returns>
        public static float HundredsOfInchToMM(int hundredsOfInch)
        {
            // The result is rounded to one decimal. 827 gives 210.058, returned as 210.1.
            return (float)Math.Round(Util.PixelToMM(hundredsOfInch, 100, 1), 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Mono workaround: Mono's NumericUpDown takes the first edit after it wrote a text equal
        /// to the one shown (e.g. "3" parsed and written back as "3") for its own, so a typed "4"
        /// then keeps the value 3. The typed text is read into the value here, before it is used.
        /// </summary>
        public static void TakeTypedValue(NumericUpDown nu)
        {
            decimal number;
            // Text that does not parse leaves Value as it is.
            if (decimal.TryParse(nu.Text, out number))
            {
                // The value is rounded to DecimalPlaces and clamped, since setting Value outside
                // Minimum..Maximum throws ArgumentOutOfRangeException.
                nu.Value = Math.Max(nu.Minimum, Math.Min(nu.Maximum, Math.Round(number, nu.DecimalPlaces)));
            }
        }

        /// <summary>
        /// Calculates boundaries of a rectangle list.
        /// </summary>
        /// <param name="rectFList">The rect f list.</param>
        /// <returns></returns>
        public static RectangleF GetBounds(List<RectangleF> rectFList)
        {
            // The list must hold at least one rectangle, because Min and Max throw
            // InvalidOperationException on an empty one.
            float maxLeft = rectFList.Min(s => s.Left);
            float minTop = rectFList.Min(s => s.Top);
            float maxRight = rectFList.Max(s => s.Right);
            float maxBottom = rectFList.Max(s => s.Bottom);
            return new RectangleF(maxLeft, minTop, maxRight - maxLeft, maxBottom - minTop);
        }

        /// <summary>
        /// Finds the distance from a point to a line.
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineC">The line C.</param>
        /// <param name="pointB">The point B.</param>
        /// <returns></returns>
        public static double DistancePointToLine(PointF lineA, PointF lineC, PointF pointB)
        {
            PointF lacVec = new PointF(lineC.X - lineA.X, lineC.Y - lineA.Y);
            PointF labVec = new PointF(pointB.X - lineA.X, pointB.Y - lineA.Y);
            // theta is the angle from AC to AB, so the result is signed. Its sign tells which side
            // of the line B lies on, and it is 0 on the line. The line is infinite, not the
            // segment AC.
            double theta = Math.Atan2(labVec.Y, labVec.X) - Math.Atan2(lacVec.Y, lacVec.X);
            double labMag = Math.Sqrt(labVec.X * labVec.X + labVec.Y * labVec.Y);
            // Example: A (0,0), C (10,0), B (3,4). sin(atan2(4,3)) is 0.8 and |AB| is 5, so the
            // distance is 4.
            return Math.Sin(theta) * labMag;
        }

        /// <summary>
        /// Finds the distance from a point to a point.
        /// </summary>
        /// <param name="pointA">The point A.</param>
        /// <param name="pointB">The point B.</param>
        /// <returns></returns>
        public static double DistancePointToPoint(PointF pointA, PointF pointB)
        {
            return Math.Sqrt((pointA.X - pointB.X) * (pointA.X - pointB.X) + (pointA.Y - pointB.Y) * (pointA.Y - pointB.Y));
        }

        /// <summary>
        /// Given form is y = ax + b
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="a">The result a. Null if a is 'infinite'.</param>
        /// <param name="b">The result b.</param>
        public static void Y_is_AX_plus_B(PointF p1, PointF p2, out float? a, out float b)
        {
            a = null;

            // An equal X, including p1 equal to p2, is treated as a vertical line. Then a stays
            // null and b carries that X instead of an intercept.
            if (p1.X != p2.X)
            {
                a = (p2.Y - p1.Y) / (p2.X - p1.X);
                b = p1.Y - a.Value * p1.X;
            }
            else
            {
                b = p1.X;
            }
        }

        /// <summary>
        /// Given form is A*X + B*Y = C
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="A">From the form A*x + B*y = C</param>
        /// <param name="B">From the form A*x + B*y = C</param>
        /// <param name="C">From the form A*x + B*y = C</param>
        protected static void AX_plus_BY_is_C(PointF p1, PointF p2, out float A, out float B, out float C)
        {
            A = p2.Y - p1.Y;
            B = p1.X - p2.X;
            // A is dy and B is -dx. For (0,0) to (2,2) that is A 2, B -2, C 0.
            C = A * p1.X + B * p1.Y;
        }

        /// <summary>
        /// Finds the intersection point for two lines.
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="p3">The p3.</param>
        /// <param name="p4">The p4.</param>
        /// <param name="p5">The intersection point.</param>
        /// <returns></returns>
        /// <see>http://www.vb-helper.com/HowTo/LineIntersection.html</see>
        public static bool LinesIntersectionPoint(PointF p1, PointF p2, PointF p3, PointF p4, out PointF p5)
        {
            // Get A,B,C for each line
            float A1;
            float B1;
            float C1;
            AX_plus_BY_is_C(p1, p2, out A1, out B1, out C1);
            float A2;
            float B2;
            float C2;
            AX_plus_BY_is_C(p3, p4, out A2, out B2, out C2);

            // Find the denominator
            var denominator = A1 * B2 - A2 * B1;
            // Zero means parallel or identical lines, and p5 is then (0,0) and not a result.
            // Otherwise Cramer's rule applies: (0,0)-(2,2) with (0,2)-(2,0) gives denominator -8
            // and point (1,1), which may lie outside both segments.
            if (denominator == 0)
            {
                p5 = Point.Empty;
                return false;
            }

            // Find the intersection point
            p5 = new PointF((B2 * C1 - B1 * C2) / denominator, (A1 * C2 - A2 * C1) / denominator);
            return true;
        }

        /// <summary>
        /// Finds the intersection point for two lines.
        /// </summary>
        /// <param name="a1">The a1.</param>
        /// <param name="b1">The b1.</param>
        /// <param name="a2">The a2.</param>
        /// <param name="b2">The b2.</param>
        /// <param name="p5">The intersection point.</param>
        /// <returns></returns>
        /// <see>http://www.vb-helper.com/HowTo/LineIntersection.html</see>
        public static bool LinesIntersectionPoint(float? a1, float b1, float? a2, float b2, out PointF p5)
        {
            // Any two distinct points define the line, so x 0 and x 20 are used. For a vertical
            // line they become Y values at X = b.
            PointF p1 = CreatePointOnLine(a1, b1, 0);
            PointF p2 = CreatePointOnLine(a1, b1, 20);
            PointF p3 = CreatePointOnLine(a2, b2, 0);
            PointF p4 = CreatePointOnLine(a2, b2, 20);
            return LinesIntersectionPoint(p1, p2, p3, p4, out p5);
        }

        /// <summary>
        /// Creates a point on line given by a and b
        /// a null means the x is 'infinite'.
        /// </summary>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="x">The x.</param>
        /// <returns></returns>
        protected static PointF CreatePointOnLine(float? a, float b, int x)
        {
            if (a == null)
            {
                // For a vertical line, b is its X and the x argument is used as Y.
                return new PointF(b, x);
            }
            else
            {
                return new PointF(x, (float)a * x + b);
            }
        }

        /// <summary>
        /// Gets a point that is used for testing purposes.
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="a">a</param>
        /// <returns></returns>
        protected static PointF GetTestPoint(PointF p1, PointF p2, float? a)
        {
            // The midpoint is moved one unit: in X, toward -X for vertical or falling lines and +X
            // for rising ones; in Y, toward +Y for horizontal lines and -Y otherwise. The point
            // therefore never lies on the line.
            return new PointF(
                (p1.X + p2.X) / 2 + (a == null ? -TEST_REGION_OFFSET : (a < 0 ? -TEST_REGION_OFFSET : (a == 0 ? 0 : TEST_REGION_OFFSET))),
                (p1.Y + p2.Y) / 2 + (a == null ? 0 : (a == 0 ? TEST_REGION_OFFSET : -TEST_REGION_OFFSET)));
        }

        /// <summary>
        /// Calcultes a parallel line of a line given by p1 and p2 and with a given margin.
        /// </summary>
        /// <param name="rgn">The RGN.</param>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="margin">The margin.</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        public static void GetParallelLine(Region rgn, PointF p1, PointF p2, float margin, out float? a, out float b)
        {
            float b1;
            Y_is_AX_plus_B(p1, p2, out a, out b1);

            PointF testPoint = GetTestPoint(p1, p2, a);
            // The shift goes toward the test point's side when that point is inside rgn, and to
            // the other side otherwise. The new line thus lies margin into the side where rgn was
            // found.
            var mrg = rgn.IsVisible(testPoint) ? margin : -margin;

            // Check special cases first.
            if (a == null)
            {
                // For a vertical line the test point is at -X, so subtracting moves toward it.
                b = p1.X - mrg;
            }
            else if (a == 0)
            {
                // For a horizontal line the test point is at +Y, so adding moves toward it.
                b = b1 + mrg;
            }
            else
            {
                var bp = -b1 / (float)a;
                // sin(atan a) times the x-intercept equals -b1 / sqrt(1 + a²), the signed distance
                // of the line from the origin.
                var alfa = (float)Math.Sin((float)Math.Atan2((float)a, 1)) * bp;
                var alfa2 = alfa + mrg;
                // Both branches equal b1 - mrg·sqrt(1 + a²), a perpendicular move of mrg toward
                // -Y, the test point's side. The second branch covers a line through the origin,
                // where alfa is 0. Example: a 1, b1 2, mrg 1 gives 0.586.
                b = alfa != 0 ? b1 * (alfa2 / alfa) : -mrg * (float)Math.Sqrt(1 + (float)a * (float)a);
            }
        }

        /// <summary>
        /// Makes the grayscale.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        public static Bitmap MakeGrayscale(Image image)
        {
            var dpiX = image.HorizontalResolution;
            var dpiY = image.VerticalResolution;
            // MakeGrayscale(Bitmap) builds its result from width and height only, so the source
            // resolution is set back on it here.
            var ret = MakeGrayscale(new Bitmap(image));
            ret.SetResolution(dpiX, dpiY);
            return ret;
        }

        /// <summary>
        /// Makes the grayscale.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <returns></returns>
        public static Bitmap MakeGrayscale(Bitmap original)
        {
            // Make a grayscale version of the chosen image.
            var newBitmap = new Bitmap(original.Width, original.Height);
            var g = Graphics.FromImage(newBitmap);
            // Each output R, G and B is 0.3 R + 0.59 G + 0.11 B of the source. The weights sum to
            // 1, so white stays white, and alpha passes through unchanged.
            var colorMatrix =
                new ColorMatrix(
                new float[][] // RGBA
                {
                        new[] { .3f, .3f, .3f, 0, 0 }, // r
                        new[] { .59f, .59f, .59f, 0, 0 }, // g
                        new[] { .11f, .11f, .11f, 0, 0 }, // b
                        new[] { 0f, 0f, 0f, 1f, 0f }, // a
                        new[] { 0f, 0f, 0f, 0f, 1f }, // temp
                });
            var attributes = new ImageAttributes();
            attributes.SetColorMatrix(colorMatrix);
            // Drawn at the same size through the attributes, so the pixels map one to one.
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
            g.Dispose();
            return newBitmap;
        }

        /// <summary>
        /// Determines whether the object specified is serializable.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool IsSerializable(object obj)
        {
            System.IO.MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();

            try
            {
                // Any exception, not only a non-serializable type, returns false.
                formatter.Serialize(stream, obj);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the given exception to log.
        /// </summary>
        /// <param name="ex">The ex.</param>
        public static void WriteToLog(Exception ex)
        {
            Stream stream = null;

            try
            {
                // Append creates the file when it is missing and writes at its end otherwise.
                stream = File.Open(errorLogFullPath, FileMode.Append);
                StreamWriter writer = new StreamWriter(stream) { AutoFlush = true };
                // Each entry is a local timestamp with milliseconds, the message, the stack trace
                // and a blank line.
                writer.WriteLine(string.Format("{0:yyyy/MM/dd HH:mm:ss.fff}: {1}", DateTime.Now, ex.Message) + "\r\n" + ex.StackTrace + "\r\n");
                writer.Close();
                return;
            }
            catch
            {
                // Logging failures are swallowed, so reporting an error never raises a new one.
                return;
            }
            finally
            {
                if (stream != null)
                {
                    // This also runs when the writer fails before Close, so the file is not left
                    // open.
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Tries to parse a float.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="attr">The attribute.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ci">The culture info.</param>
        /// <returns></returns>
        public static float TryParseFloat(XmlReader reader, string attr, float defaultValue, CultureInfo ci)
        {
            float result = 0;
            // A missing attribute reads as null, which fails to parse, so defaultValue is
            // returned. ci decides the decimal and group separators.
            return float.TryParse(reader[attr], NumberStyles.Any, ci, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Tries to parse a int.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="attr">The attribute.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ci">The culture info.</param>
        /// <returns></returns>
        public static int TryParseInt(XmlReader reader, string attr, int defaultValue, CultureInfo ci)
        {
            int result = 0;
            // A missing or unparsable attribute gives defaultValue, as in TryParseFloat.
            return int.TryParse(reader[attr], NumberStyles.Any, ci, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Tries to parse a bool.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="attr">The attr.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public static bool TryParseBool(XmlReader reader, string attr, bool defaultValue)
        {
            bool result = true;
            // Only "true" or "false", in any case, parse; values such as "1" or "yes" give
            // defaultValue.
            return bool.TryParse(reader[attr], out result) ? result : defaultValue;
        }

        /// <summary>
        /// Tries to parse a DateTime.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="attr">The attr.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="ci">The ci.</param>
        /// <returns></returns>
        public static DateTime? TryParseDateTime(XmlReader reader, string attr, DateTime? defaultValue, CultureInfo ci)
        {
            DateTime result = DateTime.MinValue;
            // A missing or unparsable value gives defaultValue, which may be null.
            return DateTime.TryParse(reader[attr], ci, DateTimeStyles.None, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Converts an angle to radians.
        /// </summary>
        /// <param name="a">The angle a.</param>
        /// <returns></returns>
        public static double AngleToRad(float a)
        {
            // 90 gives π/2, about 1.5708.
            return (a / 360) * (2 * Math.PI);
        }

        /// <summary>
        /// Check if the name, email, key given by the user corresponds to a valid one
        /// based on the algorithm used by KeyGen application to create them.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="email">The email.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static bool CheckLicenseKey(string name, string email, string key)
        {
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(key))
            {
                // Lower-case o, i and l are read as 0, 1 and 1 before comparing.
                string test = key.Replace("o", "0").Replace("i", "1").Replace("l", "1");

                SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
                // Name and email are trimmed and joined by a comma before hashing, so surrounding
                // spaces do not matter.
                byte[] inputBytes = Encoding.UTF8.GetBytes(string.Format("{0},{1}", name.Trim(), email.Trim()));
                byte[] hash = sha.ComputeHash(inputBytes);
                // The hash is written as 40 upper-case hex digits and compared without regard to
                // case.
                return BitConverter.ToString(hash).Replace("-", "").ToUpper() == test.ToUpper();
            }

            return false;
        }

        /// <summary>
        /// Compares two RectangleF up-down.
        /// </summary>
        /// <param name="r1">The r1.</param>
        /// <param name="r2">The r2.</param>
        /// <returns></returns>
        public static int UpDown(RectangleF r1, RectangleF r2)
        {
            // Order is top ascending, then left ascending, then the wider first. The result is 0
            // only when Top, Left and Width are all equal.
            if (r1.Top < r2.Top)
            {
                return -1;
            }

            if (r1.Top > r2.Top)
            {
                return 1;
            }

            if (r1.Left < r2.Left)
            {
                return -1;
            }

            if (r1.Left > r2.Left)
            {
                return 1;
            }

            if (r1.Width > r2.Width)
            {
                return -1;
            }

            if (r1.Width < r2.Width)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Compares two RectangleF in width descending.
        /// </summary>
        /// <param name="r1">The r1.</param>
        /// <param name="r2">The r2.</param>
        /// <returns></returns>
        public static int WidthDesc(RectangleF r1, RectangleF r2)
        {
            // The widest comes first, with ties going to the tallest.
            if (r1.Width > r2.Width)
            {
                return -1;
            }

            if (r1.Width < r2.Width)
            {
                return 1;
            }

            if (r1.Height > r2.Height)
            {
                return -1;
            }

            if (r1.Height < r2.Height)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Extracts the top row of RectObj.
        /// </summary>
        /// <param name="inputList">The input list.</param>
        /// <returns></returns>
        public static List<RectObj> ExtractTopRow(List<RectObj> inputList)
        {
            List<RectObj> topLeftList = new List<RectObj>();

            if (inputList.Count > 0)
            {
                // This sorts the caller's list in place. Its first element is then the top-most,
                // left-most one.
                inputList.Sort(RectObj.UpDown);
                RectObj roTop = inputList[0];
                List<RectObj> topLeft = GetOtherRectObjsOnTopRow(inputList, roTop, AdjacentEnum.Left);
                List<RectObj> topRight = GetOtherRectObjsOnTopRow(inputList, roTop, AdjacentEnum.Right);

                // The row is left neighbours in the order found walking away from roTop, then
                // roTop, then right neighbours. SortNatural re-sorts each row afterward.
                topLeftList.AddRange(topLeft);
                topLeftList.Add(roTop);
                topLeftList.AddRange(topRight);

                foreach (RectObj ro in topLeftList)
                {
                    // Everything returned is removed from inputList. A non-empty input always
                    // loses at least roTop, so repeated calls empty it.
                    inputList.Remove(ro);
                }
            }

            return topLeftList;
        }

        /// <summary>
        /// Compares the distance from r with inputList and build a row if a RectObj correspond.
        /// </summary>
        /// <param name="inputList">The input list.</param>
        /// <param name="roInput">The RO input.</param>
        /// <param name="ad">The ad.</param>
        /// <returns></returns>
        private static List<RectObj> GetOtherRectObjsOnTopRow(List<RectObj> inputList, RectObj roInput, AdjacentEnum ad)
        {
            List<RectObj> topLeft = new List<RectObj>();
            topLeft.Add(roInput);

            float min;
            float max;

            // topLeft grows inside the loop, so each added neighbour is searched from next. The
            // walk ends when a step adds nothing.
            for (int i = 0; i <= topLeft.Count - 1; i++)
            {
                RectObj roCurrent = topLeft[i];

                List<RectObj> sameRow = GetAdjacentRectObjs(inputList, roCurrent, ad, out min, out max);

                if (sameRow.Count > 0)
                {
                    // The top-most, then left-most, candidate is the one taken.
                    sameRow.Sort(RectObj.UpDown);
                    RectObj roVert = sameRow[0];
                    List<RectObj> sameRow2;
                    if (ad == AdjacentEnum.Left)
                    {
                        // Look back from the candidate in the opposite direction to find its other
                        // neighbours.
                        sameRow2 = GetAdjacentRectObjs(inputList, roVert, AdjacentEnum.Right, out min, out max);
                    }
                    else
                    {
                        sameRow2 = GetAdjacentRectObjs(inputList, roVert, AdjacentEnum.Left, out min, out max);
                    }

                    // roCurrent is not counted as its own rival.
                    sameRow2.Remove(roCurrent);

                    if (sameRow2.Count > 0)
                    {
                        sameRow2.Sort(RectObj.UpDown);
                        RectObj roVert2 = sameRow2[0];
                        // When a rival exists, the candidate joins the row only if roCurrent
                        // overlaps it at least as much as the top-most rival does.
                        if (roCurrent.Overlapping(roVert) >= roVert2.Overlapping(roVert))
                        {
                            topLeft.Add(roVert);
                        }
                    }
                    else
                    {
                        topLeft.Add(roVert);
                    }
                }
            }

            // The seed is dropped here because ExtractTopRow adds it itself.
            topLeft.RemoveAt(0);
            return topLeft;
        }

        /// <summary>
        /// Finds the adjacent row of RectObj in inputList from ro1.
        /// </summary>
        /// <param name="inputList">The input list.</param>
        /// <param name="ro1">The ro1.</param>
        /// <param name="ad">The ad.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        private static List<RectObj> GetAdjacentRectObjs(List<RectObj> inputList, RectObj ro1, AdjacentEnum ad, out float min, out float max)
        {
            bool result;
            List<RectObj> adjacentRow = new List<RectObj>();
            // min starts at ro1.LeftMM and max at 0; both then track distances to the neighbours
            // found.
            min = ro1.LeftMM;
            max = 0;

            foreach (RectObj ro2 in inputList)
            {
                if (ro1 != ro2)
                {
                    switch (ad)
                    {
                        case AdjacentEnum.Left:
                            result = ro2.LeftFrom(ro1) && ro1.SameRow(ro2);
                            break;
                        case AdjacentEnum.Right:
                            result = ro2.RightFrom(ro1) && ro1.SameRow(ro2);
                            break;
                        case AdjacentEnum.Top:
                            result = ro2.Higher(ro1) && ro1.SameCol(ro2);
                            break;
                        case AdjacentEnum.Bottom:
                            result = ro2.Lower(ro1) && ro1.SameCol(ro2);
                            break;
                        default:
                            result = false;
                            break;
                    }

                    if (result)
                    {
                        bool blocking = false;

                        foreach (RectObj ro3 in inputList)
                        {
                            // blocking is reset for each ro3 and left by break when true. After
                            // the loop it is true only if some ro3 lies between ro1 and ro2.
                            blocking = false;

                            if (ro3 != ro1 && ro3 != ro2)
                            {
                                switch (ad)
                                {
                                    case AdjacentEnum.Left:
                                        blocking = ro3.LeftFrom(ro1) && ro3.RightFrom(ro2) && ro3.SameRow(ro1) &&
                                                   ro3.SameRow(ro2);
                                        break;
                                    case AdjacentEnum.Right:
                                        blocking = ro3.RightFrom(ro1) && ro3.LeftFrom(ro2) && ro3.SameRow(ro1) &&
                                                   ro3.SameRow(ro2);
                                        break;
                                    case AdjacentEnum.Top:
                                        blocking = ro3.Higher(ro1) && ro3.Lower(ro2) && ro3.SameCol(ro1) &&
                                                   ro3.SameCol(ro2);
                                        break;
                                    case AdjacentEnum.Bottom:
                                        blocking = ro3.Lower(ro1) && ro3.Higher(ro2) && ro3.SameCol(ro1) &&
                                                   ro3.SameCol(ro2);
                                        break;
                                    default:
                                        blocking = false;
                                        break;
                                }

                                if (blocking)
                                {
                                    break;
                                }

                            }
                        }

                        // Only the nearest rectangles in that direction count; one with another
                        // rectangle between them is skipped.
                        if (!blocking)
                        {
                            adjacentRow.Add(ro2);
                            switch (ad)
                            {
                                case AdjacentEnum.Left:
                                case AdjacentEnum.Right:
                                    min = Math.Min(min, ro1.DistanceHor(ro2));
                                    max = Math.Max(max, ro1.DistanceHor(ro2));
                                    break;
                                case AdjacentEnum.Top:
                                case AdjacentEnum.Bottom:
                                    min = Math.Min(min, ro1.DistanceVert(ro2));
                                    max = Math.Max(max, ro1.DistanceVert(ro2));
                                    break;
                            }
                        }
                    }
                }
            }

            // With no neighbour, or only ones at distance 0, max falls back to ro1.LeftMM.
            if (max == 0)
            {
                max = ro1.LeftMM;
            }

            return adjacentRow;
        }

        /// <summary>
        /// Sorts the RectObj list logically following the reader reading direction.
        /// </summary>
        /// <param name="roList">The ro list.</param>
        public static void SortNatural(List<RectObj> roList)
        {
            // The list is copied because ExtractTopRow sorts and empties the list it gets. The
            // caller's list is then refilled row by row.
            List<RectObj> workingList = new List<RectObj>(roList);
            roList.Clear();

            while (workingList.Count > 0)
            {
                List<RectObj> row = Util.ExtractTopRow(workingList);
                // Within a row, rectangles go left to right.
                row.Sort(RectObj.LeftRight);
                roList.AddRange(row);
            }
        }

        /// <summary>
        /// Sorts the block list logically following the reader reading direction.
        /// </summary>
        /// <param name="blockList">The block list.</param>
        public static void SortNatural(List<Block> blockList)
        {
            List<RectObj> roList = new List<RectObj>();

            foreach (Block b in blockList)
            {
                RectangleF totalBounds = CalculateTotalBounds(b, false);
                Border border = new Border(new BorderSettings(), 0, 0, 1f); // This border is not added to the container, we use it only for sorting purpose.
                border.LeftMM = totalBounds.Left;
                border.TopMM = totalBounds.Top;
                border.WidthMM = totalBounds.Width;
                border.HeightMM = totalBounds.Height;
                roList.Add(border);
                // Each block takes its border's Id so the sorted borders map back to their blocks.
                // The block's previous Id is overwritten.
                b.Id = border.Id;
            }

            {
                SortNatural(roList);
                List<Block> workingList = new List<Block>(blockList);
                blockList.Clear();

                foreach (RectObj ro in roList)
                {
                    // Find returns the first block with that Id, so every block comes back exactly
                    // once only when the Ids differ.
                    blockList.Add(workingList.Find(b => b.Id == ro.Id));
                }
            }
        }

        /// <summary>
        /// Calculates boundaries of a RectObj list.
        /// </summary>
        /// <param name="rectObjList">The rect obj list.</param>
        /// <param name="inclChildRectObjs">if set to <c>true</c> [incl child rect objs].</param>
        /// <returns></returns>
        public static RectangleF CalculateTotalBounds(IEnumerable<RectObj> rectObjList, bool inclChildRectObjs)
        {
            // This takes the bounds of each RectObj, with children included when asked. An empty
            // sequence makes GetBounds throw.
            return GetBounds(rectObjList.Select(r => r.GetBounds(inclChildRectObjs)).ToList());
        }

        /// <summary>
        /// Checks if the given rectangle is filling the most of the given empty space.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="emptySpace">The empty space.</param>
        /// <param name="percentage">The percentage.</param>
        /// <returns></returns>
        public static bool OverlapsByPercentage(RectangleF r, RectangleF emptySpace, float percentage)
        {
            var initialSize = r.Width * r.Height;
            // r is a copy of the caller's struct, so the caller's rectangle is unchanged. With no
            // overlap it becomes empty and the ratio is 0.
            r.Intersect(emptySpace);
            var newSize = r.Width * r.Height;
            // percentage runs from 0 to 100 and must be exceeded, not just met. A 10×10 rectangle
            // with 60 covered is 0.6: true for 50, false for 60. A zero-area r gives 0/0, which is
            // NaN, so the result is false.
            return (newSize / initialSize) > percentage / 100;
        }

        /// <summary>
        /// RECTs the in.
        /// </summary>
        /// <param name="rectangleList">The rectangle list.</param>
        /// <param name="rect">The rect.</param>
        /// <returns></returns>
        public static bool RectIn(List<RectangleF> rectangleList, RectangleF rect)
        {
            foreach (RectangleF r in rectangleList)
            {
                // Equal rectangles are skipped, so only a different rectangle that contains rect,
                // edges included, counts.
                if (r != rect && r.Contains(rect))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extracts a group of stamps from the given list.
        /// </summary>
        /// <param name="stampList">The stamp list.</param>
        /// <returns></returns>
        public static List<Stamp> ExtractGroup(List<Stamp> stampList)
        {
            // Null or empty input returns null, not an empty list.
            if (stampList == null || stampList.Count == 0) return null;

            List<Stamp> result = new List<Stamp>();

            // GroupId 0 marks an ungrouped stamp, which is taken alone. Any other id takes every
            // stamp sharing it, wherever it sits in the list.
            int groupId = stampList[0].GroupId;

            if (groupId == 0)
            {
                result.Add(stampList[0]);
                stampList.Remove(stampList[0]);
            }
            else
            {
                result = stampList.Where(s => s.GroupId == groupId).ToList();
                // The extracted stamps are removed from the caller's list, so repeated calls empty
                // it.
                stampList.RemoveAll(s => s.GroupId == groupId);
            }

            return result;
        }

        /// <summary>
        /// Shortens a string to a given width.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="maxWidth">Width of the max.</param>
        /// <param name="g">The g.</param>
        /// <param name="f">The f.</param>
        /// <returns></returns>
        public static string FitInControl(string fullPath, int maxWidth, Graphics g, Font f)
        {
            bool go = true;
            int firstIndex = 0;
            int lastIndex = 0;

            while (go && g.MeasureString(fullPath, f).Width > maxWidth)
            {
                // Only backslashes count as separators. Each pass cuts one folder name and keeps
                // everything up to the first backslash: "C:\Users\me\file.txt" becomes
                // "C:\...\me\file.txt".
                firstIndex = fullPath.IndexOf('\\', lastIndex);
                lastIndex = fullPath.IndexOf('\\', firstIndex + 1);

                if (firstIndex != -1 && lastIndex != -1)
                {
                    fullPath = string.Format("{0}...{1}", fullPath.Substring(0, firstIndex + 1), fullPath.Substring(lastIndex));
                }
                else
                {
                    // With fewer than two backslashes left, nothing more can be cut this way.
                    go = false;
                }

                // The next pass searches from just after that backslash, so it works on the part
                // after the inserted "...".
                lastIndex = firstIndex + 1;
            }

            if (g.MeasureString(fullPath, f).Width > maxWidth)
            {
                // As a last resort, the final three characters give way to "...".
                fullPath = fullPath.Substring(0, fullPath.Length - 3) + "...";
            }

            return fullPath;
        }

        /// <summary>
        /// The papers of the default printer, each with its kind (none with no printer installed).
        /// Mono (CUPS) gives most of them, A4 too, none (RawKind 0): there the paper's name tells it.
        /// </summary>
        public static IEnumerable<System.Drawing.Printing.PaperSize> PrinterPaperSizes()
        {
            // This is a lazy iterator: the printer settings are read when enumeration starts, not
            // at the call.
            System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
            if (!printerSettings.IsValid)
            {
                // With no usable printer, the sequence is empty.
                yield break;
            }
            foreach (System.Drawing.Printing.PaperSize paperSize in printerSettings.PaperSizes)
            {
                System.Drawing.Printing.PaperKind kind;
                // A paper named "A4" parses to PaperKind.A4, while names matching no PaperKind
                // keep RawKind 0. The PaperSize object from the printer's collection is itself
                // changed.
                if (paperSize.RawKind == 0 && Enum.TryParse(paperSize.PaperName, out kind))
                {
                    paperSize.RawKind = (int)kind;
                }
                yield return paperSize;
            }
        }

        /// <summary>
        /// Opens the web browser, pointing to the correct help page depending on the application language.
        /// </summary>
        /// <param name="helpPage">The help page.</param>
        public static void ShowHelp(string helpPage)
        {
            // The language code, such as "de", fills {0} of Constants.HELP_PATH, and helpPage
            // fills {1}.
            var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            // Where no program opens web addresses (Mono without a browser), the failure is only
            // logged, as the other web calls do.
            try
            {
                System.Diagnostics.Process.Start(string.Format(Constants.HELP_PATH, language, helpPage));
            }
            catch (Exception exc)
            {
                WriteToLog(exc);
            }
        }

        /// <summary>
        /// Decodes the encoded non ASCII characters.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string DecodeEncodedNonAsciiCharacters(string value)
        {
            // See: http://stackoverflow.com/questions/186195/how-do-i-convert-this-escaped-unicode-character-back-to-a-regular-string
            return Regex.Replace(
                value,
                @"\\u(?<Value>[a-zA-Z0-9]{4})",
                m =>
                {
                    return ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString();
                });
        }

        /// <summary>
        /// Check if an array of strings contains a given string.
        /// </summary>
        /// <param name="sourceString">The source string.</param>
        /// <param name="searchStrings">The search strings array.</param>
        /// <returns></returns>
        public static bool StringArrayContains(string sourceString, string[] searchStrings)
        {
            bool res = false;
            foreach (string str in searchStrings)
            {
                // Once a match is found, the remaining strings are skipped.
                if (!res)
                {
                    // Only sourceString is lowered, so search strings must be lower case to match.
                    // An empty array gives false.
                    res = sourceString.ToLower().Contains(str);
                }
            }

            return res;
        }

        /// <summary>
        /// Load image file into a independent Bitmap instance.
        /// The size, DPI and PixelFormat is retained.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static Image LoadImage(string fileName)
        {
            Bitmap result = null;

            // A Bitmap opened from a file keeps that file locked until it is disposed. Copying
            // into result lets the original be disposed here.
            using (Bitmap original = new Bitmap(fileName))
            {
                // Preserve size and PixelFormat (an indexed one, as of every GIF, cannot be drawn on:
                // such an image becomes 32 bits a pixel)
                result = new Bitmap(original.Width, original.Height, (original.PixelFormat & PixelFormat.Indexed) != 0 ? PixelFormat.Format32bppArgb : original.PixelFormat);

                // Set DPI same as original; one without a resolution (libgdiplus reads none from a
                // BMP) is taken at the usual screen resolution
                result.SetResolution(original.HorizontalResolution > 0 ? original.HorizontalResolution : 96, original.VerticalResolution > 0 ? original.VerticalResolution : 96);

                // Copy content
                using (Graphics g = Graphics.FromImage(result))
                {
                    // The resolutions match, so drawing at a point copies pixel for pixel.
                    g.DrawImage(original, Point.Empty);
                    g.Flush();
                }
            }

            return result;
        }

        /// <summary>
        /// Strips the html text.
        /// </summary>
        /// <param name="HTMLText">The html text.</param>
        /// <param name="decode">Decode quotes and ampersand from html.</param>
        /// <returns></returns>
        public static string StripHTML(string HTMLText, bool decode = true)
        {
            // Every "<...>" run is removed; a lone "<" with no closing ">" stays.
            Regex regex = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
            var txt = regex.Replace(HTMLText, "");
            // HtmlDecode turns entities back into characters: "a &amp; b" becomes "a & b".
            return decode ? HttpUtility.HtmlDecode(txt) : txt;
        }
    }
}
