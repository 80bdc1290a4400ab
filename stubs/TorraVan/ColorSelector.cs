// Stand-in for ColorSelector, the colour-palette popup of an outside ribbon control library that
// RibbonColorButton opens. It is a small borderless window of colour cells under the button;
// clicking a cell sets the button's ForeColor and hides the window.
using System.Drawing;
using System.Windows.Forms;

namespace TorraVan
{
    public class ColorSelector : Form
    {
        static readonly Color[] Palette =
        {
            Color.Black, Color.Gray, Color.Maroon, Color.Red, Color.Orange, Color.Yellow, Color.Olive, Color.Lime,
            Color.White, Color.Silver, Color.Green, Color.Teal, Color.Cyan, Color.Blue, Color.Navy, Color.Purple,
            Color.Pink, Color.LightSalmon, Color.Moccasin, Color.LightYellow, Color.PaleGreen, Color.LightCyan, Color.LightSkyBlue, Color.Plum
        };
        const int Columns = 8;
        const int Cell = 20;

        /// <summary>
        /// The control that opened the selector and receives the picked colour.
        /// </summary>
        public Control PaintControl { get; set; }

        public ColorSelector()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            ClientSize = new Size(Columns * Cell, (Palette.Length + Columns - 1) / Columns * Cell);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Places the selector just below the PaintControl.
        /// </summary>
        public void SizeLocation()
        {
            Location = PaintControl.PointToScreen(new Point(0, PaintControl.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < Palette.Length; i++)
            {
                Rectangle cell = new Rectangle(i % Columns * Cell, i / Columns * Cell, Cell - 1, Cell - 1);
                using (Brush b = new SolidBrush(Palette[i]))
                {
                    e.Graphics.FillRectangle(b, cell);
                }
                e.Graphics.DrawRectangle(Pens.DimGray, cell);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int i = e.Y / Cell * Columns + e.X / Cell;
            if (i < Palette.Length && PaintControl != null)
            {
                PaintControl.ForeColor = Palette[i];
                Visible = false;
            }
        }
    }
}
