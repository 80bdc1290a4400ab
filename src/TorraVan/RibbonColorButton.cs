using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TorraVan
{
    /// <summary>
    /// A single button to select colors (f. e. background color)
    /// </summary>
    public class RibbonColorButton : RibbonMenuButton
    {
        private System.ComponentModel.IContainer components;

        public ColorSelector m_ColorSelector = new ColorSelector();

        #region Create / Dispose
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonColorButton"/> class.
        /// </summary>
        public RibbonColorButton()
            : base()
        {
            InitializeComponent();
            // Init runs after InitializeComponent, so its values (black ForeColor, size, image
            // offset, split distance) replace the designer values, such as DarkBlue.
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonColorButton"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public RibbonColorButton(System.ComponentModel.IContainer container)
        {
            InitializeComponent();
            Init();
            // The button is added to the container only after it is fully set up, and it is then
            // disposed together with that container.
            container.Add(this);
        }


        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Init()
        {
            Text = string.Empty;
            ForeColor = Color.Black;

            GroupPos = RibbonMenuButton.e_groupPos.None;
            ImageLocation = RibbonMenuButton.e_imagelocation.Left;

            Width = 52;
            Height = 29;

            ImageOffset = 4;
            FadingSpeed = 20;
            SplitDistance = 25;

            // ForeColorChanged is already wired in InitializeComponent, but the image is still set
            // here explicitly so that it never depends on whether ForeColor actually changed.
            Image = GetImage();
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <returns>Palette symbol with current selected forecolor</returns>
        private Image GetImage()
        {
            // The image is a plain 32x32 swatch filled with ForeColor, so any change of ForeColor
            // must rebuild it through GetImage.
            Bitmap templateBmp = new Bitmap( 32, 32 );
            using (Graphics templateGraphics = Graphics.FromImage(templateBmp))
            {
                templateGraphics.SmoothingMode = SmoothingMode.HighQuality;
                templateGraphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                templateGraphics.Clear(ForeColor);
            }

            return templateBmp;
        }

        /// <summary>
        /// Re-render control with new color
        /// </summary>
        private void RibbonColorButton_ForeColorChanged(object sender, EventArgs e)
        {
            Image old = Image;
            Image = GetImage();
            if (old != null) old.Dispose();
            Invalidate();
        }

        /// <summary>
        /// Changed to capture mode
        /// </summary>
        private void RibbonColorButton_MouseCaptureChanged(object sender, EventArgs e)
        {
            // The selector is re-bound to this button and re-positioned each time capture changes,
            // so it opens next to the button wherever the button currently is.
            m_ColorSelector.PaintControl = this;
            m_ColorSelector.SizeLocation();
            m_ColorSelector.Visible = true; 
        }

        /// <summary>
        /// Control left
        /// Hides the colorselection
        /// </summary>
        private void RibbonColorButton_Leave(object sender, EventArgs e)
        {
            // Moving focus away closes the selector without applying a color.
            m_ColorSelector.Visible = false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_ColorSelector.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        // ================================================================================
        // Windows Form - Designer
        // ________________________________________________________________________________
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RibbonColorButton
            // 
            this.Arrow = RibbonMenuButton.e_arrow.ToRight;
            this.ColorBase = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(209)))), ((int)(((byte)(240)))));
            this.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(187)))), ((int)(((byte)(213)))));
            this.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
            this.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
            this.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.FadingSpeed = 20;
            this.FlatAppearance.BorderSize = 0;
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ForeColor = System.Drawing.Color.DarkBlue;
            this.ImageLocation = RibbonMenuButton.e_imagelocation.Left;
            this.ImageOffset = 4;
            this.Size = new System.Drawing.Size(52, 29);
            this.SplitButton = RibbonMenuButton.e_splitbutton.Yes;
            this.SplitDistance = 25;
            this.UseCompatibleTextRendering = true;
            this.MouseCaptureChanged += new System.EventHandler(this.RibbonColorButton_MouseCaptureChanged);
            this.Leave += new System.EventHandler(this.RibbonColorButton_Leave);
            this.ForeColorChanged += new System.EventHandler(this.RibbonColorButton_ForeColorChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
