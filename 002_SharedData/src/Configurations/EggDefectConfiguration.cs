/*
 * Applies the shared base mapping to EggDefect and adds no rules.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;


internal class EggDefectConfiguration : BaseEntityConfiguration<EggDefect>
{
}
