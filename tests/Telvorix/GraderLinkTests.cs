using Telvorix.OmniaLink.Models;
using Telvorix.OmniaLink.Services;
using Xunit;

namespace Tests.TelvorixLink;

/// <summary>
/// The grader link on a folder the test makes from the grader files in Data/Telvorix/Folder.
/// </summary>
public class GraderLinkTests : IDisposable
{
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Data", "Telvorix", "Folder");
    private readonly string _dir = Directory.CreateTempSubdirectory("telvorix").FullName;

    public GraderLinkTests()
    {
        foreach (var file in Directory.GetFiles(Data))
            File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
    }

    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>The folder's grader file changed, written in one rename (a new write time).</summary>
    private void Edit(string file, Func<string, string> change)
    {
        var staged = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        File.WriteAllText(staged, change(File.ReadAllText(Path.Combine(Data, file))));
        File.Move(staged, Path.Combine(_dir, file), true);
    }

    [Fact]
    public void A_lanes_inkjet_text_id_reaches_the_state_as_its_text()
    {
        Edit("LaneActual.xml", xml => xml.Replace("<SelectedLanes><LaneID>1</LaneID>", "<InkjetTextId>1</InkjetTextId><SelectedLanes><LaneID>1</LaneID>"));
        var client = new TelvorixOmniClient(_dir, 1);
        client.Start();
        client.Stop();

        Assert.Equal("1", Assert.Single(client.TelvorixStateManager.TelvorixState.LaneLines).InkjetText.Id);
    }

    [Fact]
    public void Templates_added_and_renamed_in_the_product_list_while_the_client_runs_reach_its_state()
    {
        var client = new TelvorixOmniClient(_dir, 1);
        var done = new ManualResetEventSlim();
        client.StateChanged += (_, s) =>
        {
            if (s.ProductTemplates.Select(t => (t.Id, t.Name)).SequenceEqual([(7UL, "Caixa L Extra"), (8UL, "Caixa M")])) done.Set();
        };
        client.Start();
        try
        {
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
}
