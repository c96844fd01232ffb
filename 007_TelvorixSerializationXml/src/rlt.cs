namespace Telvorix.Serialization.Xml;

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Result")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultType", Namespace="omlNamespace")]
[System.Xml.Serialization.XmlInclude(typeof(ResultPerGradeType))]
public class ResultType {
    
    private System.Collections.ObjectModel.Collection<ResultTypeGradeId> _gradeId;
    
    private System.Collections.ObjectModel.Collection<ResultTypeCount> _count;

    private System.Collections.ObjectModel.Collection<ResultTypeDescription> _description;

    public ResultType()
    {
        _gradeId = new System.Collections.ObjectModel.Collection<ResultTypeGradeId>();
        _count = new System.Collections.ObjectModel.Collection<ResultTypeCount>();
        _description = new System.Collections.ObjectModel.Collection<ResultTypeDescription>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("GradeID")]
    [System.ComponentModel.DescriptionAttribute("The grades are represented by a (short) identification, like grade 0, grade 1, etc.")]
    public System.Collections.ObjectModel.Collection<ResultTypeGradeId> GradeId
    {
        get
        {
            return this._gradeId;
        }
        set
        {
            this._gradeId = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Count")]
    [System.ComponentModel.DescriptionAttribute("The amount of eggs per grade. Unit: eggs.")]
    public System.Collections.ObjectModel.Collection<ResultTypeCount> Count
    {
        get
        {
            return this._count;
        }
        set
        {
            this._count = value;
        }
    }
    [System.Xml.Serialization.XmlElementAttribute("Description")]
    [System.ComponentModel.DescriptionAttribute("Besides an identification for a grade, it is possible to name the grades. Example: Grade 0, is named: XL or Jumbo.")]
    public System.Collections.ObjectModel.Collection<ResultTypeDescription> Description {
        get {
            return this._description;
        }
        set {
            this._description = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GradeIdSpecified {
        get {
            return ((this.GradeId != null) 
                        && (this.GradeId.Count != 0));
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CountSpecified {
        get {
            return ((this.Count != null) 
                        && (this.Count.Count != 0));
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DescriptionSpecified {
        get {
            return ((this.Description != null) 
                        && (this.Description.Count != 0));
        }

    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Result Per Grade")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultPerGradeType", Namespace="omlNamespace")]
public class ResultPerGradeType : ResultType {
    
    private ResultPerGradeTypeWeight _weight;
    
    private GradeWeightLimitType _weightLimit;
    
    private System.Collections.ObjectModel.Collection<ShellStrengthType> _shellStrengths;

    public ResultPerGradeType()
    {
        _shellStrengths = new System.Collections.ObjectModel.Collection<ShellStrengthType>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Weight")]
    [System.ComponentModel.DescriptionAttribute("The total weight of the eggs per grade. Unit: grams and in 1/10 of grams.")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ResultPerGradeTypeWeight Weight
    {
        get
        {
            return this._weight;
        }
        set
        {
            this._weight = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("WeightLimit")]
    [System.ComponentModel.DescriptionAttribute("The minimum weight limit of the grade. This value is set at the moment the batch of eggs is started to be handled. Unit: grams and in 1/10 of grams.")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public GradeWeightLimitType WeightLimit
    {
        get
        {
            return this._weightLimit;
        }
        set
        {
            this._weightLimit = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute("ShellStrengths")]
    [System.Xml.Serialization.XmlArrayItemAttribute("ShellStrength", Namespace="omlNamespace")]
    [System.ComponentModel.DescriptionAttribute("Egg shell strength values ranging from 1 to 10")]
    public System.Collections.ObjectModel.Collection<ShellStrengthType> ShellStrengths
    {
        get
        {
            return _shellStrengths;
        }
        set
        {
            _shellStrengths = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ShellStrengthsSpecified {
        get {
            return ((this.ShellStrengths != null) 
                        && (this.ShellStrengths.Count != 0));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultPerGradeTypeWeight", Namespace="omlNamespace")]
public class ResultPerGradeTypeWeight : ILabelProperties {
    
    private double _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public double Value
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
[System.ComponentModel.DescriptionAttribute("Result Count and Weight for particular LaneIdx")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultPerLaneType", Namespace="omlNamespace")]
public class ResultPerLaneType {
    
    private byte _lane;
    
    private string _grade;
    
    private ResultPerLaneTypeCount _count;
    
    private ResultPerLaneTypeWeight _weight;

    [System.Xml.Serialization.XmlElementAttribute("Lane")]
    [System.ComponentModel.DataAnnotations.Range(type: typeof(System.Byte), minimum: "1",maximum:"34", ConvertValueInInvariantCulture=true)]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public byte Lane
    {
        get
        {
            return this._lane;
        }
        set
        {
            this._lane = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Grade")]
    [System.ComponentModel.DataAnnotations.RegularExpression("[0-9A-F]+")]
    [System.ComponentModel.DataAnnotations.MaxLength(length:16)]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public string Grade
    {
        get
        {
            return this._grade;
        }
        set
        {
            this._grade = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Count")]
    [System.ComponentModel.DescriptionAttribute("The number of counted for this grade. Unit: eggs")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ResultPerLaneTypeCount Count
    {
        get
        {
            return this._count;
        }
        set
        {
            this._count = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Weight")]
    [System.ComponentModel.DescriptionAttribute("The total weight of the eggs per grade. Unit: grams.")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ResultPerLaneTypeWeight Weight
    {
        get
        {
            return this._weight;
        }
        set
        {
            this._weight = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Selected Grades")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("SelectedGradesType", Namespace="omlNamespace")]
public class SelectedGradesType {
    
    private System.Collections.ObjectModel.Collection<SelectedGradesTypeGradeId> _gradeId;

    public SelectedGradesType()
    {
        _gradeId = new System.Collections.ObjectModel.Collection<SelectedGradesTypeGradeId>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("GradeID")]
    public System.Collections.ObjectModel.Collection<SelectedGradesTypeGradeId> GradeId
    {
        get
        {
            return this._gradeId;
        }
        set
        {
            this._gradeId = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GradeIdSpecified {
        get {
            return ((this.GradeId != null) 
                        && (this.GradeId.Count != 0));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Selected Lanes")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("SelectedLanesType", Namespace="omlNamespace")]
public class SelectedLanesType
{
    private System.Collections.ObjectModel.Collection<string> _laneId;

    public SelectedLanesType()
    {
        _laneId = new System.Collections.ObjectModel.Collection<string>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("LaneID")]
    public System.Collections.ObjectModel.Collection<string> LaneId
    {
        get
        {
            return this._laneId;
        }
        set
        {
            this._laneId = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LaneIdSpecified
    {
        get
        {
            return ((this.LaneId != null) 
                        && (this.LaneId.Count != 0));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("ShellStrength")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ShellStrengthType", Namespace="omlNamespace")]
public class ShellStrengthType {
    
    private int _iD;
    
    private ShellStrengthTypeCount _count;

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

    [System.Xml.Serialization.XmlElementAttribute("Count")]
    [System.ComponentModel.DescriptionAttribute("Number of eggs")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ShellStrengthTypeCount Count
    {
        get
        {
            return this._count;
        }
        set
        {
            this._count = value;
        }
    }


}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("ShellStrengths")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ShellStrengthsType", Namespace="omlNamespace")]
public class ShellStrengthsType {
    private System.Collections.ObjectModel.Collection<ShellStrengthType> _shellStrength;

    public ShellStrengthsType()
    {
        _shellStrength = new System.Collections.ObjectModel.Collection<ShellStrengthType>();
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ShellStrength")]
    public System.Collections.ObjectModel.Collection<ShellStrengthType> ShellStrength
    {
        get
        {
            return this._shellStrength;
        }
        set
        {
            this._shellStrength = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ShellStrengthSpecified {
        get {
            return ((this.ShellStrength != null) 
                        && (this.ShellStrength.Count != 0));
        }
    }

}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Number of eggs per given Weight")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultPerWeightType", Namespace="omlNamespace")]
public class ResultPerWeightType {
    
    private ResultPerWeightTypeWeight _weight;
    
    private ResultPerWeightTypeCount _count;

    [System.Xml.Serialization.XmlElementAttribute("Weight")]
    [System.ComponentModel.DescriptionAttribute("The weight of the counted eggs . Unit: grams .")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ResultPerWeightTypeWeight Weight
    {
        get
        {
            return this._weight;
        }
        set
        {
            this._weight = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Count")]
    [System.ComponentModel.DescriptionAttribute("The number of eggs that are counted for the weight(Unit: grams.) Unit: count of eggs")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public ResultPerWeightTypeCount Count
    {
        get
        {
            return this._count;
        }
        set
        {
            this._count = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DescriptionAttribute("Eggs bypassed per grade and sorted by cause: regraded, user or machine")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultBypassPerGradeType", Namespace="omlNamespace")]
public class ResultBypassPerGradeType {
    
    private byte _gradeIdx;
    
    private CountType _regraded;
    
    private CountType _user;
    
    private CountType _machine;

    [System.Xml.Serialization.XmlElementAttribute("GradeIdx")]
    [System.ComponentModel.DataAnnotations.Range(type: typeof(System.Byte), minimum: "0", maximum: "15", ConvertValueInInvariantCulture=true)]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public byte GradeIdx
    {
        get
        {
            return this._gradeIdx;
        }
        set
        {
            this._gradeIdx = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Regraded")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public CountType Regraded
    {
        get
        {
            return this._regraded;
        }
        set
        {
            this._regraded = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("User")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public CountType User
    {
        get
        {
            return this._user;
        }
        set
        {
            this._user = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Machine")]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings=true)]
    public CountType Machine
    {
        get
        {
            return this._machine;
        }
        set
        {
            this._machine = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute("ResultPerLaneTypeCount", Namespace="omlNamespace")]
public class ResultPerLaneTypeCount : ILabelProperties {
    
    private ulong _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public ulong Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultPerLaneTypeWeight", Namespace="omlNamespace")]
public class ResultPerLaneTypeWeight : ILabelProperties {
    
    private double _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public double Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultPerWeightTypeCount", Namespace="omlNamespace")]
public class ResultPerWeightTypeCount : ILabelProperties {
    
    private double _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public double Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultPerWeightTypeWeight", Namespace="omlNamespace")]
public class ResultPerWeightTypeWeight : ILabelProperties {
    
    private double _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public double Value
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
[System.Xml.Serialization.XmlTypeAttribute("ShellStrengthTypeCount", Namespace="omlNamespace")]
public class ShellStrengthTypeCount : ILabelProperties {
    
    private ulong _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public ulong Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultTypeCount", Namespace="omlNamespace")]
public class ResultTypeCount : ILabelProperties {
    
    private ulong _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public ulong Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultTypeDescription", Namespace="omlNamespace")]
public class ResultTypeDescription : ILabelProperties {
    
    private string _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    [System.ComponentModel.DataAnnotations.MaxLength(25)]
    public string Value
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
[System.Xml.Serialization.XmlTypeAttribute("ResultTypeGradeId", Namespace="omlNamespace")]
public class ResultTypeGradeId : ILabelProperties {
    
    private string _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    [System.ComponentModel.DataAnnotations.RegularExpression("[0-9A-F]")]
    public string Value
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
[System.Xml.Serialization.XmlTypeAttribute("SelectedGradesTypeGradeId", Namespace="omlNamespace")]
public class SelectedGradesTypeGradeId : ILabelProperties {
    
    private string _value;
    
    [System.Xml.Serialization.XmlTextAttribute()]
    [System.ComponentModel.DataAnnotations.RegularExpression("[0-9A-F]")]
    public string Value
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
