/*
 * Drives the egg grader link end to end from sample files: a client watching a temporary folder, a
 * polling monitor, a reader that replays stamped snapshots, the state manager, and the
 * serialization service. Each test instance copies files from the Folder/ sample set into its own
 * temporary directory, and Dispose deletes that directory. Changes go in through Put, which stages
 * the bytes elsewhere and moves them in, and ReplaceAndWait pairs Put with a StateChanged
 * subscription. Tests that only read the folder call Stop right after Start and read the state
 * with no wait, so they expect Start to have read the existing files before it returns.
 */
using System.Xml.Linq;
using Telvorix.Models;
using Telvorix.OmniaLink.DataSources;
using Telvorix.OmniaLink.FileMonitoring;
using Telvorix.OmniaLink.Models;
using Telvorix.OmniaLink.Services;
using Telvorix.Serialization.Services;
using Xunit;

namespace Tests.TelvorixLink;

/// <summary>
/// The egg grader file link: a folder of grader files read into a TelvorixState, later files changing it,
/// snapshots replayed, and an import file written back as XML.
/// </summary>
public class TelvorixLinkTests : IDisposable
{
    /// <summary>
    /// The sample grader files are copied next to the test assembly. Folder/ holds the starting set
    /// and Updates/ holds later versions of some of those files.
    /// </summary>
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Data", "Telvorix");
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty folder.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("telvorix").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private void CopyFolder()
    {
        foreach (var file in Directory.GetFiles(Path.Combine(Data, "Folder")))
            File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
    }

    private void Copy(string from, string toName) => File.Copy(Path.Combine(Data, from), Path.Combine(_dir, toName));

    [Fact]
    public void Client_reads_the_grader_folder_into_the_state()
    {
        CopyFolder();
        // The state is read right after Stop without waiting for an event, so all that is checked
        // here comes from the files that were present at Start.
        var client = new TelvorixOmniClient(_dir, 1);
        client.Start();
        client.Stop();
        var state = client.TelvorixStateManager.TelvorixState;

        Assert.Equal("Quinta A", Assert.Single(state.SupplyTemplates).Name);
        var template = Assert.Single(state.ProductTemplates);
        Assert.Equal((7UL, "Caixa L", "Normal", "3", "Lote"), (template.Id, template.Name, template.Type, template.SelectedGradesStr, template.InkjetText.Label));
        // SupplyLines keeps the file's supplies in this order, and the first one is the supply
        // with zones 1 and 2.
        Assert.Equal(new ulong[] { 101, 102 }, state.SupplyLines.Select(s => s.Id));
        Assert.Equal("1,2", state.SupplyLines[0].ZonesStr);
        // Lane 2 is listed in LaneHistory, so only lane 1 is still running.
        var lane = Assert.Single(state.LaneLines);
        // The cast makes the expected tuple element ulong? so that it matches the nullable
        // SupplyId.
        Assert.Equal((1, 500UL, (ulong?)101, 360UL), (lane.LaneNumber, lane.Id, lane.SupplyId, lane.AmountOfEggs));
        // The newest registration (07:30, type 2) is the run status.
        Assert.Equal("2", state.StopData!.StopRegistrationType);
        // The blank second record of inktext.lib is skipped.
        Assert.Equal(new InkjetText { Id = "1", Label = "Lote" }, Assert.Single(state.InkjetTexts));
        // The starting files alone put no supply on the stopping list.
        Assert.Empty(state.StoppingSupplyLineIds);
    }

    [Fact]
    public void Later_files_mark_an_overlapping_supply_stopping_then_stopped_and_set_the_run_status()
    {
        CopyFolder();
        var client = new TelvorixOmniClient(_dir, 1);
        client.Start();
        try
        {
            // Supply 103 takes zone 2, which supply 101 (zones 1,2) holds; 102 (zone 3) runs on.
            ReplaceAndWait(client, "SupplyShiftActual.xml", s => s.StoppingSupplyLineIds.Contains(101));
            // Supply 102 shares no zone with 103, so only 101 becomes stopping.
            Assert.DoesNotContain(102UL, client.TelvorixStateManager.TelvorixState.StoppingSupplyLineIds);
            // Both conditions are needed so that a state where 101 is already stopped but still
            // marked stopping does not pass.
            ReplaceAndWait(client, "SupplyHistory.xml", s => s.StoppedSupplyLineIds.Contains(101) && !s.StoppingSupplyLineIds.Contains(101));
            // The start state had type "2", so this wait only ends once the new StopData.xml has
            // been applied.
            ReplaceAndWait(client, "StopData.xml", s => s.StopData?.StopRegistrationType == "1");
        }
        finally
        {
            client.Stop();
        }
    }

