using System;
using Eltevo.Base;
using Xunit;

namespace Eltevo.Tests;

public class LicenseTests
{
    // The start's licence check: with the licence client refusing, the program runs in Demo mode.
    [Fact]
    public void StartupCheckRefusesWithoutAValidKey()
    {
        var validator = new LicenseValidator();
        bool expired = false;
        string expiryDate = string.Empty;

        Assert.False(validator.ValidateLicenseAtStartup(Environment.MachineName, ref expired, ref expiryDate));
        Assert.False(validator.QlmLicenseObject.IsFeatureEnabledEx(0, 2));
    }
}
