/*
 * Gives subclasses protected name strings, each read from the application settings when an
 * instance is built; file_input_suffix comes from the App_typeModule setting.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// Names shared by the project layer, taken from the settings.
    /// </summary>
    public class ProjectBase
    {
        protected string project_suffix = Properties.Settings.Default.Project_suffixProject;
        protected string folder_results = Properties.Settings.Default.Project_folderResults;
        protected string file_input_suffix = Properties.Settings.Default.App_typeModule;
        protected string project_parameters_file_suffix = Properties.Settings.Default.Project_suffixParameters;
        protected string folder_Simulation_Result = Properties.Settings.Default.Project_folderSimulationResult;
    }
}
