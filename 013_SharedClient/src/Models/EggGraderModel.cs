/*
 * Wraps an EggGrader entity for editing. Scalar properties write through to it with change
 * notifications. Its three child lists are mirrored into observable collections, whose change
 * handlers copy each add, remove and clear back onto the entity lists. Mapping entities are
 * wrapped in EggGraderProductMappingModel on the way in and unwrapped on the way back. Lane
 * assignments per track group are kept on the entity as one delimited string and converted to and
 * from a dictionary sized from NumTracks.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;

namespace Shared.Client.Models;

public class EggGraderModel : ObservableValidator
{
    private readonly EggGrader _eggGrader;

    public EggGraderModel() : this(new EggGrader()) { }

    public ObservableCollection<EggGraderLayingHouse> LayingHouses { get; } = new();

    public ObservableCollection<EggGraderProduct> EggGraderProducts { get; } = new();

    public ObservableCollection<EggGraderProductMappingModel> EggGraderProductMappings { get; } = new();

    /// <summary>
    /// A null entity list is read as empty. Each collection is filled before its handler is
    /// attached, so the initial copies are not echoed back and added to the entity lists a second
    /// time.
    /// </summary>
    public EggGraderModel(EggGrader eggGrader)
    {
        _eggGrader = eggGrader;
        LayingHouses.Clear();
        foreach (var layingHouse in _eggGrader.LayingHouses ?? new List<EggGraderLayingHouse>())
        {
            LayingHouses.Add(layingHouse);
        }
        LayingHouses.CollectionChanged += LayingHouses_CollectionChanged;

        EggGraderProducts.Clear();
        foreach (var product in _eggGrader.EggGraderProducts ?? new List<EggGraderProduct>())
        {
            EggGraderProducts.Add(product);
        }
        EggGraderProducts.CollectionChanged += EggGraderProducts_CollectionChanged;

        EggGraderProductMappings.Clear();
        foreach (var eggGraderProductMapping in _eggGrader.EggGraderProductMappings ?? new List<EggGraderProductMapping>())
        {
            EggGraderProductMappings.Add(new EggGraderProductMappingModel(eggGraderProductMapping));
        }
        EggGraderProductMappings.CollectionChanged += EggGraderProductMappings_CollectionChanged;
    }

    /// <summary>
    /// Keeps the entity's LayingHouses list in step with the observable collection. If the entity
    /// list is null, it is created on the first change.
    /// </summary>
    private void LayingHouses_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_eggGrader.LayingHouses == null)
        {
            _eggGrader.LayingHouses = new List<EggGraderLayingHouse>();
        }
        // ObservableCollection.Clear raises Reset with no OldItems, so the entity list has to be
        // cleared here; the removal loop would not see those items.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _eggGrader.LayingHouses.Clear();
        }
        // A Replace event carries both NewItems and OldItems, so the new item is added before the
        // old one is removed.
        if (e.NewItems != null)
        {
            foreach (EggGraderLayingHouse newItem in e.NewItems)
            {
                _eggGrader.LayingHouses.Add(newItem);
            }
        }
        if (e.OldItems != null)
        {
            foreach (EggGraderLayingHouse oldItem in e.OldItems)
            {
                _eggGrader.LayingHouses.Remove(oldItem);
            }
        }
    }

    /// <summary>
    /// Applies the same mirroring as for laying houses, to EggGraderProducts.
    /// </summary>
    private void EggGraderProducts_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_eggGrader.EggGraderProducts == null)
        {
            _eggGrader.EggGraderProducts = new List<EggGraderProduct>();
        }
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _eggGrader.EggGraderProducts.Clear();
        }
        if (e.NewItems != null)
        {
            foreach (EggGraderProduct newItem in e.NewItems)
            {
                _eggGrader.EggGraderProducts.Add(newItem);
            }
        }
        if (e.OldItems != null)
        {
            foreach (EggGraderProduct oldItem in e.OldItems)
            {
                _eggGrader.EggGraderProducts.Remove(oldItem);
            }
        }
    }

    /// <summary>
    /// Unwraps each mapping model to its entity before applying it. List.Remove drops the first
    /// element equal to the unwrapped instance.
    /// </summary>
    private void EggGraderProductMappings_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (_eggGrader.EggGraderProductMappings == null)
        {
            _eggGrader.EggGraderProductMappings = new List<EggGraderProductMapping>();
        }
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _eggGrader.EggGraderProductMappings.Clear();
        }
        if (e.NewItems != null)
        {
            foreach (EggGraderProductMappingModel newItem in e.NewItems)
            {
                _eggGrader.EggGraderProductMappings.Add(newItem.GetEggGraderProductMapping());
            }
        }
        if (e.OldItems != null)
        {
            foreach (EggGraderProductMappingModel oldItem in e.OldItems)
            {
                _eggGrader.EggGraderProductMappings.Remove(oldItem.GetEggGraderProductMapping());
            }
        }
    }

    public EggGrader GetEggGrader() => _eggGrader;

    public Guid? Id => _eggGrader.Id;

    public string? Code
    {
        get => _eggGrader.Code;
        set => SetProperty(_eggGrader.Code, value, _eggGrader, (u, n) => u.Code = n);
    }

    public string? Name
    {
        get => _eggGrader.Name;
        set => SetProperty(_eggGrader.Name, value, _eggGrader, (u, n) => u.Name = n);
    }

    public ulong MachineNumber
    {
        get => _eggGrader.MachineNumber;
        set => SetProperty(_eggGrader.MachineNumber, value, _eggGrader, (u, n) => u.MachineNumber = n);
    }

    public string? ImportPath
    {
        get => _eggGrader.ImportPath;
        set => SetProperty(_eggGrader.ImportPath, value, _eggGrader, (u, n) => u.ImportPath = n);
    }

    public string? ExportPath
    {
        get => _eggGrader.ExportPath;
        set => SetProperty(_eggGrader.ExportPath, value, _eggGrader, (u, n) => u.ExportPath = n);
    }

    public bool HasAccumulator
    {
        get => _eggGrader.HasAccumulator;
        set => SetProperty(_eggGrader.HasAccumulator, value, _eggGrader, (u, n) => u.HasAccumulator = n);
    }

    public int NumTracks
    {
        get => _eggGrader.NumTracks;
        // The value of NumTracks sets how many groups TrackGroupLaneMappings reads and writes.
        set => SetProperty(_eggGrader.NumTracks, value, _eggGrader, (u, n) => u.NumTracks = n);
    }

    public int NumLanes
    {
        get => _eggGrader.NumLanes;
        set => SetProperty(_eggGrader.NumLanes, value, _eggGrader, (u, n) => u.NumLanes = n);
    }

    public Guid? EggGraderTypeId => _eggGrader.EggGraderTypeId;

    public Guid? LocationId => _eggGrader.LocationId;

    public EggGraderType? EggGraderType
    {
        get => _eggGrader.EggGraderType;
        set
        {
            SetProperty(_eggGrader.EggGraderType, value, _eggGrader, (u, n) => u.EggGraderType = n);
            // Keeps EggGraderTypeId equal to the chosen type's Id, or null when the type is
            // cleared. The Id change is raised under the EggGraderType name.
            SetProperty(_eggGrader.EggGraderTypeId, value?.Id, _eggGrader, (u, n) => u.EggGraderTypeId = n, nameof(EggGraderType));
        }
    }

    public Location? Location
    {
        get => _eggGrader.Location;
        set
        {
            SetProperty(_eggGrader.Location, value, _eggGrader, (u, n) => u.Location = n);
            SetProperty(_eggGrader.LocationId, value?.Id, _eggGrader, (u, n) => u.LocationId = n, nameof(Location));
        }
    }

    /// <summary>
    /// Converts TrackGroupLaneMappingStr to and from a dictionary keyed by group index. In the
    /// string, groups are separated by ';' and the lane entries within a group by ','. There is one
    /// group for every two tracks, rounded up.
    /// </summary>
    public Dictionary<int, List<string>> TrackGroupLaneMappings
    {
        get
        {
            var allMappings = _eggGrader.TrackGroupLaneMappingStr?.Split(';') ?? Array.Empty<string>();
            // Example: NumTracks 5 gives Ceiling(2.5) = 3 groups. The string "1, 2;;3" then reads
            // as {0: ["1","2"], 1: [], 2: ["3"]}. Entries are trimmed, empty ones are dropped, and
            // segments beyond the group count are ignored.
            var trackGroupCount = (int)Math.Ceiling(_eggGrader.NumTracks / 2.0);
            // A new dictionary is built on every read, so changing the returned lists does not
            // touch the entity; the result must be assigned back through the setter.
            return Enumerable
                .Range(0, trackGroupCount)
                .ToDictionary(i => i, i => i < allMappings.Length && !string.IsNullOrWhiteSpace(allMappings[i]) ? allMappings[i].Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>());
        }
        set
        {
            // Only keys 0 to count-1 are written, so NumTracks must already hold its final value.
            // Example: NumTracks 3 gives 2 groups, and {0: ["A","B"], 5: ["C"]} is stored as
            // "A,B;". Key 5 is dropped and the missing group 1 is left empty.
            var trackGroupCount = (int)Math.Ceiling(_eggGrader.NumTracks / 2.0);
            IEnumerable<string> cs = Enumerable
                .Range(0, trackGroupCount)
                .Select(i => value.TryGetValue(i, out var group) && group != null ? string.Join(',', group) : string.Empty);
            _eggGrader.TrackGroupLaneMappingStr = string.Join(';', cs);
        }
    }
}
