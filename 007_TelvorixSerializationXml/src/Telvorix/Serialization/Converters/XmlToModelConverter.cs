/*
 * Turns objects produced by XmlSerializer into domain models for the incoming message kinds:
 * supply and product lists, supply actual, history and shift-actual, lane actual and history, and
 * stop data. Convert picks the top-level method from the runtime type. Each top-level method
 * copies the file header fields and converts its item list in order with Select and ToList,
 * through per-item mappers that several messages share. Most required elements are dereferenced
 * without checks, so a missing one throws NullReferenceException, while stop times and a lane's
 * supply use null-conditional access. Private helpers flatten loosely typed XML content into
 * strings and parse egg counts.
 */
using System.Xml;
using Telvorix.Models;
using Telvorix.Serialization.Xml;

namespace Telvorix.Serialization.Converters;

internal static class XmlToModelConverter
{
    /// <summary>
    /// Header values are copied from FileProperties unchanged. Unlike the outgoing direction,
    /// CreationDateTime is not truncated to whole seconds or re-kinded.
    /// </summary>
    public static Models.SupplyList ConvertSupplyList(Xml.SupplyList xmlSupplyList)
    {
        return new Models.SupplyList
        {
            // From the FilePropertiesType
            MachineNumber = xmlSupplyList.FileProperties.MachineNumber,
            CreationDateTime = xmlSupplyList.FileProperties.CreationDateTime,
            Version = xmlSupplyList.FileProperties.Version,

            // Collection conversion
            SupplyTemplates = xmlSupplyList.SupplyTemplate.Select(ConvertSupplyTemplate).ToList()
        };
    }

    /// <summary>
    /// Reads only descriptive fields from the template: name, codes, external ids, shed and egg
    /// type. No internal id, dates or operation values are taken.
    /// </summary>
    public static Models.SupplyTemplate ConvertSupplyTemplate(SupplyTemplateType supplyTemplateType)
    {
        return new Models.SupplyTemplate
        {
            // From SupplyObjectsProperty
            Name = supplyTemplateType.Property.Name.Value,
            AdditionalCode = supplyTemplateType.Property.AdditionalCode.Value,

            // From IdentificationType
            TraceCode1 = supplyTemplateType.Identification.TraceCode1.Value,
            TraceCode2 = supplyTemplateType.Identification.TraceCode2.Value,

            // From ExternalIdentificationType
            ExternalId1 = supplyTemplateType.ExternalIdentification.Id1.Value,
            ExternalId2 = supplyTemplateType.ExternalIdentification.Id2.Value,

            // From EggType
            ShedNumber = supplyTemplateType.Egg.ShedNumber,
            EggType = supplyTemplateType.Egg.Type
        };
    }

    public static Models.ProductList ConvertProductList(Xml.ProductList xmlProductList)
    {
        return new Models.ProductList
        {
            // From the FilePropertiesType
            MachineNumber = xmlProductList.FileProperties.MachineNumber,
            CreationDateTime = xmlProductList.FileProperties.CreationDateTime,
            Version = xmlProductList.FileProperties.Version,

            // Collection conversion
            ProductTemplates = xmlProductList.ProductTemplate.Select(ConvertProductTemplate).ToList()
        };
    }

    public static Models.ProductTemplate ConvertProductTemplate(ProductTemplateType productTemplateType)
    {
        // Name goes through GetString, which turns whatever object the deserializer produced for
        // it into text; ConvertProduct and ConvertLane assign Name directly instead. InkjetTextId
        // is copied directly here, whereas those two mappers pass it through the InkjetTextId
        // helper.
        return new Models.ProductTemplate
        {
            // From ProductObjectsProperty
            Name = GetString(productTemplateType.Property.Name),
            Type = productTemplateType.Property.Type.ToString(),
            PackTelvorixCode = productTemplateType.Property.PackTelvorixCode,
            PackageName = productTemplateType.Property.PackageName,

            // From InternalIdentificationType
            Id = productTemplateType.InternalIdentification.Id.Value,

            // From ExternalIdentificationType
            ExternalId1 = productTemplateType.ExternalIdentification.Id1.Value,
            ExternalId2 = productTemplateType.ExternalIdentification.Id2.Value,

            // Unpacking the selected grades
            SelectedGrades = productTemplateType.SelectedGrades.Select(g => g.Value).ToList(),

            // DIRECTLY MAPPED
            InkjetText = new Models.InkjetText() { Id = productTemplateType.InkjetTextId, Label = productTemplateType.InkjetTextLabel},
        };
    }

