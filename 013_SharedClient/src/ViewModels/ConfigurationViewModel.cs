using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;

namespace Shared.Client.ViewModels
{
    /// <summary>
    /// First-run connection setup: the API server's host and port and the id of the terminal this
    /// program runs as. Save writes the values into the settings it was given and hands them back.
    /// </summary>
    public partial class ConfigurationViewModel : ObservableObject
    {
        private readonly IClientSettings _settings;
        private readonly IMessageDialogManager _messageDialogManager;

        /// <summary>
        /// Set by the dialog; called with true and the settings on Save, false and null on Cancel.
        /// </summary>
        public Action<bool, IClientSettings?>? RequestClose { get; set; }

        [ObservableProperty]
        private string apiHost;

        [ObservableProperty]
        private int apiPort;

        [ObservableProperty]
        private string terminalId;

        public ConfigurationViewModel(IClientSettings settings, IMessageDialogManager messageDialogManager)
        {
            _settings = settings;
            _messageDialogManager = messageDialogManager;

            apiHost = settings.ApiHost;
            apiPort = settings.ApiPort;
            terminalId = settings.TerminalId;
        }

        protected bool Validate()
        {
            if (string.IsNullOrWhiteSpace(ApiHost))
            {
                _messageDialogManager.Show("Servidor inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (ApiPort <= 0 || ApiPort > 65535)
            {
                _messageDialogManager.Show("Porta inválida", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            if (!Guid.TryParse(TerminalId, out _))
            {
                _messageDialogManager.Show("Identificador do terminal inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }
            return true;
        }

        [RelayCommand]
        public void Save()
        {
            if (!Validate())
            {
                return;
            }

            _settings.ApiHost = ApiHost.Trim();
            _settings.ApiPort = ApiPort;
            _settings.TerminalId = TerminalId.Trim();
            RequestClose?.Invoke(true, _settings);
        }

        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
    }
}
