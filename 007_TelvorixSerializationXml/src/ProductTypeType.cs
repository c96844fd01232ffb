using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[Serializable]
[XmlType("productTypeType", Namespace = "omlNamespace")]
[Description("Defines the Product types")]
public enum ProductTypeType
{
    Normal,
    SpareLane,
    ChessBoard,
    CapacityControl,
    Batch,
    FillCount,
    FillWeight,
    LeakerOutlet,
    EndEggs,

    [XmlEnum("HCO")]
    Hco
}
