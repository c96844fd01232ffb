namespace Shared.Client.Interfaces;

/// <summary>
/// What the server calls back on a program: each public method returning Task whose name is
/// Entity_Change (Customer_Created, Products_Changed, Terminal_Connected, ...) answers the
/// server message of the same name; ApiClient binds them when it is initialised.
/// </summary>
public interface IApiHubClient
{
}
