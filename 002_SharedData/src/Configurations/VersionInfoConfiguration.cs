/*
 * Registers VersionInfo with only the shared base configuration and adds no rules.
 */
using Shared.Data.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Shared.Data.Configurations;
internal class VersionInfoConfiguration : BaseEntityConfiguration<VersionInfo>
{
}
