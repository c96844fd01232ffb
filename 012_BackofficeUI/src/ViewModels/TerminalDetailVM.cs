/*
 * Edits one terminal record. The constructor starts loading every lookup list and then either a
 * blank terminal or the stored one. The commands save, duplicate, delete and step through
 * terminals in the service's order. The only working state is the bound Terminal: whether it has
 * an Id enables Duplicate and Delete and decides whether Save reports a creation or an update.
 * Each load replaces Terminal with the object the service returns. Failures during initialisation,
 * save and delete are shown in the message dialog.
 */
using System.Text;
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// One terminal: code, name, type, location, series, template, egg grader and its locations, and
/// where it prints. The lookups are chosen by Id; Save stores the terminal through ITerminalService.
/// </summary>
public partial class TerminalDetailVM : ObservableObject
{
    private readonly IMessageDialogManager _messageDialogManager;
    private readonly ITerminalService _terminalService;
    private readonly ITerminalTypeService _terminalTypeService;
    private readonly ILocationService _locationService;
    private readonly ISeriesService _seriesService;
    private readonly IEggGraderService _eggGraderService;
    private readonly ITerminalTemplateService _terminalTemplateService;

    /// <summary>
    /// Lookup lists for the pickers; each is replaced whole, so the property change lets bound
    /// controls refresh.
    /// </summary>
    [ObservableProperty] private List<TerminalType> terminalTypes = [];
    [ObservableProperty] private List<Location> locations = [];
    [ObservableProperty] private List<Series> series = [];
    [ObservableProperty] private List<EggGrader> eggGraders = [];
    [ObservableProperty] private List<TerminalTemplate> terminalTemplates = [];
    [ObservableProperty] private List<Terminal> terminals = [];

    /// <summary>
    /// Each replacement of Terminal re-evaluates Duplicate and Delete, so loading, saving and
    /// starting a new terminal all toggle them.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    private Terminal terminal = new();

    public TerminalDetailVM(Guid? terminalId = null)
    {
        _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
        _terminalTypeService = ServiceLocator.GetRequiredService<ITerminalTypeService>();
        _locationService = ServiceLocator.GetRequiredService<ILocationService>();
        _seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
        _eggGraderService = ServiceLocator.GetRequiredService<IEggGraderService>();
        _terminalTemplateService = ServiceLocator.GetRequiredService<ITerminalTemplateService>();

        // A constructor cannot await, so loading runs unawaited. InitializeAsync catches its own
        // exceptions, so the discarded task does not carry them.
        _ = InitializeAsync(terminalId);
    }

