namespace Telvorix.Serialization.Xml;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute("emptyString", Namespace = "omlNamespace")]
public enum EmptyString
{
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("")]
    Empty,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Defines the Content types")]
[System.Xml.Serialization.XmlTypeAttribute("contentDescriptionType", Namespace = "omlNamespace")]
public enum ContentDescriptionType
{

    /// <remarks/>
    LaneActual,

    LaneHistory,

    LaneNextProduct,

    SupplyDirect,

    SupplyList,

    SupplyActual,

    SupplyHistory,

    ProductImport,

    ProductList,

    ProductHistory,

    SupplyTakeAwayHistory,

    StopData,

    SupplyShiftActual,

    StopMachine,

    PeriodCounts,
}
