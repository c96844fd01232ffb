/*
 * Builds the XmlSerializer object graph from domain models for four outgoing message kinds:
 * SupplyDirect, ProductImport, ProductFromTemplateImport and SupplyTemplateImport. Convert
 * dispatches on the runtime model type to the matching top-level method. Each top-level method
 * copies the shared file header (creation time, machine number, version) and then converts its
 * item list, in order, through a per-item method. Both supply messages share ConvertSupplyType.
 * Creation, start, stop and best-before timestamps pass through NormalizeDatetime, so they reach
 * the XML cut to whole seconds and without their Kind. Most scalar values are placed into
 * single-Value wrapper objects that the XML types require.
 */
using Telvorix.Serialization.Xml;

namespace Telvorix.Serialization.Converters;

internal static class ModelToXmlConverter
{
    // ----- SupplyDirect

    public static SupplyDirect ConvertSupplyDirect(Models.SupplyDirect supplyDirectModel)
    {
        // The header is filled first. Supply is only appended to and never assigned, so the loop
        // below relies on the XML type creating that collection itself.
        var supplyDirectXml = new SupplyDirect
        {
            FileProperties = new FilePropertiesType
            {
                CreationDateTime = NormalizeDatetime(supplyDirectModel.CreationDateTime),
                MachineNumber = supplyDirectModel.MachineNumber,
                Version = supplyDirectModel.Version
            }
        };

        // Supplies are appended in the model's order. An empty list yields a message with a header
        // and no Supply items, while a null list throws NullReferenceException.
        foreach (var supplyModel in supplyDirectModel.Supplies)
        {
            supplyDirectXml.Supply.Add(ConvertSupplyType(supplyModel));
        }

        return supplyDirectXml;
    }

    /// <summary>
    /// Maps one supply model field by field. ConvertSupplyDirect and ConvertSupplyTemplateImport
    /// both use it, so a change here alters both messages. Only StartDateTime is normalized;
    /// LayDate and SupplyDate are copied unchanged. AmountOfEggs is written as its ToString text,
    /// so 1200 becomes "1200".
    /// </summary>
    public static SupplyType ConvertSupplyType(Models.Supply supplyModel)
    {
        var supplyTypeXml = new SupplyType
        {
            General = new GeneralType
            {
                StartDateTime = new GeneralTypeStartDateTime { Value = NormalizeDatetime(supplyModel.StartDateTime) }
            },
            Property = new SupplyObjectsProperty
            {
                Name = new SupplyObjectsPropertyName { Value = supplyModel.Name },
                AdditionalCode = new SupplyObjectsPropertyAdditionalCode { Value = supplyModel.AdditionalCode }
            },
            Identification = new IdentificationType
            {
                TraceCode1 = new IdentificationTypeTraceCode1 { Value = supplyModel.TraceCode1 },
                TraceCode2 = new IdentificationTypeTraceCode2 { Value = supplyModel.TraceCode2 }
            },
            InternalIdentification = new InternalIdentificationType
            {
                Id = new InternalIdentificationTypeId { Value = supplyModel.Id }
            },
            ExternalIdentification = new ExternalIdentificationType
            {
                Id1 = new ExternalIdentificationTypeId1 { Value = supplyModel.ExternalId1 },
                Id2 = new ExternalIdentificationTypeId2 { Value = supplyModel.ExternalId2 }
            },
            Egg = new EggType
            {
                ShedNumber = supplyModel.ShedNumber,
                Type = supplyModel.EggType
            },
            Dates = new SupplyObjectsDates
            {
                LayDate = new SupplyObjectsDatesLayDate { Value = supplyModel.LayDate },
                SupplyDate = new SupplyObjectsDatesSupplyDate { Value = supplyModel.SupplyDate }
            },
            Operation = new SupplyObjectsOperation
            {
                PlannedEggs = new SupplyObjectsOperationPlannedEggs { Value = supplyModel.PlannedEggs },
                AmountOfEggs = supplyModel.AmountOfEggs.ToString(),
                TicketNumber = new SupplyObjectsOperationTicketNumber { Value = supplyModel.TicketNumber },
                InfeedType = new SupplyObjectsOperationInfeedType { Value = supplyModel.InfeedType}
            }
        };

        // Action gets a wrapper only when the model has one. A null Action therefore leaves
        // Operation.Action null, rather than holding a wrapper whose Value is null.
        if (supplyModel.Action != null)
        {
            supplyTypeXml.Operation.Action = new SupplyObjectsOperationAction
            {
                Value = supplyModel.Action
            };
        }

        // Each zone string is parsed as a signed byte. "7" becomes 7, while "200" (above 127) or
        // non-numeric text throws and aborts the whole conversion.
        foreach (var zoneStr in supplyModel.Zones)
        {
            supplyTypeXml.Operation.Zone.Add(new SupplyObjectsOperationZone { Value = sbyte.Parse(zoneStr) });
        }

        return supplyTypeXml;
    }

