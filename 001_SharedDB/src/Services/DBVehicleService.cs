/*
 * Vehicle service that inherits the base lookups, paging, saving and events for Vehicle and adds a
 * lookup by licence plate.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
	public class DBVehicleService : DBBaseEntityService<Vehicle>, IVehicleService
	{
		private readonly IVehicleRepository _vehicleRepository;

		public DBVehicleService(	AppDbContext dbContext, 
									IVehicleRepository vehicleRepository, 
									IEntityEventStore entityEventStore) : base(dbContext, vehicleRepository, entityEventStore)
		{
			_vehicleRepository = vehicleRepository;
		}

		/// <summary>
		/// Goes straight to the vehicle repository with includes passed through; no event is
		/// raised.
		/// </summary>
		public async Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null)
		{
			return await _vehicleRepository.FindByLicensePlateAsync(licensePlate, includes);
		}
	}
}
