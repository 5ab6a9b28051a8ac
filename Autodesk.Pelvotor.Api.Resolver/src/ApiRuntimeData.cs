/*
 * Rates one installed runtime, read from a registry subkey, against a semicolon-separated list of
 * requested runtime names so the resolver can pick the best install. The rating is the list index
 * of a match, and -1 marks the install as unusable.
 */
using System;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Api.Resolver
{
    internal sealed class ApiRuntimeData
    {
        internal ApiRuntimeData(string productName, RegistryKey info, string requestedRuntime)
        {
            // Rating stays -1 if the Path value is missing or not a string, the directory fails
            // the install checks, or no runtime was requested.
            Rating = -1;
            ProductName = productName;
            Path = info.GetValue("Path") as string;
            if (string.IsNullOrEmpty(Path))
                return;
            if (!Resolver.CheckIsInstallDir(Path))
                return;
            if (string.IsNullOrEmpty(requestedRuntime))
                return;
            // Entries are not trimmed, so a space after a semicolon becomes part of the name.
            var requestedRuntimes = requestedRuntime.Split(';');
            // Rating is the index in the semicolon list, so earlier entries win: for "Pelvotor
            // Simulate;Any", Simulate rates 0 and any other product rates 1.
            int ratingByProductName = Array.FindIndex(requestedRuntimes, (MatchProductName));
            int ratingAny = Array.FindIndex(requestedRuntimes, (MatchAny));
            Rating = ratingByProductName;
            // A product-name match takes precedence over Any even when Any comes first: for
            // "Any;Pelvotor Manage", Manage rates 1 while other products rate 0.
            if (-1 == Rating) Rating = ratingAny;
        }

        bool MatchProductName(string s)
        {
            return s.Equals(ProductName, StringComparison.OrdinalIgnoreCase);
        }

        bool MatchAny(string s)
        {
            return s.Equals(RuntimeNames.Any, StringComparison.OrdinalIgnoreCase);
        }

        internal int Rating { get; private set; }
        internal string ProductName { get; private set; }
        internal string Path { get; private set; }
    }
} // namespace Autodesk.Pelvotor.Api.Resolver
