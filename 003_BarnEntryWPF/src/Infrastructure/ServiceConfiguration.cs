/*
 * Adds the WPF terminal's services on top of the shared BarnEntry registrations: view models,
 * windows and dialogs as transient, and the scale, message dialog, reporting and printing services
 * as singletons. Main calls it before building the provider that ServiceLocator holds.
 */
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Reporting.Wpf.Managers;
using Reporting.Wpf.Services;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Managers;
using Shared.Client.Wpf.ViewModels;
using Shared.Client.Wpf.Windows;
using Shared.Wpf.Managers;
using System;

namespace BarnEntry.WPF.Infrastructure;

public static class ServiceConfiguration
{
    public static void ConfigureServices(IServiceCollection collection)
    {
        // Shared registrations go in first; for a service type registered again below, resolving a
        // single instance returns the later registration.
        BarnEntry.Infrastructure.ServiceConfiguration.ConfigureServices(collection);

        collection.AddTransient<StockEntryViewModel>()
            .AddTransient<EggTransportViewModel>()
            .AddTransient<TransportReceiptViewModel>()
            .AddTransient<SupplierReceiptViewModel>()
            .AddTransient<InternalMovementViewModel>()
            .AddTransient<ProductionViewModel>()
            .AddTransient<ShippingViewModel>()
            .AddSingleton<TerminalScaleManager>()
            .AddSingleton<IMessageDialogManager, TerminalMessageDialogManager>()
            .AddSingleton<IReportManager, ReportManager>()
            .AddSingleton<IReportService, ReportService>()
            .AddSingleton<IPrintingService, PrintingService>()
            .AddTransient<TerminalWindow>()
            .AddTransient<ConfigurationDialog>()
            .AddTransient<ConfigurationViewModel>()
            .AddTransient<LoginWindow>()
            .AddTransient<LoginWindowViewModel>();

        collection.AddTransient<DocumentPrintingService, DocumentPrintingService>();
        // These factories let callers build a reprint dialog around a view model they already
        // have, instead of the container creating one.
        collection.AddTransient<Func<ReprintDocumentViewModel, IReprintDocumentDialog>>(provider
                => reprintDocumentViewModel => new ReprintDocumentDialog(reprintDocumentViewModel));

        collection.AddTransient<Func<ReprintLabelsViewModel, IReprintLabelsDialog>>(provider
            => reprintLabelsViewModel => new ReprintLabelsDialog(reprintLabelsViewModel));
    }
}
