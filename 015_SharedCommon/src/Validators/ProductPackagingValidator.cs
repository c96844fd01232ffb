/*
 * Validates one packaging definition: non-blank name, positive quantity and a GTIN accepted by
 * BarcodeUtil.ValidateGTIN, returning the first failure.
 */
using Shared.Data.Entities;
using Shared.Util;

namespace Shared.Common.Validators;

public class ProductPackagingValidator()
{
    public ValidationResult Validate(ProductPackaging productPackaging)
    {
        if (string.IsNullOrWhiteSpace(productPackaging.Name))
        {
            return ValidationResult.Fail($"Nome inválido ou vazio");
        }

        // Zero fails as well as negative quantities.
        if (productPackaging.Quantity <= 0)
        {
            return ValidationResult.Fail($"Quantidade inválida ou vazia");
        }

        if (!BarcodeUtil.ValidateGTIN(productPackaging.GTIN))
        {
            return ValidationResult.Fail($"GTIN inválido: {productPackaging.GTIN}");
        }

        return ValidationResult.Success();
    }
}
