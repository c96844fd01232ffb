/*
 * Registers fixed seed rows with Entity Framework Core's HasData. Each row pairs a document type
 * Guid with a document status Guid and sets flags for that pairing: initial or final, editable,
 * stock and incoming/outgoing movement, cancelable, selectable, and a sort position. The rows are
 * grouped by ten document types, and the same status Guids repeat across groups. In every group
 * the Issued row is the only one with IsInitial true, while Draft takes SortOrder 1. Cancel is
 * final, has every flag false, and takes the group's highest SortOrder. Seed is meant to be called
 * while the model is being built, so migrations can pick up these rows.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.Seeds
{
    /// <summary>
    /// Provides seed data for the relationship between <see cref="DocumentType"/>
    /// and <see cref="DocumentStatus"/> through
    /// <see cref="DocumentTypeDocumentStatusMapping"/>.
    /// <br/><br/>
    /// This seed defines which statuses are valid for each document type,
    /// the initial and final statuses, and their behavior and sort order.
    /// </summary>
    internal static class DocumentTypeDocumentStatusMappingSeed
    {
        /// <summary>
        /// Seeds the many-to-many mapping between document types and document statuses.
        /// </summary>
        public static void Seed(ModelBuilder modelBuilder)
        {
            // HasData requires each row's primary key to be set explicitly, so every Id is a
            // hard-coded Guid; changing an Id or a value makes the next migration update, delete
            // or reinsert that row. Guid.Parse ignores letter case, so the lowercase type Guids
            // match their uppercase forms. As an example, the sales order group runs Draft (1,
            // editable), Issued (2, initial), Deliver (3, final, stock in and out), then Cancel
            // (4, final, not cancelable or selectable). The purchase order group adds Received at
            // 3, which pushes Deliver to 4 and Cancel to 5.
            modelBuilder.Entity<DocumentTypeDocumentStatusMapping>().HasData(
                // ===============================
                // 🔹 EXO_SALES_ORDER
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("267F3173-6A7C-4175-8088-F9B3CF0303CB"),
                    DocumentTypeId = Guid.Parse("494C21E5-A289-430D-9C6B-CC152906FE3D"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"),// Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("C11B9932-3625-4665-82E4-57873C160287"),
                    DocumentTypeId = Guid.Parse("494C21E5-A289-430D-9C6B-CC152906FE3D"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("DFA64E93-13ED-41BD-8774-BCB1DA559C88"),
                    DocumentTypeId = Guid.Parse("494C21E5-A289-430D-9C6B-CC152906FE3D"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("A08A0D29-CADB-4C3A-8FBF-0850D54484B6"),
                    DocumentTypeId = Guid.Parse("494C21E5-A289-430D-9C6B-CC152906FE3D"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                },

                // ===============================
                // 🔹 EXO_PURCHASEORDER
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("0A439673-FC5D-4F6E-96E7-13277AEFFCED"),
                    DocumentTypeId = Guid.Parse("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("C4ECF31F-7E4D-44A6-870A-B497D16B2765"),
                    DocumentTypeId = Guid.Parse("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = true,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("8A566ABC-BB9E-447B-B89F-6EB69CC0DBDC"),
                    DocumentTypeId = Guid.Parse("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    DocumentStatusId = Guid.Parse("BA9ABDB2-F8FB-48B9-85D6-8DF26A3C8D24"), // Received
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("327AE01D-BDAC-40E5-818C-03866FC9E3B8"),
                    DocumentTypeId = Guid.Parse("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 4
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("8646ED3A-0C23-4859-A223-118CAEE8F12F"),
                    DocumentTypeId = Guid.Parse("A1BFCA22-4622-489A-8CD7-AF398C983009"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 5
                },

                // ===============================
                // 🔹 EXO_PURCHASEREQUEST
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("81970879-2DCA-4798-9AAD-E3E51D2558C6"),
                    DocumentTypeId = Guid.Parse("5B6C87DD-55C7-49F3-A0CE-B2131D09A190"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("C5448E7F-4649-40B3-A210-0A8803D8D748"),
                    DocumentTypeId = Guid.Parse("5B6C87DD-55C7-49F3-A0CE-B2131D09A190"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("3FFDAD55-BACF-43CA-BCB9-246CB40CA5E7"),
                    DocumentTypeId = Guid.Parse("5B6C87DD-55C7-49F3-A0CE-B2131D09A190"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("32146221-F4B1-47ED-ABA4-5428F520B510"),
                    DocumentTypeId = Guid.Parse("5B6C87DD-55C7-49F3-A0CE-B2131D09A190"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                },

                // ===============================
                // 🔹 EXO_INVENTORYRECEIPT
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("628827D6-C23C-4A57-A8E3-FB1CBCB29291"),
                    DocumentTypeId = Guid.Parse("705915e7-5ee3-485d-9efb-f2856df97ce8"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("B9D901A2-84A3-4D4C-880E-2A77D9E3F85A"),
                    DocumentTypeId = Guid.Parse("705915e7-5ee3-485d-9efb-f2856df97ce8"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("C0A31FB6-75ED-462E-B14F-19457B7538AF"),
                    DocumentTypeId = Guid.Parse("705915e7-5ee3-485d-9efb-f2856df97ce8"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("23D99898-5403-4820-8171-07F4886B62C5"),
                    DocumentTypeId = Guid.Parse("705915e7-5ee3-485d-9efb-f2856df97ce8"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                },
                // ===============================
                // 🔹 EXO_INVENTORYISSUE
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("65CE370D-8514-46A7-9637-166D28958011"),
                    DocumentTypeId = Guid.Parse("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("B698F60B-3723-4BE6-9851-F0452D5D4BA8"),
                    DocumentTypeId = Guid.Parse("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("FE1E1E71-B3AF-4811-A8CE-A8F898889A12"),
                    DocumentTypeId = Guid.Parse("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    DocumentStatusId = Guid.Parse("178A7BDE-1FF8-40CA-AA2E-685412159003"), //Sent
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("80549705-4DBB-4377-B6B5-635225C4E4EB"),
                    DocumentTypeId = Guid.Parse("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 4
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("0040B162-61D9-498F-BED1-870821DC46B1"),
                    DocumentTypeId = Guid.Parse("9a8d35a9-db03-4725-9e34-f01ff85d696d"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 5
                },
                // ===============================
                // 🔹 EXO_INVENTORYTRANSFER
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("25B091A3-1B89-417D-81CD-DFB8E7CCD9FC"),
                    DocumentTypeId = Guid.Parse("36EE2DCE-BEB4-434A-89D7-921CADF8AED2"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("DECBD855-F2AC-4755-89CA-C8F3CA544661"),
                    DocumentTypeId = Guid.Parse("36EE2DCE-BEB4-434A-89D7-921CADF8AED2"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("E408BB6D-0602-46DD-ACAD-B9A4EB1465CE"),
                    DocumentTypeId = Guid.Parse("36EE2DCE-BEB4-434A-89D7-921CADF8AED2"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("B41C6030-8E56-4126-AD23-52216EB23FFA"),
                    DocumentTypeId = Guid.Parse("36EE2DCE-BEB4-434A-89D7-921CADF8AED2"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                }, // ===============================
                // 🔹 EXO_INVENTORYCOUNT
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("E8ECF646-440B-425B-8964-D71E085A8F32"),
                    DocumentTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("5DECA531-F4DD-462D-BE43-D639DF4F3C3C"),
                    DocumentTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("9CBF5303-331C-48DE-9A58-9D6789ED8746"),
                    DocumentTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    DocumentStatusId = Guid.Parse("479C4560-9487-4C6C-9ED2-CCD2D29018DC"), //Count
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("9853F953-9BD0-45F4-A8C6-7C1B4245BB7C"),
                    DocumentTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Delivered
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 4
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("81562262-1746-4776-B21B-B28D642B1630"),
                    DocumentTypeId = Guid.Parse("E5A5D53F-970E-409C-ACFC-E72876B2BF35"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"),// Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 5
                },
                // ===============================
                // 🔹 EXO_INVENTORYREQUEST
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("E98C1732-91D2-42CB-A1D4-2E741CA6D00D"),
                    DocumentTypeId = Guid.Parse("4764D6A9-0999-444C-848A-C75010728F35"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("4D490251-39D7-4DC1-9B7A-B379B0B65D2D"),
                    DocumentTypeId = Guid.Parse("4764D6A9-0999-444C-848A-C75010728F35"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = true,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("773C900D-85C1-4389-BC7F-54637DD0E183"),
                    DocumentTypeId = Guid.Parse("4764D6A9-0999-444C-848A-C75010728F35"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Delivered
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("B6C88E6F-3176-4F4E-9668-A092A4CDAD43"),
                    DocumentTypeId = Guid.Parse("4764D6A9-0999-444C-848A-C75010728F35"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                },
                // ===============================
                // 🔹 EXO_INVENTORYREQUESTISSUE
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("7DFAC735-CFD8-4EA3-985C-C2D8D9067E7C"),
                    DocumentTypeId = Guid.Parse("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("F557DC8A-BC0C-4BEA-BF05-5F1D220D53FD"),
                    DocumentTypeId = Guid.Parse("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("BE6AF2E7-E78E-43F0-8FDE-9475AF062248"),
                    DocumentTypeId = Guid.Parse("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    DocumentStatusId = Guid.Parse("00E19279-ED4F-48AA-A1FB-0788F65A3EAD"), //Received
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = false,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("2BE47420-4A45-45D8-8749-B4491BD36B70"),
                    DocumentTypeId = Guid.Parse("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Delivered
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 4
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("D7FF7C16-420E-430C-9D5F-CA478C3097EB"),
                    DocumentTypeId = Guid.Parse("6d064491-dd82-4862-9c67-f84323ae71ee"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 5
                }
                ,
                // ===============================
                // 🔹 EXO_FINANCE_CUSTOMER_DIRECT_PAYMENT_GROUP
                // ===============================
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("3E86A9BD-CEC1-4717-B3F7-E46670290390"),
                    DocumentTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355"),
                    DocumentStatusId = Guid.Parse("8C23579A-FB30-40E4-96C7-151E05CB22A6"), // Draft
                    IsInitial = false,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 1
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("628A9C15-527D-4FF0-9102-99E69EEBC110"),
                    DocumentTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355"),
                    DocumentStatusId = Guid.Parse("88024AF3-02EF-4FED-A2BB-ACED6D21D6A6"), // Issued
                    IsInitial = true,
                    IsFinal = false,
                    AllowEdit = true,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 2
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("6D44F878-B2DA-4A21-BD45-6E43DBDD912B"),
                    DocumentTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355"),
                    DocumentStatusId = Guid.Parse("05D014B8-CA90-4B98-8A24-EB972EEF0BBC"), //Deliver
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = true,
                    MovesStockOut = true,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = true,
                    CanBeSelected = true,
                    SortOrder = 3
                },
                new DocumentTypeDocumentStatusMapping
                {
                    Id = Guid.Parse("EFBF0A12-7173-41AC-81B9-C2C80F2C0E49"),
                    DocumentTypeId = Guid.Parse("FDE930E4-BCF3-4FC7-A366-103DB4B4B355"),
                    DocumentStatusId = Guid.Parse("5D435218-B277-40F2-9D4D-97FE58008188"), // Cancel
                    IsInitial = false,
                    IsFinal = true,
                    AllowEdit = false,
                    MovesStockIn = false,
                    MovesStockOut = false,
                    MovesIncoming = false,
                    MovesOutgoing = false,
                    CanBeCanceled = false,
                    CanBeSelected = false,
                    SortOrder = 4
                }
            );
        }
    }
}