    private async Task InitializeAsync(Guid? terminalId)
    {
        try
        {
            // The lists load one after another and all before the terminal. A failure in any of
            // them skips the terminal load and shows the error.
            TerminalTypes = await _terminalTypeService.GetAllAsync();
            Locations = await _locationService.GetAllAsync();
            Series = await _seriesService.GetAllAsync();
            EggGraders = await _eggGraderService.GetAllAsync();
            TerminalTemplates = await _terminalTemplateService.GetAllAsync();
            Terminals = await _terminalService.GetAllAsync();

            if (terminalId == null)
                PrepareNewTerminal();
            else
                await LoadTerminalAsync(terminalId.Value);
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show(ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    // New terminals start active and print one copy.
    private void PrepareNewTerminal() => Terminal = new Terminal { Active = true, DocumentNumCopies = 1 };

    private async Task LoadTerminalAsync(Guid terminalId)
    {
        // A missing terminal becomes an exception instead of a null Terminal.
        Terminal = await _terminalService.FindByIdAsync(terminalId) ?? throw new Exception("Terminal não encontrado");
    }

    protected bool ValidateInputs()
    {
        string? error = null;
        // Checks stop at the first failure, so only one message is shown; a blank code and a blank
        // name report only the code.
        if (string.IsNullOrWhiteSpace(Terminal.Code)) error = "Código inválido ou vazio";
        else if (string.IsNullOrWhiteSpace(Terminal.Name)) error = "Nome inválido ou vazio";
        else if (Terminal.TerminalTypeId == null) error = "Tipo inválido ou vazio";
        if (error == null) return true;
        _messageDialogManager.Show(error, "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
        return false;
    }

    [RelayCommand]
    private async Task Save()
    {
        if (!ValidateInputs()) return;
        // The changes below are made on the value GetClone returns, not on the bound Terminal.
        var terminal = Terminal.GetClone();
        // Only the foreign keys travel with the save, not the lookup objects.
        terminal.TerminalType = null!;
        terminal.Location = null!;
        terminal.Series = null!;
        terminal.EggGrader = null!;
        terminal.ComponentLocation = null!;
        terminal.FinishedProductLocation = null!;
        terminal.TerminalTemplate = null!;
        terminal.DocumentPrinterTerminal = null!;
        terminal.LabelPrinterTerminal = null!;
        terminal.TerminalPrinters = null!;
        // Chosen before the save, from whether the terminal had an Id yet.
        var message = terminal.Id == null ? "Registo Criado!" : "Registo Atualizado!";
        try
        {
            var saved = await _terminalService.SaveAsync(terminal) ?? throw new Exception("O terminal não foi gravado");
            // Reloading by the returned Id gives Terminal its stored Id, which enables Duplicate
            // and Delete after a first save.
            await LoadTerminalAsync(saved.Id!.Value);
            _messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
        }
        catch (Exception ex)
        {
            var messageBuilder = new StringBuilder();
            // Walks the inner exception chain and puts one message on each line. An outer "A"
            // wrapping "B" shows "Erro: A" followed by "B".
            for (var e = ex; e != null; e = e.InnerException!)
                messageBuilder.AppendLine(e.Message);
            _messageDialogManager.Show("Erro: " + messageBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    private void New() => PrepareNewTerminal();

    protected bool CanDuplicate() => Terminal.Id != null;

    [RelayCommand(CanExecute = nameof(CanDuplicate))]
    private void Duplicate()
    {
        // The copy has no Id, so the next save creates a new terminal. T01 becomes "T01 (copia)",
        // and the copy starts with no printers.
        var copy = Terminal.GetClone();
        copy.Id = null;
        copy.Code += " (copia)";
        copy.TerminalPrinters = [];
        Terminal = copy;
    }

    protected bool CanDelete() => Terminal.Id != null;

    [RelayCommand(CanExecute = nameof(CanDelete))]
    private async Task Delete()
    {
        var result = _messageDialogManager.Show("Tem a certeza que quer apagar este terminal?", "Confirmação", MessageDialogButton.OKCancel, MessageDialogIcon.Question);
        // Any result but OK, closing the dialog included, cancels the delete.
        if (result != MessageDialogResult.OK) return;
        try
        {
            await _terminalService.DeleteAsync(Terminal);
            // A blank terminal replaces the deleted one, which disables Duplicate and Delete.
            PrepareNewTerminal();
        }
        catch (Exception ex)
        {
            _messageDialogManager.Show("Erro ao apagar terminal: " + ex.Message, "Apagar Terminal", MessageDialogButton.OK, MessageDialogIcon.Error);
        }
    }

    [RelayCommand]
    private async Task First() => await GoTo(await _terminalService.GetFirstAsync());

    [RelayCommand]
    private async Task Last() => await GoTo(await _terminalService.GetLastAsync());

    [RelayCommand]
    private async Task Next()
    {
        // An unsaved terminal has no place in the sequence, so Next and Previous do nothing for
        // it.
        if (Terminal.Id == null) return;
        await GoTo(await _terminalService.GetNextAsync(Terminal.Id.Value));
    }

    [RelayCommand]
    private async Task Previous()
    {
        if (Terminal.Id == null) return;
        await GoTo(await _terminalService.GetPreviousAsync(Terminal.Id.Value));
    }

    private async Task GoTo(Terminal? terminal)
    {
        // Stops at either end of the sequence, or when the service returns the terminal already
        // shown. Otherwise the record is read again by Id instead of being taken from the
        // navigation result.
        if (terminal == null || terminal.Id == Terminal.Id) return;
        await LoadTerminalAsync(terminal.Id!.Value);
    }
}
