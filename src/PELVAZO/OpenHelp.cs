/*
 * Opens bundled PDF help documents (start page, citation guide, manual and per-module tutorials)
 * with the system's default handler. Each overload builds a file name from a prefix, a document
 * kind and a language suffix in the manual folder under the application base directory, then hands
 * that path to Open.
 */
using System;
using System.Windows.Forms;
using System.IO;
namespace PELVAZO
{
    public static class OpenHelp
    {
        /// <summary>
        /// Static fields are read from settings once, when the class is first used.
        /// </summary>
        public static string softwareType = PELVAZO.Properties.Settings.Default.APP_nameShort;

        public static string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PELVAZO.Properties.Settings.Default.App_floderManual);
        public static void OpenStartPage()
        {
            OpenStartPage(string.Empty);
        }
        public static void OpenStartPage(string lang)
        {
            // "EN" maps to no suffix, so English files carry no language tag; for example, lang
            // "FR" gives the prefix plus "StartPageFR.pdf".
            if (lang == "EN") { lang = string.Empty; }
            string path = Path.Combine(folderPath, softwareType + "StartPage" + lang + ".pdf");
            Open(path);
        }
        public static void OpenCite()
        {
            OpenCite(string.Empty);
        }
        public static void OpenCite(string lang)
        {
            if (lang == "EN") { lang = string.Empty; }
            string path = Path.Combine(folderPath, softwareType + "HowToCite" + lang + ".pdf");
            Open(path);
        }
        public static void OpenManual()
        {
            OpenManual(string.Empty);
        }
        public static void OpenManual(string lang)
        {

            if (lang == "EN") { lang = string.Empty; }
            string path = Path.Combine(folderPath, softwareType + "Manual" + lang + ".pdf");
            Open(path);
        }
        public static void OpenTutorial(string moduleType)
        {
            OpenTutorial(moduleType, string.Empty);
        }
        public static void OpenTutorial(string moduleType, string lang)
        {
            if (lang == "EN") { lang = string.Empty; }
            // Tutorials are named by the caller's module type rather than the settings prefix.
            string path = Path.Combine(folderPath, moduleType + "Tutorial" + lang + ".pdf");
            Open(path);
        }
        public static void Open(string path)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                // Launch failures, such as a missing file, are shown to the user instead of being
                // thrown to the caller.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
