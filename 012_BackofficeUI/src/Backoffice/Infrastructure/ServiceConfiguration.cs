using BarnEntry.Configuration;
using Backoffice.Factories;
using Backoffice.Hubs;
using Backoffice.Services;
using Backoffice.UI.UserControls;
using Backoffice.UI.ViewModels;
using Backoffice.UI.Views;
using Backoffice.UI.Views.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Reporting.Interfaces;
using Reporting.Services;
using Reporting.Wpf;
using Reporting.Wpf.Managers;
using Reporting.Wpf.Services;
using Serilog;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Client.Enums;
using Shared.Client.ViewModels;
using Shared.Client.Wpf.BackofficeWindows;
using Shared.Client.Wpf.Dialogs;
using Shared.Client.Wpf.Managers;
using Shared.Client.Wpf.ViewModels;
using Shared.Client.Wpf.Windows;
using Shared.Common.Enums;
using Shared.Common.Services;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.ImportExport;
using Shared.ImportExport.Configurations;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Services;
using Shared.Wpf.Managers;

namespace Backoffice.Infrastructure;

public static class ServiceConfiguration
{
    public static void ConfigureServices(IServiceCollection services)
    {
        services.AddLogging(loggingBuilder =>
        {
            // With a null logger, Serilog's static Log.Logger is used, so it must be configured
            // before the first ILogger is created. With dispose set to true, that static logger is
            // flushed and closed when the service provider is disposed.
            loggingBuilder.AddSerilog(logger: null, dispose: true);
        });
        
        // Register the message dialog managers
        services.AddSingleton<WpfMessageDialogManager>();
        services.AddSingleton<TerminalMessageDialogManager>();
        // Transient on purpose: the application mode is read from the singleton SessionManager
        // each time this is resolved. A consumer therefore gets the manager that matches the mode
        // in force at its own construction. A consumer that stores the result keeps that manager
        // even if the mode changes later.
        services.AddTransient<IMessageDialogManager>(serviceProvider =>
        {
            var sessionManager = serviceProvider.GetRequiredService<SessionManager>();

            if (sessionManager.ApplicationMode is ApplicationMode.TouchPad)
            {
                // Both managers are singletons, so every resolve in the same mode returns the same
                // instance, and both share their state across all consumers.
                return serviceProvider.GetRequiredService<TerminalMessageDialogManager>();
            }

            return serviceProvider.GetRequiredService<WpfMessageDialogManager>();
        });

        services.AddSingleton<IUIThreadHelper, Shared.Client.Wpf.Helper.WpfUIThreadHelper>();
        services.AddSingleton<TerminalScaleManager>();
        services.AddSingleton<VelopackService>();
        services.AddSingleton<IAppHelperService, AppHelperService>(serviceProvider =>
        {
            // The locator describes the current Velopack installation. CurrentlyInstalledVersion
            // is null when the app is not running from a Velopack install. The boolean passed next
            // is derived from that same null check, so both arguments always agree.
            var locator = Velopack.Locators.VelopackLocator.CreateDefaultForPlatform();
            return new AppHelperService(ApplicationType.Backoffice, locator.CurrentlyInstalledVersion is not null, locator.CurrentlyInstalledVersion);
        });
        services.AddTransient<ApiReleaseService>();
        
        services.AddTransient<CustomerConfiguration>();
        services.AddTransient<EmployeeConfiguration>();
        services.AddTransient<DriverConfiguration>();
        services.AddTransient<ProductConfiguration>();
        services.AddTransient<SupplierConfiguration>();
        services.AddTransient<VehicleConfiguration>();
        // The provider is built once, on first resolve. The transient configurations are pulled in
        // only then, so each one lives as long as the singleton. Adding an importable or
        // exportable entity takes both a configuration registration above and a
        // RegisterMappingConfiguration call here.
        services.AddSingleton<MappingProvider>(provider =>
        {
            var mappingProvider = new MappingProvider();
            // Each mapping is keyed by the entity type given as the generic argument. The
            // configuration passed must be the one written for that entity.
            mappingProvider.RegisterMappingConfiguration<Customer>(provider.GetRequiredService<CustomerConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Employee>(provider.GetRequiredService<EmployeeConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Driver>(provider.GetRequiredService<DriverConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Product>(provider.GetRequiredService<ProductConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Supplier>(provider.GetRequiredService<SupplierConfiguration>());
            mappingProvider.RegisterMappingConfiguration<Vehicle>(provider.GetRequiredService<VehicleConfiguration>());
            return mappingProvider;
        });

        // Export and import services are transient. Both can rely on the singleton
        // MappingProvider, so all mappings are registered once it has been resolved.
        services.AddTransient<ExportService>();
        services.AddTransient<ImportService>();
        
        // Register ApiClient
        services.AddSingleton<VelopackService>();
        // A single API client and a single hub client are shared by every service. Anything they
        // hold, such as connection or session data, is seen by all consumers.
        services.AddSingleton<IApiClient, ApiClient>();
        services.AddSingleton<IApiHubClient, ApiHubClient>();

        // Register SettingsManager
        services.AddSingleton<IEntityEventStore, EntityEventStore>();
        // Settings are loaded into one shared instance. Windows and view models resolved later all
        // see the same values.
        services.AddSingleton<SettingsManager>();
        services.AddSingleton<IReportManager, ReportManager>();
        // Authentication and user services are transient, so each consumer gets its own instance.
        // Any session state they rely on has to live in a shared singleton such as SessionManager
        // or the API client.
        services.AddTransient<IAuthService, ApiAuthService>();
        services.AddTransient<ApiUserService>();
        services.AddTransient<VIESService>();
        
        // Register specific windows...
        services.AddTransient<ConnectionLostDialog>();
        services.AddTransient<ConfigurationDialog>();
        services.AddTransient<ConfigurationViewModel>();

        services.AddTransient<LoginWindow>();
        // Windows are transient because a WPF window cannot be shown again after it is closed, so
        // every open needs a new instance. The matching view model is transient as well, so a
        // reopened window starts with fresh state.
        services.AddTransient<MainWindow>();
        services.AddTransient<MainWindowVM>();

        services.AddTransient<LoginWindowViewModel>();

        // Each host that resolves EntityIndexControl gets its own control. A WPF element can have
        // only one visual parent.
        services.AddTransient<EntityIndexControl>();

        // One SessionManager holds the session for the whole process. The IMessageDialogManager
        // selection above depends on it being shared.
        services.AddSingleton<SessionManager>();
        services.AddSingleton<ApiDocumentPrintingService>();
        // The touch mode's egg transport screen prints through this one, as the terminal does.
        services.AddTransient<DocumentPrintingService>();
        // The window factory is a singleton, but the windows and view models it resolves are
        // transient, so each request returns a new instance.
        services.AddSingleton<IWindowFactory, WindowFactory>();

        services.AddTransient<ProductionWindow>();
        services.AddTransient<ProductionVM>();
        // Printing is transient while ApiDocumentPrintingService above is a singleton, so only the
        // latter's state is shared between callers.
        services.AddTransient<IPrintingService, PrintingService>();

        services.AddTransient<TerminalWindow>();
        services.AddTransient<TerminalViewModel>();

        // Register underlying page view models...
        services.AddTransient<InternalMovementViewModel>();
        services.AddTransient<TransportViewModel>();
        
        services.AddTransient<TransportReceiptViewModel>();
        services.AddTransient<StockEntryViewModel>();

        services.AddTransient<SupplierReceiptViewModel>();
        services.AddTransient<SupplierReceiptDetailViewModel>();
        
        services.AddTransient<ProductionRunViewModel>();
        
        services.AddTransient<ShippingViewModel>();
        
        services.AddTransient<EggReceiptViewModel>();

        // The container hands out a factory rather than the dialog itself, because the dialog
        // needs a view model that the caller builds at run time. The dialog is created with new,
        // so only the view model reaches its constructor, and each call yields a fresh dialog. The
        // provider argument is not used.
        services.AddTransient<Func<ReprintDocumentViewModel, IReprintDocumentDialog>>(provider => documentDialogViewModel =>
        {
            return new ReprintDocumentDialog(documentDialogViewModel);
        });
        
#if REPRINT_LABELS // Out: no file holds ReprintLabelsViewModel, IReprintLabelsDialog or ReprintLabelsDialog, and nothing asks for this factory.
        services.AddTransient<Func<ReprintLabelsViewModel, IReprintLabelsDialog>>(provider=> reprintLabelsViewModel =>
        {
           return  new ReprintLabelsDialog(reprintLabelsViewModel);
        });
#endif
        
        // Same pattern as the dialogs above, written as a lambda that returns the factory. The
        // behaviour is identical: one new dialog per call, built from the caller's view model.
        services.AddTransient<Func<SearchOpenShippingsDialogViewModel, ISearchOpenShippingsDialog>>(provider =>
        {
            return viewModel => new SearchOpenShippingsDialog(viewModel);
        });
        
        services.AddTransient<Func<DocumentECSearchDialogViewModel, IDocumentECSearchDialog>>(provider =>
        {
            return viewModel => new DocumentECSearchDialog(viewModel);
        });
        
        
        services.AddSingleton<IDocumentSynchronizer, DummyDocumentSynchronizer>();

        services.AddTransient<ApiHubService>();
          
        services.AddTransient<IActivityStatusService, ApiActivityStatusService>();
        services.AddTransient<IUserService, ApiUserService>();
        // The services registered as singletons here keep whatever they were constructed with for
        // the whole run, including any transient dependencies they capture. Changing a service
        // between singleton and transient changes whether state, such as cached data, is shared.
        services.AddSingleton<IBOMService, ApiBOMService>();
        services.AddTransient<ICompanyService, ApiCompanyService>();
        services.AddTransient<ICountryService, ApiCountryService>();
        services.AddTransient<ICustomerService, ApiCustomerService>();
        services.AddTransient<CustomerIndexVM>();
        services.AddTransient<CustomerIndexWindow>();
        services.AddTransient<CustomerDetailVM>();
        services.AddTransient<CustomerDetailWindow>();
        services.AddTransient<CustomerSearchVM>();
        services.AddTransient<CustomerSearchWindow>();
        services.AddTransient<IDocumentService, ApiDocumentService>();
        services.AddTransient<IDocumentLineService, ApiDocumentLineService>();
        services.AddTransient<IDocumentStatusService, ApiDocumentStatusService>();
        services.AddTransient<IDocumentTypeService, ApiDocumentTypeService>();
        services.AddTransient<IDocumentTypeDocumentStatusMappingService, ApiDocumentTypeDocumentStatusMappingService>();
        services.AddTransient<StockLevelIndexVM>();
        services.AddTransient<LotIndexVM>();
        services.AddTransient<TraceabilityVM>();
        services.AddTransient<DocumentGRIndexVM>();
        services.AddTransient<DocumentGRIndexWindow>();
        services.AddTransient<DocumentGRDetailVM>();
        services.AddTransient<DocumentGRDetailWindow>();
        services.AddTransient<DocumentGTIndexVM>();
        services.AddTransient<DocumentGTIndexWindow>();
        services.AddTransient<DocumentMSIndexVM>();
        services.AddTransient<DocumentMSIndexWindow>();
        services.AddTransient<DocumentRMIndexVM>();
        services.AddTransient<DocumentRMIndexWindow>();
        services.AddTransient<DocumentRFIndexVM>();
        services.AddTransient<DocumentRFIndexWindow>();
        services.AddTransient<DocumentRFDetailVM>();
        services.AddTransient<DocumentRFDetailWindow>();
        services.AddTransient<DocumentRFSearchVM>();
        services.AddTransient<DocumentRFSearchWindow>();
        services.AddTransient<DocumentECIndexVM>();
        services.AddTransient<DocumentECIndexWindow>();
        services.AddTransient<DocumentECSearchVM>();
        services.AddTransient<DocumentECSearchWindow>();
        services.AddTransient<DocumentDFIndexVM>();
        services.AddTransient<DocumentDFIndexWindow>();
        services.AddTransient<DocumentEXIndexVM>();
        services.AddTransient<DocumentEXIndexWindow>();
        services.AddTransient<DocumentEXDetailVM>();
        services.AddTransient<DocumentEXDetailWindow>();
        services.AddTransient<DocumentOPIndexVM>();
        services.AddTransient<DocumentOPIndexWindow>();
        services.AddTransient<DocumentSIIndexVM>();
        services.AddTransient<DocumentSIIndexWindow>();
        services.AddTransient<DocumentSIDetailVM>();
        services.AddTransient<DocumentSIDetailWindow>();
        // Driver, employee, handling unit, location, product, series, UOM and vehicle services
        // follow the same singleton rule. Their index and detail view models stay transient, so
        // each window gets a fresh view model over the shared service.
        services.AddSingleton<IDriverService, ApiDriverService>();
        services.AddTransient<DriverIndexVM>();
        services.AddTransient<DriverIndexWindow>();
        services.AddTransient<DriverDetailVM>();
        services.AddTransient<DriverDetailWindow>();
        services.AddTransient<IEggDefectService, ApiEggDefectService>();
        services.AddTransient<IEggGraderProductionSystemMappingService, ApiEggGraderProductionSystemMappingService>();
        services.AddTransient<IEggGraderService, ApiEggGraderService>();
        services.AddTransient<EggGraderIndexVM>();
        services.AddTransient<EggGraderIndexWindow>();
        services.AddTransient<EggGraderDetailWindow>();
        services.AddTransient<IEggGraderProductService, ApiEggGraderProductService>();
        services.AddTransient<IEggGraderTypeService, ApiEggGraderTypeService>();
        services.AddTransient<IEggGradeService, ApiEggGradeService>();
        services.AddTransient<IEggProductionSystemService, ApiEggProductionSystemService>();
        services.AddTransient<EggSizeIndexVM>();
        services.AddTransient<IEggSizeService, ApiEggSizeService>();
        services.AddSingleton<IEmployeeService, ApiEmployeeService>();
        services.AddTransient<EmployeeIndexVM>();
        services.AddTransient<EmployeeIndexWindow>();
        services.AddTransient<EmployeeDetailVM>();
        services.AddTransient<EmployeeDetailWindow>();
        services.AddTransient<EmployeeSearchVM>();
        services.AddTransient<EmployeeSearchWindow>();
        services.AddSingleton<IHandlingUnitService, ApiHandlingUnitService>();
        services.AddSingleton<IHandlingUnitTypeService, ApiHandlingUnitTypeService>();
        services.AddTransient<HandlingUnitTypeIndexVM>();
        services.AddTransient<HandlingUnitTypeIndexWindow>();
        services.AddTransient<HandlingUnitTypeDetailVM>();
        services.AddTransient<HandlingUnitTypeDetailWindow>();
        services.AddTransient<IInventoryService, ApiInventoryService>();
        services.AddSingleton<ILocationService, ApiLocationService>();
        services.AddTransient<LocationIndexVM>();
        services.AddTransient<LocationIndexWindow>();
        services.AddTransient<LocationDetailVM>();
        services.AddTransient<LocationDetailWindow>();
        services.AddTransient<LocationMultiselectVM>();
        services.AddTransient<ILocationTypeService, ApiLocationTypeService>();
        services.AddTransient<ILotService, ApiLotService>();
        services.AddTransient<ILotTypeService, ApiLotTypeService>();
        services.AddTransient<IPackSpecService, ApiPackSpecService>();
        services.AddTransient<PackSpecIndexVM>();
        services.AddTransient<PackSpecIndexWindow>();
        services.AddSingleton<IProductService, ApiProductService>();
        services.AddTransient<ProductIndexVM>();
        services.AddTransient<ProductIndexWindow>();
        services.AddTransient<ProductDetailVM>();
        services.AddTransient<ProductDetailWindow>();
        services.AddTransient<ProductSearchVM>();
        services.AddTransient<Backoffice.UI.Views.ProductSearchWindow>();
        services.AddSingleton<IProductEggSizeMappingService, ApiProductEggSizeMappingService>();
        services.AddSingleton<IProductHandlingUnitTypeMappingService, ApiProductHandlingUnitTypeMappingService>();
        services.AddTransient<IProductTypeService, ApiProductTypeService>();
        // Registering a concrete type against itself is the same as registering it alone.
        // Consumers must ask for the concrete type, because no interface maps to it.
        services.AddTransient<ProductionReplenishmentService, ProductionReplenishmentService>();
        services.AddTransient<IProductionRunService, ApiProductionRunService>();
        services.AddTransient<IProductionRunStatusService, ApiProductionRunStatusService>();
        services.AddTransient<IProductionRunSupplyStatusService, ApiProductionRunSupplyStatusService>();
        services.AddSingleton<IProductionStateService, ApiProductionStateService>();
        services.AddSingleton<ISeriesService, ApiSeriesService>();
        services.AddTransient<SeriesIndexVM>();
        services.AddTransient<SeriesIndexWindow>();
        services.AddTransient<SeriesDetailVM>();
        services.AddTransient<SeriesDetailWindow>();
        services.AddTransient<StockMovementHelperService, StockMovementHelperService>();
        services.AddTransient<IStockTrackingTypeService, ApiStockTrackingTypeService>();
        services.AddTransient<ISupplierService, ApiSupplierService>();
        services.AddTransient<SupplierIndexVM>();
        services.AddTransient<SupplierIndexWindow>();
        services.AddTransient<SupplierDetailVM>();
        services.AddTransient<SupplierDetailWindow>();
        services.AddTransient<SupplierSearchVM>();
        services.AddTransient<SupplierSearchWindow>();
        services.AddSingleton<ITerminalPrinterService, ApiTerminalPrinterService>();
        services.AddTransient<ITerminalService, ApiTerminalService>();
        services.AddTransient<TerminalIndexVM>();
        services.AddTransient<TerminalIndexWindow>();
        services.AddTransient<TerminalDetailVM>();
        services.AddTransient<TerminalDetailWindow>();
        services.AddSingleton<ITerminalScreenService, ApiTerminalScreenService>();
        services.AddTransient<ITerminalTemplateService, ApiTerminalTemplateService>();
        services.AddTransient<TerminalTemplateIndexVM>();
        services.AddTransient<TerminalTemplateIndexWindow>();
        services.AddTransient<TerminalTemplateDetailVM>();
        services.AddTransient<TerminalTemplateDetailWindow>();
        // Registered only by its concrete type, as one shared instance. It is not reachable
        // through any interface.
        services.AddSingleton<ApiTerminalTemplateScreenService>();
        services.AddTransient<ITerminalTypeService, ApiTerminalTypeService>();
        services.AddSingleton<IUOMService, ApiUOMService>();
        services.AddTransient<UOMIndexVM>();
        services.AddTransient<UOMIndexWindow>();
        // Registered only by its concrete type, as one shared instance.
        services.AddSingleton<ApiUOMCategoryService>();
        services.AddTransient<UserIndexWindow>();
        services.AddTransient<UserIndexVM>();
        services.AddTransient<UserDetailWindow>();
        services.AddTransient<UserDetailVM>();
        services.AddTransient<UserSearchWindow>();
        services.AddTransient<UserSearchVM>();
        services.AddSingleton<IVehicleService, ApiVehicleService>();
        services.AddTransient<VehicleIndexVM>();
        services.AddTransient<VehicleIndexWindow>();
        services.AddTransient<VehicleDetailVM>();
        services.AddTransient<VehicleDetailWindow>();
        services.AddTransient<VehicleSearchVM>();
        services.AddTransient<VehicleSearchWindow>();
        services.AddTransient<IReportFileService, ApiReportFileService>();
        services.AddTransient<ReportTypeService>();
        services.AddTransient<ReportIndexWindow>();
        services.AddTransient<ReportIndexVM>();
        // The report name dialog is transient, so each prompt gets a new window that can be shown
        // once.
        services.AddTransient<ReportNameDialog>();

    }
}
