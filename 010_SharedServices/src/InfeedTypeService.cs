/*
 * Builds a fixed list of two infeed types in the constructor and returns it from GetAll.
 */
using System.Collections.Generic;
using Shared.Data.Models;
using Microsoft.Extensions.Logging;

namespace Shared.Services;

public class InfeedTypeService
{
    private List<InfeedType> _all;

    /// <summary>
    /// Returns the stored list itself, so caller edits persist across calls.
    /// </summary>
    public List<InfeedType> GetAll()
    {
        return _all;
    }

    public InfeedTypeService()
    {
        _all =
            [
                new InfeedType(){Id = "A", Name = "Acumulador"},
                new InfeedType(){Id = "L", Name = "Loader"},
            ];
    }
}
