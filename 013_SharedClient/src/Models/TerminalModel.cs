using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a Terminal for the terminal list and the terminal configuration dialog; the EggGrader and
/// location setters keep the navigation object and its foreign key in step.
/// </summary>
public partial class TerminalModel : ObservableObject
{
    private readonly Terminal _terminal;

    /// <summary>
    /// Connection state shown in the terminal list; it is not stored on the terminal.
    /// </summary>
    [ObservableProperty]
    private bool isConnected;

    /// <summary>
    /// Label printer picked in the configuration dialog. The Terminal entity has no column for it,
    /// so it lives only in this model.
    /// </summary>
    [ObservableProperty]
    private string? labelPrinter;

    public TerminalModel()
    {
        _terminal = new Terminal();
    }

    public TerminalModel(Terminal terminal)
    {
        _terminal = terminal;
    }

    public Terminal GetTerminal() => _terminal;

    public Guid? Id => _terminal.Id;
    public string Code => _terminal.Code;
    public string Name => _terminal.Name;
    public bool Active => _terminal.Active;
    public TerminalType TerminalType => _terminal.TerminalType;
    public Location Location => _terminal.Location;
    public Guid? LocationId => _terminal.LocationId;
    public Guid? SeriesId => _terminal.SeriesId;
    public TerminalTemplate TerminalTemplate => _terminal.TerminalTemplate;
    public Guid? EggGraderId => _terminal.EggGraderId;
    public Guid? ComponentLocationId => _terminal.ComponentLocationId;
    public Guid? FinishedProductLocationId => _terminal.FinishedProductLocationId;

    public EggGrader? EggGrader
    {
        get => _terminal.EggGrader;
        set
        {
            SetProperty(_terminal.EggGrader, value, _terminal, (t, v) => t.EggGrader = v);
            SetProperty(_terminal.EggGraderId, value?.Id, _terminal, (t, v) => t.EggGraderId = v, nameof(EggGraderId));
        }
    }

    public Location? ComponentLocation
    {
        get => _terminal.ComponentLocation;
        set
        {
            SetProperty(_terminal.ComponentLocation, value, _terminal, (t, v) => t.ComponentLocation = v);
            SetProperty(_terminal.ComponentLocationId, value?.Id, _terminal, (t, v) => t.ComponentLocationId = v, nameof(ComponentLocationId));
        }
    }

    public Location? FinishedProductLocation
    {
        get => _terminal.FinishedProductLocation;
        set
        {
            SetProperty(_terminal.FinishedProductLocation, value, _terminal, (t, v) => t.FinishedProductLocation = v);
            SetProperty(_terminal.FinishedProductLocationId, value?.Id, _terminal, (t, v) => t.FinishedProductLocationId = v, nameof(FinishedProductLocationId));
        }
    }

    public string DocumentPrinter
    {
        get => _terminal.DocumentPrinter;
        set => SetProperty(_terminal.DocumentPrinter, value, _terminal, (t, v) => t.DocumentPrinter = v);
    }

    public string DocumentReport
    {
        get => _terminal.DocumentReport;
        set => SetProperty(_terminal.DocumentReport, value, _terminal, (t, v) => t.DocumentReport = v);
    }

    public int DocumentNumCopies
    {
        get => _terminal.DocumentNumCopies;
        set => SetProperty(_terminal.DocumentNumCopies, value, _terminal, (t, v) => t.DocumentNumCopies = v);
    }
}
