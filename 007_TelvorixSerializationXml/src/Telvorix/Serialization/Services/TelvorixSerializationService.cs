/*
 * Reads and writes the machine's data files. The file name selects a registered XML type,
 * XmlSerializer reads the file into that type, and XmlToModelConverter turns the result into a
 * model; for writing, ModelToXmlConverter does the reverse. A file named inktext.lib skips this
 * path and is parsed as fixed-size binary records. The list of known files is built once in the
 * constructor, and GetFileDefinitions returns that same mutable list.
 */
using Telvorix.Models;
using Telvorix.Serialization.Converters;
using Telvorix.Serialization.Xml;
using System.Text;
using System.Xml.Serialization;

namespace Telvorix.Serialization.Services;

public class TelvorixSerializationService
{
    private readonly List<TelvorixOmniFileDefinition> _fileDefinitions;

    public List<TelvorixOmniFileDefinition> GetFileDefinitions()
    {
        return _fileDefinitions;
    }
    /// <summary>
    /// Reads the whole file as 214-byte records. A length that is not an exact multiple, such as
    /// 430, gives an empty list, while 428 gives two records. From each record, the first 40 bytes
    /// are decoded as UTF-16 (up to 20 characters) with null padding removed, blank labels are
    /// skipped, and the byte at offset 206 becomes the Id as a decimal string.
    /// </summary>
    private List<InkjetText> DeserializeInkText(string filePath)
    {
        var result = new List<InkjetText>();
        var inkTextBytes = File.ReadAllBytes(filePath);
        var chunkSize = 214;

        if (inkTextBytes.Length % chunkSize > 0)
            return new List<InkjetText>();

        var numChunks = inkTextBytes.Length / chunkSize;

        for (int i = 0; i < numChunks; i++)
        {
            var chunk = new byte[chunkSize];

            Array.Copy(inkTextBytes, i * chunkSize, chunk, 0, chunk.Length);

            var text = Encoding.Unicode.GetString(chunk, 0, 40).Replace("\0", "");
            if (string.IsNullOrWhiteSpace(text))
                continue;

            var id = chunk[206];

            result.Add(new InkjetText { Id = id.ToString(), Label = text });
        }
        return result;
    }

    /// <summary>
    /// Everything from the first underscore to the extension is dropped before matching, so
    /// SupplyList_2.xml is looked up as SupplyList.xml. A name with no registered definition, or a
    /// file that deserializes to null, returns null.
    /// </summary>
    public object DeserializeFile(string filePath)
    {
        var fi = new FileInfo(filePath);
        var fileName = fi.Name;
        var splittedFileName = fileName.Split('_');
        if (splittedFileName.Length > 1)
            fileName = splittedFileName[0] + fi.Extension;
        if (fileName == "inktext.lib")
            return DeserializeInkText(filePath);

        var fileDefinition = _fileDefinitions.FirstOrDefault(fd => fd.XmlFile == fileName);
        if (fileDefinition == null)
            return null;
        var serializer = new XmlSerializer(fileDefinition.Type);
        // FileShare.ReadWrite lets this read proceed while another process still has the file open
        // for writing.
        using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            var model = serializer.Deserialize(stream);
            if (model == null)
                return null;
            return XmlToModelConverter.Convert(model);
        }
    }

    /// <summary>
    /// Builds the whole document in memory through the stream overload, then returns its bytes.
    /// </summary>
    public byte[] Serialize(object obj)
    {
        using (var fs = new MemoryStream())
        {
            Serialize(fs, obj);
            return fs.ToArray();
        }
    }

    /// <summary>
    /// Throws when ModelToXmlConverter has no XML form for the object's type. The namespaces passed
    /// to the serializer make the root declare the xsi prefix.
    /// </summary>
    public void Serialize(Stream outputStream, object obj)
    {
        var target = ModelToXmlConverter.Convert(obj);
        if (target == null)
            throw new Exception($"Invalid Type: {obj.GetType()}");

        var namespaces = new XmlSerializerNamespaces();
        namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

        var serializer = new XmlSerializer(target.GetType());
        serializer.Serialize(outputStream, target, namespaces);
    }

    /// <summary>
    /// ProductList.xml and ProductHistory.xml share the same pair of lock-file names.
    /// DeserializeFile uses the first definition whose name matches.
    /// </summary>
    public TelvorixSerializationService()
    {
        _fileDefinitions = new List<TelvorixOmniFileDefinition>([
                new("ProductList.xml", typeof(Xml.ProductList), "ProductListWrite.lck", "ProductListRead.lck"),
                new("ProductHistory.xml", typeof(ProductHistory), "ProductListWrite.lck", "ProductListRead.lck"),
                new("SupplyList.xml", typeof(Xml.SupplyList), "SupplyListWrite.lck", "SupplyListRead.lck"),
                new("LaneActual.xml", typeof(Xml.LaneActual), "LaneActualWrite.lck", "LaneActualRead.lck"),
                new("LaneNextProduct.xml", typeof(LaneNextProduct), "LaneNextWrite.lck", "LaneNextRead.lck"),
                new("LaneHistory.xml", typeof(Xml.LaneHistory), "LaneHistoryWrite.lck", "LaneHistoryRead.lck"),
                new("SupplyActual.xml", typeof(Xml.SupplyActual), "SupplyActualWrite.lck", "SupplyActualRead.lck"),
                new("SupplyShiftActual.xml", typeof(Xml.SupplyShiftActual), "SupplyShiftActualWrite.lck", "SupplyShiftActualRead.lck"),
                new("SupplyHistory.xml", typeof(Xml.SupplyHistory), "SupplyHistoryWrite.lck", "SupplyHistoryRead.lck"),
                new("StopData.xml", typeof(Xml.StopDataList), "StopDataWrite.lck", "StopDataRead.lck"),
                new("StopDataLegend.xml", typeof(StopDataLegend), "StopDataLegendWrite.lck", "StopDataLegendRead.lck"),
            ]);
    }
}
