using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Round location.
    /// </summary>
    public class RoundLocation
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [JsonProperty("location")]
        public Location Location { get; set; }

        /// <summary>
        /// Gets or sets the task count.
        /// </summary>
        /// <value>The task count.</value>
        [JsonProperty("taskCount")]
        public RoundsTaskCount TaskCount { get; set; }

        /// <summary>
        /// Gets or sets the schedules.
        /// </summary>
        /// <value>The schedules.</value>
        [JsonProperty("schedules")]
        public List<RoundSchedule> Schedules { get; set; }
    }

    /// <summary>
    /// Round task.
    /// </summary>
    public class RoundTask
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [JsonProperty("category")]
        public string Category { get; set; }


        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        [JsonProperty("frequency")]
        public string Frequency { get; set; }

        /// <summary>
        /// Gets or sets the skipped task.
        /// </summary>
        /// <value>The skipped task.</value>
        [JsonProperty("skippedTask")]
        public RoundSkippedTask SkippedTask { get; set; }
    }

    /// <summary>
    /// Round completed task.
    /// </summary>
    public class RoundCompletedTask
    {

        /// <summary>
        /// Gets or sets the completed at.
        /// </summary>
        /// <value>The completed at.</value>
        [JsonProperty("completedAt")]
        public DateTime CompletedAt { get; set; }
    }

    /// <summary>
    /// Round skipped task.
    /// </summary>
    public class RoundSkippedTask
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the round task identifier.
        /// </summary>
        /// <value>The round task identifier.</value>
        [JsonProperty("roundTaskId")]
        public int RoundTaskId { get; set; }

        /// <summary>
        /// Gets or sets the skipped task reason.
        /// </summary>
        /// <value>The skipped task reason.</value>
        [JsonProperty("reason")]
        public string SkippedTaskReason { get; set; }

        /// <summary>
        /// Gets or sets the skipped at.
        /// </summary>
        /// <value>The skipped at.</value>
        [JsonProperty("skippedAt")]
        public DateTime SkippedAt { get; set; }

        /// <summary>
        /// Gets or sets the reason description.
        /// </summary>
        /// <value>The reason description.</value>
        [JsonProperty("description")]
        public string ReasonDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is discarded.
        /// </summary>
        /// <value><c>true</c> if this instance is discarded; otherwise, <c>false</c>.</value>
        [JsonProperty("isDiscarded")]
        public bool IsDiscarded { get; set; }

        /// <summary>
        /// Gets or sets the round task.
        /// </summary>
        /// <value>The round task.</value>
        [JsonProperty("roundTask")]
        public RoundTask RoundTask { get; set; }
    }
}
