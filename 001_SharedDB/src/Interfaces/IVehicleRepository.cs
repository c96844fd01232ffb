using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
	/// <summary>
	/// Vehicles, looked up by licence plate.
	/// </summary>
	public interface IVehicleRepository : IBaseEntityRepository<Vehicle>
	{
		Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null);
	}
}
