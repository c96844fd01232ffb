/*
 * Drives the configuration view model without a window. RequestClose is replaced by a lambda that
 * records whether the dialog would close and with what result, and then SaveCommand is executed.
 * One test checks that a valid entry is written into the same settings object the view model was
 * given. The theory checks that each of three bad inputs shows exactly one message and leaves the
 * settings unchanged.
 */
using BarnEntry.Configuration;
using Shared.Client.Interfaces;
using Shared.Client.ViewModels;
using Tests.TerminalScreens;
using Xunit;

namespace Tests.ClientWpf;

/// <summary>
/// The first-run configuration dialog's view model: what Save hands back to the program, and the
/// values it refuses.
/// </summary>
public class ConfigurationViewModelTests
{
    [Fact]
    public void Save_hands_back_the_settings_with_the_entered_values()
    {
        var settings = new AppSettings();
        var vm = new ConfigurationViewModel(settings, new Messages());
        (bool ok, IClientSettings? result)? closed = null;
        vm.RequestClose = (ok, result) => closed = (ok, result);
        var terminalId = Guid.NewGuid().ToString();

        // The surrounding spaces are there on purpose, because the last assertion expects the
        // stored host to be trimmed to 127.0.0.1.
        vm.ApiHost = " 127.0.0.1 ";
        vm.ApiPort = 5000;
        vm.TerminalId = terminalId;
        vm.SaveCommand.Execute(null);

        Assert.True(closed?.ok);
        Assert.Same(settings, closed?.result);
        Assert.Equal(("127.0.0.1", 5000, terminalId), (settings.ApiHost, settings.ApiPort, settings.TerminalId));
    }

    [Theory]
    [InlineData("", 5000, true)]
    [InlineData("127.0.0.1", 0, true)]
    [InlineData("127.0.0.1", 5000, false)]
    public void Save_refuses_an_unusable_value_and_keeps_the_dialog_open(string host, int port, bool validTerminal)
    {
        // Starting values of "old" let the test see that a refused save writes nothing back.
        var settings = new AppSettings { ApiHost = "old", ApiPort = 1, TerminalId = "old" };
        var messages = new Messages();
        var vm = new ConfigurationViewModel(settings, messages);
        var closed = false;
        vm.RequestClose = (_, _) => closed = true;

        vm.ApiHost = host;
        vm.ApiPort = port;
        // A terminal id that is not a GUID is one of the refused values. The other cases pass a
        // fresh GUID, so only the host or the port is at fault.
        vm.TerminalId = validTerminal ? Guid.NewGuid().ToString() : "terminal-1";
        vm.SaveCommand.Execute(null);

        Assert.False(closed);
        Assert.Single(messages.Shown);
        Assert.Equal("old", settings.ApiHost);
    }
}
