using System.Collections.Generic;
using SoldeVex.PriveBex.Implementation.Velvovio.Business.TMToPYVar1;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void AmountTypeWithoutRowsIsZero()
    {
        Assert.Equal("0", new TMToPY().GetTotalAmountType(new Dictionary<string, object>()));
    }
}
