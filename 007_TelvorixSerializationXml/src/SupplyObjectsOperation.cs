namespace Telvorix.Serialization.Xml {
    using System;
    using System.Collections.ObjectModel;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Telvorix.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("SupplyObjectsOperation", Namespace="omlNamespace", AnonymousType=true)]
    [System.ComponentModel.DesignerCategory("code")]
    public class SupplyObjectsOperation {
        
        private Collection<SupplyObjectsOperationZone> _zone;

        [Description("The amount of eggs when they are deliverd at the packing station.")]
        [System.Xml.Serialization.XmlElement("PlannedEggs")]
        public SupplyObjectsOperationPlannedEggs PlannedEggs { get; set; }
        
        [Description("The amount of eggs as they were counted by the Telvorix Omnia grader machine.")]
        [System.Xml.Serialization.XmlElement("Omnia")]
        public SupplyObjectsOperationOmnia Omnia { get; set; }

        [System.Xml.Serialization.XmlElement("AmountOfEggs")]
        public string AmountOfEggs { get; set; }
        
        [Description("In case eggs are delivered at a packing station, there is a possibility that e.g. the containers are shipped with a ticketnumber.")]
        [System.Xml.Serialization.XmlElement("TicketNumber")]
        public SupplyObjectsOperationTicketNumber TicketNumber { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Xml.Serialization.XmlElement("MachineEfficiency")]
        public double MachineEfficiencyValue { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MachineEfficiencyValueSpecified { get; set; }
        
        [System.Xml.Serialization.XmlIgnore]
        public double? MachineEfficiency {
            get {
                if ((this.MachineEfficiencyValueSpecified == true)) {
                    return this.MachineEfficiencyValue;
                }
                else {
                    return new Nullable<double>();
                }
            }
            set {
                this.MachineEfficiencyValue = value.GetValueOrDefault();
                this.MachineEfficiencyValueSpecified = value.HasValue;
            }
        }
        
        [Description(@"In the Telvorix Omnia machines there are different ways to support the infeed of the eggs. One way is directly from the chickenhouses. The belts from the housed are supporting the eggs to an infeed of the machine, called an accumulator. With the InfeedType it is defined from which infeed the eggs are supported, from the Accumulator and/or from the Loader. An other way is that the eggs are delivered on stacks (mostly 6 trays high). A loader system will unstack these 6 trays and will support the eggs at the machine.")]
        [System.Xml.Serialization.XmlElement("InfeedType")]
        public SupplyObjectsOperationInfeedType InfeedType { get; set; }

        [Description(@"The infeed of a Telvorix Omnia machine can be 6, 12 or 18 rows wide, up to a total of 24 for 2 infeeds. A combination of several rows is called a zone. A zone can be administrated seperately. In practice it means that for instance 2 chicken houses were supporting eggs at the same time. The both houses are separately administrated. With the Zone it is defined on which rows the eggs will be supported.")]
        [System.Xml.Serialization.XmlElement("Zone")]
        public Collection<SupplyObjectsOperationZone> Zone { 
            get {
                return this._zone;
            }
            set {
                this._zone = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZoneSpecified {
            get {
                return ((Zone != null) 
                            && (0 != Zone.Count));
            }
        }
        
        public SupplyObjectsOperation() {
            this._zone = new Collection<SupplyObjectsOperationZone>();
        }
        
        [Description("Actions are used for inserting , changing or deleting a supply at the supply template list. The action commands are: New, Delete and Modify")]
        [System.Xml.Serialization.XmlElement("Action")]
        public SupplyObjectsOperationAction Action { get; set; }
    }
}
