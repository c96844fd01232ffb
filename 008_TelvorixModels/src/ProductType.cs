/*
 * Holds an immutable Id and Label pair and a static catalogue of ten entries whose Id and Label
 * text are identical.
 */
namespace Telvorix.Models
{
	public record ProductType
	{
		public required string Id { get; init; }
        public required string Label { get; init; }

		/// <summary>
		/// Initialised once per type; the getter hands out the same mutable List, so any Add or
		/// Remove is seen by every later caller.
		/// </summary>
		public static List<ProductType> All { get; } =
		[
			new()
			{
				Id = "Normal",
				Label = "Normal"
			},
			new()
			{
				Id = "SpareLane",
				Label = "SpareLane"
			},
			new()
			{
				Id = "ChessBoard",
				Label = "ChessBoard"
			},
			new()
			{
				Id = "CapacityControl",
				Label = "CapacityControl"
			},
			new()
			{
				Id = "Batch",
				Label = "Batch"
			},
			new()
			{
				Id = "FillCount",
				Label = "FillCount"
			},
			new()
			{
				Id = "FillWeight",
				Label = "FillWeight"
			},
			new()
			{
				Id = "LeakerOutlet",
				Label = "LeakerOutlet"
			},
			new()
			{
				Id = "EndEggs",
				Label = "EndEggs"
			},
			new()
			{
				Id = "HCO",
				Label = "HCO"
			}
		];
	}
}
