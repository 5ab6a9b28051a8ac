namespace Autodesk.Bim360.Support.Retries
{
    /// <summary>
    /// What an exception handler of <see cref="Retry"/> asks for.
    /// </summary>
    public enum RetryAction
    {
        Retry,
        Throw
    }
}
