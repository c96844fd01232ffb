/*
 * Feeds live state updates from a watched directory. Start first deserializes every file already
 * present into one combined update with no timestamp and passes it to EmitInitialState. Only then
 * does it start the OmniaFileMonitor. After that, each created or changed file goes through
 * HandleFileEvent, which deserializes that single file through ProcessGroup and emits the result
 * stamped with the file's UTC last write time. In both paths, files larger than 768000 bytes are
 * deleted once they have been read.
 */
using System.Reflection;
using Telvorix.OmniaLink.FileMonitoring;
using Telvorix.OmniaLink.Interfaces;
using Telvorix.OmniaLink.Models;
using Telvorix.Serialization.Services;
using Telvorix.Models;

namespace Telvorix.OmniaLink.DataSources;

public class RealTimeFileMonitor : BaseOmniDataSource
{
	private readonly string _path;
	private readonly TelvorixSerializationService _telvorixOmService;
	/// <summary>
	/// Handlers are attached in the constructor, but the monitor itself is started only at the end
	/// of Start.
	/// </summary>
	private readonly OmniaFileMonitor _omniaFileMonitor;

	public RealTimeFileMonitor(string path)
	{
		_path = path;
		_telvorixOmService = new TelvorixSerializationService();
		_omniaFileMonitor = new OmniaFileMonitor(path, 1);
		_omniaFileMonitor.FileChanged += OmniaFileMonitorFileChanged;
		_omniaFileMonitor.FileCreated += OmniaFileMonitorFileCreated;
	}

	private void OmniaFileMonitorFileCreated(object? sender, string e)
	{
		HandleFileEvent(e);
	}

	private void OmniaFileMonitorFileChanged(object? sender, string e)
	{
		HandleFileEvent(e);
	}

	private void HandleFileEvent(string file)
	{
		// FileInfo caches the file's attributes on the first property access. So the Length tested
		// below is the one seen when LastWriteTimeUtc is read, before ProcessGroup opens the file.
		FileInfo fileInfo = new FileInfo(file);
		DateTime timestamp = fileInfo.LastWriteTimeUtc;
		OmniaLinkStateUpdate stateUpdate = ProcessGroup(timestamp, [file]);
		// The file is read before it is deleted, and the deletion happens before the update is
		// raised. Subscribers therefore get the contents even of a file that is no longer on disk.
		if (fileInfo.Length > 768000)
		{
			File.Delete(file);
		}
		EmitStateUpdated(stateUpdate);
	}

	public override void Start()
	{
		// These are the same per-type slots as in ProcessGroup, but filled across every file in
		// the directory. When several files deserialize to one type, the last one enumerated
		// overwrites the others.
		SupplyList? supplyList = null;
		ProductList? productList = null;
		SupplyActual? supplyActual = null;
		SupplyShiftActual? supplyShiftActual = null;
		SupplyHistory? supplyHistory = null;
		LaneActual? laneActual = null;
		LaneHistory? laneHistory = null;
		StopDataList? stopDataList = null;
		List<InkjetText>? inkjetTextList = null;

		string[] filePaths = Directory.GetFiles(_path);
		foreach (var path in filePaths)
		{
			var deserialized = _telvorixOmService.DeserializeFile(path);
			// Files that deserialize to null are neither used nor deleted, whatever their size.
			if (deserialized is not null)
			{
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo.Length > 768000)
				{
					File.Delete(path);
				}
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
		}

		// Timestamp is left unset here, unlike in updates built by ProcessGroup.
		var processedUpdate = new OmniaLinkStateUpdate
		{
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

		EmitInitialState(processedUpdate);
		_omniaFileMonitor.Start();
	}

	public void Stop()
	{
		_omniaFileMonitor.Stop();
	}

	/// <summary>
	/// HandleFileEvent passes a one-element list, so at most one property of the result is set.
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

	/// <summary>
	/// Copies the file into a snapshots folder beside the executing assembly. The copy is named
	/// with the original name, an underscore and the last write time converted to the "GMT Standard
	/// Time" zone in yyyyMMddHHmmss form, plus an .xml extension. That suffix is the one
	/// HistoricalFileReader parses.
	/// </summary>
	private bool SaveFileSnapshot(string path)
	{
		/* Snapshot the file with the last write time set as the time stamp. */
		FileInfo fileInfo = new FileInfo(path);
		string filenameWithoutExtension = Path.GetFileNameWithoutExtension(path);
		DateTime lastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
		TimeZoneInfo gmtStandardTime = TimeZoneInfo.FindSystemTimeZoneById("GMT Standard Time");
		DateTime fileTimestamp = TimeZoneInfo.ConvertTimeFromUtc(lastWriteTimeUtc, gmtStandardTime);
		string timestamp = fileTimestamp.ToString("yyyyMMddHHmmss");
		string filename = $"{filenameWithoutExtension}_{timestamp}.xml";
		string? currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		string snapshotDir = Path.Join(currentDirectory, "snapshots");
		// CreateDirectory returns the existing directory when it is already there, so this returns
		// false only if the folder is still missing after the call.
		if (!Directory.CreateDirectory(snapshotDir).Exists)
		{
			return false;
		}
		string snapshotFile = Path.Combine(snapshotDir, filename);
		// An existing snapshot with the same name makes the method return false instead of letting
		// CopyTo throw. As a result, each file and last-write second is copied at most once.
		if (File.Exists(snapshotFile))
		{
			return false;
		}
		if (!fileInfo.CopyTo(snapshotFile).Exists)
		{
			return false;
		}
		return true;
	}
}
