/*
 * Wraps a ProductionRunSupply entity as an observable, validatable view model. Each editable
 * property reads the entity directly and writes through SetProperty, which updates the entity and
 * raises change notification only when the value differs. Navigation setters also copy the related
 * object's Id into the matching foreign key. Zones mirrors the comma-separated ZonesStr as a
 * collection, and EggSource bundles source type, production system, pavillion, supplier and
 * producer code into one object.
 */
using Shared.Data.Entities;
using Shared.Data.Enums;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Data.Entities.Models;
using EggSource = Data.Entities.Models.EggSource;
using InfeedType = Data.Entities.Models.InfeedType;

namespace Shared.Common.Models
{
    public class ProductionRunSupplyModel : ObservableValidator
    {



        /// <summary>
        /// The wrapped entity itself, not a copy, so GetProductionRunSupply returns an instance
        /// that carries every edit made here.
        /// </summary>
        private readonly ProductionRunSupply _productionRunSupply;
        public ProductionRunSupplyModel() : this(new ProductionRunSupply()) { }

        public ObservableCollection<string> Zones { get; } = new ObservableCollection<string>();

        public ProductionRunSupplyModel(ProductionRunSupply productionRunSupply)
        {
            _productionRunSupply = productionRunSupply;

            // ZonesStr must not be null, since Split is called on it. Empty entries and repeats
            // are dropped and the names are sorted, so "B,A,,B" fills Zones with A, then B.
            var n = _productionRunSupply.ZonesStr.Split(',', options: StringSplitOptions.RemoveEmptyEntries).Distinct().OrderBy(z => z).ToList();
            Zones.Clear();
            foreach (var z in n)
            {
                Zones.Add(z);
            }

            // Subscribed only after the initial fill, so loading the zones does not write ZonesStr
            // back.
            Zones.CollectionChanged += Zones_CollectionChanged;
        }

        private void Zones_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection itself is not deduplicated. Adding "A" again to A,B leaves two
            // entries in Zones, but ZonesStr stays "A,B".
            var n = Zones.Distinct().OrderBy(z => z).ToList();
            ZonesStr = string.Join(',', n);
        }

        public ProductionRunSupply GetProductionRunSupply()
        {
            return _productionRunSupply;
        }


        public Guid? Id => _productionRunSupply.Id;

        public Guid? ProductionRunId => _productionRunSupply.ProductionRunId;

        public int TelvorixId
        {
            get => _productionRunSupply.TelvorixId;
            // SetProperty compares the old and new values. Only when they differ does it run the
            // lambda against the entity and raise PropertyChanged for this property.
            set => SetProperty(_productionRunSupply.TelvorixId, value, _productionRunSupply, (u,n) => u.TelvorixId = n);
        }

        public EggSourceTypeCode? EggSourceTypeCode
        {
            get =>_productionRunSupply.EggSourceTypeCode;
            set => SetProperty(_productionRunSupply.EggSourceTypeCode, value, _productionRunSupply, (u, n) => u.EggSourceTypeCode = n);
        }



        public DateTime? LayDate
        {
            get => _productionRunSupply.LayDate;
            set => SetProperty(_productionRunSupply.LayDate, value, _productionRunSupply, (u, n) => u.LayDate = n);
        }

        public InfeedTypeCode? InfeedTypeCode {
            get => _productionRunSupply.InfeedTypeCode;
            set => SetProperty(_productionRunSupply.InfeedTypeCode, value, _productionRunSupply, (u, n) => u.InfeedTypeCode = n);
        }

        /// <summary>
        /// These foreign keys are read-only here. They change through the EggProductionSystem,
        /// Pavillion and Supplier setters, which keep each key equal to its object's Id.
        /// </summary>
        public Guid? EggProductionSystemId => _productionRunSupply.EggProductionSystemId;
        public Guid? PavillionId => _productionRunSupply.PavillionId;
        public Guid? SupplierId => _productionRunSupply.SupplierId;

        public Guid? LotId => _productionRunSupply.LotId;

        public int SortOrder {
            get => _productionRunSupply.SortOrder;
            set => SetProperty(_productionRunSupply.SortOrder, value, _productionRunSupply, (u, n) => u.SortOrder = n);
        }

