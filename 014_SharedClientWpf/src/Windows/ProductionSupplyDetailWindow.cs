/*
 * A dialog for creating or editing a production supply. The constructor copies an optional
 * existing supply into observable properties, which the bound view edits through DataContext. Save
 * builds a new supply from those properties, stores it in Result and closes with DialogResult
 * true. Cancel closes with false and does not set Result. The four zone strings are edited as two
 * checkbox flags, each covering a pair of zones.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Telvorix.Models;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.Windows;

[ObservableObject]
public partial class ProductionSupplyDetailWindow : TerminalDialog
{
    /// <summary>
    /// Stays null until Save runs, so callers should read it only after the dialog returned true.
    /// </summary>
    public Telvorix.Models.Supply? Result;
    private readonly Telvorix.Models.Supply? _supply;
    /// <summary>
    /// Stays zero when no supply is passed, and Save copies it into the new supply's Id.
    /// </summary>
    private readonly ulong _id;

    public ProductionSupplyDetailWindow(Telvorix.Models.Supply? supply = null) : base()
    {
        InitializeComponent();
        // Binding against the window itself makes the view bind directly to the generated
        // observable properties.
        DataContext = this;
        _supply = supply;
        if (_supply != null)
        {
            _id = _supply.Id;
            ItemName = _supply.Name;
            AdditionalCode = _supply.AdditionalCode;
            TraceCode1 = _supply.TraceCode1;
            TraceCode2 = _supply.TraceCode2;
            ExternalId1 = _supply.ExternalId1;
            ExternalId2 = _supply.ExternalId2;
            ShedNumber = _supply.ShedNumber;
            EggType = _supply.EggType;
            LayDate = _supply.LayDate;
            SupplyDate = _supply.SupplyDate;
            PlannedEggs = _supply.PlannedEggs;
            TicketNumber = _supply.TicketNumber;

            InfeedType = _supply.InfeedType;

            // Either zone of a pair sets the flag. For example, Zones ["2"] sets Zone12, and Save
            // later writes back both "1" and "2".
            if (_supply.Zones.Contains("1") || _supply.Zones.Contains("2"))
            {
                Zone12 = true;
            }

            if (_supply.Zones.Contains("3") || _supply.Zones.Contains("4"))
            {
                Zone34 = true;
            }
        }
    }

    [ObservableProperty]
    private string itemName = string.Empty;

    [ObservableProperty]
    private string additionalCode = string.Empty;

    [ObservableProperty]
    private string traceCode1 = string.Empty;

    [ObservableProperty]
    private string traceCode2 = string.Empty;

    [ObservableProperty]
    private string externalId1 = string.Empty;

    [ObservableProperty]
    private int externalId2;

    [ObservableProperty]
    private string shedNumber = string.Empty;

    [ObservableProperty]
    private string eggType = string.Empty;

    [ObservableProperty]
    private DateTime layDate = DateTime.Today;

    [ObservableProperty]
    private DateTime supplyDate = DateTime.Today;

    [ObservableProperty]
    private ulong plannedEggs;

    [ObservableProperty]
    private string ticketNumber = string.Empty;

    [ObservableProperty]
    private string infeedType = string.Empty;

    [ObservableProperty]
    private List<string> zones = new();

    /// <summary>
    /// Fixed display strings offered as egg types. EggType holds whichever string is chosen.
    /// </summary>
    [ObservableProperty]
    private List<string> eggTypes = new() { "01 - Ar Livre", "02 - Chão", "03 - Gaiolas" };

    [ObservableProperty]
    private List<Telvorix.Models.InfeedType> infeedTypes = Telvorix.Models.InfeedType.GetAll();

    [ObservableProperty]
    private bool zone12;

    [ObservableProperty]
    private bool zone34;

    [RelayCommand]
    private void Save()
    {
        // A fresh supply is built rather than mutating _supply. StartDateTime, StopDateTime and
        // AmountOfEggs are reset to MinValue, null and 0 whatever the original held.
        var result = new Telvorix.Models.Supply()
        {
            StartDateTime = DateTime.MinValue,
            StopDateTime = null,
            Name = ItemName,
            AdditionalCode = AdditionalCode,
            TraceCode1 = TraceCode1,
            TraceCode2 = TraceCode2,
            Id = _id,
            ExternalId1 = ExternalId1,
            ExternalId2 = ExternalId2,
            ShedNumber = ShedNumber,
            EggType = EggType,
            LayDate = LayDate,
            SupplyDate = SupplyDate,
            PlannedEggs = PlannedEggs,
            AmountOfEggs = 0,
            TicketNumber = TicketNumber,
            InfeedType = InfeedType,
            Zones = new()
        };

        // Zones are appended in pair order, so both flags give ["1","2","3","4"].
        if (Zone12)
        {
            result.Zones.Add("1");
            result.Zones.Add("2");
        }

        if (Zone34)
        {
            result.Zones.Add("3");
            result.Zones.Add("4");
        }

        Result = result;
        
        // For a window shown with ShowDialog, setting DialogResult closes it and makes ShowDialog
        // return this value.
        DialogResult = true;
    }

    [RelayCommand]
    private void Cancel()
    {
        DialogResult = false;
    }
}
