/*
 * Applies the shared base mapping to DocumentStatus and adds no rules.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Configurations;

internal class DocumentStatusConfiguration : BaseEntityConfiguration<DocumentStatus>
{
}
