namespace Shared.Libs;

/// <summary>
/// Reads GS1 element strings (the data of a GS1-128, GS1 DataMatrix or GS1 QR code) into their
/// application identifiers (AIs) and gives them back as human readable lines (HRI), e.g.
/// "(01) 09521234543213". The data is given as DataStr: a leading '^' (FNC1) marks GS1 data and a
/// '^' ends each variable-length value that is not the last.
/// </summary>
public class GS1Encoder
{
    /// <summary>The checks that can be switched off.</summary>
    public enum Validation
    {
        /// <summary>Each AI's value: numeric where the AI is numeric, and the GTIN/SSCC check digit.</summary>
        AIDataValue,
    }

    /// <summary>An AI: its digits, data title, value length (fixed, or up to a maximum) and whether it is all digits.</summary>
    private sealed record AI(string Code, string Title, int Length, bool Fixed, bool Numeric);

    // The AIs the packing centre's labels and suppliers' codes carry. A 4-digit AI ending in the
    // decimal-point digit n (310n, 330n...) is listed once by its first three digits.
    private static readonly AI[] AIs =
    [
        new("00", "SSCC", 18, true, true),
        new("01", "GTIN", 14, true, true),
        new("02", "CONTENT", 14, true, true),
        new("10", "BATCH/LOT", 20, false, false),
        new("11", "PROD DATE", 6, true, true),
        new("12", "DUE DATE", 6, true, true),
        new("13", "PACK DATE", 6, true, true),
        new("15", "BEST BEFORE or BEST BY", 6, true, true),
        new("16", "SELL BY", 6, true, true),
        new("17", "USE BY OR EXPIRY", 6, true, true),
        new("20", "VARIANT", 2, true, true),
        new("21", "SERIAL", 20, false, false),
        new("22", "CPV", 20, false, false),
        new("240", "ADDITIONAL ID", 30, false, false),
        new("241", "CUST. PART No.", 30, false, false),
        new("250", "SECONDARY SERIAL", 30, false, false),
        new("251", "REF. TO SOURCE", 30, false, false),
        new("254", "GLN EXTENSION COMPONENT", 20, false, false),
        new("30", "VAR. COUNT", 8, false, true),
        new("310", "NET WEIGHT (kg)", 6, true, true),
        new("330", "GROSS WEIGHT (kg)", 6, true, true),
        new("37", "COUNT", 8, false, true),
        new("400", "ORDER NUMBER", 30, false, false),
        new("401", "GINC", 30, false, false),
        new("402", "GSIN", 17, true, true),
        new("410", "SHIP TO LOC", 13, true, true),
        new("411", "BILL TO", 13, true, true),
        new("412", "PURCHASE FROM", 13, true, true),
        new("413", "SHIP FOR LOC", 13, true, true),
        new("414", "LOC No.", 13, true, true),
        new("415", "PAY TO", 13, true, true),
        new("416", "PROD/SERV LOC", 13, true, true),
        new("420", "SHIP TO POST", 20, false, false),
        new("422", "ORIGIN", 3, true, true),
        new("7003", "EXPIRY TIME", 10, true, true),
        new("8004", "GIAI", 30, false, false),
        new("90", "INTERNAL", 30, false, false),
        new("91", "INTERNAL", 90, false, false),
        new("92", "INTERNAL", 90, false, false),
        new("93", "INTERNAL", 90, false, false),
        new("94", "INTERNAL", 90, false, false),
        new("95", "INTERNAL", 90, false, false),
        new("96", "INTERNAL", 90, false, false),
        new("97", "INTERNAL", 90, false, false),
        new("98", "INTERNAL", 90, false, false),
        new("99", "INTERNAL", 90, false, false),
    ];

    private readonly HashSet<Validation> _disabled = [];
    private readonly List<(AI ai, string code, string value)> _elements = [];
    private string _dataStr = string.Empty;

    /// <summary>When true, each HRI line starts with the AI's data title: "GTIN (01) ...".</summary>
    public bool IncludeDataTitlesInHRI { get; set; }

    public void SetValidationEnabled(Validation validation, bool enabled)
    {
        if (enabled) _disabled.Remove(validation);
        else _disabled.Add(validation);
    }

    /// <summary>
    /// The GS1 data; setting it parses it, and throws when it is not GS1 data, names an unknown AI,
    /// or (with AIDataValue validation on) holds a value that is not valid for its AI.
    /// </summary>
    public string DataStr
    {
        get => _dataStr;
        set
        {
            var elements = Parse(value ?? throw new ArgumentNullException(nameof(value)));
            _elements.Clear();
            _elements.AddRange(elements);
            _dataStr = value;
        }
    }

    /// <summary>One line per element string, in the order they appear in the data.</summary>
    public string[] HRI => _elements
        .Select(e => (IncludeDataTitlesInHRI ? e.ai.Title + " " : string.Empty) + $"({e.code}) {e.value}")
        .ToArray();

    private List<(AI, string, string)> Parse(string data)
    {
        if (!data.StartsWith('^'))
            throw new FormatException("Os dados não são GS1: falta o FNC1 inicial");

        var result = new List<(AI, string, string)>();
        int pos = 1;
        while (pos < data.Length)
        {
            // A separator after a fixed-length value is allowed and skipped.
            if (data[pos] == '^') { pos++; continue; }

            var ai = AIs.FirstOrDefault(a => string.CompareOrdinal(data, pos, a.Code, 0, a.Code.Length) == 0)
                ?? throw new FormatException($"AI desconhecido na posição {pos}: {data[pos..Math.Min(pos + 4, data.Length)]}");
            // AIs listed by three digits carry a fourth (the decimal point position).
            int codeLength = ai.Code.Length == 3 && (ai.Code == "310" || ai.Code == "330") ? 4 : ai.Code.Length;
            if (pos + codeLength > data.Length)
                throw new FormatException($"AI incompleto: {data[pos..]}");
            var code = data.Substring(pos, codeLength);
            pos += codeLength;

            string value;
            if (ai.Fixed)
            {
                if (pos + ai.Length > data.Length)
                    throw new FormatException($"Valor do AI ({code}) demasiado curto");
                value = data.Substring(pos, ai.Length);
                pos += ai.Length;
            }
            else
            {
                int end = data.IndexOf('^', pos);
                if (end < 0) end = data.Length;
                value = data[pos..end];
                pos = end;
                if (value.Length == 0 || value.Length > ai.Length)
                    throw new FormatException($"Comprimento inválido do valor do AI ({code})");
            }

            if (!_disabled.Contains(Validation.AIDataValue))
                ValidateValue(ai, code, value);
            result.Add((ai, code, value));
        }
        return result;
    }

    private static void ValidateValue(AI ai, string code, string value)
    {
        if (ai.Numeric && !value.All(char.IsAsciiDigit))
            throw new FormatException($"O valor do AI ({code}) deve ser numérico: {value}");
        if ((ai.Code is "00" or "01" or "02" or "410" or "411" or "412" or "413" or "414" or "415" or "416") && !HasValidCheckDigit(value))
            throw new FormatException($"Dígito de controlo inválido no AI ({code}): {value}");
    }

    /// <summary>The GS1 mod-10 check digit: weights 3 and 1 from the right, excluding the check digit.</summary>
    private static bool HasValidCheckDigit(string digits)
    {
        int sum = 0;
        for (int i = digits.Length - 2, weight = 3; i >= 0; i--, weight = 4 - weight)
            sum += (digits[i] - '0') * weight;
        return (10 - sum % 10) % 10 == digits[^1] - '0';
    }
}
