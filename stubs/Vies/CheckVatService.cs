// Stand-in for the VIES web service proxy (the connected-service client generated from the EU's checkVat WSDL; not
// served here): checkVatPortTypeClient, checkVatRequest and checkVatResponse with the members VIESService uses.
// Instead of calling the web service it answers from a JSON file that the run gives: the path in the VIES_DATA
// environment variable, or vies.json in the program's folder, holding one entry per VAT number written with its
// country code (e.g. "PT500000000": { "name": "...", "address": "street\ncity\npostal code", "valid": true }). A number
// the file does not hold is answered as the service answers an unknown one: name and address "---", not valid.
using System.IO;
using System.Text.Json;

namespace Vies
{
    public class checkVatRequest(string countryCode, string vatNumber)
    {
        public string countryCode = countryCode;
        public string vatNumber = vatNumber;
    }

    public class checkVatResponse
    {
        public string name { get; set; } = "---";
        public string address { get; set; } = "---";
        public bool valid { get; set; }
    }

    public class checkVatPortTypeClient
    {
        private static string DataPath =>
            Environment.GetEnvironmentVariable("VIES_DATA") ?? Path.Combine(AppContext.BaseDirectory, "vies.json");

        /// <summary>Throws, as the service call does when it can't be reached, when there is no data file.</summary>
        public async Task<checkVatResponse> checkVatAsync(checkVatRequest request)
        {
            await using var stream = File.OpenRead(DataPath);
            var entries = await JsonSerializer.DeserializeAsync<Dictionary<string, checkVatResponse>>(stream);
            return entries?.GetValueOrDefault(request.countryCode + request.vatNumber) ?? new checkVatResponse();
        }
    }
}

// VIESService imports the namespace of the generated proxy's WCF types; the stand-in needs none of them.
namespace System.ServiceModel
{
}
