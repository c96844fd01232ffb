/*
 * Holds a fixed, process-wide table of grades, each with an id, a description and a weight range,
 * built once by the static constructor and handed out through GetAll.
 */
namespace Telvorix.Models;

public class Grade
{
    private static List<Grade>? _all;

    public string Id { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public double MinWeight { get; set; }
    public double MaxWeight { get; set; }

    static Grade()
    {
        // Neighbouring numeric grades share their boundary value: L+ ends at 71, where XL begins.
        // A, D and E have MinWeight equal to MaxWeight, both 30.
        _all =
        [
            new Grade { Id = "0", Description = "XXL", MinWeight = 81, MaxWeight = 100 },
            new Grade { Id = "1", Description = "XL", MinWeight = 71, MaxWeight = 81 },
            new Grade { Id = "2", Description = "L+", MinWeight = 68, MaxWeight = 71 },
            new Grade { Id = "3", Description = "L", MinWeight = 61, MaxWeight = 68 },
            new Grade { Id = "4", Description = "M+", MinWeight = 58, MaxWeight = 61 },
            new Grade { Id = "5", Description = "M", MinWeight = 54, MaxWeight = 58 },
            new Grade { Id = "6", Description = "S", MinWeight = 40, MaxWeight = 54 },
            new Grade { Id = "7", Description = "S-", MinWeight = 37, MaxWeight = 40 },
            new Grade { Id = "A", Description = "Liquid", MinWeight = 30, MaxWeight = 30 },
            new Grade { Id = "D", Description = "Sujos", MinWeight = 30, MaxWeight = 30 },
            new Grade { Id = "E", Description = "ovos muito sujos", MinWeight = 30, MaxWeight = 30 }
        ];
    }

    /// <summary>
    /// Returns the shared list itself, so a change any caller makes to it is seen by every later
    /// caller.
    /// </summary>
    public static List<Grade> GetAll()
    {
        return _all!;
    }
}
