/*
 * Wraps a DocumentStatus entity for data binding. Code and Description read from and write
 * straight into it, and GetDocumentStatus returns that same instance, so it already holds every
 * edit made through the model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class DocumentStatusModel : ObservableValidator
{
    private readonly DocumentStatus _documentStatus;

    public DocumentStatusModel() : this(new DocumentStatus()) { }

    public DocumentStatusModel(DocumentStatus documentStatus)
    {
        _documentStatus = documentStatus;
    }

    public DocumentStatus GetDocumentStatus() => _documentStatus;

    public Guid? Id => _documentStatus.Id;

    public string? Code
    {
        get => _documentStatus.Code;
        // SetProperty compares the old and new values. It runs the setter lambda and raises change
        // notifications only when they differ.
        set => SetProperty(_documentStatus.Code, value, _documentStatus, (u, n) => u.Code = n);
    }

    public string? Description
    {
        get => _documentStatus.Description;
        set => SetProperty(_documentStatus.Description, value, _documentStatus, (u, n) => u.Description = n);
    }
}
