namespace Shared.Client.Services;

/// <summary>
/// Registered by the Backoffice and called by none of its screens: a template's screens travel on
/// the template (ApiTerminalTemplateService), and no file holds a service interface or database
/// service of template screens, so it has no members.
/// </summary>
public class ApiTerminalTemplateScreenService;
