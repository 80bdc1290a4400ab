/*
 * A fixed dialog centred on screen, titled with the app name, whose docked label shows centred
 * text set through label1.
 */
using System.Windows.Forms;

namespace PELVAZO
{
    /// <summary>
    /// A small window that shows a wait message in label1.
    /// </summary>
    public class FormWait : Form
    {
        public Label label1;

        public FormWait()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Name = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormWait
            // 
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.Name = "FormWait";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = PELVAZO.Properties.Settings.Default.APP_name;
            this.ResumeLayout(false);
        }
    }
}
