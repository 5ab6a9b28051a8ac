/*
 * Holds the check-in state of one file: its source, intended destination, both statuses and the
 * file currently open. RelocationRequired decides whether ValidateDestination and Relocate do
 * anything. ValidateDestination is meant to run before Relocate so that conflicts are caught
 * before anything is moved or copied. The selection flags and source status together decide
 * whether the file takes part.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Workflow
{
	class CheckInData
	{
		private bool _isHost;
		private readonly IAppConnector _appConnector;

		/// <summary>
		/// isHost makes ValidateDestination stricter for the host file.
		/// </summary>
		public CheckInData(IFile source, IAppConnector appConnector, bool isHost = false)
		{
			Source = source;
			_isHost = isHost;
			_appConnector = appConnector;

			Relocated = false;
			IsBlocked = false;
			IsSelected = true; // default

			// Current changes later only when the connector relocates the file itself.
			Current = source;
		}

		public IFile Source { get; private set; }
		public IFileStatus SourceStatus { get; set; }
		public IFile Destination { get; set; }
		public IFileStatus DestinationStatus { get; set; }
		public IFile Current { get; private set; }
		public bool RelocationRequired
		{
			get { return Destination != null && !Destination.Equals(Source); }
		}

        /// <summary>
        /// Needs DestinationStatus whenever relocation is required. If the destination is already
        /// in the vault, the host always fails; another file passes only when the latest vaulted
        /// checksum equals the source checksum. A local file at the destination passes only when
        /// its checksum matches the source.
        /// </summary>
        public bool ValidateDestination(out string error)
        {
            error = null;

            if (!RelocationRequired)
            {
                return true;
            }

            if (DestinationStatus.Exists)
            {
                if (_isHost || DestinationStatus.LatestVersionChecksum != Source.Checksum)
                {
                    error = string.Format(Resource.ErrCheckInExists, DestinationStatus.FullPathName);
                    return false;
                }
            }

            if (Destination.Exists)
            {
                if (Destination.Checksum != Source.Checksum)
                {
                    error = string.Format(Resource.ErrCheckInExists, Destination.FullPathName);
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// If the connector cannot relocate, the source is copied and Destination becomes a new
        /// File at the same path while Current stays the source. If it can, Current becomes the
        /// relocated file. Relocated is set in both cases.
        /// </summary>
        public void Relocate()
        {
            if (!RelocationRequired)
            {
                return;
            }

            var fullPathName = Destination.FullPathName;
            var file = _appConnector.RelocateFile(Source, fullPathName);

            if (file == null)
            {
                FileManager.Copy(Source, Destination);
                file = new Framework.Services.File(fullPathName);
            }
            else
            {
                Current = file;
            }

            Destination = file;
            Relocated = true;
        }

		public bool CanParticipate
		{
			// SourceStatus must be assigned before this is read.
			get { return SourceStatus.CanParticipateCheckIn; }
		}

		public bool IsSelected { get; set; } // checking 'Selected' checkbox
		public bool IsBlocked { get; set; } // by 'Selecting files ...', so the checkbox cannot be checked again
		public bool Relocated { get; private set; }
		public CheckInState State { get; set; }

		public bool IsParticipating
		{
			get { return CanParticipate && IsSelected; }
		}
	}
}
