/*
 * Keeps one mapping configuration per entity type, stored as object and cast back on lookup.
 * Registering a type again replaces the earlier configuration, and asking for an unregistered type
 * throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace Shared.ImportExport
{
    public class MappingProvider
    {
        private readonly Dictionary<Type, object> _mappings = [];

        public void RegisterMappingConfiguration<T>(MappingConfiguration<T> configuration)
        {
            _mappings[typeof(T)] = configuration;
        }

        public MappingConfiguration<T> GetMappingConfiguration<T>()
        {
            if (_mappings.TryGetValue(typeof(T), out var config) && config is MappingConfiguration<T> typedConfig)
            {
                return typedConfig;
            }
            throw new KeyNotFoundException($"Mapping configuration for type {typeof(T).Name} not found.");
        }

        public bool HasMappingConfiguration<T>()
        {
            return _mappings.ContainsKey(typeof(T));
        }
    }
}
