namespace Autodesk.ABus.Facets.Core
{
    /// <summary>
    /// An Enum (STRING_ENUM_PROPERTY) models the states
    /// of a wash processing job (running/completed/aborted).
    /// The extractor service finish report callbacks will use this property
    /// to set the job progress state in the original job.
    /// </summary>
    public enum JobState
    {
        /// <summary>
        /// Values are explicit, but ProcessingStatusFacet stores the name, not the number.
        /// </summary>
        PENDING=0, PROCESSING=1, COMPLETE=2, COMPLETE_WITH_ERRORS=3, ERROR=4, UNKNOWN=5
    }
}
