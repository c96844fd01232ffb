/*
 * Saves a customer and its shipping addresses inside one database transaction, then raises a
 * created or updated event. AddAsync and UpdateAsync both run _saveAsync, which turns navigation
 * objects into foreign keys, writes the customer, makes the stored addresses match the incoming
 * list and commits. An exception rolls the transaction back and is rethrown, so no event follows a
 * failed save. Lookups by code and by VAT number go straight to the customer repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DBCustomerService : DBBaseEntityService<Customer>, ICustomerService
    {
        private readonly ICustomerRepository _customerRepository;
        private readonly ICustomerShippingAddressRepository _customerShippingAddressRepository;

        public DBCustomerService(
            AppDbContext dbContext,
            ICustomerRepository customerRepository,
            ICustomerShippingAddressRepository customerShippingAddressRepository,
            IEntityEventStore entityEventStore
        ) : base(dbContext, customerRepository, entityEventStore)
        {
            _customerRepository = customerRepository;
            _customerShippingAddressRepository = customerShippingAddressRepository;
        }

        public async Task<Customer?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _customerRepository.FindByCodeAsync(code, includes);
        }

        public async Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null)
        {
            return await _customerRepository.FindByVatNumberAsync(vatNumber, includes);
        }

        /// <summary>
        /// Insert or update is chosen inside _saveAsync from customer.Id, not by which of these two
        /// methods is called; the two methods differ only in the event they raise.
        /// </summary>
        public override async Task<Customer> AddAsync(Customer customer)
        {
            var result = await _saveAsync(customer);

            // Reached only after _saveAsync has committed, and carries the entity the repository
            // returned.
            await _entityEventStore.Raise(new EntityCreatedEvent<Customer>(result));
            return result;
        }

        public override async Task<Customer> UpdateAsync(Customer customer)
        {
            var result = await _saveAsync(customer);

            await _entityEventStore.Raise(new EntityUpdatedEvent<Customer>(result));
            return result;
        }

        private async Task<Customer> _saveAsync(Customer customer)
        {
            if (customer == null)
            {
                throw new ArgumentNullException(nameof(customer));
            }

            // Customer alanından gelen CountryId'yi Country.Id'ye
            // atıyoruz.
            if (customer.Country != null)
            {
                customer.CountryId = customer.Country.Id;
                // Clearing the object after copying its Id leaves CountryId as the only link that
                // gets saved; a null Country keeps CountryId as sent.
                customer.Country = null;
            }

            using var transaction = await _dbContext.Database.BeginTransactionAsync();

            try
            {
                // Taken before the collection is cleared. A null collection becomes an empty list,
                // and an empty list deletes every stored address of this customer that has an Id.
                var recordsToSync = customer.CustomerShippingAddresses ?? new();

                // Customer.CustomerShippingAddresses ani buraya taşıdık.
                // Yoksa Add ya da Update metodu doğru çalışmıyor.
                customer.CustomerShippingAddresses = null;

                // A null Id means a new customer. The repository's result replaces the local
                // object because SyncCustomerShippingAddresses reads customer.Id!.Value from it.
                if (!customer.Id.HasValue)
                {
                    customer = await _customerRepository.AddAsync(customer);
                }
                else
                {
                    customer = await _customerRepository.UpdateAsync(customer);
                }

                await SyncCustomerShippingAddresses(customer, recordsToSync);

                // Committing only after the sync means a failure in any address write still lands
                // in the catch and is rolled back.
                await transaction.CommitAsync();

                return customer;
            }
            catch
            {
                await transaction.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Entries without an Id are added, entries with an Id are updated, and stored addresses
        /// whose Id is missing from the list are deleted. Example: stored {A, B} and incoming
        /// {edited A, new C} gives delete B, add C, update A.
        /// </summary>
        private async Task SyncCustomerShippingAddresses(Customer customer, List<CustomerShippingAddress> recordsToSync)
        {
            // Gelen liste içeriğindeki kayıtlardan
            // daha sonra eklenecekler.
            var recordsToAdd = recordsToSync.Where(ps => !ps.Id.HasValue).ToList();

            // Gelen liste içerisindeki kayıtlardan Id'si gelenleri
            // güncellenecekler.
            var recordsToUpdate = recordsToSync.Where(ps => ps.Id.HasValue).ToList();
            var updateIds = recordsToUpdate.Where(id => id != null).Select(ps => ps.Id!.Value).ToList();

            // Gelene list yani recordsToSync'te yer almayanlar
            // silinecek.
            var rawRecordsToRemove = await _customerShippingAddressRepository.GetByCustomerIdAsync(customer.Id!.Value);
            // Stored rows with a null Id are kept; only rows whose Id is not in updateIds are
            // removed.
            var recordsToRemove = rawRecordsToRemove.Where(
                cps =>
                {
                    if (cps.Id != null)
                    {
                        return !updateIds.Contains(cps.Id.Value);
                    }

                    return false;
                }
            ).ToList();

            // Önce silinsin.
            foreach (var item in recordsToRemove)
            {
                await _customerShippingAddressRepository.DeleteAsync(item);
            }

            // Daha sonra eklensin.
            foreach (var item in recordsToAdd)
            {
                // Set on every item so that the CustomerId check in
                // SaveCustomerShippingAddressAsync passes, also for a customer that was just
                // added.
                item.CustomerId = customer.Id;

                await SaveCustomerShippingAddressAsync(item);
            }

            // Daha sonra güncellensin.
            foreach (var item in recordsToUpdate)
            {
                item.CustomerId = customer.Id;

                await SaveCustomerShippingAddressAsync(item);
            }
        }

        /// <summary>
        /// Writes one address after reducing its Customer and Country objects to ids. A missing
        /// CustomerId or CountryId throws ArgumentNullException, which inside _saveAsync rolls back
        /// the whole save.
        /// </summary>
        private async Task<CustomerShippingAddress> SaveCustomerShippingAddressAsync(CustomerShippingAddress customerShippingAddress)
        {
            customerShippingAddress.Customer = null;

            if (!customerShippingAddress.CustomerId.HasValue)
            {
                throw new ArgumentNullException(nameof(customerShippingAddress.CustomerId));
            }

            if (customerShippingAddress.Country != null)
            {
                customerShippingAddress.CountryId = customerShippingAddress.Country.Id;
                customerShippingAddress.Country = null;
            }

            if (!customerShippingAddress.CountryId.HasValue)
            {
                throw new ArgumentNullException(nameof(customerShippingAddress.CountryId));
            }

            if (!customerShippingAddress.Id.HasValue)
            {
                customerShippingAddress = await _customerShippingAddressRepository.AddAsync(customerShippingAddress);
            }
            else
            {
                customerShippingAddress = await _customerShippingAddressRepository.UpdateAsync(customerShippingAddress);
            }

            return customerShippingAddress;
        }
    }
}
