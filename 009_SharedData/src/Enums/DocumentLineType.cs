namespace Shared.Data.Enums;

/// <summary>
/// The kind of a document line. Stored as the lower-case member name.
/// </summary>
public enum DocumentLineType
{
    /// <summary>A text line with no product (a header such as "Referente ao documento ...").</summary>
    None,
    /// <summary>A product line.</summary>
    Item,
    Transfer,
    MovementBetweenHandlingUnits,
    /// <summary>The finished product of a production order.</summary>
    ProductionProduct,
    /// <summary>The fresh eggs a production order takes in.</summary>
    Produced,
    /// <summary>A component issued to a production order.</summary>
    Issued,
    Reservation,
    Normal,

    // Other names the parts use for the same kinds of line.
    Empty = None,
    Information = None,
    Warning = None,
    ItemLine = None,
    Product = Item,
    Line = Normal,
    EggInput = Produced,
}
