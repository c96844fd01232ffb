/*
 * Validates a single packaging material allocation and stops at the first failing rule, returning
 * its Portuguese message. Rules cover the product and its classifications, the movement type, the
 * origin and destination locations, and a lot for lot-tracked products.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;

namespace Shared.Common.Validators;

public class PackagingMaterialAllocationValidator()
{
    public ValidationResult Validate(PackagingMaterialAllocation packagingMaterialAllocation, DocumentType documentType)
    {
        Shared.Data.ValueObjects.OperationType documentTypeOperation = documentType.OperationType;

        // The null checks run in this order because later rules dereference Product, its
        // StockTrackingType and the StockMovementType.
        if (packagingMaterialAllocation.Product == null)
            return ValidationResult.Fail("Existem detalhes de embalamento sem produto");

        if (packagingMaterialAllocation.Product.StockTrackingType == null)
            return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de rastreabilitdade");

        if (packagingMaterialAllocation.Product.ProductType == null)
            return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de produto");

        if (packagingMaterialAllocation.Product.ProductType == null)
            return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de produto");

        if (packagingMaterialAllocation.StockMovementType == null)
            return ValidationResult.Fail("Existem detalhes de embalamento sem tipo de movimento");

        if (packagingMaterialAllocation.OriginLocation == null)
            return ValidationResult.Fail("Existem detalhes de embalamento com origem inválida ou vazia");

        // A destination is required only for Inbound, Outbound and Packaging movements; other
        // movement types may leave it null.
        if (packagingMaterialAllocation.StockMovementType == StockMovementType.Inbound ||
            packagingMaterialAllocation.StockMovementType == StockMovementType.Outbound ||
            packagingMaterialAllocation.StockMovementType == StockMovementType.Packaging)
        {
            if (packagingMaterialAllocation.DestinationLocation == null)
            {
                return ValidationResult.Fail("Existem detalhes de embalamento com destino inválido ou vazio");
            }
        }

        // Products tracked with the code "lot" must name a lot whose Code is not blank; a
        // whitespace-only code fails as well.
        if (packagingMaterialAllocation.Product.StockTrackingType.Code == "lot")
        {
            if (packagingMaterialAllocation.Lot == null ||
                string.IsNullOrWhiteSpace(packagingMaterialAllocation.Lot.Code))
            {
                return ValidationResult.Fail("Existem detalhes de embalamento sem Lote atribuido");
            }
        }

        return ValidationResult.Success();
    }
} 
