namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Named by the DAL's using alias; it holds no members.
    /// </summary>
    public class SQLHelper
    {
    }
}
