using Microsoft.Extensions.DependencyInjection;

namespace Shared.DI.Infrastructure;

/// <summary>
/// The provider the program builds at start, for the classes that XAML creates without arguments.
/// </summary>
public static class ServiceLocator
{
    public static IServiceProvider ServiceProvider { get; set; } = null!;

    public static T GetRequiredService<T>() where T : notnull => ServiceProvider.GetRequiredService<T>();

    public static IServiceScope CreateScope() => ServiceProvider.CreateScope();
}
