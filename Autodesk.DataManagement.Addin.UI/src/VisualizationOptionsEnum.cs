/*
 * Enumerates three visualization options, fixed to the values 0, 1 and 2.
 */
namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    internal enum VisualizationOptionsEnum
    {
        No = 0,
        DuringCheckIn = 1,
        JobServer = 2
    }
}
