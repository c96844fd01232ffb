/*
 * Validates a product and returns the first failed rule. Required references are checked first,
 * then type-specific rules: raw eggs need a grade, production system and positive expiration days,
 * and packaged eggs need at least one size mapping and packagings that each pass
 * ProductPackagingValidator. Supplier GTINs are checked last for every product type.
 */
using Shared.Data.Entities;
using Shared.Util;

namespace Shared.Common.Validators;

public class ProductValidator()
{
    private readonly ProductPackagingValidator _productPackagingValidator = new();

    public ValidationResult Validate(Product product)
    {
        if (string.IsNullOrWhiteSpace(product.Name))
        {
            return ValidationResult.Fail($"Nome inválido ou vazio");
        }

        // ProductType must be non-null here because the type-specific rules below read
        // ProductType.Code.
        if (product.ProductType == null)
        {
            return ValidationResult.Fail($"Tipo inválido ou vazio");
        }

        if (product.UOM == null)
        {
            return ValidationResult.Fail($"Unidade inválida ou vazia");
        }

        if (product.ActivityStatus == null)
        {
            return ValidationResult.Fail($"Estado inválido ou vazio");
        }

        if (product.StockTrackingType == null)
        {
            return ValidationResult.Fail($"Controlo de Stock inválido ou vazio");
        }

        if (product.ProductType.Code == "rawegg")
        {
            if (product.EggGrade == null)
            {
                return ValidationResult.Fail($"Categoria inválida ou vazia");
            }

            if (product.EggProductionSystem == null)
            {
                return ValidationResult.Fail($"Modo de Produção inválido ou vazio");
            }

            // An ExpirationDays of 0 fails, as do negative values.
            if (product.ExpirationDays <= 0)
            {
                return ValidationResult.Fail($"Dias de Validade inválido");
            }
        }

        if (product.ProductType.Code == "packagedegg")
        {
            if (product.ProductEggSizeMappings == null ||
                product.ProductEggSizeMappings.Count == 0)
            {
                return ValidationResult.Fail($"Tem que selecionar pelo menos um tamanho");
            }

            // A null packaging collection counts as empty, so a packaged egg with sizes but no
            // packagings passes; the first invalid packaging's own result is returned unchanged.
            var productPackings = product.ProductPackagings ?? [];
            foreach (ProductPackaging item in productPackings)
            {
                ValidationResult validateProductPackaging = _productPackagingValidator.Validate(item);
                if (!validateProductPackaging.IsValid)
                {
                    return validateProductPackaging;
                }
            }
        }

        ICollection<ProductSupplier> productSuppliers = product.ProductSuppliers ?? [];
        foreach (ProductSupplier item in productSuppliers)
        {
            // Suppliers without a GTIN are allowed; only a non-blank GTIN must validate, and the
            // message quotes the failing value.
            if (!string.IsNullOrWhiteSpace(item.GTIN))
            {
                if (!BarcodeUtil.ValidateGTIN(item.GTIN))
                {
                    return ValidationResult.Fail($"GTIN inválido: {item.GTIN}");
                }
            }
        }

        return ValidationResult.Success();
    }
}
