using System;
using System.Windows.Forms;

namespace TorraVan
{
    /// <summary>
    /// The "Changing Styles" dialog: shows the colour of the shape selected on the ring and
    /// applies the colour picked with the colour button to it at once.
    /// </summary>
    public class FormChangStyle : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private RibbonColorButton ribbonColorButton1;

        private TorraVanControl m_Owner;

        public FormChangStyle(TorraVanControl owner)
        {
            m_Owner = owner;
            InitializeComponent();
            RefreshView();
        }

        /// <summary>
        /// Shows the selected shape's colour; with nothing selected the button is disabled. The
        /// control calls this after every click on the ring.
        /// </summary>
        public void RefreshView()
        {
            DrawBase draw = m_Owner.CurDraw;
            ribbonColorButton1.Enabled = draw != null;
            if (draw != null)
            {
                ribbonColorButton1.ForeColor = draw.ForeColor.Color;
            }
        }

        /// <summary>
        /// Recolours the selected shape; an arc's new colour is also copied into the legend.
        /// Setting the colour in RefreshView comes here too and changes nothing.
        /// </summary>
        private void ribbonColorButton1_ForeColorChanged(object sender, EventArgs e)
        {
            DrawBase draw = m_Owner.CurDraw;
            if (draw == null)
                return;

            draw.ForeColor.Color = ribbonColorButton1.ForeColor;
            if (draw.ToString().Contains(DrawObjType.ArcObj.ToString()))
            {
                m_Owner.ChangeLegendColor();
            }
            m_Owner.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.ribbonColorButton1 = new TorraVan.RibbonColorButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 15);
            this.label1.Text = "Color:";
            // 
            // ribbonColorButton1
            // 
            this.ribbonColorButton1.Location = new System.Drawing.Point(70, 13);
            this.ribbonColorButton1.Name = "ribbonColorButton1";
            this.ribbonColorButton1.ForeColorChanged += new System.EventHandler(this.ribbonColorButton1_ForeColorChanged);
            // 
            // FormChangStyle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 56);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ribbonColorButton1);
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormChangStyle";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Changing Styles";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
