/*
 * Collects a new egg supply for a production run and builds it as Result when confirmed. The
 * producer comes from a nested ProductionEggProducerSearchDialog limited to the given production
 * system. The lay date starts as today, the infeed as Accumulator when the grader has one and as
 * Loader otherwise, and both zone pairs start ticked. The window is its own DataContext, so the
 * generated observable properties bind directly.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Data.Entities.Models;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.DI.Infrastructure;
using Shared.Wpf.Components;

namespace Shared.Client.Wpf.TerminalDialogs;

/// <summary>
/// A new egg supply for the grader's production run: the egg producer (picked with
/// ProductionEggProducerSearchDialog in the run's production system), the lay date, the infeed and
/// the zones. Result is the supply; the production screen sets its status and order.
/// </summary>
[ObservableObject]
public partial class ProductionSupplyDetailDialog : TerminalDialog
{
    private readonly EggProductionSystem _eggProductionSystem;
    private readonly IMessageDialogManager _messageDialogManager;

    public ProductionRunSupply? Result { get; private set; }

    [ObservableProperty]
    private EggSource? eggSource;

    [ObservableProperty]
    private DateTime? layDate = DateTime.Today;

    public List<InfeedTypeCode> InfeedTypeCodes { get; } = [InfeedTypeCode.Accumulator, InfeedTypeCode.Loader];

    [ObservableProperty]
    private InfeedTypeCode infeedTypeCode;

    [ObservableProperty]
    private bool zone12 = true;

    [ObservableProperty]
    private bool zone34 = true;

    public ProductionSupplyDetailDialog(EggGrader eggGrader, EggProductionSystem eggProductionSystem)
    {
        _eggProductionSystem = eggProductionSystem;
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        InfeedTypeCode = eggGrader.HasAccumulator ? InfeedTypeCode.Accumulator : InfeedTypeCode.Loader;

        InitializeComponent();
        DataContext = this;
    }

    [RelayCommand]
    private void EggProducerSearch()
    {
        // The production system must have an Id, because .Value throws on a null one; a cancelled
        // or empty search keeps the current EggSource.
        var dialog = new ProductionEggProducerSearchDialog(_eggProductionSystem.Id!.Value);
        if (dialog.ShowDialog() == true && dialog.Result != null)
        {
            EggSource = dialog.Result;
        }
    }

    [RelayCommand]
    private void Confirm()
    {
        // Only the producer is required; a null LayDate passes through into the supply.
        if (EggSource == null)
        {
            _messageDialogManager.Show("Produtor inválido ou vazio", "Erro Validação", MessageDialogButton.Ok, MessageDialogIcon.Warning);
            return;
        }
        // Zones become a comma list: both ticked gives "1,2,3,4", only Zone34 gives "3,4", and
        // neither gives an empty string.
        var zones = new List<string>();
        if (Zone12) zones.AddRange(["1", "2"]);
        if (Zone34) zones.AddRange(["3", "4"]);

        // The supply's Location and Supplier may be null, so each id is read with ?. and is set
        // together with its navigation.
        Result = new ProductionRunSupply
        {
            EggSourceTypeCode = EggSource.EggSourceTypeCode,
            EggProductionSystemId = _eggProductionSystem.Id,
            EggProductionSystem = _eggProductionSystem,
            PavillionId = EggSource.Location?.Id,
            Pavillion = EggSource.Location,
            SupplierId = EggSource.Supplier?.Id,
            Supplier = EggSource.Supplier,
            EggProducerCode = EggSource.EggProducerCode,
            LayDate = LayDate,
            InfeedTypeCode = InfeedTypeCode,
            ZonesStr = string.Join(',', zones)
        };
        // Setting DialogResult closes the window; Result stays null when the dialog is cancelled.
        DialogResult = true;
    }

    [RelayCommand]
    private void Cancel() => DialogResult = false;
}