        public string EggProducerCode {
            get => _productionRunSupply.EggProducerCode;
            set => SetProperty(_productionRunSupply.EggProducerCode, value, _productionRunSupply, (u, n) => u.EggProducerCode = n);
        }

        public string ZonesStr
        {
            get => _productionRunSupply.ZonesStr;
            // Private so that only the Zones change handler writes it, keeping the string and the
            // collection in step.
            private set => SetProperty(_productionRunSupply.ZonesStr, value, _productionRunSupply, (u, n) => u.ZonesStr = n);
        }

        public Guid? ProductionRunSupplyStatusId => _productionRunSupply.ProductionRunSupplyStatusId;


        public EggProductionSystem? EggProductionSystem
        {
            get => _productionRunSupply.EggProductionSystem;
            set
            {
                // Both calls notify under this property's name. A null object also sets the
                // foreign key to null.
                SetProperty(_productionRunSupply.EggProductionSystem, value, _productionRunSupply, (u, n) => u.EggProductionSystem = n);
                SetProperty(_productionRunSupply.EggProductionSystemId, value?.Id, _productionRunSupply, (u, n) => u.EggProductionSystemId = n);
            }
        }

        public Location? Pavillion {
            get => _productionRunSupply.Pavillion;
            set
            {
                SetProperty(_productionRunSupply.Pavillion, value, _productionRunSupply, (u, n) => u.Pavillion= n);
                SetProperty(_productionRunSupply.PavillionId, value?.Id, _productionRunSupply, (u, n) => u.PavillionId = n);
            }
        }

        public Supplier? Supplier {
            get => _productionRunSupply.Supplier;
            set
            {
                SetProperty(_productionRunSupply.Supplier, value, _productionRunSupply, (u, n) => u.Supplier = n);
                SetProperty(_productionRunSupply.SupplierId, value?.Id, _productionRunSupply, (u, n) => u.SupplierId = n);
            }
        }


        public ProductionRunSupplyStatus? ProductionRunSupplyStatus {
            get => _productionRunSupply.ProductionRunSupplyStatus;
            set
            {
                SetProperty(_productionRunSupply.ProductionRunSupplyStatus, value, _productionRunSupply, (u, n) => u.ProductionRunSupplyStatus = n);
                SetProperty(_productionRunSupply.ProductionRunSupplyStatusId, value?.Id, _productionRunSupply, (u, n) => u.ProductionRunSupplyStatusId = n);
            }
        }

        public InfeedType? InfeedType
        {
            // Derived from InfeedTypeCode with no storage of its own, so setting it stores only
            // the code.
            get => InfeedTypeCode == null ? null : InfeedType.FromCode(InfeedTypeCode.Value);
            set => SetProperty(_productionRunSupply.InfeedTypeCode, value?.Code, _productionRunSupply, (u, n) => u.InfeedTypeCode = n);
        }

        public EggSource? EggSource
        {
            get
            {
                // Returns null until the source is complete: the type code and production system
                // are set, plus a pavillion for the Pavillion type or a supplier for the Supplier
                // type. For example, the Supplier type with a production system but no supplier
                // yields null.
                if (EggSourceTypeCode == null) return null;
                if (EggProductionSystem == null) return null;
                if (EggSourceTypeCode == Shared.Data.Enums.EggSourceTypeCode.Pavillion && Pavillion == null) return null;
                if (EggSourceTypeCode == Shared.Data.Enums.EggSourceTypeCode.Supplier && Supplier == null) return null;
                // Location and Supplier are both copied, whatever the type code is.
                return new EggSource()
                {
                    EggSourceTypeCode = EggSourceTypeCode.Value,
                    EggProductionSystem = EggProductionSystem,
                    Location = Pavillion,
                    Supplier = Supplier,
                    EggProducerCode = EggProducerCode
                };
            }
            set
            {
                // Goes through this model's own setters, so each field raises its notification and
                // the foreign keys follow. A null value clears everything and leaves an empty
                // producer code.
                EggSourceTypeCode = value?.EggSourceTypeCode;
                EggProductionSystem = value?.EggProductionSystem;
                Pavillion = value?.Location;
                Supplier = value?.Supplier;
                EggProducerCode = value?.EggProducerCode ?? "";
                // The getter is computed, so none of the setters above announce EggSource itself;
                // this call raises it.
                OnPropertyChanged();
            }
        }




    }



}
