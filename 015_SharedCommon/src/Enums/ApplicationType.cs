/*
 * Lists the kinds of application, with explicit numbers that stay the same if members are
 * reordered.
 */
namespace Shared.Common.Enums
{
    public enum ApplicationType
    {
        Backoffice = 0,
        BarnEntry = 1,
        PrintServer = 2,
        Server = 3,
    }
}
