/*
 * Gives LocationType the inherited base entity configuration unchanged, with no further rules.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class LocationTypeConfiguration : BaseEntityConfiguration<LocationType>
{

}