    /// <summary>
    /// Puts the Updates/ copy of a file in the watched folder in one rename (a new write time), then waits
    /// until the client reports a state that passes <paramref name="reached"/>.
    /// </summary>
    private void ReplaceAndWait(TelvorixOmniClient client, string file, Func<TelvorixState, bool> reached)
    {
        // The handler is attached before Put so that a state raised right after the move is not
        // missed, and it is detached afterwards so that a later call's file cannot set this event.
        var done = new ManualResetEventSlim();
        EventHandler<TelvorixState> onChanged = (_, s) => { if (reached(s)) done.Set(); };
        client.StateChanged += onChanged;
        Put(file, File.ReadAllBytes(Path.Combine(Data, "Updates", file)));
        var ok = done.Wait(TimeSpan.FromSeconds(15));
        client.StateChanged -= onChanged;
        Assert.True(ok, $"{file} did not change the state");
    }

    /// <summary>The Folder/ copy of a file, changed, put in the watched folder.</summary>
    private void Edit(string file, Func<string, string> change) =>
        Put(file, System.Text.Encoding.UTF8.GetBytes(change(File.ReadAllText(Path.Combine(Data, "Folder", file)))));

    /// <summary>Writes a file of the watched folder in one rename (a new write time).</summary>
    private void Put(string file, byte[] content)
    {
        // Writing to a random temporary name first means the watched path moves straight from the
        // old whole file to the new whole file.
        var staged = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        File.WriteAllBytes(staged, content);
        File.Move(staged, Path.Combine(_dir, file), true);
    }

    [Fact]
    public void A_lanes_inkjet_text_id_reaches_the_state_as_its_text()
    {
        CopyFolder();
        // The Replace only changes something if the sample LaneActual.xml contains this exact
        // text. The edited file is in place before the client starts, so it is read at Start.
        Edit("LaneActual.xml", xml => xml.Replace("<SelectedLanes><LaneID>1</LaneID>", "<InkjetTextId>1</InkjetTextId><SelectedLanes><LaneID>1</LaneID>"));
        var client = new TelvorixOmniClient(_dir, 1);
        client.Start();
        client.Stop();

        // The lane's id 1 is resolved to the InkjetText with the same id from inktext.lib.
        Assert.Equal("1", Assert.Single(client.TelvorixStateManager.TelvorixState.LaneLines).InkjetText.Id);
    }

    [Fact]
    public void Templates_added_and_renamed_in_the_product_list_while_the_client_runs_reach_its_state()
    {
        CopyFolder();
        var client = new TelvorixOmniClient(_dir, 1);
        var done = new ManualResetEventSlim();
        client.StateChanged += (_, s) =>
        {
            // Only the exact final list passes this check, with 7 renamed and 8 added in that
            // order, so states raised by the first read or by partial updates are ignored.
            if (s.ProductTemplates.Select(t => (t.Id, t.Name)).SequenceEqual([(7UL, "Caixa L Extra"), (8UL, "Caixa M")])) done.Set();
        };
        client.Start();
        try
        {
            // The rename and the new template go in as one file, and the new template is appended
            // just before the closing tag.
            Edit("ProductList.xml", xml => xml.Replace("<Name>Caixa L</Name>", "<Name>Caixa L Extra</Name>").Replace("</ProductList>",
                "<ProductTemplate><Property><Name>Caixa M</Name><Type>Normal</Type><PackTelvorixCode>C30</PackTelvorixCode><PackageName>Cx30</PackageName></Property>" +
                "<InternalIdentification><ID>8</ID></InternalIdentification><ExternalIdentification><ID1>PT8</ID1><ID2>8</ID2></ExternalIdentification>" +
                "<SelectedGrades><GradeID>2</GradeID></SelectedGrades><InkjetTextId>1</InkjetTextId><InkjetTextLabel>Lote</InkjetTextLabel></ProductTemplate></ProductList>"));

            Assert.True(done.Wait(TimeSpan.FromSeconds(15)), "ProductList.xml did not change the state");
        }
        finally
        {
            client.Stop();
        }
    }

