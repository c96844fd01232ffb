namespace Telvorix.Serialization.Xml;

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataLegend", Namespace="omlNamespace", AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute("StopDataLegend", Namespace="omlNamespace")]
public class StopDataLegend {
    
    private FilePropertiesType _fileProperties;
    
    private System.Collections.ObjectModel.Collection<CategoryType> _categories;
    private System.Collections.ObjectModel.Collection<ReasonType> _reasons;
    
    private System.Collections.ObjectModel.Collection<StopRegistrationTypeType> _stopRegistrationTypes;

    public StopDataLegend()
    {
        _categories = new System.Collections.ObjectModel.Collection<CategoryType>();
        _reasons = new System.Collections.ObjectModel.Collection<ReasonType>();
        _stopRegistrationTypes = new System.Collections.ObjectModel.Collection<StopRegistrationTypeType>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("FileProperties")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public FilePropertiesType FileProperties
    {
        get
        {
            return this._fileProperties;
        }
        set
        {
            this._fileProperties = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("Categories")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Category", Namespace="omlNamespace")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public System.Collections.ObjectModel.Collection<CategoryType> Categories
    {
        get
        {
            return this._categories;
        }
        set
        {
            this._categories = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("Reasons")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Reason", Namespace="omlNamespace")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public System.Collections.ObjectModel.Collection<ReasonType> Reasons
    {
        get
        {
            return this._reasons;
        }
        set
        {
            this._reasons = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("StopRegistrationTypes")]
    [System.Xml.Serialization.XmlArrayItemAttribute("StopRegistrationType", Namespace="omlNamespace")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public System.Collections.ObjectModel.Collection<StopRegistrationTypeType> StopRegistrationTypes
    {
        get
        {
            return this._stopRegistrationTypes;
        }
        set
        {
            this._stopRegistrationTypes = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataList", Namespace="omlNamespace", AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute("StopDataList", Namespace="omlNamespace")]
public class StopDataList {
    
    private FilePropertiesType _fileProperties;
    
    private System.Collections.ObjectModel.Collection<StopDataType> _stopData;

    public StopDataList()
    {
        _stopData = new System.Collections.ObjectModel.Collection<StopDataType>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("FileProperties")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public FilePropertiesType FileProperties
    {
        get
        {
            return this._fileProperties;
        }
        set
        {
            this._fileProperties = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("StopData")]
    public System.Collections.ObjectModel.Collection<StopDataType> StopData
    {
        get
        {
            return this._stopData;
        }
        set
        {
            this._stopData = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StopDataSpecified {
        get {
            return ((this.StopData != null) 
                        && (this.StopData.Count != 0));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopRegistrationTypesType", Namespace="omlNamespace")]
public class StopRegistrationTypesType {
    
    private System.Collections.ObjectModel.Collection<StopRegistrationTypeType> _stopRegistrationType;

    public StopRegistrationTypesType()
    {
        _stopRegistrationType = new System.Collections.ObjectModel.Collection<StopRegistrationTypeType>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("StopRegistrationType")]
    public System.Collections.ObjectModel.Collection<StopRegistrationTypeType> StopRegistrationType
    {
        get
        {
            return this._stopRegistrationType;
        }
        set
        {
            this._stopRegistrationType = value;
        }
    }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StopRegistrationTypeSpecified {
            get {
                return ((this.StopRegistrationType != null) 
                            && (this.StopRegistrationType.Count != 0));
            }
        }
    }

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopRegistrationTypeType", Namespace="omlNamespace")]
public class StopRegistrationTypeType {
    
    private int _iD;
    
    private string _description;

    [System.Xml.Serialization.XmlElementAttribute("ID")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public int Id
    {
        get
        {
            return this._iD;
        }
        set
        {
            this._iD = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Description")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string Description
    {
        get
        {
            return this._description;
        }
        set
        {
            this._description = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("StopData")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataType", Namespace="omlNamespace")]
public class StopDataType {
    
    private string _category;
    
    private string _reason;
    
    private StopDataTypeStartTimeStop _startTimeStop;
    
    private StopDataTypeStopTimeStop _stopTimeStop;
    
    private StopDataTypeStartTimeRun _startTimeRun;
    
    private string _eggCount;
    
    private string _carrierCount;
    
    private string _stopRegistrationType;

    [System.Xml.Serialization.XmlElementAttribute("Category")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string Category
    {
        get
        {
            return this._category;
        }
        set
        {
            this._category = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Reason")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string Reason
    {
        get
        {
            return this._reason;
        }
        set
        {
            this._reason = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("StartTimeStop")]
    [System.ComponentModel.DescriptionAttribute("Start moment of this record stop.")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public StopDataTypeStartTimeStop StartTimeStop
    {
        get
        {
            return this._startTimeStop;
        }
        set
        {
            this._startTimeStop = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("StopTimeStop")]
    [System.ComponentModel.DescriptionAttribute("Stop moment of this record stop")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public StopDataTypeStopTimeStop StopTimeStop
    {
        get
        {
            return this._stopTimeStop;
        }
        set
        {
            this._stopTimeStop = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("StartTimeRun")]
    [System.ComponentModel.DescriptionAttribute("Start moment of this record run.")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public StopDataTypeStartTimeRun StartTimeRun
    {
        get
        {
            return this._startTimeRun;
        }
        set
        {
            this._startTimeRun = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("EggCount")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string EggCount
    {
        get
        {
            return this._eggCount;
        }
        set
        {
            this._eggCount = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("CarrierCount")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string CarrierCount
    {
        get
        {
            return this._carrierCount;
        }
        set
        {
            this._carrierCount = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("StopRegistrationType")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string StopRegistrationType
    {
        get
        {
            return this._stopRegistrationType;
        }
        set
        {
            this._stopRegistrationType = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataTypeStartTimeStop", Namespace="omlNamespace")]
public class StopDataTypeStartTimeStop : ILabelProperties {
    
    private System.DateTime _value;
    
    [System.Xml.Serialization.XmlTextAttribute(DataType="dateTime")]
    public System.DateTime Value
    {
        get
        {
            return this._value;
        }
        set
        {
            this._value = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataTypeStopTimeStop", Namespace="omlNamespace")]
public class StopDataTypeStopTimeStop : ILabelProperties {
    
    private System.DateTime _value;
    
    [System.Xml.Serialization.XmlTextAttribute(DataType="dateTime")]
    public System.DateTime Value
    {
        get
        {
            return this._value;
        }
        set
        {
            this._value = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("StopDataTypeStartTimeRun", Namespace="omlNamespace")]
public class StopDataTypeStartTimeRun : ILabelProperties {
    
    private System.DateTime _value;
    
    [System.Xml.Serialization.XmlTextAttribute(DataType="dateTime")]
    public System.DateTime Value
    {
        get
        {
            return this._value;
        }
        set
        {
            this._value = value;
        }
    }
}
