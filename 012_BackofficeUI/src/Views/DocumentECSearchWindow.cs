/*
 * Shows a document search dialog scoped to one series and customer, then returns the picked
 * document through Result and the outcome through DialogResult.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using Shared.Wpf.Components;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Shared.Data.Entities;

namespace Backoffice.UI.Views
{
    public partial class DocumentECSearchWindow : BackofficeWindow
    {
        public Shared.Data.Entities.Document Result;

        public DocumentECSearchWindow(Guid seriesId, Guid customerId, Dictionary<Guid, List<Guid>> preSelectedIds)
        {
            InitializeComponent();

            // ActivatorUtilities takes the remaining constructor dependencies from the service
            // provider; a null preselection becomes an empty dictionary.
            var viewModel = ActivatorUtilities.CreateInstance<DocumentECSearchVM>(ServiceLocator.ServiceProvider, seriesId, customerId, preSelectedIds ?? new Dictionary<Guid, List<Guid>>());
            this.DataContext = viewModel;

            viewModel.RequestClose += ViewModel_RequestClose;
        }

        private void ViewModel_RequestClose(bool hasResult, Document result)
        {
            Result = result;
            // On a window opened with ShowDialog, setting DialogResult closes it and becomes the
            // value ShowDialog returns.
            this.DialogResult = hasResult;
        }
    }
}
