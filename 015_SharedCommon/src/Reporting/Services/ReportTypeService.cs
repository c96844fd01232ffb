namespace Reporting.Services;

/// <summary>
/// A kind of report layout; its Id is the ReportTypeId of the layouts and names the data set the
/// layout is filled with.
/// </summary>
public class ReportType
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}

/// <summary>
/// The three kinds of layout the programs print: documents, pallet labels and packaging labels.
/// </summary>
public class ReportTypeService
{
    public Task<List<ReportType>> GetAllAsync()
    {
        return Task.FromResult(new List<ReportType>
        {
            new() { Id = "documents", Name = "Documentos" },
            new() { Id = "palletLabels", Name = "Etiquetas de palete" },
            new() { Id = "packagingLabels", Name = "Etiquetas de embalagem" },
        });
    }
}
