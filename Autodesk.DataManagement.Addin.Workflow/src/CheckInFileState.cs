/*
 * State of one file in a check-in file tree. Equality and hash use only the file, so two states
 * for the same file count as the same node whatever their flags.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;

namespace Autodesk.DataManagement.Addin.Workflow
{
	public class CheckInFileState
	{
		public CheckInFileState(IFile file)
		{
			File = file;
		}

		public IFile File { get; private set; }
		public bool CanParticipate { get; set; }
		public bool CanBeExcluded { get; set; }
		public string TargetPath { get; set; }

		public override bool Equals(object another)
		{
			var other = another as CheckInFileState;

			return other != null && File.Equals(other.File);
		}

		public override int GetHashCode()
		{
			return File.GetHashCode();
		}
	}

	/// <summary>
	/// Graph of file states joined by AssociationData, rooted at the given state.
	/// </summary>
	public class CheckInFileStateTree : DependencyGraph<CheckInFileState, AssociationData>
	{
		public CheckInFileStateTree(CheckInFileState root) : base(root)
		{

		}
	}
}
