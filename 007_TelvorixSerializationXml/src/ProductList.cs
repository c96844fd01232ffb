using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Xml;

/// <summary>
/// The product templates known to the grader.
/// </summary>
[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductList", Namespace = "omlNamespace", AnonymousType = true)]
[XmlRoot("ProductList", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductList
{
    [Required(AllowEmptyStrings = true)]
    [XmlElement("FileProperties")]
    public FilePropertiesType FileProperties { get; set; }

    [XmlElement("ProductTemplate")]
    public Collection<ProductTemplateType> ProductTemplate { get; set; } = new();
}

/// <summary>
/// Products sent to the grader.
/// </summary>
[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductImport", Namespace = "omlNamespace", AnonymousType = true)]
[XmlRoot("ProductImport", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductImport
{
    [Required(AllowEmptyStrings = true)]
    [XmlElement("FileProperties")]
    public FilePropertiesType FileProperties { get; set; }

    [XmlElement("Product")]
    public Collection<ProductType> Product { get; set; } = new();
}

/// <summary>
/// Products that have run on the grader.
/// </summary>
[Serializable]
[GeneratedCode("XmlSchemaClassGenerator", "2.1.1184.0")]
[XmlType("ProductHistory", Namespace = "omlNamespace", AnonymousType = true)]
[XmlRoot("ProductHistory", Namespace = "omlNamespace")]
[DesignerCategory("code")]
public class ProductHistory
{
    [Required(AllowEmptyStrings = true)]
    [XmlElement("FileProperties")]
    public FilePropertiesType FileProperties { get; set; }

    [XmlElement("Product")]
    public Collection<ProductType> Product { get; set; } = new();
}
