/*
 * Keeps a fixed table of two infeed types, each a code and a name, built once statically and
 * returned as the same shared list on every call.
 */
namespace Telvorix.Models;

public class InfeedType
{
    private static List<InfeedType>? _all;
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;

    static InfeedType()
    {
        _all =
        [
            new InfeedType { Code = "A", Name = "Acumulador" },
            new InfeedType { Code = "L", Name = "Loader" },
        ];
    }

    public static List<InfeedType> GetAll()
    {
        return _all!;
    }
}
