/*
 * Declares deletion of a master-detail record by key and validation of a row.
 */
using System.Data;

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold
{
    public interface IDEMasterDetailDAL
    {
        bool DeleteMasterDetail(object primaryKey);

        bool ValidateMasterDetail(DataRow masterDetail);
    }
}
