using Microsoft.Extensions.DependencyInjection;
using System.Windows;

namespace Backoffice.Factories;

/// <summary>
/// Resolves each window from the container; the windows are registered transient, so every call
/// returns a new window.
/// </summary>
public class WindowFactory(IServiceProvider serviceProvider) : IWindowFactory
{
    public T CreateWindow<T>() where T : Window => serviceProvider.GetRequiredService<T>();
}
