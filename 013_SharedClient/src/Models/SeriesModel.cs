/*
 * Presents a series record to bindable UI code: each property reads the wrapped record and writes
 * back through SetProperty, so GetSeries returns the same object with edits applied. An unchanged
 * value raises no events, and no validation runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Series; setters write straight into the wrapped record.
/// </summary>
public class SeriesModel : ObservableValidator
{
    private readonly Series _series;

    /// <summary>
    /// Starts from a new, empty series record.
    /// </summary>
    public SeriesModel() : this(new Series()) { }

    public SeriesModel(Series series)
    {
        _series = series;
    }

    public Series GetSeries() => _series;

    public Guid? Id
    {
        get => _series.Id;
        set => SetProperty(_series.Id, value, _series, (e, v) => e.Id = v);
    }

    public string Code
    {
        get => _series.Code;
        set => SetProperty(_series.Code, value, _series, (e, v) => e.Code = v);
    }

    public string Name
    {
        get => _series.Name;
        set => SetProperty(_series.Name, value, _series, (e, v) => e.Name = v);
    }

    public bool Active
    {
        get => _series.Active;
        set => SetProperty(_series.Active, value, _series, (e, v) => e.Active = v);
    }
}
