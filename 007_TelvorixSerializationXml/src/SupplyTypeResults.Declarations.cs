namespace Telvorix.Serialization.Xml;

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.Xml.Serialization.XmlType("SupplyTypeResults", Namespace="omlNamespace", AnonymousType=true)]
[System.ComponentModel.DesignerCategory("code")]
public partial class SupplyTypeResults : Telvorix.Serialization.Xml.IResultsObjects
{

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerGradeType> _resultPerGrade;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> _exCrack;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> _exDirt;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> _precandling;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType> _eggDistribution;

    public SupplyTypeResults()
    {
        this._resultPerGrade = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerGradeType>();
        this._exCrack = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType>();
        this._exDirt = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType>();
        this._precandling = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType>();
        this._eggDistribution = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType>();
    }
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.Xml.Serialization.XmlType("SupplyTypeResultsEggDistribution", Namespace="omlNamespace", AnonymousType=true)]
[System.ComponentModel.DesignerCategory("code")]
public partial class SupplyTypeResultsEggDistribution
{

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    private System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType> _resultPerWeight;

    public SupplyTypeResultsEggDistribution()
    {
        this._resultPerWeight = new System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType>();
    }
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.Xml.Serialization.XmlType("SupplyTypeResultsEmptyPositionCount", Namespace="omlNamespace")]
[System.ComponentModel.DesignerCategory("code")]
public partial class SupplyTypeResultsEmptyPositionCount : Telvorix.Serialization.Xml.ILabelProperties
{
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.Xml.Serialization.XmlType("SupplyTypeResultsLeakerEggInspector", Namespace="omlNamespace", AnonymousType=true)]
[System.ComponentModel.DesignerCategory("code")]
public partial class SupplyTypeResultsLeakerEggInspector
{
}

[System.Serializable()]
[System.CodeDom.Compiler.GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.Xml.Serialization.XmlType("SupplyTypeResultsRewashCount", Namespace="omlNamespace", AnonymousType=true)]
[System.ComponentModel.DesignerCategory("code")]
public partial class SupplyTypeResultsRewashCount
{
}
#pragma warning restore
