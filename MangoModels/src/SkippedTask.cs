using System;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{
    /// <summary>
    /// Skipped task.
    /// </summary>
    public class SkippedTask: BaseModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the round identifier.
        /// </summary>
        /// <value>The round identifier.</value>
        [JsonProperty("roundId")]
        public int? RoundId { get; set; }

        /// <summary>
        /// Gets or sets the round task identifier.
        /// </summary>
        /// <value>The round task identifier.</value>
        [JsonProperty("roundTaskId")]
        public int? RoundTaskId { get; set; }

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
        public DateTime? SkippedAt { get; set; }

        /// <summary>
        /// Gets or sets the reason description.
        /// </summary>
        /// <value>The reason description.</value>
        [JsonProperty("description")]
        public string ReasonDescription { get; set; }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The task.</value>
        [JsonProperty("roundTask")]
        public ChildTask Task { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is discarded.
        /// </summary>
        /// <value><c>true</c> if this instance is discarded; otherwise, <c>false</c>.</value>
        [JsonProperty("isDiscarded")]
        public bool IsDiscarded { get; set; }

        /// <summary>
        /// Gets or sets the round location.
        /// </summary>
        /// <value>The round location.</value>
        [JsonProperty("roundLocation")]
        public RoundLocation RoundLocation { get; set; }

        /// <summary>
        /// Gets or sets the type of the task category.
        /// </summary>
        /// <value>The type of the task category.</value>
        public TaskCategoryType TaskCategoryType { get; set; }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>The reason.</value>
		public SkippedTaskReason Reason { get; set; }

        /// <summary>
        /// Gets or sets the breadcrumb.
        /// </summary>
        /// <value>The breadcrumb.</value>
        public string Breadcrumb { get; set; }

        /// <summary>
        /// Gets the reason display.
        /// </summary>
        /// <value>The reason display.</value>
        public string ReasonDisplay
        {
            get
            {
                try
                {
					switch (this.Reason)
                    {
						case Mango.Models.SkippedTaskReason.EquipmentMissingFailing:
                            {
                                return "Equipment missing / failing";
                            }
						case Mango.Models.SkippedTaskReason.LocationLocked:
                            {
                                return "Location locked";
                            }
						case Mango.Models.SkippedTaskReason.OutOfTime:
                            {
                                return "Out of time";
                            }
						case Mango.Models.SkippedTaskReason.Other:
                            {
                                return (string.IsNullOrWhiteSpace(this.ReasonDescription) ? "" : this.ReasonDescription);
                            }
						default:
							{
								return "";
							}

                    }
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Gets the skipped at sort.
        /// </summary>
        /// <value>The skipped at sort.</value>
        public DateTime SkippedAtSort
        {
            get
            {
                if(SkippedAt==null)
                {
                    return System.DateTime.Now;
                }


                return SkippedAt.Value;
            }
        }

    }

}