    [Fact]
    public void Monitor_reports_every_file_of_a_scan_when_the_handler_fails_on_one()
    {
        var monitor = new PollingDirectoryMonitor(_dir, 1);
        var created = new List<string>();
        var done = new ManualResetEventSlim();
        // Each name is recorded before the throw, so the report that fails still counts toward the
        // two.
        monitor.FileCreated += (_, file) =>
        {
            created.Add(Path.GetFileName(file));
            // The check runs before the throw, and the throw happens only on the first call, so
            // done is set on the second report.
            if (created.Count == 2) done.Set();
            // The first file read fails, as a grader file still being written does.
            if (created.Count == 1) throw new IOException("busy");
        };
        monitor.Start();
        // This pause gives the monitor time to start before the files appear, so they come in as
        // new files.
        Thread.Sleep(300);
        File.WriteAllText(Path.Combine(_dir, "a.xml"), "");
        File.WriteAllText(Path.Combine(_dir, "b.xml"), "");
        // The test passes only if the monitor goes on reporting after its handler has thrown.
        var ok = done.Wait(TimeSpan.FromSeconds(5));
        monitor.Stop();

        Assert.True(ok, "only " + string.Join(",", created) + " reported");
    }

    [Fact]
    public void Historical_reader_replays_snapshots_in_time_order()
    {
        // The part after the underscore is a time stamp. The copies are made newest first, and
        // SupplyActual and SupplyList share the oldest stamp.
        Copy("Updates/SupplyHistory.xml", "SupplyHistory_20260101100000.xml");
        Copy("Updates/SupplyShiftActual.xml", "SupplyShiftActual_20260101090000.xml");
        Copy("Folder/SupplyActual.xml", "SupplyActual_20260101080000.xml");
        Copy("Folder/SupplyList.xml", "SupplyList_20260101080000.xml");
        Copy("Folder/LaneActual.xml", "LaneActual.xml");
        var updates = new List<OmniaLinkStateUpdate>();
        var reader = new HistoricalFileReader(_dir);
        reader.StateUpdated += (_, u) => updates.Add(u);

        // The updates are checked right after Start with no wait, so the reader is expected to
        // raise all of them during Start.
        reader.Start();

        // One update per second stamp, oldest first; the unstamped LaneActual is not a snapshot.
        Assert.Equal(new[] { 8, 9, 10 }, updates.Select(u => u.Timestamp.Hour));
        // SupplyList and SupplyActual share a stamp, so both arrive in the first update.
        Assert.NotNull(updates[0].SupplyList);
        Assert.All(updates, u => Assert.Null(u.LaneActual));
        var manager = new TelvorixStateManager();
        // A fresh manager fed the three snapshots in stamp order, without Initialize, goes through
        // stopping and then stopped for 101, just as the live client did.
        manager.ProcessEvent(updates[0].Timestamp, updates[0].SupplyActual!);
        manager.ProcessEvent(updates[1].Timestamp, updates[1].SupplyShiftActual!);
        manager.ProcessEvent(updates[2].Timestamp, updates[2].SupplyHistory!);
        Assert.Equal(new ulong[] { 101 }, manager.TelvorixState.StoppedSupplyLineIds);
    }

    [Fact]
    public void SupplyDirect_is_written_as_grader_xml()
    {
        var supply = new Supply
        {
            StartDateTime = new DateTime(2026, 1, 1, 8, 0, 0, 750), StopDateTime = null, Name = "Pavilhao 1", AdditionalCode = "A1",
            TraceCode1 = "0PT1", TraceCode2 = "L1", Id = 101, ExternalId1 = "F101", ExternalId2 = 5, ShedNumber = "1", EggType = "0",
            LayDate = new DateTime(2026, 1, 1), SupplyDate = new DateTime(2026, 1, 2), PlannedEggs = 1000, AmountOfEggs = 0,
            TicketNumber = "T1", InfeedType = "A", Zones = ["1", "2"]
        };
        var service = new TelvorixSerializationService();

        // CreationDateTime takes the start time, including its 750 milliseconds.
        var bytes = service.Serialize(new SupplyDirect { MachineNumber = 1, CreationDateTime = supply.StartDateTime, Version = "1.0", Supplies = [supply] });

        // Every element is looked up in the literal namespace "omlNamespace" that the serializer
        // writes.
        XNamespace oml = "omlNamespace";
        var root = XDocument.Load(new MemoryStream(bytes)).Root!;
        Assert.Equal(oml + "SupplyDirect", root.Name);
        // The milliseconds are dropped, and the time is written in whole seconds.
        Assert.Equal("2026-01-01T08:00:00", root.Element(oml + "FileProperties")!.Element(oml + "CreationDateTime")!.Value);
        var xmlSupply = root.Element(oml + "Supply")!;
        Assert.Equal("101", xmlSupply.Element(oml + "InternalIdentification")!.Element(oml + "ID")!.Value);
        // SupplyDate is written as a date with no time part.
        Assert.Equal("2026-01-02", xmlSupply.Element(oml + "Dates")!.Element(oml + "SupplyDate")!.Value);
        var operation = xmlSupply.Element(oml + "Operation")!;
        Assert.Equal(new[] { "1", "2" }, operation.Elements(oml + "Zone").Select(z => z.Value));
        Assert.Null(operation.Element(oml + "Action"));
        // Zones go out as signed bytes; any other zone is refused, and so is an object with no import file.
        supply.Zones = ["Z"];
        // Assert.Throws matches the exact exception type, so a subclass of FormatException would
        // fail this check.
        Assert.Throws<FormatException>(() => service.Serialize(new SupplyDirect { MachineNumber = 1, CreationDateTime = DateTime.Now, Version = "1.0", Supplies = [supply] }));
        // A bare Supply has no import file of its own, and the serializer must throw exactly
        // Exception for it.
        Assert.Throws<Exception>(() => service.Serialize(supply));
    }

