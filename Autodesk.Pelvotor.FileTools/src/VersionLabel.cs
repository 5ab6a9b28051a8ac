/*
 * Pairs a value with the text shown for it, where the one-argument form uses the same string for
 * both.
 */
namespace Autodesk.Pelvotor.FileTools
{
	public class VersionLabel
	{
		public VersionLabel(string display, string actual)
		{
			Display = display;
			Actual = actual;
		}
		public VersionLabel(string actual) 
		{
			Display = actual;
			Actual = actual;
		}

		public string Display { get; private set; }
		public string Actual { get; private set; }
	}
}