    // ----- ProductImport

    public static ProductImport ConvertProductImport(Models.ProductImport productImportModel)
    {
        var productImportXml = new ProductImport
        {
            FileProperties = new FilePropertiesType
            {
                CreationDateTime = NormalizeDatetime(productImportModel.CreationDateTime),
                MachineNumber = productImportModel.MachineNumber,
                Version = productImportModel.Version
            }

        };

        foreach (var productModel in productImportModel.Products)
        {
            productImportXml.Product.Add(ConvertProductType(productModel));
        }

        return productImportXml;
    }

    /// <summary>
    /// Optional start, stop and best-before times map to null when the model has none, so each cast
    /// to DateTime only runs on a non-null value. InkjetText must be non-null, because its Id and
    /// Label are read directly.
    /// </summary>
    public static ProductType ConvertProductType(Models.Product productModel)
    {
        var productTypeXml = new ProductType
        {

            General = new GeneralType
            {
                StartDateTime = productModel.StartDateTime == null ? null : new GeneralTypeStartDateTime
                {
                    Value = NormalizeDatetime((DateTime)productModel.StartDateTime)
                 },
                StopDateTime = productModel.StopDateTime == null ? null : new GeneralTypeStopDateTime
                {
                    Value = NormalizeDatetime((DateTime)productModel.StopDateTime)
                 }
            },
            Property = new ProductObjectsProperty
            {
                Name = productModel.Name,
                PackageName = productModel.PackageName
            },
            InternalIdentification = new InternalIdentificationType
            {
                Id = new InternalIdentificationTypeId { Value = productModel.Id }
            },
            ExternalIdentification = new ExternalIdentificationType
            {
                Id1 = new ExternalIdentificationTypeId1 { Value = productModel.ExternalId1 },
                Id2 = new ExternalIdentificationTypeId2 { Value = productModel.ExternalId2 }
            },
            Extra = null,
          
            InkjetTextId = productModel.InkjetText.Id,
            InkjetTextLabel = productModel.InkjetText.Label,
            PackPrintLayoutId = productModel.PackPrintLayoutId,
            Dates = new ProductObjectsDates
            {
                BestBeforeDate = productModel.BestBeforeDate is null ? null : NormalizeDatetime((DateTime)productModel.BestBeforeDate)
            },
            Operation = new ProductObjectsOperation
            {
                AmountOfEggs = productModel.AmountOfEggs.ToString()
            }
        };

        // SelectedGrades is iterated without a null check, so it must be a list. SelectedLanes
        // below falls back to an empty list and adds nothing when it is null.
        foreach (var gradeIdStr in productModel.SelectedGrades)
        {
            productTypeXml.SelectedGrades.Add(new SelectedGradesTypeGradeId { Value = gradeIdStr });
        }

        foreach (var laneStr in productModel.SelectedLanes ?? new List<string>())
        {
            productTypeXml.SelectedLanes.Add(laneStr);
        }

        return productTypeXml;

    }

    // ----- ProductFromTemplateImport

    public static ProductFromTemplateImport ConvertProductFromTemplateImport(Models.ProductFromTemplateImport productFromTemplateImportModel)
    {
        var productFromTemplateImportXml = new ProductFromTemplateImport
        {
            FileProperties = new FilePropertiesType
            {
                CreationDateTime = NormalizeDatetime(productFromTemplateImportModel.CreationDateTime),
                MachineNumber = productFromTemplateImportModel.MachineNumber,
                Version = productFromTemplateImportModel.Version
            }
        };

        foreach (var productFromTemplateModel in productFromTemplateImportModel.Products)
        {
            productFromTemplateImportXml.Product.Add(ConvertProductFromTemplateType(productFromTemplateModel));
        }

        return productFromTemplateImportXml;
    }

