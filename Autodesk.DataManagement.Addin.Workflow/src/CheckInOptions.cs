/*
 * Choices made for a check-in. By default there is no comment, the check-out is released, the
 * working copy is kept, nothing is published or sent to the job server, and there is no file
 * selection.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
	public class CheckInOptions
	{
		public enum PublishOptions
		{
			No,
			Yes,
			YesToAll
		}

		public CheckInOptions()
		{
			Comment = null;
			KeepCheckOut = false;
			CloseAndDeleteWorkingCopy = false;
			PublishOption = PublishOptions.No;
			SendToJobServer = false;
			SelectedFiles = null;
		}

		public string Comment  { get; set; }
		public bool KeepCheckOut { get; set; }
		public bool CloseAndDeleteWorkingCopy { get; set; }
		public PublishOptions PublishOption { get; set; }
		public bool SendToJobServer { get; set; }
		public HashSet<IFile> SelectedFiles { get; set; }

		/// <summary>
		/// YesToAll asks for visualization for every file, Yes only for selected ones, and No
		/// never; for example, Yes with isSelected false gives false.
		/// </summary>
		public bool RequireVisualization(bool isSelected)
		{
			return PublishOption == PublishOptions.YesToAll || (isSelected && PublishOption == PublishOptions.Yes);
		}
	}
}
