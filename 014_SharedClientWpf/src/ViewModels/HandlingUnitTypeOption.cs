/*
 * Pairs a unit of measure with an optional handling unit type, a name and a quantity.
 */
using Shared.Data.Entities;

namespace Shared.Client.Wpf.ViewModels;

public class HandlingUnitTypeOption
{
    public required HandlingUnitType? HandlingUnitType { get; init; }
    public required UOM UOM { get; init; }

    public required string Name { get; init; }
    public required double Quantity { get; init; }
    /// <summary>
    /// Light green when a handling unit type is set, light red when it is null.
    /// </summary>
    public string Color => HandlingUnitType is not null ? "#dcffdc" : "#ffdcdc";
}
