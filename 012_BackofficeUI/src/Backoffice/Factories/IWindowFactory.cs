using System.Windows;

namespace Backoffice.Factories;

/// <summary>
/// Creates the program's windows from the service container.
/// </summary>
public interface IWindowFactory
{
    T CreateWindow<T>() where T : Window;
}
