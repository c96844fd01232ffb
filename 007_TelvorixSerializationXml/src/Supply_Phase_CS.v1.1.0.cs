namespace Telvorix.Serialization.Xml;

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("Supply", Namespace="omlNamespace", AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute("Supply", Namespace="omlNamespace")]
public class Supply {
    
    private FilePropertiesType _fileProperties;
    
    private ContentSettingsType _contentSettings;
    
    private System.Collections.ObjectModel.Collection<SupplyType> _supplyProperty;

    public Supply()
    {
        _supplyProperty = new System.Collections.ObjectModel.Collection<SupplyType>();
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

    [System.Xml.Serialization.XmlElementAttribute("ContentSettings")]
    public ContentSettingsType ContentSettings
    {
        get
        {
            return this._contentSettings;
        }
        set
        {
            this._contentSettings = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Supply")]
    public System.Collections.ObjectModel.Collection<SupplyType> SupplyProperty
    {
        get
        {
            return this._supplyProperty;
        }
        set
        {
            this._supplyProperty = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SupplyPropertySpecified {
        get {
            return ((this.SupplyProperty != null) 
                        && (this.SupplyProperty.Count != 0));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("This is the current state of the supply's at the moment on the infeed.")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("SupplyActual",Namespace="omlNamespace" , AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute("SupplyActual", Namespace="omlNamespace")]
public class SupplyActual {
    
    private FilePropertiesType _fileProperties;
    
    private ContentSettingsType _contentSettings;
    
    private System.Collections.ObjectModel.Collection<SupplyType> _supply;

    public SupplyActual()
    {
        _supply = new System.Collections.ObjectModel.Collection<SupplyType>();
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

    [System.Xml.Serialization.XmlElementAttribute("ContentSettings")]
    public ContentSettingsType ContentSettings
    {
        get
        {
            return this._contentSettings;
        }
        set
        {
            this._contentSettings = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Supply")]
    public System.Collections.ObjectModel.Collection<SupplyType> Supply
    {
        get
        {
            return  this._supply;
        }
        set
        {
            this._supply = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SupplySpecified {
        get {
            return ((this.Supply != null) 
                        && (this.Supply.Count != 0));
        }

    }
}
