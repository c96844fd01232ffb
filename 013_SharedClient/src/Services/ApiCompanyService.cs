using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services;

/// <summary>
/// The company record has no base service members (ICompanyService stands alone), so its two
/// members run DBCompanyService's on the server directly.
/// </summary>
public class ApiCompanyService(IApiClient apiClient) : ICompanyService
{
    public Task<Company?> GetAsync() => apiClient.Hub.Service_CallAsync<Company?>("Company", nameof(GetAsync));

    public Task<Company> UpdateAsync(Company company) => apiClient.Hub.Service_CallAsync<Company>("Company", nameof(UpdateAsync), company);
}
