/*
 * Checks the licence DAL against the shared database. A token the decrypter did not produce must
 * throw, a login lookup answers "IFAID~CustID", and licence checks run over seeded subscription
 * and module rows.
 */
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;

/// <summary>
/// Joining the "db" collection shares one database fixture with LookUpTests, and xUnit runs the two
/// classes one after the other, not in parallel.
/// </summary>
[Collection("db")]
public class LicenceTests
{
    readonly StandIn db;
    readonly IchecklicenseDAL dal = new IchecklicenseDAL();
    public LicenceTests(StandIn db) { this.db = db; }

    [Fact]
    public void GetDecryptLicense_refuses_a_token_the_product_key_did_not_make()
    {
        // ThrowsAny accepts any exception type, so the test only requires that decrypting this
        // token fails.
        Assert.ThrowsAny<Exception>(() => new IchecklicenseDAL().GetDecryptLicense("bm90IGEgbGljZW5jZSB0b2tlbg=="));
    }

    [Fact]
    public void advisor_found_by_login_and_its_licence_checked()
    {
        db.Run("INSERT INTO IFAMast (IFAID, IFAName, CustID, LoginID, EmailID, Password) VALUES (110, 'Advisor 110', 'C110', 'adv110', 'a110@mail.in', 'p110'), " +
               "(111, 'Advisor 111', 'C111', 'adv111', 'a111@mail.in', 'p111'), (112, 'Advisor 112', NULL, 'adv112', 'a112@mail.in', 'p112')");
        Assert.Equal("110~C110", dal.GetIFAID("adv110", "p110"));
        Assert.Equal("111~C111", dal.GetIFAID("a111@mail.in", "p111"));
        // A NULL CustID gives "0~0", not "112~".
        Assert.Equal("0~0", dal.GetIFAID("adv112", "p112"));
        Assert.Equal("", dal.GetIFAID("adv110", "wrong"));
        Assert.Equal("", dal.GetIFAID("nobody", "p110"));

        db.Run("INSERT INTO IFASubsDeta (IFAID, PlanID, PlanRateID, ExpiDate) VALUES (110, 1, 1, '2027-12-31'), (111, 1, 1, '2027-12-31')");
        // The SELECT reads SubsDetaID from the rows just inserted, so this must run after the
        // subscription insert. Advisor 110 ends up with modules 3 and 5, and advisor 111 with
        // module 3 only.
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, AddOnModuelID, LoginCount) SELECT SubsDetaID, 3, 1 FROM IFASubsDeta WHERE IFAID IN (110, 111)");
        db.Run("INSERT INTO IFASubsModuDeta (SubsDetaID, AddOnModuelID, LoginCount) SELECT SubsDetaID, 5, 2 FROM IFASubsDeta WHERE IFAID = 110");
        // The expected answer is 0 for all four ids: seeded 110 and 111, 112 with no subscription,
        // and 119 with no advisor row.
        Assert.Equal(0, dal.GetCheckLicense(110));
        Assert.Equal(0, dal.GetCheckLicense(111));
        Assert.Equal(0, dal.GetCheckLicense(112));
        Assert.Equal(0, dal.GetCheckLicense(119));
    }
}
