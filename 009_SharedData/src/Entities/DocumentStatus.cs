/*
 * Defines the known status codes as string constants, plus a status row with its code and
 * description from which a display color is worked out on each read.
 */
namespace Shared.Data.Entities
{
    public class DocumentStatus : BaseDBEntity
    {
        public const string Canceled = "canceled";

        public const string Closed = "closed";

        public const string Draft = "draft";

        public const string Finished = "finished";

        public const string InProgress = "in_progress";

        public const string InTransit = "in_transit";

        public const string QualityControl = "quality_control";


        public const string Open = "open";
        public const string Ready = "ready";
        public const string Confirmed = "confirmed";


        /// <summary>
        /// Color has no setter and is computed from Code on every read. For example, Code "draft"
        /// matches Draft and returns that case's fixed string. An empty code, an unknown code, or
        /// "Draft" with different casing falls to the default branch, because the switch compares
        /// strings exactly.
        /// </summary>
        public string Color => Code switch
        {
            Canceled => "#FF6B6B",
            Closed => "#6C757D",
            Draft => "#A0AEC0",
            Finished => "#4CAF50",
            InProgress => "#FFC107",
            InTransit => "#17A2B8",
            QualityControl => "#9C27B0",
            Open => "#28A745",
            Ready => "#007BFF",
            Confirmed => "#1976D2",
            _ => "#000000"
        };
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
