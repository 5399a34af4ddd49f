using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Xunit;

public class LicenceTests
{
    [Fact]
    public void GetDecryptLicense_refuses_a_token_the_product_key_did_not_make()
    {
        Assert.ThrowsAny<Exception>(() => new IchecklicenseDAL().GetDecryptLicense("bm90IGEgbGljZW5jZSB0b2tlbg=="));
    }
}
