/*
 * Attaches one operation type code to a PackSpec. As in DocumentType, OperationType is rebuilt
 * from the code through OperationType.FromCode on each read and is NotMapped.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Data.Enums;
using Shared.Data.ValueObjects;

namespace Shared.Data.Entities
{
    public class PackSpecOperationType : BaseDBEntity
    {
        public Guid? PackSpecId { get; set; }
        public OperationTypeCode OperationTypeCode { get; set; }
        public PackSpec PackSpec { get; set; }

        [NotMapped]
        public OperationType OperationType => OperationType.FromCode(OperationTypeCode);
    }
}
