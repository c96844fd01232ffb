/*
 * Kinds of pack specification material, with Main as the only member.
 */
namespace Shared.Data.Enums;

public enum PackSpecMaterialType
{
    Main,
}
