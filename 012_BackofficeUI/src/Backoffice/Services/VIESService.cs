/*
 * Checks a VAT number against a SOAP checkVat service and reshapes the reply into a
 * CheckVatResponse record. TryCheckVatAsync wraps CheckVatAsync in a retry loop that swallows
 * every exception and yields null once all attempts fail. CheckVatAsync title-cases the returned
 * name and address in the current culture, then splits the address on line breaks into street,
 * city and postal code.
 */
using System.Globalization;
using System.ServiceModel;
using Vies;
namespace Backoffice.Services;
public record CheckVatResponse
{
    public required string Name { get; init; }
    public required string VatNumber { get; init; }
    public required string Address { get; init; }
    public required string City { get; init; }
    public required string PostalCode { get; init; }
    public required bool Valid { get; init; }
};
public class VIESService
{
    public VIESService()
    {
    }
    /// <summary>
    /// Attempts run back to back with no delay, and a numberOfTries of zero or less returns null
    /// without calling the service.
    /// </summary>
    public async Task<CheckVatResponse?> TryCheckVatAsync(string countryCode, string vatNumber, int numberOfTries = 5)
    {
        for (int i = 0; i < numberOfTries; i++)
        {
            try
            {
                return await CheckVatAsync(countryCode, vatNumber);
            }
            catch { }            
        }
        return null;
    }

    public async Task<CheckVatResponse> CheckVatAsync(string countryCode, string vatNumber)
    {
        checkVatPortTypeClient client = new();
        checkVatRequest request = new(countryCode, vatNumber);
        checkVatResponse response = await client.checkVatAsync(request);

        // Convert response to title case
        TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
        // Lowercasing first matters because ToTitleCase leaves all-uppercase words unchanged, so
        // an upper-case name would otherwise come back as it was.
        string name = textInfo.ToTitleCase(response.name.ToLower());
        string address = textInfo.ToTitleCase(response.address.ToLower());

        // Parse response to get address, city and postal code
        string onlyAddress = "";
        string city = "";
        string postalCode = "";
        // Lines are assigned by position, so a two-line address leaves the postal code empty and
        // any lines past the third are dropped.
        string[] addressArr = address.Split(
            new[] { "\r\n", "\r", "\n" },
            StringSplitOptions.RemoveEmptyEntries
        );
        if (addressArr.Length > 0)
        {
            onlyAddress = addressArr[0];
        }
        if (addressArr.Length > 1)
        {
            city = addressArr[1];
        }
        if (addressArr.Length > 2)
        {
            postalCode = addressArr[2];
        }

        // Return
        CheckVatResponse result =
            new()
            {
                Name = name,
                VatNumber = vatNumber,
                Address = onlyAddress,
                City = city,
                PostalCode = postalCode,
                Valid = response.valid,
            };
        return result;
    }
}
