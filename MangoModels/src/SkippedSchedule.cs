using System;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Skipped schedule.
    /// </summary>
    public class SkippedSchedule
    {
        /// <summary>
        /// Gets or sets the round location identifier.
        /// </summary>
        /// <value>The round location identifier.</value>
        [JsonProperty("roundLocationId")]
        public int? RoundLocationId { get; set; }

        /// <summary>
        /// Gets or sets the round schedule identifier.
        /// </summary>
        /// <value>The round schedule identifier.</value>
        [JsonProperty("roundScheduleId")]
        public int? RoundScheduleId { get; set; }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>The reason.</value>
        [JsonProperty("reason")]
        public string Reason { get; set; }

        /// <summary>
        /// Gets or sets the skipped at.
        /// </summary>
        /// <value>The skipped at.</value>
        [JsonProperty("skippedAt")]
        public DateTime? SkippedAt { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The task.</value>
        public ChildTask Task { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is discarded.
        /// </summary>
        /// <value><c>true</c> if this instance is discarded; otherwise, <c>false</c>.</value>
        [JsonProperty("isDiscarded")]
        public bool IsDiscarded { get; set; }
    }
}
