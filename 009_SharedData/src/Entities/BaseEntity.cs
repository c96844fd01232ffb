/*
 * Abstract base whose protected constructor lets only derived types create it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.Data.Entities;

public abstract class BaseEntity
{
    protected BaseEntity() 
    {
    }
}