    /// <summary>
    /// Follows the same shape as ConvertProductType but has no internal identification, package
    /// name, inkjet, print layout or grade fields. Lanes come from PlannedLanes, which, unlike
    /// SelectedLanes, is not null-guarded.
    /// </summary>
    public static ProductFromTemplateType ConvertProductFromTemplateType(Models.ProductFromTemplate productFromTemplateModel)
    {
        var productFromTemplateTypeXml = new ProductFromTemplateType
        {

            General = new GeneralType
            {
                StartDateTime = productFromTemplateModel.StartDateTime == null ? null : new GeneralTypeStartDateTime
                {
                    Value = NormalizeDatetime((DateTime)productFromTemplateModel.StartDateTime)
                },
                StopDateTime = productFromTemplateModel.StopDateTime == null ? null : new GeneralTypeStopDateTime
                {
                    Value = NormalizeDatetime((DateTime)productFromTemplateModel.StopDateTime)
                }
            },
            Property = new ProductFromTemplateObjectsProperty
            {
                Name = productFromTemplateModel.Name
            },
            ExternalIdentification = new ExternalIdentificationType
            {
                Id1 = new ExternalIdentificationTypeId1 { Value = productFromTemplateModel.ExternalId1 },
                Id2 = new ExternalIdentificationTypeId2 { Value = productFromTemplateModel.ExternalId2 }
            },
            Extra = null, // (assuming tag ignored) not used
            Dates = new ProductFromTemplateObjectsDates
            {
                BestBeforeDate = productFromTemplateModel.BestBeforeDate is null ? null : NormalizeDatetime((DateTime)productFromTemplateModel.BestBeforeDate)
            },
            Operation = new ProductFromTemplateObjectsOperation
            {
                AmountOfEggs = productFromTemplateModel.AmountOfEggs.ToString()
            }
        };

        foreach (var laneStr in productFromTemplateModel.PlannedLanes)
        {
            productFromTemplateTypeXml.PlannedLanes.Add(laneStr);
        }
        return productFromTemplateTypeXml;

    }

    // ----- SupplyTemplateImport

    public static SupplyTemplateImport ConvertSupplyTemplateImport(Models.SupplyTemplateImport supplyTemplateImportModel)
    {
        var supplyTemplateImportXml = new SupplyTemplateImport
        {
            FileProperties = new FilePropertiesType
            {
                CreationDateTime = NormalizeDatetime(supplyTemplateImportModel.CreationDateTime),
                MachineNumber = supplyTemplateImportModel.MachineNumber,
                Version = supplyTemplateImportModel.Version
            }
        };

        // Reuses ConvertSupplyType, so template supplies get the same field mapping as direct
        // supplies, including normalized StartDateTime and zone parsing.
        foreach (Models.Supply supplyModel in supplyTemplateImportModel.Supplies)
        {
            supplyTemplateImportXml.Supply.Add(ConvertSupplyType(supplyModel));
        }

        return supplyTemplateImportXml;
    }

    /// <summary>
    /// Subtracts Ticks modulo TicksPerSecond to drop the fraction of a second, then rebuilds the
    /// value with Kind Unspecified. Example: 10:15:30.7500000 carries 7,500,000 ticks past the
    /// second; subtracting them gives 10:15:30.0000000. The clock value itself is kept, so a Utc or
    /// Local time is relabelled, not converted.
    /// </summary>
    private static DateTime NormalizeDatetime(DateTime dateTime)
    {
        return new DateTime(dateTime.Ticks - dateTime.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Unspecified);
    }

    /// <summary>
    /// Any other object, including null, falls to the discard and yields null, so callers must
    /// treat null as an unsupported type.
    /// </summary>
    public static object? Convert(object obj)
    {
        return obj switch
        {
            Models.SupplyDirect supplyDirect => ConvertSupplyDirect(supplyDirect),
            Models.ProductImport productImport => ConvertProductImport(productImport),
            Models.ProductFromTemplateImport productFromTemplateImport => ConvertProductFromTemplateImport(productFromTemplateImport),
            Models.SupplyTemplateImport supplyTemplateImport => ConvertSupplyTemplateImport(supplyTemplateImport),
            // Add cases for other message types here
            _ => null // Unknown object type, return null
        };
    }
}
