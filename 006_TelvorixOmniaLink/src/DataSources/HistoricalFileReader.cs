/*
 * Replays a directory of saved files as a time-ordered series of state updates. ProcessFiles
 * groups files by the 14-character yyyyMMddHHmmss suffix after the last underscore in the name,
 * and the SortedDictionary makes the groups come out in ascending time order. Each group is
 * deserialized by ProcessGroup into one OmniaLinkStateUpdate and emitted before the next group is
 * read, all on the thread that calls Start.
 */
using System.Globalization;
using Telvorix.Models;
using Telvorix.OmniaLink.Interfaces;
using Telvorix.OmniaLink.Models;
using Telvorix.Serialization.Services;

namespace Telvorix.OmniaLink.DataSources;

public class HistoricalFileReader : BaseOmniDataSource
{
	/// <summary>
	/// Only the top level of this directory is scanned, because GetFiles is called without a search
	/// option.
	/// </summary>
	private readonly string _path;
	private readonly TelvorixSerializationService _telvorixOmService;

	public HistoricalFileReader(string path)
	{
		_path = path;
		_telvorixOmService = new TelvorixSerializationService();
	}

	public override void Start()
	{
		ProcessFiles();
	}

	private void ProcessFiles()
	{
		string[] filePaths = Directory.GetFiles(_path);
		SortedDictionary<DateTime, List<string>> groups = new();
		foreach (string path in filePaths)
		{
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
			// With no underscore, LastIndexOf gives -1, so the start is 0 and the whole name must
			// be 14 characters. A name ending in an underscore and 5 characters gives a length of
			// 5 and is skipped.
			int timestampStart = fileNameWithoutExtension.LastIndexOf('_') + 1;
			if (fileNameWithoutExtension.Length - timestampStart == 14)
			{
				// If the 14 characters are not a valid date in this format, ParseExact throws, and
				// that ends the whole scan.
				DateTime timestamp = DateTime.ParseExact(fileNameWithoutExtension.Substring(timestampStart, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				if (!groups.TryGetValue(timestamp, out List<string>? paths))
				{
					paths = [];
					groups[timestamp] = paths;
				}
				paths.Add(path);
			}
		}
		foreach (KeyValuePair<DateTime, List<string>> group in groups)
		{
			OmniaLinkStateUpdate omniaLinkStateUpdate = ProcessGroup(group.Key, group.Value);
			EmitStateUpdated(omniaLinkStateUpdate);
		}
	}

	/// <summary>
	/// When files in one group deserialize to the same type, the last one enumerated wins. Results
	/// of any other type, including null, are dropped, and the matching property stays null.
	/// </summary>
	private OmniaLinkStateUpdate ProcessGroup(DateTime timestamp, List<string> files)
	{
		SupplyList? supplyList = null;
		ProductList? productList = null;
		SupplyActual? supplyActual = null;
		SupplyShiftActual? supplyShiftActual = null;
		SupplyHistory? supplyHistory = null;
		LaneActual? laneActual = null;
		LaneHistory? laneHistory = null;
		StopDataList? stopDataList = null;
		List<InkjetText>? inkjetTextList = null;

		foreach (var path in files)
		{
			var deserialized = _telvorixOmService.DeserializeFile(path);
			if (deserialized is ProductList)
			{
				productList = deserialized as ProductList;
			}
			else if (deserialized is SupplyList)
			{
				supplyList = deserialized as SupplyList;
			}
			else if (deserialized is SupplyActual)
			{
				supplyActual = deserialized as SupplyActual;
			}
			else if (deserialized is SupplyShiftActual)
			{
				supplyShiftActual = deserialized as SupplyShiftActual;
			}
			else if (deserialized is SupplyHistory)
			{
				supplyHistory = deserialized as SupplyHistory;
			}
			else if (deserialized is LaneActual)
			{
				laneActual = deserialized as LaneActual;
			}
			else if (deserialized is LaneHistory)
			{
				laneHistory = deserialized as LaneHistory;
			}
			else if (deserialized is StopDataList)
			{
				stopDataList = deserialized as StopDataList;
			}
			else if (deserialized is List<InkjetText>)
			{
				inkjetTextList = deserialized as List<InkjetText>;
			}
		}


		return new OmniaLinkStateUpdate
		{
			Timestamp = timestamp,
			SupplyList = supplyList,
			ProductList = productList,
			SupplyActual = supplyActual,
			SupplyShiftActual = supplyShiftActual,
			SupplyHistory = supplyHistory,
			LaneActual = laneActual,
			LaneHistory = laneHistory,
			StopDataList = stopDataList,
			InkjetTextList = inkjetTextList
		};
	}
}
