namespace Telvorix.Serialization.Xml {
    using System;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using Telvorix.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyHistory", Namespace="omlNamespace", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("SupplyHistory", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyHistory {
        
        private Collection<SupplyType> _supply;

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("FileProperties")]
        public FilePropertiesType FileProperties { get; set; }
        
        [System.Xml.Serialization.XmlElement("ContentSettings")]
        public ContentSettingsType ContentSettings { get; set; }

        [System.Xml.Serialization.XmlElement("Supply")]
        public Collection<SupplyType> Supply {
            get {
                return this._supply;
            }
            set {
                this._supply = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SupplySpecified {
            get {
                return ((this.Supply != null) 
                            && (0 != this.Supply.Count));
            }
        }
        
        public SupplyHistory() {
            this._supply = new Collection<SupplyType>();
        }
    }
}
