/*
 * Drives a login window that offers a username-and-password form for Backoffice mode and a
 * PIN-only form for TouchPad mode. The constructor works out which modes may be used and which
 * form shows first, then sets the panel and switch-button visibilities the view binds to. The two
 * login commands validate input, call the auth service and, on success, raise RequestClose with
 * the user's Id and the mode used; failures show an error dialog and leave the window open.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Shared.Client.Wpf.ViewModels
{
    public partial class LoginWindowViewModel : ObservableObject
    {
        private readonly IApiClient _apiClient;
        private readonly IAuthService _authService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IUserService _userService;

        public event Action<bool, LoginWindowResult> RequestClose;

        [ObservableProperty]
        private string username = "";

        /// <summary>
        /// Left at the enum default, Visibility.Visible, so the Backoffice form shows unless the
        /// constructor picks TouchPad.
        /// </summary>
        [ObservableProperty]
        private Visibility backofficeLoginVisible;
        [ObservableProperty]
        private Visibility touchLoginVisible = Visibility.Hidden;

        /// <summary>
        /// Indicates if tthe user can change from touch login to normal login
        /// </summary>
        [ObservableProperty]
        private bool isBackofficeLoginAvailable = true;

        /// <summary>
        /// Indicates if the user can change from normal login to touch login
        /// </summary>
        [ObservableProperty]
        private bool isTouchLoginAvailable = true;

        /// <summary>
        /// Indicates if the user can change from touch login to normal login
        /// </summary>
        [ObservableProperty]
        private Visibility backofficeLoginButtonVisible = Visibility.Collapsed;

        /// <summary>
        /// Indicates if the user can change from normal login to touch login
        /// </summary>
        [ObservableProperty]
        private Visibility touchLoginButtonVisible = Visibility.Collapsed;

        /// <summary>
        /// A null mode list allows both modes; a non-null list allows only the modes it names. For
        /// example, modes [TouchPad] with the default initial Backoffice leaves Backoffice
        /// unavailable, so the initial mode becomes TouchPad, the touch form shows, the Backoffice
        /// switch button is Collapsed and the touch switch button Visible.
        /// </summary>
        public LoginWindowViewModel(IList<ApplicationMode>? availableApplicationModes = null, ApplicationMode? initialApplicationMode = ApplicationMode.Backoffice)
        {
            this._apiClient = ServiceLocator.GetRequiredService<IApiClient>();
            this._authService = ServiceLocator.GetRequiredService<IAuthService>();
            this._messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            this._userService = ServiceLocator.GetRequiredService<IUserService>();

            if (availableApplicationModes != null)
            {
                // Both are cleared first so only the modes found in the list are switched back on.
                this.IsBackofficeLoginAvailable = false;
                this.IsTouchLoginAvailable = false;
                foreach (var mode in availableApplicationModes)
                {
                    if (mode == ApplicationMode.Backoffice)
                    {
                        this.isBackofficeLoginAvailable = true;
                    }
                    else if (mode == ApplicationMode.TouchPad)
                    {
                        this.isTouchLoginAvailable = true;
                    }
                }
            }

            // Throws when no mode is available, as with an empty list or one naming neither mode.
            if (!this.IsBackofficeLoginAvailable && !this.isTouchLoginAvailable)
            {
                throw new Exception("Erro interno - tipos de login");
            }

            // When only one mode is available it overrides the requested initial mode, so the
            // window never opens on a form the user may not use.
            if (!this.IsBackofficeLoginAvailable || !this.isTouchLoginAvailable)
            {
                initialApplicationMode = this.IsBackofficeLoginAvailable ? ApplicationMode.Backoffice : ApplicationMode.TouchPad;
            }

            // With both modes available and a null initial mode, neither visibility is changed and
            // the Backoffice form stays shown.
            if (initialApplicationMode == ApplicationMode.TouchPad)
            {
                this.BackofficeLoginVisible = Visibility.Hidden;
                this.TouchLoginVisible = Visibility.Visible;
            }

            // Each switch button is shown only when the mode it leads to is available.
            this.BackofficeLoginButtonVisible = IsBackofficeLoginAvailable ? Visibility.Visible : Visibility.Collapsed;
            this.TouchLoginButtonVisible = IsTouchLoginAvailable ? Visibility.Visible : Visibility.Collapsed;
        }

        [RelayCommand]
        public async Task GoTouch()
        {
            // The two forms are swapped by visibility alone; the entered username stays in place.
            this.BackofficeLoginVisible = Visibility.Hidden;
            this.TouchLoginVisible = Visibility.Visible;
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task GoBackoffice()
        {
            this.BackofficeLoginVisible = Visibility.Visible;
            this.TouchLoginVisible = Visibility.Hidden;
            await Task.CompletedTask;
        }

        /// <summary>
        /// The PasswordBox arrives as the command parameter and its Password is read directly at
        /// click time.
        /// </summary>
        [RelayCommand]
        public async Task BackofficeLoginClick(PasswordBox passwordBox)
        {
            // Checks run in the order username, password, then authentication, and each failure
            // shows one error dialog and stops.
            if (string.IsNullOrWhiteSpace(this.Username))
            {
                this._messageDialogManager.Show("Nome de utilizador inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            var pin = passwordBox.Password;
            if (string.IsNullOrWhiteSpace(pin))
            {
                this._messageDialogManager.Show("Senha inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            var login = await this._authService.Login(this.Username, pin);
            // A null result means authentication failed; otherwise Item1 of the returned tuple
            // holds the user.
            if (login == null)
            {
                this._messageDialogManager.Show("Autenticação falhou", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }
            var user = login.Value.Item1;

            // The window result carries only the user's Id and the Backoffice mode.
            this.RequestClose?.Invoke(true, new LoginWindowResult
            {
                UserId = user.Id!.Value,
                ApplicationMode = ApplicationMode.Backoffice
            });

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task TouchLoginClick(PasswordBox passwordBox)
        {
            var pin = passwordBox.Password;
            if (string.IsNullOrWhiteSpace(pin))
            {
                this._messageDialogManager.Show("Senha inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }

            // Authenticates by PIN alone, with no username.
            var login = await this._authService.LoginWithPinCode(pin);
            if (login == null)
            {
                this._messageDialogManager.Show("Autenticação falhou", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return;
            }
            var user = login.Value.Item1;

            this.RequestClose?.Invoke(true, new LoginWindowResult
            {
                UserId = user.Id!.Value,
                ApplicationMode = ApplicationMode.TouchPad
            });

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task CancelClick()
        {
            // Closes with false and no result.
            this.RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }
    }
}
