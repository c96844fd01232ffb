/*
 * Registers UOMCategory with only the shared base configuration and adds no rules.
 */
using Shared.Data.Entities;

namespace Shared.Data.Configurations;
internal class UOMCategoryConfiguration : BaseEntityConfiguration<UOMCategory>
{
}
