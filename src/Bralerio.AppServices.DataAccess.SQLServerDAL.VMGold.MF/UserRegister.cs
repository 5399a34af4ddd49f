/*
 * Adds the master-detail delete and validate members to UserRegister as explicit interface
 * implementations, and both of them throw NotSupportedException.
 */
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Data.SqlClient;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public partial class UserRegister : Bralerio.AppServices.DataAccess.IDAL.VMGold.MF.IUserRegisterDAL, Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL
    {
        /// <summary>
        /// Because the implementation is explicit, it is reachable only through an
        /// IDEMasterDetailDAL reference, and every call fails.
        /// </summary>
        bool Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL.DeleteMasterDetail(object primaryKey)
        {
            throw new System.NotSupportedException();
        }

        bool Bralerio.AppServices.DataAccess.IDAL.VMGold.IDEMasterDetailDAL.ValidateMasterDetail(System.Data.DataRow masterDetail)
        {
            throw new System.NotSupportedException();
        }
    }
}
