namespace Autodesk.Bim360.Support.FileSystem
{
    /// <summary>
    /// The file system questions that the support classes ask, so that tests can answer them.
    /// </summary>
    public interface IFileSystem
    {
        bool DirectoryExists(string path);
    }
}
