/*
 * Declares a preference store keyed by category and preference name, with one untyped setter and
 * separate getters for bool, int and string values.
 */
namespace Autodesk.DataManagement.Addin.UI.Currency
{
    public interface IPersistentStorage
    {
        void Set(string categoryName, string prefName, object prefValue);
        /// <summary>
        /// The compiler picks the overload from the compile-time type of defaultValue.
        /// </summary>
        bool Get(string categoryName, string prefName, bool defaultValue);
        int Get(string categoryName, string prefName, int defaultValue);
        string Get(string categoryName, string prefName, string defaultValue);
    }
}
