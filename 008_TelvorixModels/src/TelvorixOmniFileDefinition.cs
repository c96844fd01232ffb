/*
 * Pairs an XML file name and a Type with write-lock and read-lock file names.
 */
namespace Telvorix.Models;

public record TelvorixOmniFileDefinition(
        string XmlFile,
        Type Type,
        string WriteLockFile,
        string ReadLockFile);
