/*
 * Declares the internal states a check-in item can pass through, and the provider contract a
 * check-in uses. The contract covers whether to save or delete files, which destination path to
 * use, and how to build CheckInOptions from a check-out comment. The advanced-options flag, file
 * graph and requested file list are optional.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Configuration;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Currency.Messaging;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Services.Messaging;
using System.Collections.Generic;
using File = Autodesk.DataManagement.Addin.Framework.Services.File;

namespace Autodesk.DataManagement.Addin.Workflow
{
    internal enum CheckInState
    {
        Pending,
        Processing,
        Succeeded,
        Failed,
        Skipped
    }
    public interface ICheckInDataProvider : IDataProvider
    {
        bool CanSaveFile(IFile file);
        bool CanDeleteOriginal();
        bool CanDeleteAll(IFile root);

        string DestinationPath { get; }
        CheckInOptions GetOptions(string checkOutComment, bool useAdvancedOptions = false, IFileAssociationGraph fileGraph = null, IList<IFile> requestedFiles = null);
    }
}
