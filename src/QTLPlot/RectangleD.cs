/*
 * Double-precision rectangle and point value types. RectangleD stores its position and size
 * through settable properties; PointD exposes public fields and prints its coordinates separated
 * by a tab.
 */
namespace QTLPlot {
    public struct RectangleD {
        private double x_, y_, width_, height_;

        public RectangleD(double x, double y, double width, double height) {
            x_ = x; y_ = y; width_ = width; height_ = height;
        }
        public double Height { get { return height_; } set { height_ = value; } }
        public double Width { get { return width_; } set { width_ = value; } }
        public double X { get { return x_; } set { x_ = value; } }
        public double Y { get { return y_; } set { y_ = value; } }
    }

    public struct PointD {
        public PointD(double x, double y) { X = x; Y = y; }
        public double X, Y;
        /// <summary>
        /// X 1 and Y 2 give "1", a tab, then "2". Numbers use the current culture, so the decimal
        /// separator can differ between locales.
        /// </summary>
        public override string ToString() {
            return X.ToString() + "\t" + Y.ToString();
        }
    }
}
