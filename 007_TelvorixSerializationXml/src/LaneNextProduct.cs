namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System;
    using System.ComponentModel;


    [SerializableAttribute()]
    [GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [XmlType("LaneNextProduct", AnonymousType=true, Namespace="omlNamespace")]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute("LaneNextProduct", Namespace="omlNamespace")]
    public class LaneNextProduct
    {
        [XmlIgnoreAttribute()]
        private Collection<LaneType> _lane;

        [System.ComponentModel.DataAnnotations.RequiredAttribute(AllowEmptyStrings=true)]
        [System.Xml.Serialization.XmlElementAttribute("FileProperties")]
        public FilePropertiesType FileProperties { get; set; }

        [System.Xml.Serialization.XmlElement("ContentSettings")]
        public ContentSettingsType ContentSettings { get; set; }

        [XmlElement("Lane")]
        public Collection<LaneType> Lane
        {
            get { return _lane; }
            set { _lane = value; }
        }

        [XmlIgnore]
        public bool LaneSpecified { get { return Lane != null && Lane.Count != 0; } }

        public LaneNextProduct()
        {
            _lane = new Collection<LaneType>();
        }
    }
}
