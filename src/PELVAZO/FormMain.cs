using System;
using System.Windows.Forms;

namespace PELVAZO
{
    public class FormMain : Form
    {
        public FormMain()
        {
            Text = Properties.Settings.Default.APP_name + " " + Properties.Settings.Default.App_numberVersion;
        }
    }
}
