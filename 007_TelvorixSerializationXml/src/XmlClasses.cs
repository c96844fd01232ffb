namespace Telvorix.Serialization.Xml {
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("LaneActual", AnonymousType=true, Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("LaneActual", Namespace="omlNamespace")]
    public class LaneActual {
        [XmlIgnore]
        private Collection<LaneType> _lane;

        [XmlElement("FileProperties")]
        [Required(AllowEmptyStrings = true)]
        public FilePropertiesType FileProperties { get; set; }

        [XmlElement("ContentSettings")]
        public ContentSettingsType ContentSettings { get; set; }

        [XmlElement("Lane")]
        public Collection<LaneType> Lane {
            get {
                return this._lane;
            }
            set {
                this._lane = value;
            }
        }

        [XmlIgnore]
        public bool LaneSpecified {
            get {
                return (((this.Lane != null) 
                            && (0 < this.Lane.Count)));
            }
        }

        public LaneActual() {
            this._lane = new System.Collections.ObjectModel.Collection<LaneType>();
        }

        [XmlElement("MachineOperationInformation")]
        public MachineOperationInformationType MachineOperationInformation { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("FilePropertiesType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FilePropertiesType {
        
        [XmlElement("MachineNumber")]
        [Required(AllowEmptyStrings = true)]
        public ulong MachineNumber { get; set; }

        [XmlElement("CreationDateTime", DataType="dateTime")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("(Printed)")]
        public System.DateTime CreationDateTime { get; set; }
        
        [XmlElement("ContentDescription")]
        [DescriptionAttribute("SupplyHistory, SupplyActual, ProductHistory,")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public ContentDescriptionType ContentDescriptionValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ContentDescriptionValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<ContentDescriptionType> ContentDescription {
            get {
                if (this.ContentDescriptionValueSpecified) {
                    return this.ContentDescriptionValue;
                }
                else {
                    return ((System.Nullable<ContentDescriptionType>)(null));
                }
            }
            set {
                this.ContentDescriptionValue = ((ContentDescriptionType)(value.GetValueOrDefault()));
                this.ContentDescriptionValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("Version")]
        public string Version { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ContentSettingsType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContentSettingsType {
        
        [XmlIgnore]
        private Collection<FilterType> _filter;

        [XmlElement("FormatWeight")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double FormatWeightValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool FormatWeightValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<double> FormatWeight {
            get {
                if (this.FormatWeightValueSpecified) {
                    return this.FormatWeightValue;
                }
                else {
                    return ((System.Nullable<double>)(null));
                }
            }
            set {
                this.FormatWeightValue = ((double)(value.GetValueOrDefault()));
                this.FormatWeightValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("FormatTotalWeight")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public double FormatTotalWeightValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool FormatTotalWeightValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<double> FormatTotalWeight {
            get {
                if (this.FormatTotalWeightValueSpecified) {
                    return this.FormatTotalWeightValue;
                }
                else {
                    return ((System.Nullable<double>)(null));
                }
            }
            set {
                this.FormatTotalWeightValue = ((double)(value.GetValueOrDefault()));
                this.FormatTotalWeightValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("FormatDisplayUnit")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public uint FormatDisplayUnitValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool FormatDisplayUnitValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<uint> FormatDisplayUnit {
            get {
                if (this.FormatDisplayUnitValueSpecified) {
                    return this.FormatDisplayUnitValue;
                }
                else {
                    return ((System.Nullable<uint>)(null));
                }
            }
            set {
                this.FormatDisplayUnitValue = ((uint)(value.GetValueOrDefault()));
                this.FormatDisplayUnitValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("Filter")]
        public Collection<FilterType> Filter {
            get {
                return this._filter;
            }
            set {
                this._filter = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool FilterSpecified {
            get {
                return ((this.Filter != null) 
                            && (0 < this.Filter.Count));
            }
        }

        public ContentSettingsType() {
            this._filter = new System.Collections.ObjectModel.Collection<FilterType>();
        }   

        [XmlElement("Language")]
        [Required(AllowEmptyStrings = true)]
        public string Language { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("FilterType", Namespace="omlNamespace")]
    [DescriptionAttribute("Filter")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FilterType {
        [XmlElement("Name")]
        [Required(AllowEmptyStrings = true)]
        public FilterTypeName Name { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("FilterTypeName", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FilterTypeName {
        [XmlText()]
        public string Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GeneralType", Namespace="omlNamespace")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LaneTypeGeneral))]
    [DescriptionAttribute("General")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GeneralType {
        
        [XmlElement("StartDateTime")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Start moment of this record.")]
        public GeneralTypeStartDateTime StartDateTime { get; set; }

        [XmlElement("StopDateTime")]
        [DescriptionAttribute("Stop moment of this record")]
        public GeneralTypeStopDateTime StopDateTime { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GeneralTypeStartDateTime", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GeneralTypeStartDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GeneralTypeStopDateTime", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GeneralTypeStopDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GradeIdxTotalType", Namespace="omlNamespace")]
    [DescriptionAttribute("Total count and weight for a specified grade index")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GradeIdxTotalType {
        [XmlElement("GradeIdx")]
        [Required(AllowEmptyStrings = true)]
        [Range(typeof(byte), "0", "15", ConvertValueInInvariantCulture=true)]
        public byte GradeIdx { get; set; }

        [XmlElement("Count")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("The number of counted for this grade. Unit: eggs")]
        public GradeIdxTotalTypeCount Count { get; set; }

        [XmlElement("Weight")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("The total weight of the eggs per grade. Unit: grams.")]
        public GradeIdxTotalTypeWeight Weight { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GradeIdxTotalTypeCount", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GradeIdxTotalTypeCount : ILabelProperties {
        [XmlText()]
        public ulong Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GradeIdxTotalTypeWeight", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GradeIdxTotalTypeWeight : ILabelProperties {
        [XmlText()]
        public double Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GradeNameType", Namespace="omlNamespace")]
    [DescriptionAttribute("Grade Identification and Name")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GradeNameType {
        [XmlElement("GradeIdx")]
        [Required(AllowEmptyStrings = true)]
        [Range(typeof(byte), "0", "15", ConvertValueInInvariantCulture=true)]
        public byte GradeIdx { get; set; }

        [XmlElement("Name")]
        [Required(AllowEmptyStrings = true)]
        public string Name { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("GradeWeightLimitType", Namespace="omlNamespace")]
    [DescriptionAttribute("Grade Weight Limit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GradeWeightLimitType {
        [XmlElement("MinWeight")]
        [Required(AllowEmptyStrings = true)]
        public double MinWeight { get; set; }

        [XmlElement("MaxWeight")]
        [Required(AllowEmptyStrings = true)]
        public double MaxWeight { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeMachineStatus", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MachineStatusType {
        [XmlText()]
        public int Value { get; set; }
    }
    
#if XMLCLASSES_SECOND_COPY // LaneType.cs holds the LaneTypeGeneral that is built
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeGeneral", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeGeneral {
        [XmlElement("StartDateTime")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Start moment of this record.")]
        public LaneTypeGeneralStartDateTime StartDateTime { get; set; }

        [XmlElement("StopDateTime")]
        [DescriptionAttribute("Stop moment of this record")]
        public LaneTypeGeneralStopDateTime StopDateTime;
    }
#endif
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeGeneralStartDateTime", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeGeneralStartDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeGeneralStopDateTime", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeGeneralStopDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeMachineStatus", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeMachineStatus {
        [XmlText()]
        public int Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeTotal", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeTotal {
        [XmlElement("StartDateTime")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Start moment of this record.")]
        public GeneralTypeStartDateTime StartDateTime { get; set; }

        [XmlElement("StopDateTime")]
        [DescriptionAttribute("Stop moment of this record")]
        public GeneralTypeStopDateTime StopDateTime;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("GeneralTypeStartDateTime", Namespace="omlNamespace")]
    [DescriptionAttribute("General")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeTotalStartDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("GeneralTypeStopDateTime", Namespace="omlNamespace")]
    [DescriptionAttribute("General")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneTypeTotalStopDateTime : ILabelProperties {
        [XmlText(DataType="dateTime")]
        public System.DateTime Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("CountType", Namespace="omlNamespace")]
    [DescriptionAttribute("Count of eggs. Unit: eggs.")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountType {
        
        [XmlElement("Count")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Total number of eggs")]
        public CountTypeCount Count { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("CountTypeCount", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountTypeCount : ILabelProperties {
        [XmlText()]
        public ulong Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("WeightType", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WeightType {
        
        [XmlElement("Weight")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Total weight of all eggs.")]
        public WeightTypeWeight Weight { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("WeightTypeWeight", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WeightTypeWeight : ILabelProperties {
        [XmlText()]
        public double Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeTargetGrade", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetGradeType {
        [XmlElement("GradeIdx")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Grading Index between 0-31 that refers to a certain grade in the GradingConfiguration file.")]
        [Range(typeof(byte), "0", "31", ConvertValueInInvariantCulture=true)]
        public byte GradeIdx { get; set; }

        [XmlElement("LowWeightSetting")]
        [DescriptionAttribute("Lowest weight setting used for this lane.")]
        public double LowWeightSetting;

        [XmlElement("HighWeightSetting")]
        [DescriptionAttribute("Highest weight setting used for this lane.")]
        public double HighWeightSetting;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeCountWeightPerGradeList", Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountWeightPerGradeListType {
        [XmlElement("GradeIdx")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Grading Index (0-31) that refers to a certain grade in the GradingConfiguration file.")]
        [Range(typeof(byte), "0", "31", ConvertValueInInvariantCulture=true)]
        public byte GradeIdx { get; set; }

        [XmlElement("Count")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("The number of counted for this grade. Unit: eggs")]
        public CountWeightPerGradeListTypeCount Count { get; set; }

        [XmlElement("Weight")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("The total weight of the eggs per grade. Unit: grams.")]
        public CountWeightPerGradeListTypeWeight Weight;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeCountWeightPerGradeListCount", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountWeightPerGradeListTypeCount : ILabelProperties {
        [XmlText()]
        public ulong Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("LaneTypeCountWeightPerGradeListWeight", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountWeightPerGradeListTypeWeight : ILabelProperties {
        [XmlText()]
        public double Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("IdentificationType", Namespace="omlNamespace")]
    [DescriptionAttribute("Identification")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdentificationType {
        [XmlElement("TraceCode1")]
        [DescriptionAttribute("Identification code. This code can be used for e.g. printing on eggs or packages. In the past it was the original supplier code, shown as ****** in a inkjet text.")]
        public IdentificationTypeTraceCode1 TraceCode1 { get; set; }

        [XmlElement("TraceCode2")]
        [DescriptionAttribute("Identification code which is part of a supply. This code can be used for e.g. printing on eggs or packages. In the past it was the original additional supplier code.")]
        public IdentificationTypeTraceCode2 TraceCode2 { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("IdentificationTypeTraceCode1", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdentificationTypeTraceCode1 : ILabelProperties {
        [MaxLengthAttribute(16)]
        [XmlText()]
        public string Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("IdentificationTypeTraceCode2", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdentificationTypeTraceCode2 : ILabelProperties {
        [MaxLengthAttribute(16)]
        [XmlText()]
        public string Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ExternalIdentificationType", Namespace="omlNamespace")]
    [DescriptionAttribute("External Identification")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExternalIdentificationType {
        [XmlElement("ID1")]
        [DescriptionAttribute("In case batches are supported from external parties, it is possible to store an external identification. This identification will be available as well in case the batch results are exported.")]
        public ExternalIdentificationTypeId1 Id1 { get; set; }

        [XmlElement("ID2")]
        [DescriptionAttribute("In case batches are supported from external parties, it is possible to store an external identification. This identification will be available as well in case the batch results are exported. This ID is just an extra identification possibility.")]
        public ExternalIdentificationTypeId2 Id2 { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ExternalIdentificationTypeId1", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExternalIdentificationTypeId1 : ILabelProperties {
        [MaxLengthAttribute(32)]
        [XmlText()]
        public string Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ExternalIdentificationTypeId2", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExternalIdentificationTypeId2 : ILabelProperties {
        [XmlText()]
        public int Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("InternalIdentificationType", Namespace="omlNamespace")]
    [DescriptionAttribute("Internal Identification")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InternalIdentificationType {
        [XmlElement("ID")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("Identification code which is internally generated and used by the Telvorix Omnia graders. Every new batch gets an unique identification.")]
        public InternalIdentificationTypeId Id { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("InternalIdentificationTypeId", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InternalIdentificationTypeId : ILabelProperties {
        [XmlText()]
        public ulong Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("EggType", Namespace="omlNamespace")]
    [DescriptionAttribute("Egg")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EggType {
        [XmlElement("ShedNumber", IsNullable=true)]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("In case eggs are supported from sheds, the shed number can be entered. A shed is part of the supply.")]
        [Range(typeof(string), "0", "99", ConvertValueInInvariantCulture=true)]
        public string ShedNumber { get; set; }

        [XmlElement("Type")]
        [Required(AllowEmptyStrings = true)]
        [DescriptionAttribute("The type of eggs can be entered, it is part of a supply. Example: Free range")]
        [MaxLengthAttribute(32)]
        public string Type { get; set; }
        
        [XmlElement("QualityLevel")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int QualityLevelValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool QualityLevelValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<int> QualityLevel {
            get {
                if (this.QualityLevelValueSpecified) {
                    return this.QualityLevelValue;
                }
                else {
                    return ((System.Nullable<int>)(null));
                }
            }
            set {
                this.QualityLevelValue = ((int)(value.GetValueOrDefault()));
                this.QualityLevelValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("CrackSupplyQualityLevel")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int CrackSupplyQualityLevelValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool CrackSupplyQualityLevelValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<int> CrackSupplyQualityLevel {
            get {
                if (this.CrackSupplyQualityLevelValueSpecified) {
                    return this.CrackSupplyQualityLevelValue;
                }
                else {
                    return ((System.Nullable<int>)(null));
                }
            }
            set {
                this.CrackSupplyQualityLevelValue = ((int)(value.GetValueOrDefault()));
                this.CrackSupplyQualityLevelValueSpecified = value.HasValue;
            }
        }
        
        [XmlElement("DirtSupplyQualityLevel")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int DirtSupplyQualityLevelValue { get; set; }
        
        [XmlIgnoreAttribute()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool DirtSupplyQualityLevelValueSpecified { get; set; }
        
        [XmlIgnoreAttribute()]
        public System.Nullable<int> DirtSupplyQualityLevel {
            get {
                if (this.DirtSupplyQualityLevelValueSpecified) {
                    return this.DirtSupplyQualityLevelValue;
                }
                else {
                    return ((System.Nullable<int>)(null));
                }
            }
            set {
                this.DirtSupplyQualityLevelValue = ((int)(value.GetValueOrDefault()));
                this.DirtSupplyQualityLevelValueSpecified = value.HasValue;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ExtraType", Namespace="omlNamespace")]
    [DescriptionAttribute("Extra")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtraType {
        
        [XmlElement("Info1")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info1 { get; set; }

        [XmlElement("Info2")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info2 { get; set; }

        [XmlElement("Info3")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info3 { get; set; }

        [XmlElement("Info4")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info4 { get; set; }

        [XmlElement("Info5")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info5 { get; set; }

        [XmlElement("Info6")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info6 { get; set; }

        [XmlElement("Info7")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info7 { get; set; }

        [XmlElement("Info8")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info8 { get; set; }

        [XmlElement("Info9")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info9 { get; set; }

        [XmlElement("Info10")]
        [DescriptionAttribute("To be flexible it is possible for third parties, to support extra information fields. This information can be used for e.g. printing on eggs and packages. When the results of a batch are exported, this information is exported as well.")]
        [MaxLengthAttribute(32)]
        public string Info10 { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WashManOuterType {
        
        [XmlElement("Manually")]
        [DescriptionAttribute("Total number of manually categorised eggs")]
        public byte Manually { get; set; }

        [XmlElement("Outer")]
        [DescriptionAttribute("Total number of outer eggs")]
        public byte Outer;
    }
    
#if XMLCLASSES_SECOND_COPY // MachineOperationInformationType.cs and LaneType.cs hold the copies that are built
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MachineOperationInformationType {
        [XmlElement("FoodStockUsageToday", DataType="double")]
        [DescriptionAttribute("Total food stock usage (as percentage unit) of machines of today (?).")]
        public double FoodStockUsageToday { get; set; }

        [XmlElement("DirtyWaterChangeTimeTodayBefore08h00", DataType="double")]
        [DescriptionAttribute("Time the dirty water has been changed of today before 08h00 in hours - i.e. 0,0 will have been supplied when dirty water was changed before 08h00")]
        public double DirtyWaterChangeTimeTodayBefore08h00 { get; set; }

        [XmlElement("DirtyWaterChangeTimeTodayAfter08h00", DataType="double")]
        [DescriptionAttribute("Time the dirty water has been changed of today after 08h00 in hours - i.e. 12,5 will have been supplied when dirty water was changed at 20h30")]
        public double DirtyWaterChangeTimeTodayAfter08h00 { get; set; }

        [XmlElement("MachineOperationDayDurationLevel1", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine operated in a day (80%<) on level 1 - i.e. 80.0 will have been supplied when machine has been operational during 80.0%<")]
        public double MachineOperationDayDurationLevel1 { get; set; }

        [XmlElement("MachineOperationDayDurationLevel2", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine operated in a day (60%<100%) on level 2 - i.e. 80.0 will have been supplied when machine has been operational during 60.0<80.0%")]
        public double MachineOperationDayDurationLevel2 { get; set; }

        [XmlElement("MachineOperationDayDurationLevel3", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine operated in a day (40%<60%) on level 3 - i.e. 60.0 will have been supplied when machine has been operational during 40.0<60.0%")]
        public double MachineOperationDayDurationLevel3 { get; set; }

        [XmlElement("MachineOperationDayDurationLevel4", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine operated in a day (20%<40%) on level 4 - i.e. 40.0 will have been supplied when machine has been operational during 20.0<40.0%")]
        public double MachineOperationDayDurationLevel4 { get; set; }

        [XmlElement("MachineOperationDayDurationLevel5", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine operated in a day (0%<20%) on level 5 - i.e. 20.0 will have been supplied when machine has been operational during 0.0<20.0%")]
        public double MachineOperationDayDurationLevel5 { get; set; }

        [XmlElement("MachineOperationDayDurationStop", DataType="double")]
        [DescriptionAttribute("Percentage of time the machine has NOT operated in a day (machine STOP)")]
        public double MachineOperationDayDurationStop { get; set; }

        [XmlElement("DirtyWaterChangeWashTime", DataType="double")]
        [DescriptionAttribute("If the dirty water (see TimeDirtyWater) is changed, the total washing time need to be checked. This value shows the total washing time (in hours) since the last dirty water change - i.e. 12,8 will be supplied whene the total washing time since last dirty water change is 12 hour and 45 minutes.")]
        public double DirtyWaterChangeWashTime { get; set; }

        [XmlElement("FillingWaterFlow", DataType="double")]
        [DescriptionAttribute("The water that is supplied when the machine is empty and has been steered to a coarce level, is retrieved (fine level) by water recovery. The actual somplied water is stored in this three fields: The total waterflow today. The total waterflow since installation of machine. And since the last clear. This is all in litres.")]
        public double FillingWaterFlow { get; set; }

        [XmlElement("FillingWaterFlowSinceInstallation", DataType="double")]
        [DescriptionAttribute("See FillingWaterFlow")]
        public double FillingWaterFlowSinceInstallation { get; set; }

        [XmlElement("FillingWaterFlowSinceClear", DataType="double")]
        [DescriptionAttribute("See FillingWaterFlow")]
        public double FillingWaterFlowSinceClear { get; set; }

        [XmlElement("CoarseWaterFlow", DataType="double")]
        [DescriptionAttribute("Coarse water is supplied to rinse eggs. This waterflow is measured continuously and is converted into litres. These litres can be retrieved by Water Supply. In this field the total waterflow today. The total waterflow since installation of machine. And since the last clear, is stored. In litres.")]
        public double CoarseWaterFlow { get; set; }

        [XmlElement("CoarseWaterFlowSinceInstallation", DataType="double")]
        [DescriptionAttribute("See CoarseWaterFlow")]
        public double CoarseWaterFlowSinceInstallation { get; set; }

        [XmlElement("CoarseWaterFlowSinceClear", DataType="double")]
        [DescriptionAttribute("See CoarseWaterFlow")]
        public double CoarseWaterFlowSinceClear { get; set; }

        [XmlElement("FillingWaterEnergy", DataType="double")]
        [DescriptionAttribute("Total energy needed to heat the filling (fine) water until programmed temperature, is measured. This field contains this measured value today. The total waterflow today. The total waterflow since installation of machine. And since the last clear. This is all in Kw2.")]
        public double FillingWaterEnergy { get; set; }

        [XmlElement("FillingWaterEnergySinceInstallation", DataType="double")]
        [DescriptionAttribute("See FillingWaterFlow")]
        public double FillingWaterEnergySinceInstallation { get; set; }

        [XmlElement("FillingWaterEnergySinceClear", DataType="double")]
        [DescriptionAttribute("See FillingWaterFlow")]
        public double FillingWaterEnergySinceClear { get; set; }

        [XmlElement("CoarseWaterEnergy", DataType="double")]
        [DescriptionAttribute("Total energy needed to heat the coarse (rinse) water until programmed temperature, is measured. This field contains this measured value today. The total waterflow today. The total waterflow since installation of machine. And since the last clear. This is all in Kw2.")]
        public double CoarseWaterEnergy { get; set; }

        [XmlElement("CoarseWaterEnergySinceInstallation", DataType="double")]
        [DescriptionAttribute("See CoarseWaterEnergy")]
        public double CoarseWaterEnergySinceInstallation { get; set; }

        [XmlElement("CoarseWaterEnergySinceClear", DataType="double")]
        [DescriptionAttribute("See CoarseWaterEnergy.")]
        public double CoarseWaterEnergySinceClear { get; set; }

        [XmlElement("NmbrTimesMachineWasStartedAndStopped", DataType="nonNegativeInteger")]
        [DescriptionAttribute("Total amount of times machine started and stopped.")]
        public string NmbrTimesMachineWasStartedAndStopped { get; set; }

        [XmlElement("NmbrRestartsLackOfFillingWater", DataType="nonNegativeInteger")]
        [DescriptionAttribute("Number of restarts caused by filling water shortage.")]
        public string NmbrRestartsLackOfFillingWater { get; set; }

        [XmlElement("NmbrClearedBacteria", DataType="nonNegativeInteger")]
        [DescriptionAttribute("Total amount of bacterias.")]
        public string NmbrClearedBacteria { get; set; }

        [XmlElement("NmbrClearedFetus", DataType="nonNegativeInteger")]
        [DescriptionAttribute("Total amount of fetus.")]
        public string NmbrClearedFetus { get; set; }

        [XmlElement("BacteriaClearDateTime", DataType="dateTime")]
        [DescriptionAttribute("Latest bacteria clear date and time. In case a machine starts up and the moment of bacteria clear is outside the actual date, the latest bacteria clear should be transmitted in this field.")]
        public System.DateTime BacteriaClearDateTime { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LaneType {
        [XmlElement("General")]
        [Required(AllowEmptyStrings = true)]
        public LaneTypeGeneral General { get; set; }

        [XmlElement("MachineStatus")]
        public LaneTypeMachineStatus MachineStatus;

        [XmlElement("Total")]
        [Required(AllowEmptyStrings = true)]
        public LaneTypeTotal Total { get; set; }

        [XmlElement("Identification")]
        public IdentificationType Identification { get; set; }

        [XmlElement("ExternalIdentification")]
        public ExternalIdentificationType ExternalIdentification { get; set; }

        [XmlElement("InternalIdentification")]
        [Required(AllowEmptyStrings = true)]
        public InternalIdentificationType InternalIdentification { get; set; }

        [XmlElement("Egg")]
        public EggType Egg { get; set; }

        [XmlElement("Extra")]
        public ExtraType Extra { get; set; }

        [XmlElement("Clean")]
        public WashManOuterType Clean { get; set; }

        [XmlElement("Dirty")]
        public WashManOuterType Dirty { get; set; }

        [XmlElement("Crack")]
        public WashManOuterType Crack { get; set; }

        [XmlElement("Manual")]
        public WashManOuterType Manual { get; set; }

        [XmlElement("TargetGrade")]
        [Required(AllowEmptyStrings = true)]
        public TargetGradeType[] TargetGrade { get; set; }

        [XmlElement("CountWeightPerGradeList")]
        [Required(AllowEmptyStrings = true)]
        public CountWeightPerGradeListType[] CountWeightPerGradeList;
    }
#endif
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="omlNamespace")]
    [DescriptionAttribute("LaneFields")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PerGradeListTotalType {
        [XmlElement("GradeIdx")]
        [Required(AllowEmptyStrings = true)]
        public byte GradeIdx { get; set; }

        [XmlElement("Count")]
        [Required(AllowEmptyStrings = true)]
        public PerGradeListTotalTypeCount Count { get; set; }

        [XmlElement("Weight")]
        [Required(AllowEmptyStrings = true)]
        public PerGradeListTotalTypeWeight Weight;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("PerGradeListTotalTypeCount", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PerGradeListTotalTypeCount : ILabelProperties {
        [XmlText()]
        public ulong Value { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute("PerGradeListTotalTypeWeight", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PerGradeListTotalTypeWeight : ILabelProperties {
        [XmlText()]
        public double Value { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("CategoriesType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CategoriesType {
        
        [XmlIgnore]
        private Collection<CategoryType> _category;

        [XmlElement("Category")]
        public Collection<CategoryType> Category {
            get {
                return this._category;
            }
            set {
                this._category = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool CategorySpecified {
            get {
                return ((this.Category != null) 
                            && (0 < this.Category.Count));
            }
        }

        public CategoriesType() {
            this._category = new System.Collections.ObjectModel.Collection<CategoryType>();
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.1.1184.0")]
    [System.Xml.Serialization.XmlTypeAttribute("CategoryType", Namespace="omlNamespace")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CategoryType {
        
        [XmlElement("ID")]
        [Required(AllowEmptyStrings = true)]
        public int Id { get; set; }

        [XmlElement("Description")]
        [Required(AllowEmptyStrings = true)]
        public string Description { get; set; }
    }
}
