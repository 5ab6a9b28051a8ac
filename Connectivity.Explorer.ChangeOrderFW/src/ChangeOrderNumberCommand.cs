/*
 * Produces a change order number from the server's active change order numbering schemes. Execute
 * first requires a live connection to a server that supports the Manufacturing product. If a
 * scheme needs no user input, the number is built from each field's default value without any
 * dialog. The scheme qualifies either by being the only active scheme or by being the preselected
 * one. Otherwise the user picks and fills in a scheme in a dialog. Whether the number is built on
 * the client or requested from ChangeOrderMgr depends on whether any server product's version is
 * at least the client's version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms;
using Connectivity.Application.VaultBase;
using Connectivity.Common.Vault;
using Connectivity.Explorer.ChangeOrderObjects;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.Foundation.ExtensionMethods;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Foundation.ViewModel;
using Connectivity.Request.Foundation;
using Connectivity.Request.Foundation.Currency.Context;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public class ChangeOrderNumberCommand
    {
        private static NumberSchemeContext m_currentNumberSchemeContext;
        /// <summary>
        /// Created on first use, then shared by every instance and never reset.
        /// </summary>
        private static NumberSchemeContext NumberSchemeContext => m_currentNumberSchemeContext ?? (m_currentNumberSchemeContext = NumberSchemeContextManager.Instance.GetDefaultContext(typeof(ChangeOrderMgr)));

        public bool Execute(string preSelectSchemeName, string displayNames, out string generatedECONames)
        {
            // The out value stays null on every path that returns false.
            generatedECONames = null;

            try
            {
                if (!IsServerSupport())
                    return false;

                var actvieSchemes = NumberSchemeContext.GetSchemes(SchemeCategory.ChangeOrder);
                if (actvieSchemes == null || actvieSchemes.Any() == false)
                    return false;

                // The name match ignores case, and no match gives null. Two schemes whose names
                // differ only in case make SingleOrDefault throw, and the catch below shows that
                // error.
                var preSelectScheme =
                    actvieSchemes.SingleOrDefault(x => string.Compare(preSelectSchemeName, x.Name, true) == 0);

                // The only-scheme case takes priority over the preselected scheme.
                var schemeWithoutInput = IsOnlySchemeActiveAndWithoutInput(actvieSchemes)
                    ? actvieSchemes[0]
                    : null;

                if (schemeWithoutInput == null && preSelectScheme != null && IsSchemeWithoutInput(preSelectScheme))
                {
                    schemeWithoutInput = preSelectScheme;
                }
                if (schemeWithoutInput != null)
                {
                    var selectedNumberingSchemeValues = new List<string>();
                    // One default value is taken per field, in field order.
                    foreach (var field in schemeWithoutInput.Fields)
                    {
                        selectedNumberingSchemeValues.Add(field.DefaultValue);
                    }
                    if (IsNewNumberGenerationSupported())
                    {
                        var generatedFileNumber = new GeneratedFileNumber(schemeWithoutInput, selectedNumberingSchemeValues);
                        generatedECONames = generatedFileNumber.FinalNumber();
                    }
                    else
                    {
                        // Older servers generate the number themselves from the scheme id.
                        generatedECONames = ChangeOrderMgr.Instance.GetChangeOrderNumberBySchemeId(schemeWithoutInput.SchemeID);
                    }
                    return true;
                }
                if (IsNewNumberGenerationSupported())
                {
                    // The dialog receives every active scheme, with the preselected one, possibly
                    // null, as the initial choice; only OK yields a number.
                    var model = new GenerateCONumberViewModel(actvieSchemes, preSelectScheme);
                    using (var generateFileNumberForm = new GenerateFileNumberForm(model))
                    {
                        if (generateFileNumberForm.ShowDialog() == DialogResult.OK)
                        {
                            generatedECONames = model.GeneratedFileNumber.FinalNumber();
                            return true;
                        }
                    }
                }
                else
                {
                    using (var listChangeOrderNumbers = new NumberingSchemesListDialog())
                        if (listChangeOrderNumbers.ShowDialog() == DialogResult.OK)
                        {
                            generatedECONames = listChangeOrderNumbers.ChangeOrderNumber;
                            return true;
                        }
                }
            }
            catch (Exception ex)
            {
                Library.ShowError(ex, null);
            }

            return false;
        }

        public bool IsServerSupport()
        {
            if (ConnectionManager.Instance.Connection == null || ConnectionManager.Instance.Connection.IsConnected == false)
                return false;

            return VaultConnectionManager.IsProductSupported(ConnectionManager.Instance.Connection, VaultConnectionManager.VaultProducts.Manufacturing);
        }

        private bool IsNewNumberGenerationSupported()
        {
            // The client version is compared with each supported product's version, and versions
            // that do not parse are skipped. For example, a client at 28.0 with server products at
            // 27.1 and 28.2 returns true on 28.2.
            var client = new Version(((ApplicationClass)VaultExplorerAppBase.Instance).ProductVersion);
            var supportedProducts = ConnectionManager.Instance.Connection.WebServiceManager.InformationService.GetSupportedProducts();
            foreach (var product in supportedProducts)
            {
                if (Version.TryParse(product.ProductVersion, out var server) && server.CompareTo(client) >= 0) { return true; }
            }
            return false;
        }

        public bool IsOnlySchemeActiveAndWithoutInput()
        {
            return IsOnlySchemeActiveAndWithoutInput(null);
        }

        /// <summary>
        /// The list is empty rather than null when the server is unsupported; otherwise it holds
        /// the scheme names in the order the context returns them.
        /// </summary>
        public bool GetActiveNumberingSchemes(out List<string> numberingSchemes)
        {
            numberingSchemes  = new List<string>();
            if (!IsServerSupport())
                return false;

            try
            {
                var actvieSchemes = NumberSchemeContext.GetSchemes(SchemeCategory.ChangeOrder);

                foreach (var scheme in actvieSchemes)
                {
                    numberingSchemes.Add(scheme.Name);
                }
                return true;
            }
            catch (Exception ex)
            {
                Library.ShowError(ex, null);
                return false;
            }
        }

        private bool IsSchemeWithoutInput(INumberingScheme scheme)
        {
            // A scheme needs input if any field is free text or a predefined list; the loop
            // returns false on the first such field, and any other field type counts as
            // input-free.
            foreach (var field in scheme.Fields.Where(field => field is FreeTextField || field is PredefinedListField))
            {
                return false;
            }

            return true;
        }

        private bool IsOnlySchemeActiveAndWithoutInput(List<INumberingScheme> activeSchemes)
        {
            if (!IsServerSupport())
                return false;

            try
            {
                // The public overload passes null, so the schemes are fetched here. A failed fetch
                // shows the error and returns false.
                if (activeSchemes == null)
                {
                    activeSchemes = NumberSchemeContext.GetSchemes(SchemeCategory.ChangeOrder);
                }
            }
            catch (Exception ex)
            {
                Library.ShowError(ex, null);
                return false;
            }            
            if (activeSchemes.Count != 1)
                return false;  // No Scheme or more than one update for selection.

            // Reached only with exactly one active scheme.
            var scheme = activeSchemes[0];
            return IsSchemeWithoutInput(scheme);
        }
    }

    /// <summary>
    /// Uses the base number-generation view model and changes only the dialog title and the cancel
    /// button text to change-order resources.
    /// </summary>
    internal class GenerateCONumberViewModel : GenerateNumberViewModel
    {
        public GenerateCONumberViewModel(List<INumberingScheme> activeShemes, INumberingScheme initalNumberingScheme)
            :base(activeShemes, initalNumberingScheme)
        {
        }

        protected override string GetCancelButtonText()
        {
            return Resource.GenerateCONumberCancelButtonText;
        }

        protected override string GetDialogTitle()
        {
            return Resource.GenerateCONumberDialogTitle;
        }
    }
    
}
