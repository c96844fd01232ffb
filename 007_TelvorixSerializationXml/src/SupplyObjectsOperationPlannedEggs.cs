namespace Telvorix.Serialization.Xml {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyObjectsOperationPlannedEggs", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyObjectsOperationPlannedEggs : ILabelProperties {
        
        [Range(typeof(ulong), "0", "9999999999", ConvertValueInInvariantCulture=true)]
        [System.Xml.Serialization.XmlTextAttribute()]
        public ulong Value { get; set; }
    }
}
