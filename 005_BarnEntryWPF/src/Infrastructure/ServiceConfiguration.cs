using BarnEntry.Infrastructure;
using Backoffice.UI.Views;
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Reporting.Wpf.Managers;
using Reporting.Wpf.Services;
using Shared.Client.Interfaces;
using Shared.Client.Services;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Helper;
using Shared.Client.Wpf.Managers;
using Shared.Client.Wpf.ViewModels;
using Shared.Client.Wpf.Windows;
using Shared.Common.Services;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Interfaces;
using Shared.Wpf.Managers;


namespace BarnEntry.WPF.Infrastructure
{
    public static class ServiceConfiguration
    {
        public static void ConfigureServices(IServiceCollection collection)
        {
            BarnEntry.Infrastructure.ServiceConfiguration.ConfigureServices(collection);

            collection.AddTransient<TransportReceiptViewModel>();
            collection.AddTransient<TransportViewModel>();
            collection.AddTransient<StockEntryViewModel>();
            collection.AddTransient<SupplierReceiptViewModel>();
            collection.AddTransient<InternalMovementViewModel>();
            collection.AddTransient<ProductionRunViewModel>();
            collection.AddTransient<ShippingViewModel>();
            collection.AddTransient<EggReceiptViewModel>();

            // What the terminal screens resolve beyond the client's common services.
            collection.AddTransient<ProductionReplenishmentService>();
            collection.AddTransient<StockMovementHelperService>();
            collection.AddTransient<DocumentPrintingService>();
            collection.AddTransient<ICustomerService, DBCustomerService>();
            collection.AddTransient<IEggGraderService, DBEggGraderService>();
            collection.AddTransient<IEggGraderProductService, DBEggGraderProductService>();
            collection.AddTransient<IProductionRunService, DBProductionRunService>();
            collection.AddTransient<IProductionRunStatusService, DBProductionRunStatusService>();
            collection.AddTransient<IProductionRunSupplyStatusService, DBProductionRunSupplyStatusService>();
            collection.AddTransient<IProductionStateService, DBProductionStateService>();
            collection.AddTransient<Func<SearchOpenShippingsDialogViewModel, ISearchOpenShippingsDialog>>(provider => viewModel => new SearchOpenShippingsDialog(viewModel));
            collection.AddTransient<Func<DocumentECSearchDialogViewModel, IDocumentECSearchDialog>>(provider => viewModel => new DocumentECSearchDialog(viewModel));
            // The production screen's grader settings, and the repositories of the services above, with the local database as 001 registers the others.
            collection.AddTransient<IEggGraderTypeService, DBEggGraderTypeService>();
            collection.AddTransient<IEggGraderTypeRepository, DBEggGraderTypeRepository>();
            collection.AddTransient<IEggGraderProductionSystemMappingService, DBEggGraderProductionSystemMappingService>();
            collection.AddTransient<IEggGraderProductionSystemMappingRepository, DBEggGraderProductionSystemMappingRepository>();
            collection.AddTransient<ILocationTypeService, DBLocationTypeService>();
            collection.AddTransient<ICustomerShippingAddressRepository, DBCustomerShippingAddressRepository>();
            collection.AddTransient<IEggGraderRepository, DBEggGraderRepository>();
            collection.AddTransient<IEggGraderLayingHouseRepository, DBEggGraderLayingHouseRepository>();
            collection.AddTransient<IEggGraderProductMappingRepository, DBEggGraderProductMappingRepository>();
            collection.AddTransient<IEggGraderProductRepository, DBEggGraderProductRepository>();
            collection.AddTransient<IProductionRunRepository, DBProductionRunRepository>();
            collection.AddTransient<IProductionRunProductRepository, DBProductionRunProductRepository>();
            collection.AddTransient<IProductionRunSupplyRepository, DBProductionRunSupplyRepository>();
            collection.AddTransient<IProductionRunStatusRepository, DBProductionRunStatusRepository>();
            collection.AddTransient<IProductionRunSupplyStatusRepository, DBProductionRunSupplyStatusRepository>();
            collection.AddTransient<IProductionStateRepository, DBProductionStateRepository>();

            collection.AddSingleton<TerminalScaleManager>();
            collection.AddSingleton<IMessageDialogManager, TerminalMessageDialogManager>();
            collection.AddSingleton<IReportManager, ReportManager>();
            collection.AddSingleton<IReportService, ReportService>();
            collection.AddSingleton<IPrintingService, PrintingService>();

            collection.AddTransient<TerminalWindow>();
            collection.AddTransient<LoginWindowViewModel>();
            collection.AddTransient<LoginWindow>();

            collection.AddTransient<ConfigurationViewModel>();
            collection.AddTransient<ConfigurationDialog>();

            collection.AddSingleton<IUIThreadHelper, WpfUIThreadHelper>();
            collection.AddTransient<ApiDocumentPrintingService, ApiDocumentPrintingService>();

            collection.AddTransient<Func<ReprintDocumentViewModel, IReprintDocumentDialog>>(provider =>
            {
                return reprintDocumentViewModel =>
                {
                    return new ReprintDocumentDialog(reprintDocumentViewModel);
                };
            });

#if REPRINT_LABELS // Out: no file holds ReprintLabelsViewModel, IReprintLabelsDialog or ReprintLabelsDialog, and nothing asks for this factory.
            collection.AddTransient<Func<ReprintLabelsViewModel, IReprintLabelsDialog>>(provider =>
            {
                return reprintLabelsViewModel =>
                {
                    return new ReprintLabelsDialog(reprintLabelsViewModel);
                };
            });
#endif

        }
    }
}
