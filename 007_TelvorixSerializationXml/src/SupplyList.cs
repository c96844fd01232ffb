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
    [System.Xml.Serialization.XmlTypeAttribute("SupplyList", Namespace="omlNamespace", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("SupplyList", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyList {
        
        private Collection<SupplyTemplateType> _supplyTemplate;

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("FileProperties")]
        public FilePropertiesType FileProperties { get; set; }

        [System.Xml.Serialization.XmlElement("SupplyTemplate")]
        public Collection<SupplyTemplateType> SupplyTemplate {
            get {
                return this._supplyTemplate;
            }
            set {
                this._supplyTemplate = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SupplyTemplateSpecified {
            get {
                return ((SupplyTemplate != null) 
                            && (0 != SupplyTemplate.Count));
            }
        }
        
        public SupplyList() {
            this._supplyTemplate = new Collection<SupplyTemplateType>();
        }
    }
}
