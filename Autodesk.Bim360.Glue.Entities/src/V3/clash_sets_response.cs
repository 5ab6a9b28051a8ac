namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Adds nothing to Clash.clash_set; only the type name differs.
        /// </summary>
        public class clash_sets_response : Clash.clash_set
        {
        }
}