    /// <summary>
    /// ConvertSupplyActual, ConvertSupplyHistory and ConvertSupplyShiftActual differ only in their
    /// source and result types. All three map their items through ConvertSupply, so supply field
    /// changes belong there.
    /// </summary>
    public static Models.SupplyActual ConvertSupplyActual(Xml.SupplyActual xmlSupplyActual)
    {
        return new Models.SupplyActual
        {
            // From the FilePropertiesType
            MachineNumber = xmlSupplyActual.FileProperties.MachineNumber,
            CreationDateTime = xmlSupplyActual.FileProperties.CreationDateTime,
            Version = xmlSupplyActual.FileProperties.Version,

            // Collection conversion
            Supplies = xmlSupplyActual.Supply.Select(ConvertSupply).ToList()
        };
    }

    public static Models.SupplyHistory ConvertSupplyHistory(Xml.SupplyHistory xmlSupplyHistory)
    {
        return new Models.SupplyHistory
        {
            // From the FilePropertiesType
            MachineNumber = xmlSupplyHistory.FileProperties.MachineNumber,
            CreationDateTime = xmlSupplyHistory.FileProperties.CreationDateTime,
            Version = xmlSupplyHistory.FileProperties.Version,

            Supplies = xmlSupplyHistory.Supply.Select(ConvertSupply).ToList()
        };
    }

    public static Models.SupplyShiftActual ConvertSupplyShiftActual(Xml.SupplyShiftActual xmlSupplyShiftActual)
    {
        return new Models.SupplyShiftActual
        {
            // From the FilePropertiesType
            MachineNumber = xmlSupplyShiftActual.FileProperties.MachineNumber,
            CreationDateTime = xmlSupplyShiftActual.FileProperties.CreationDateTime,
            Version = xmlSupplyShiftActual.FileProperties.Version,

            Supplies = xmlSupplyShiftActual.Supply.Select(ConvertSupply).ToList()
        };
    }

    /// <summary>
    /// StartDateTime and every wrapper except StopDateTime must be present. AmountOfEggs uses
    /// ulong.Parse, so empty, negative or non-numeric text throws, rather than yielding 0 as
    /// ParseAmountOfEggs does for lanes. Zones go back from signed bytes to strings, so -3 becomes
    /// "-3", the inverse of the outgoing sbyte.Parse.
    /// </summary>
    public static Models.Supply ConvertSupply(SupplyType supplyType)
    {
        return new Models.Supply
        {
            // From GeneralType
            StartDateTime = supplyType.General.StartDateTime.Value,
            StopDateTime = supplyType.General.StopDateTime?.Value, // Might be null

            // From SupplyObjectsProperty and IdentificationType
            Name = supplyType.Property.Name.Value,
            AdditionalCode = supplyType.Property.AdditionalCode.Value,

            TraceCode1 = supplyType.Identification.TraceCode1.Value,
            TraceCode2 = supplyType.Identification.TraceCode2.Value,

            // From InternalIdentificationType and ExternalIdentificationType
            Id = supplyType.InternalIdentification.Id.Value,
            ExternalId1 = supplyType.ExternalIdentification.Id1.Value,
            ExternalId2 = supplyType.ExternalIdentification.Id2.Value,

            // From EggType
            ShedNumber = supplyType.Egg.ShedNumber,
            EggType = supplyType.Egg.Type,

            // From SupplyObjectsDates
            LayDate = supplyType.Dates.LayDate.Value,
            SupplyDate = supplyType.Dates.SupplyDate.Value,

            // From SupplyObjectsOperation
            PlannedEggs = supplyType.Operation.PlannedEggs.Value,
            AmountOfEggs = ulong.Parse(supplyType.Operation.AmountOfEggs),
            TicketNumber = supplyType.Operation.TicketNumber.Value,
            InfeedType = supplyType.Operation.InfeedType.Value,

            Zones = supplyType.Operation.Zone.Select(z => z.Value.ToString()).ToList()
        };
    }

