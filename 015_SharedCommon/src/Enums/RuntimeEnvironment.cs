/*
 * Separates development from production runs, with the fixed numeric values 0 and 1.
 */
namespace Shared.Common.Enums
{
    public enum RuntimeEnvironment
    {
        Development = 0,
        Production = 1,
    }
}
