/*
 * Declares seven interfaces with no members, so a class implementing any of them needs no methods.
 */
namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MF
{
    public interface ILookUpDAL { }

    public interface IIFAFactSheetDAL { }

    public interface IAutoSubsMastDAL { }

    public interface IIFAMastDAL { }

    public interface IDistributorDAL { }

    public interface IIchecklicense { }

    public interface IUserRegisterDAL { }
}
