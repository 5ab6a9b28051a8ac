namespace Autodesk.Bim360.Entities.Hq.V1
{
    /// <summary>
    /// HQ transfer classes the HQ requests derive from or hold; no caller reads their fields.
    /// </summary>
    public class partner_company_info
    {
    }

    public class company_info
    {
    }

    public class update_project
    {
    }

    public class create_account_user_info
    {
    }

    public class update_account_user_info
    {
    }
}
