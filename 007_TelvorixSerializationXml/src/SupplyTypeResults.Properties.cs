/*
 * Shapes the supply results element for XmlSerializer: five repeated sections held in collections,
 * three optional child objects, and the small count holders inside them. Each collection has a
 * computed Specified flag, so a null or empty collection leaves its element out of the XML instead
 * of writing an empty one. Each optional double is kept as a raw value plus a Specified flag,
 * which XmlSerializer reads and writes, with a nullable property on top for code to use. The flag
 * must stay in step with the value, which is why each nullable setter updates both together.
 */
namespace Telvorix.Serialization.Xml;

public partial class SupplyTypeResults : Telvorix.Serialization.Xml.IResultsObjects
{
    /// <summary>
    /// Each item is written as its own ResultPerGrade element with no wrapping element. The
    /// constructor starts this collection empty, but the setter also accepts null, and
    /// ResultPerGradeSpecified treats null and empty the same way.
    /// </summary>
    [System.ComponentModel.Description("Per grade information is administrated.")]
    [System.Xml.Serialization.XmlElementAttribute("ResultPerGrade")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerGradeType> ResultPerGrade
    {
        get
        {
            return this._resultPerGrade;
        }
        set
        {
            this._resultPerGrade = value;
        }
    }

    /// <summary>
    /// XmlSerializer looks for a property named after the member plus Specified before writing it.
    /// Here it is true only for a non-null collection with at least one item: false for a new
    /// instance, true after one Add.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ResultPerGradeSpecified => (((ResultPerGrade != null) 
                && (ResultPerGrade.Count != 0)));

    [System.ComponentModel.Description("In case a Crack Detection system is available, it is possible to upgrade cracked eggs. It means very small crack eggs can be upgraded to \"normal\", good eggs. The ExCrack results are additional information. The ExCrack eggs are counted in the ResultPerGrade already.")]
    [System.Xml.Serialization.XmlElementAttribute("ExCrack")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> ExCrack
    {
        get
        {
            return this._exCrack;
        }
        set
        {
            this._exCrack = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExCrackSpecified => (((ExCrack != null) 
                && (ExCrack.Count != 0)));

    [System.ComponentModel.Description("In case a Dirt Detection system is available, it is possible to upgrade dirt eggs. It means very small dirt spots on eggs can be upgraded to \"normal\", good eggs. The ExDirt results are additional information. The ExDirt eggs are counted in the ResultPerGrade already.")]
    [System.Xml.Serialization.XmlElementAttribute("ExDirt")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> ExDirt
    {
        get
        {
            return this._exDirt;
        }
        set
        {
            this._exDirt = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExDirtSpecified => (((ExDirt != null) 
                && (ExDirt.Count != 0)));

    [System.ComponentModel.Description("At the infeed part of the machine, precandlers can be positioned. Precandlers will remove manually heavy crack- and dirt eggs. The result of the removed eggs are administrated at the Precandling.")]
    [System.Xml.Serialization.XmlElementAttribute("Precandling")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultType> Precandling
    {
        get
        {
            return this._precandling;
        }
        set
        {
            this._precandling = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PrecandlingSpecified => (((Precandling != null) 
                && (Precandling.Count != 0)));

    /// <summary>
    /// Unlike the other collections, this one is wrapped: its items are written as ResultPerWeight
    /// children inside a single EggDistribution element, with the item namespace set explicitly.
    /// </summary>
    [System.ComponentModel.Description("This is a list of all eggs counted for each weight. The weight ax is devided in grams. In that way you can layout the eggs distribution over the weight.")]
    [System.Xml.Serialization.XmlArrayAttribute("EggDistribution")]
    [System.Xml.Serialization.XmlArrayItemAttribute("ResultPerWeight", Namespace="omlNamespace")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType> EggDistribution
    {
        get
        {
            return this._eggDistribution;
        }
        set
        {
            this._eggDistribution = value;
        }
    }

    /// <summary>
    /// This flag matters most here, because an empty wrapped collection would otherwise still
    /// produce an empty EggDistribution element. With zero items the flag is false and nothing is
    /// written.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EggDistributionSpecified => (((EggDistribution != null) 
                && (EggDistribution.Count != 0)));

    /// <summary>
    /// Stays null unless assigned. While it is null, no EmptyPositionCount element is written; once
    /// it is set, its count is written as the element's text.
    /// </summary>
    [System.ComponentModel.Description("The number of \"open\" positions on the infeed are counted. With the total amount of eggs counted and the number of empty positions, the filling rate of the machine can be calculated.")]
    [System.Xml.Serialization.XmlElementAttribute("EmptyPositionCount")]
    public SupplyTypeResultsEmptyPositionCount EmptyPositionCount
    {
        get; set;
    }
    
    /// <summary>
    /// Like EmptyPositionCount and RewashCount, this child object is not created by the
    /// constructor, so callers must check it for null before reading its counts after
    /// deserialization.
    /// </summary>
    [System.ComponentModel.Description("This is SPECIAL_LEAKER_EGG_INSPECTOR")]
    [System.Xml.Serialization.XmlElementAttribute("LeakerEggInspector")]
    public SupplyTypeResultsLeakerEggInspector LeakerEggInspector
    {
        get; set;
    }

    [System.ComponentModel.Description("This are the count of the eggs send to the rewash. These counts are divided in 2 groups.")]
    [System.Xml.Serialization.XmlElementAttribute("RewashCount")]
    public SupplyTypeResultsRewashCount RewashCount
    {
        get; set;
    }
}

public partial class SupplyTypeResultsEggDistribution
{
    [System.ComponentModel.Description("Number of eggs per given Weight")]
    [System.Xml.Serialization.XmlElementAttribute("ResultPerWeight")]
    public System.Collections.ObjectModel.Collection<Telvorix.Serialization.Xml.ResultPerWeightType> ResultPerWeight
    {
        get
        {
            return this._resultPerWeight;
        }
        set
        {
            this._resultPerWeight = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ResultPerWeightSpecified => (((ResultPerWeight != null) 
                && (ResultPerWeight.Count != 0)));
}

public partial class SupplyTypeResultsEmptyPositionCount
{
    /// <summary>
    /// The count is the element's text content, such as 42 inside EmptyPositionCount. It must parse
    /// as a non-negative whole number within the range of ulong.
    /// </summary>
    [System.Xml.Serialization.XmlTextAttribute()]
    public ulong Value { get; set; }
}

public partial class SupplyTypeResultsLeakerEggInspector
{
    /// <summary>
    /// XmlSerializer maps this raw value to the DirtCount element. It is hidden from editors so
    /// that code goes through the nullable DirtCount instead.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlElementAttribute("DirtCount")]
    public double DirtCountValue { get; set; }

    /// <summary>
    /// It is settable so XmlSerializer can set it to true when it reads a DirtCount element. While
    /// it is false, DirtCountValue is not written and the getter below ignores it.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool DirtCountValueSpecified { get; set; }

    /// <summary>
    /// Returns null unless the flag is set, so if the flag is cleared directly, whatever is left in
    /// DirtCountValue is never returned.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public double? DirtCount
    {
        get
        {
            if (DirtCountValueSpecified)
            {
                return DirtCountValue;
            }
            else
            {
                return default(double?);
            }
        }
        // Assigning 3.5 stores 3.5 and sets the flag, so the element is written. Assigning null
        // stores 0 and clears the flag, so the element is left out.
        set
        {
            DirtCountValue = value.GetValueOrDefault();
            DirtCountValueSpecified = value.HasValue;
        }
    }

    /// <summary>
    /// Uses the same value, flag and nullable pattern as DirtCount, here for the
    /// LeakerInspectorCount element.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlElementAttribute("LeakerInspectorCount")]
    public double LeakerInspectorCountValue { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool LeakerInspectorCountValueSpecified { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public double? LeakerInspectorCount
    {
        get
        {
            if (LeakerInspectorCountValueSpecified)
            {
                return LeakerInspectorCountValue;
            }
            else
            {
                return default(double?);
            }
        }
        set
        {
            LeakerInspectorCountValue = value.GetValueOrDefault();
            LeakerInspectorCountValueSpecified = value.HasValue;
        }
    }

    /// <summary>
    /// Uses the same pattern again for EggInspectorCount. Each of the three counts is written only
    /// when its own flag is set, so any subset of them can appear.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlElementAttribute("EggInspectorCount")]
    public double EggInspectorCountValue { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool EggInspectorCountValueSpecified { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public double? EggInspectorCount
    {
        get
        {
            if (EggInspectorCountValueSpecified)
            {
                return EggInspectorCountValue;
            }
            else
            {
                return default(double?);
            }
        }
        set
        {
            EggInspectorCountValue = value.GetValueOrDefault();
            EggInspectorCountValueSpecified = value.HasValue;
        }
    }
}

public partial class SupplyTypeResultsRewashCount
{
    /// <summary>
    /// Both rewash counts follow the same pattern. Setting only RewashDirtCount = 5 produces a
    /// RewashCount element that holds just RewashDirtCount.
    /// </summary>
    [System.ComponentModel.Description("Number of dirt eggs send to the rewash")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlElementAttribute("RewashDirtCount")]
    public double RewashDirtCountValue { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool RewashDirtCountValueSpecified { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public double? RewashDirtCount
    {
        get
        {
            if (RewashDirtCountValueSpecified)
            {
                return RewashDirtCountValue;
            }
            else
            {
                return default(double?);
            }
        }
        set
        {
            RewashDirtCountValue = value.GetValueOrDefault();
            RewashDirtCountValueSpecified = value.HasValue;
        }
    }

    [System.ComponentModel.Description("Number of non dirt eggs send to the rewash")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlElementAttribute("RewashOtherCount")]
    public double RewashOtherCountValue { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool RewashOtherCountValueSpecified { get; set; }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public double? RewashOtherCount
    {
        get
        {
            if (RewashOtherCountValueSpecified)
            {
                return RewashOtherCountValue;
            }
            else
            {
                return default(double?);
            }
        }
        // Both members are assigned together here. Setting RewashOtherCountValue directly would
        // leave the flag false, and the value would not be written.
        set
        {
            RewashOtherCountValue = value.GetValueOrDefault();
            RewashOtherCountValueSpecified = value.HasValue;
        }
    }
}

#pragma warning restore
