/*
 * Exposes a TerminalTemplate's Id, Name and screen list for binding. Each getter reads the wrapped
 * entity, and each setter writes into it through SetProperty, which raises change notifications
 * only when the value differs. GetTerminalTemplate hands back that same edited instance.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

/// <summary>
/// Wraps a TerminalTemplate; setters write straight into the wrapped record.
/// </summary>
public class TerminalTemplateModel : ObservableValidator
{
    private readonly TerminalTemplate _terminalTemplate;

    public TerminalTemplateModel() : this(new TerminalTemplate()) { }

    public TerminalTemplateModel(TerminalTemplate terminalTemplate)
    {
        _terminalTemplate = terminalTemplate;
    }

    public TerminalTemplate GetTerminalTemplate() => _terminalTemplate;

    public Guid? Id
    {
        get => _terminalTemplate.Id;
        set => SetProperty(_terminalTemplate.Id, value, _terminalTemplate, (e, v) => e.Id = v);
    }

    public string Name
    {
        get => _terminalTemplate.Name;
        set => SetProperty(_terminalTemplate.Name, value, _terminalTemplate, (e, v) => e.Name = v);
    }

    public List<TerminalTemplateScreen> TerminalTemplateScreens
    {
        get => _terminalTemplate.TerminalTemplateScreens;
        // Notifies only when the list itself is replaced; adding or removing screens inside it
        // raises nothing here.
        set => SetProperty(_terminalTemplate.TerminalTemplateScreens, value, _terminalTemplate, (e, v) => e.TerminalTemplateScreens = v);
    }
}
