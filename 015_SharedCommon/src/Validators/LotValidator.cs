/*
 * Checks a lot and returns the first failed rule as a ValidationResult with a Portuguese message,
 * or success. Basic references come first, then egg-specific fields for lots that carry eggs; the
 * product type argument only matters for purchased lots.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;

namespace Shared.Common.Validators;

public class LotValidator()
{
    private readonly EggProducerCodeValidator _eggProducerCodeValidator = new();

    public ValidationResult Validate(Lot lot, ProductType productType)
    {
        // LotType is checked before anything else because the egg rules below read LotType.Code.
        if (lot.LotType == null)
        {
            return ValidationResult.Fail($"Lote - Tipo de lote inválido ou vazio");
        }

        if (lot.Series == null)
        {
            return ValidationResult.Fail($"Lote - Série inválida ou vazia");
        }

        if (lot.Product == null)
        {
            return ValidationResult.Fail($"Lote - Produto inválido ou vazio");
        }

        // Hatchery and production lots always get egg checks; purchased lots get them only when
        // the product type code is gradedegg or rawegg, and other lots pass after the three basic
        // checks.
        if (lot.LotType.Code == "hatchery" ||
            lot.LotType.Code == "production" ||
            (lot.LotType.Code == "purchased" && (productType.Code == "gradedegg" || productType.Code == "rawegg")))
        {
            if (lot.EggProductionSystem == null)
            {
                return ValidationResult.Fail($"Lote - Modo de produção inválido ou vazio");
            }

            if (string.IsNullOrEmpty(lot.EggProducerCode))
            {
                return ValidationResult.Fail($"Lote - Código do produtor vazio");
            }

            // The code is known to be non-empty here, so the separate format validator only ever
            // receives a value.
            if (!_eggProducerCodeValidator.Validate(lot.EggProducerCode))
            {
                return ValidationResult.Fail($"Lote - Código do produtor inválido");
            }

            if (lot.BestBeforeDate is null)
            {
                return ValidationResult.Fail($"Lote - Data de validade inválida ou vazia");
            }

            if (lot.LayDate is null)
            {
                return ValidationResult.Fail($"Lote - Data de postura inválida ou vazia");
            }

            // Only production lots also need a production date; hatchery and purchased lots pass
            // without one.
            if (lot.LotType.Code == "production")
            {
                if (lot.ProductionDate is null)
                {
                    return ValidationResult.Fail($"Lote - Data de produção inválida ou vazia");
                }
            }
        }

        return ValidationResult.Success();
    }
}
