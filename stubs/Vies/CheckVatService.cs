// Stand-in for the VIES web service proxy (the connected-service client generated from the EU's checkVat WSDL; not
// served here): checkVatPortTypeClient, checkVatRequest and checkVatResponse with the members VIESService uses. It
// is a WCF client (System.ServiceModel.Http) that sends the checkVat SOAP request to the address in the VIES_ADDRESS
// environment variable, or to the service's public address.
using System.ServiceModel;
using System.Xml.Serialization;

namespace Vies
{
    [ServiceContract(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat")]
    [XmlSerializerFormat]
    public interface checkVatPortType
    {
        [OperationContract(Action = "", ReplyAction = "*")]
        Task<checkVatResponse> checkVatAsync(checkVatRequest request);
    }

    [MessageContract(WrapperName = "checkVat", WrapperNamespace = checkVatPortTypeClient.TypesNamespace, IsWrapped = true)]
    public class checkVatRequest
    {
        [MessageBodyMember(Namespace = checkVatPortTypeClient.TypesNamespace, Order = 0)]
        public string countryCode;

        [MessageBodyMember(Namespace = checkVatPortTypeClient.TypesNamespace, Order = 1)]
        public string vatNumber;

        public checkVatRequest()
        {
        }

        public checkVatRequest(string countryCode, string vatNumber)
        {
            this.countryCode = countryCode;
            this.vatNumber = vatNumber;
        }
    }

    [MessageContract(WrapperName = "checkVatResponse", WrapperNamespace = checkVatPortTypeClient.TypesNamespace, IsWrapped = true)]
    public class checkVatResponse
    {
        [MessageBodyMember(Namespace = checkVatPortTypeClient.TypesNamespace, Order = 4)]
        public string name;

        [MessageBodyMember(Namespace = checkVatPortTypeClient.TypesNamespace, Order = 5)]
        public string address;
    }

    public class checkVatPortTypeClient : ClientBase<checkVatPortType>, checkVatPortType
    {
        internal const string TypesNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types";

        public checkVatPortTypeClient()
            : base(CreateBinding(Address), new EndpointAddress(Address))
        {
        }

        private static string Address =>
            Environment.GetEnvironmentVariable("VIES_ADDRESS") ?? "https://ec.europa.eu/taxation_customs/vies/services/checkVatService";

        private static BasicHttpBinding CreateBinding(string address) =>
            new(address.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);

        public Task<checkVatResponse> checkVatAsync(checkVatRequest request) => Channel.checkVatAsync(request);
    }
}
