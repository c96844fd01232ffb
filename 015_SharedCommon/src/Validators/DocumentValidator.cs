using Shared.Data.Entities;

namespace Shared.Common.Validators;

/// <summary>
/// Checks what every document needs before it is numbered and saved: its type, its series and its
/// date. Type and series are read as navigations, since the numbering reads their ids from them.
/// </summary>
public class DocumentValidator
{
    public ValidationResult Validate(Document document)
    {
        if (document.DocumentType?.Id is null)
        {
            return ValidationResult.Fail($"Tipo de documento inválido ou vazio");
        }

        if (document.Series?.Id is null)
        {
            return ValidationResult.Fail($"Série inválida ou vazia");
        }

        if (document.Date == default)
        {
            return ValidationResult.Fail($"Data inválida ou vazia");
        }

        return ValidationResult.Success();
    }
}