    [Fact]
    public void Files_are_read_by_their_name_before_the_first_underscore()
    {
        // Only the part of the name before the first underscore picks the file type, so this copy
        // is read as SupplyActual.
        Copy("Folder/SupplyActual.xml", "SupplyActual_7.xml");
        Copy("Folder/SupplyActual.xml", "Other.xml");
        File.WriteAllBytes(Path.Combine(_dir, "inktext.lib"), new byte[300]);
        var service = new TelvorixSerializationService();

        Assert.IsType<SupplyActual>(service.DeserializeFile(Path.Combine(_dir, "SupplyActual_7.xml")));
        // A name with no known prefix gives null instead of an exception.
        Assert.Null(service.DeserializeFile(Path.Combine(_dir, "Other.xml")));
        // A length that is no multiple of the 214-byte record gives no texts at all.
        Assert.Empty((List<InkjetText>)service.DeserializeFile(Path.Combine(_dir, "inktext.lib")));
    }

    [Fact]
    public void SupplyActual_drops_supplies_no_longer_listed_with_their_lanes_and_marks()
    {
        CopyFolder();
        var service = new TelvorixSerializationService();
        var manager = new TelvorixStateManager();
        // Initialize gets no LaneHistory here, so the lane on supply 102 is kept beside the lane
        // on 101.
        manager.Initialize(new OmniaLinkStateUpdate
        {
            SupplyActual = (SupplyActual)service.DeserializeFile(Path.Combine(_dir, "SupplyActual.xml")),
            LaneActual = (LaneActual)service.DeserializeFile(Path.Combine(_dir, "LaneActual.xml"))
        });
        // These two updates bring supply 103 into SupplyLines and move 101 to stopped, which sets
        // up what the new SupplyActual must clear.
        manager.ProcessEvent(DateTime.Now, service.DeserializeFile(Path.Combine(Data, "Updates", "SupplyShiftActual.xml")));
        manager.ProcessEvent(DateTime.Now, service.DeserializeFile(Path.Combine(Data, "Updates", "SupplyHistory.xml")));
        Assert.Contains(101UL, manager.TelvorixState.StoppedSupplyLineIds);

        // Only 102 and 103 are still on the infeed.
        var supplyActual = (SupplyActual)service.DeserializeFile(Path.Combine(_dir, "SupplyActual.xml"));
        // The first listed supply is 101. Removing it and adding 103 as the state holds it leaves
        // the infeed with 102 and 103.
        supplyActual.Supplies.RemoveAt(0);
        supplyActual.Supplies.Add(manager.TelvorixState.SupplyLines.Single(s => s.Id == 103));
        manager.ProcessEvent(DateTime.Now, supplyActual);

        var state = manager.TelvorixState;
        // Order() is used because the test does not rely on the order in which the state lists its
        // supplies.
        Assert.Equal(new ulong[] { 102, 103 }, state.SupplyLines.Select(s => s.Id).Order());
        // Dropping 101 also removes its lane, and the lane on 102 stays.
        Assert.Equal(new ulong?[] { 102 }, state.LaneLines.Select(l => l.SupplyId));
        // The stopped mark of 101 goes away with the supply itself.
        Assert.Empty(state.StoppedSupplyLineIds);
    }
}
