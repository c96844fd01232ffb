/*
 * Tests how GS1Encoder parses a scan written as "^" plus the scan, with group separators replaced
 * by '^'. It covers the titled human-readable lines, the GTIN check-digit failure that only value
 * validation raises, and the FormatException thrown for data that is not GS1.
 */
using Shared.Libs;
using Xunit;

namespace Tests.Backoffice;

// GS1BarcodeWindow's reading of a scan: "^" + the scan with group separators as '^'.
public class GS1EncoderTests
{
    [Fact]
    public void Scan_IsListedAsTitledHriLines()
    {
        var g = new GS1Encoder { IncludeDataTitlesInHRI = true };
        // The '^' after LOT-7 ends the variable-length batch value; 01, 17 and 3103 are fixed
        // length and need no separator.
        g.DataStr = "^" + "0109521234543213" + "10LOT-7^" + "17270131" + "3103001250";

        Assert.Equal(new[]
        {
            "GTIN (01) 09521234543213",
            "BATCH/LOT (10) LOT-7",
            "USE BY OR EXPIRY (17) 270131",
            "NET WEIGHT (kg) (3103) 001250",
        }, g.HRI);
    }

    [Fact]
    public void WrongGtinCheckDigit_FailsOnlyWithValueValidation()
    {
        var g = new GS1Encoder();
        // The last digit is altered so the check digit fails; with value validation off, the same
        // data parses, and HRI has no titles because IncludeDataTitlesInHRI is left unset.
        Assert.Throws<FormatException>(() => g.DataStr = "^0109521234543214");

        g.SetValidationEnabled(GS1Encoder.Validation.AIDataValue, false);
        g.DataStr = "^0109521234543214";
        Assert.Equal(new[] { "(01) 09521234543214" }, g.HRI);
    }

    [Theory]
    [InlineData("0109521234543213")]     // no leading FNC1: not GS1 data
    [InlineData("^8899ABC")]             // unknown AI
    [InlineData("^01095212345")]         // fixed-length value cut short
    [InlineData("^10^17270131")]         // empty variable-length value
    public void DataThatIsNotGs1_Throws(string data)
    {
        var g = new GS1Encoder();
        // Value validation is turned off, so each case has to fail on structure alone.
        g.SetValidationEnabled(GS1Encoder.Validation.AIDataValue, false);
        Assert.Throws<FormatException>(() => g.DataStr = data);
    }
}
