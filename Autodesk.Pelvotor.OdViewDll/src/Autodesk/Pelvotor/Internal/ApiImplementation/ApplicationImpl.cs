namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// The application's automation state: true while an automation client drives an action.
    /// </summary>
    public static class ApplicationImpl
    {
        public static bool IsAutomationAction { get; set; }
    }
}
