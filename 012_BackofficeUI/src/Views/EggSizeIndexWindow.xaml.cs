/*
 * Egg size list window; its code-behind only loads the XAML and binds an EggSizeIndexVM taken from
 * the service locator.
 */
using Shared.Client.Wpf.Common;
using Backoffice.UI.ViewModels;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for EggSizeIndexWindow.xaml
/// </summary>
public partial class EggSizeIndexWindow : BackofficeWindow
{
	public EggSizeIndexWindow()
	{
		InitializeComponent();
		DataContext = ServiceLocator.GetRequiredService<EggSizeIndexVM>();
	}
}
