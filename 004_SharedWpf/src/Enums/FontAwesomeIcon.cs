/*
 * Enumerates named icons, each field tagged with an IconAttribute holding the glyph string to
 * render, which IconAttribute.GetIconUnicode reads back by field name.
 */
using Shared.Wpf.Attributes;

namespace Shared.Wpf.Enums;

/// <summary>
/// Values are implicit and follow declaration order from zero, so inserting or reordering members
/// renumbers every later one, which matters wherever values are stored or compared as numbers.
/// </summary>
public enum FontAwesomeIcon : int
{
    [Icon("\uE667")]
    ArrowDownFromBracket,

    [Icon("\uF021")]
    ArrowsRotate,

    [Icon("\uE66A")]
    ArrowUpToBracket,

    [Icon("\uE2E1")]
    ArrowTurnDownLeft,

    [Icon("\uF04A")]
    Backward,

    [Icon("\uF049")]
    BackwardFast,

    [Icon("\uF048")]
    BackwardStep,

    [Icon("\uF0D7")]
    CaretDown,

    [Icon("\uF0D9")]
    CaretLeft,

    [Icon("\uF0DA")]
    CaretRight,

    [Icon("\uF0D8")]
    CaretUp,

    [Icon("\uE0E3")]
    ChartColumn,

    [Icon("\uF00C")]
    Check,

    [Icon("\uF323")]
    ChevronsLeft,

    [Icon("\uF053")]
    ChevronLeft,

    [Icon("\uF054")]
    ChevronRight,

    [Icon("\uF324")]
    ChevronsRight,

    [Icon("\uF058")]
    CircleCheck,

    [Icon("\uF06A")]
    CircleExclamation,

    [Icon("\uF05A")]
    CircleInfo,

    [Icon("\uF059")]
    CircleQuestion,

    [Icon("\uF28B")]
    CirclePause,

    [Icon("\uF144")]
    CirclePlay,

    [Icon("\uF28D")]
    CircleStop,

    [Icon("\uF057")]
    CircleXmark,

    [Icon("\uE5F8")]
    ConveyorBeltArm,

    [Icon("\uF55A")]
    DeleteLeft,

    [Icon("\uE5E3")]
    DisplayChartUp,

    [Icon("\uF354")]
    Down,

    [Icon("\uF06E")]
    Eye,

    /// <summary>
    /// Unlike most members, this glyph is a plain ASCII character rather than an escaped code
    /// point.
    /// </summary>
    [Icon("!")]
    Exclamation,

    [Icon("\uF15B")]
    File,

    [Icon("\uF04E")]
    Forward,

    [Icon("\uF050")]
    ForwardFast,

    [Icon("\uF051")]
    ForwardStep,

    [Icon("\uF866")]
    FontCase,

    [Icon("\uF013")]
    Gear,

    [Icon("\uF085")]
    Gears,

    [Icon("\uE5EB")]
    GearComplexCode,

    [Icon("\uE5E9")]
    GearComplex,

    [Icon("\uE5E8")]
    GearCode,

    [Icon("\uF03A")]
    List,

    [Icon("\uF0CA")]
    ListUl,

    [Icon("\uF002")]
    MagnifyingGlass,

    [Icon("\uF2DB")]
    Microchip,

    [Icon("\uF04C")]
    Pause,

    [Icon("\uF044")]
    PenToSquare,

    [Icon("\uF04B")]
    Play,

    [Icon("\uE22F")]
    PlayPause,

    /// <summary>
    /// Like Exclamation, this glyph is a literal ASCII character.
    /// </summary>
    [Icon("+")]
    Plus,

    [Icon("\uF02F")]
    Print,

    [Icon("\uF7D9")]
    ScrewdriverWrench,

    [Icon("\uF04D")]
    Stop,

    [Icon("\uE2B4")]
    TrashXmark,

    [Icon("\uF071")]
    TriangleExclamation,

    [Icon("\uF357")]
    Up,

    [Icon("\uE04B")]
    UserRobot,

    [Icon("\uF00D")]
    Xmark,

    /// <summary>
    /// GetIconUnicode finds the attribute by the value's name, so a member without an Icon
    /// attribute resolves to an empty string.
    /// </summary>
    [Icon("\uE59B")]
    XmarkLarge,
}
