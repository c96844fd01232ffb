/*
 * A status row with a code and a description. The static fields give the code and fixed id of the
 * active row and of the inactive row.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.Data.Entities;

public class ActivityStatus : BaseDBEntity
{
    public static string ActiveCode = "active";
    public static string InactiveCode = "inactive";
    public static Guid ActiveId = new Guid("502D2AB7-2356-476A-92C9-E77637C5B642");
    public static Guid InactiveId = new Guid("E0EAB567-66BA-4DB1-8C07-FE61D6592BAF");

    // ActivityStatus
    public string Code { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;
}