    /// <summary>
    /// BestBeforeDate and the start time are copied without truncation. InkjetTextId goes through
    /// the helper because the XML property holds an object. SelectedGrades and SelectedLanes are
    /// copied into new lists, so the model does not share the XML object's collections.
    /// AmountOfEggs uses ulong.Parse and throws on text that is not a non-negative integer.
    /// </summary>
    public static Models.Product ConvertProduct(Xml.ProductType productType)
    {
        return new Models.Product
        {
            // From GeneralType
            StartDateTime = productType.General.StartDateTime.Value,
            StopDateTime = productType.General.StopDateTime?.Value, // Might be null

            // From ProductObjectsProperty
            Name = productType.Property.Name,
            Type = productType.Property.Type.ToString(),
            PackageName = productType.Property.PackageName,

            // From InternalIdentificationType
            Id = productType.InternalIdentification.Id.Value,

            // From ExternalIdentificationType
            ExternalId1 = productType.ExternalIdentification.Id1.Value,
            ExternalId2 = productType.ExternalIdentification.Id2.Value,

            // Unpacking the selected grades
            SelectedGrades = productType.SelectedGrades.Select(g => g.Value).ToList(),

            // DIRECTLY MAPPED PROPERTIES
            InkjetText = new Models.InkjetText() {Id = InkjetTextId(productType.InkjetTextId), Label = productType.InkjetTextLabel},
            PackPrintLayoutId = productType.PackPrintLayoutId,
            SelectedLanes = productType.SelectedLanes.Select(lane => lane).ToList(),
            BestBeforeDate = productType.Dates.BestBeforeDate,

            // From ProductObjectsOperation
            AmountOfEggs = ulong.Parse(productType.Operation.AmountOfEggs)
        };
    }

    /// <summary>
    /// LaneActual and LaneHistory carry the same header and lane list. Both map their lanes through
    /// ConvertLane.
    /// </summary>
    public static Models.LaneActual ConvertLaneActual(Xml.LaneActual xmlLaneActual)
    {
        return new Models.LaneActual
        {
            // From the FilePropertiesType
            MachineNumber = xmlLaneActual.FileProperties.MachineNumber,
            CreationDateTime = xmlLaneActual.FileProperties.CreationDateTime,
            Version = xmlLaneActual.FileProperties.Version,

            // Collection conversion
            Lanes = xmlLaneActual.Lane.Select(ConvertLane).ToList()
        };
    }

    public static Models.LaneHistory ConvertLaneHistory(Xml.LaneHistory xmlLaneHistory)
    {
        return new Models.LaneHistory
        {
            // From the FilePropertiesType
            MachineNumber = xmlLaneHistory.FileProperties.MachineNumber,
            CreationDateTime = xmlLaneHistory.FileProperties.CreationDateTime,
            Version = xmlLaneHistory.FileProperties.Version,

            // Collection conversion
            Lanes = xmlLaneHistory.Lane.Select(ConvertLane).ToList()
        };
    }

    /// <summary>
    /// Flattens a lane: the lane number and times come from General, the product fields from the
    /// nested Product, and SupplyId from the optional Supply. SupplyId becomes null when the lane
    /// has no supply. AmountOfEggs goes through ParseAmountOfEggs, so unreadable text gives 0 here,
    /// where ConvertSupply and ConvertProduct would throw.
    /// </summary>
    public static Models.Lane ConvertLane(LaneType laneType)
    {
        return new Models.Lane
        {
            // From GeneralType
            StartDateTime = laneType.General.StartDateTime.Value,
            LaneNumber = laneType.General.LaneNumber,

            // From ProductObjectsProperty
            Name = laneType.Product.Property.Name,
            Type = laneType.Product.Property.Type.ToString(),
            PackageName = laneType.Product.Property.PackageName,

            // From InternalIdentificationType and ExternalIdentificationType
            Id = laneType.Product.InternalIdentification.Id.Value,
            ExternalId1 = laneType.Product.ExternalIdentification.Id1.Value,
            ExternalId2 = laneType.Product.ExternalIdentification.Id2.Value,

            // From ProductObjectsDates
            BestBeforeDate = laneType.Product.Dates.BestBeforeDate,

            // From ProductObjectsOperation
            AmountOfEggs = ParseAmountOfEggs(laneType.Product.Operation.AmountOfEggs),

            // From SupplyType (now inside the LaneType class)
            SupplyId = laneType.Supply?.InternalIdentification.Id.Value, // Might be null
            StopDateTime = laneType.General.StopDateTime?.Value, // Might be null

            // Unpacking the selected grades
            SelectedGrades = laneType.Product.SelectedGrades.Select(g => g.Value).ToList(),

            // DIRECTLY MAPPED PROPERTIES
            InkjetText = new Models.InkjetText(){Id = InkjetTextId(laneType.Product.InkjetTextId), Label = laneType.Product.InkjetTextLabel },
            PackPrintLayoutId = laneType.Product.PackPrintLayoutId,
            SelectedLanes = laneType.Product.SelectedLanes.Select(lane => lane).ToList()
        };
    }

