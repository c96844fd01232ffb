using Shared.Data.Entities;

namespace Shared.Interfaces
{
	/// <summary>
	/// Implemented by DBVehicleService; the base service members plus its own.
	/// </summary>
	public interface IVehicleService : IBaseEntityService<Vehicle>
	{
		Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null);
	}
}
