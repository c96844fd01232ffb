/*
 * Maps the SupplyTemplateImport XML root in "omlNamespace" to a required FileProperties element, a
 * repeated list of Supply elements and an xsi:schemaLocation attribute. XmlSerializer reads
 * SupplySpecified to decide whether to write any Supply elements.
 */
namespace Telvorix.Serialization.Xml {
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyTemplateImport", Namespace="omlNamespace", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("SupplyTemplateImport", Namespace="omlNamespace")]
    public class SupplyTemplateImport {
        
        /// <summary>
        /// Starts empty, so callers can add supplies at once, and SupplySpecified stays false until
        /// one is added.
        /// </summary>
        private Collection<SupplyType> _supply = new Collection<SupplyType>();

        [Required(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElement("FileProperties")]
        public required FilePropertiesType FileProperties { get; set; }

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
                // Reads Count with no null check, so Supply must not be set to null before this is
                // read.
                return (0 != this.Supply.Count);
            }
        }

        /// <summary>
        /// Written as xsi:schemaLocation, pairing the namespace with a relative path to its schema
        /// file unless the caller replaces it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; } = "omlNamespace ../Schema/OML-SupplyTemplateImport.xsd";
    }
}