    /// <summary>
    /// InkjetTextId is typed object, which XmlSerializer fills with the element's nodes.
    /// </summary>
    private static string InkjetTextId(object? id) => id is XmlNode[] nodes ? string.Concat(nodes.Select(n => n.Value)) : id?.ToString() ?? "";

    /// <summary>
    /// TryParse fails on null, empty, negative, non-numeric or too-large text, and each of these
    /// gives 0. So "42" gives 42, and "-5" gives 0.
    /// </summary>
    private static ulong ParseAmountOfEggs(string amountOfEggsStr)
    {
        return ulong.TryParse(amountOfEggsStr, out var result) ? result : 0;
    }

    /// <summary>
    /// Flattens a loosely typed value into one string, recursing into collections. The string test
    /// must come before the IEnumerable test, because a string enumerates its chars: without it,
    /// "AB" would come back as "A, B". XmlText is tested before IEnumerable too, because an XmlNode
    /// enumerates its child nodes and a text node has none, which would give an empty string.
    /// </summary>
    private static string GetString(object value)
    {
        // A null value, including a null nested item reached by recursion, becomes an empty string
        // rather than throwing.
        if (value == null) return string.Empty;

        // Handle cases where value is directly a string
        if (value is string str) return str;

        // Handle cases where value is an XmlText
        if (value is System.Xml.XmlText xmlText) return xmlText.Value ?? string.Empty;

        // Handle cases where value is a collection of XmlText or other objects
        if (value is System.Collections.IEnumerable enumerable)
        {
            var stringRepresentation = new List<string>();
            // Each item is flattened recursively, so arrays of nodes or nested collections reduce
            // to text. An element node is itself enumerated over its children.
            foreach (var item in enumerable)
            {
                // Null items are skipped rather than adding an empty entry, so A, null, B yields
                // "A, B".
                if (item != null) // Add null check for item
                {
                    stringRepresentation.Add(GetString(item));
                }
            }
            // Parts are joined with a comma and a space. An empty collection gives an empty
            // string.
            return string.Join(", ", stringRepresentation);
        }

        // For other cases, use the default ToString method
        return value.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Uses the same header copy as the other lists. Each StopData item goes through
    /// ConvertStopData in document order.
    /// </summary>
    public static Models.StopDataList ConvertStopDataList(Xml.StopDataList xmlStopDataList)
    {
        return new Models.StopDataList
        {
            MachineNumber = xmlStopDataList.FileProperties.MachineNumber,
            CreationDateTime = xmlStopDataList.FileProperties.CreationDateTime,
            Version = xmlStopDataList.FileProperties.Version,

            StopDatas = xmlStopDataList.StopData.Select(ConvertStopData).ToList()
        };
    }

    public static Models.StopData ConvertStopData(StopDataType stopDataType)
    {
        // Fields map one to one, with no nested product or supply and no parsing. Only the three
        // timestamps are unwrapped through Value.
        return new Models.StopData
        {
            Category = stopDataType.Category,
            Reason = stopDataType.Reason,
            StartTimeStop = stopDataType.StartTimeStop.Value,
            StopTimeStop = stopDataType.StopTimeStop.Value,
            StartTimeRun = stopDataType.StartTimeRun.Value,
            EggCount = stopDataType.EggCount,
            CarrierCount = stopDataType.CarrierCount,
            StopRegistrationType = stopDataType.StopRegistrationType
        };
    }

    /// <summary>
    /// Any type not listed comes back unchanged, so the caller receives the raw XML object rather
    /// than null, unlike ModelToXmlConverter.Convert. A null input returns null.
    /// </summary>
    public static object? Convert(object obj)
    {
        return obj switch
        {
            Xml.SupplyList supplyListXml => ConvertSupplyList(supplyListXml),
            Xml.ProductList productListXml => ConvertProductList(productListXml),
            Xml.SupplyActual supplyActual => ConvertSupplyActual(supplyActual),
            Xml.SupplyHistory supplyHistory => ConvertSupplyHistory(supplyHistory),
            Xml.SupplyShiftActual supplyShiftActual => ConvertSupplyShiftActual(supplyShiftActual),
            Xml.LaneActual laneActual => ConvertLaneActual(laneActual),
            Xml.LaneHistory laneHistory => ConvertLaneHistory(laneHistory),
            Xml.StopDataList stopDataList => ConvertStopDataList(stopDataList),
            // Add cases for other message types here
            _ => obj // Unknown object type, return original object
        };
    }
}
