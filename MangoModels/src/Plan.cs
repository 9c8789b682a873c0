using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{

    /// <summary>
    /// Plan.
    /// </summary>
    public class Plan
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the plan identifier.
        /// </summary>
        /// <value>The plan identifier.</value>
        [JsonProperty("planId")]
        public int? PlanId { get; set; }

        /// <summary>
        /// Gets or sets the name of the plan.
        /// </summary>
        /// <value>The name of the plan.</value>
        [JsonProperty("planName")]
        public string PlanName { get; set; }

        /// <summary>
        /// Gets or sets the started at.
        /// </summary>
        /// <value>The started at.</value>
        [JsonProperty("startedAt")]
        public DateTime? StartedAt { get; set; }

        /// <summary>
        /// Gets or sets the completed at.
        /// </summary>
        /// <value>The completed at.</value>
        [JsonProperty("completedAt")]
        public DateTime? CompletedAt { get; set; }

        /// <summary>
        /// Gets or sets the team identifier.
        /// </summary>
        /// <value>The team identifier.</value>
        [JsonProperty("teamId")]
        public int? TeamId { get; set; }

        /// <summary>
        /// Gets or sets the name of the team.
        /// </summary>
        /// <value>The name of the team.</value>
        [JsonProperty("teamName")]
        public string TeamName { get; set; }

        /// <summary>
        /// Gets or sets the cleaned by.
        /// </summary>
        /// <value>The cleaned by.</value>
        [JsonProperty("cleanedBy")]
        public int? CleanedBy { get; set; }

        /// <summary>
        /// Gets or sets the task count.
        /// </summary>
        /// <value>The task count.</value>
        [JsonProperty("taskCount")]
        public RoundsTaskCount TaskCount { get; set; }

        /// <summary>
        /// Gets or sets the device status.
        /// </summary>
        /// <value>The device status.</value>
        [JsonProperty("deviceStatus")]
        public RoundsDeviceStatus DeviceStatus { get; set; }

        /// <summary>
        /// Gets or sets the round locations.
        /// </summary>
        /// <value>The round locations.</value>
        [JsonProperty("roundLocations")]
        public List<RoundLocation> RoundLocations { get; set; }

        /// <summary>
        /// Gets or sets the round schedules.
        /// </summary>
        /// <value>The round schedules.</value>
        [JsonProperty("roundSchedules")]
        public List<RoundSchedule> RoundSchedules { get; set; }


        /// <summary>
        /// Gets a value indicating whether this instance is urgency high count visible.
        /// </summary>
        /// <value><c>true</c> if this instance is urgency high count visible; otherwise, <c>false</c>.</value>
        public bool IsUrgencyHighCountVisible
        {
            get
            {
                return DeviceStatus != null && DeviceStatus.UrgencyHighCount > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is urgency medium count visible.
        /// </summary>
        /// <value><c>true</c> if this instance is urgency medium count visible; otherwise, <c>false</c>.</value>
        public bool IsUrgencyMediumCountVisible
        {
            get
            {
                return DeviceStatus != null && DeviceStatus.UrgencyMediumCount > 0;
            }
        }
    }

    /// <summary>
    /// Rounds task count.
    /// </summary>
    public class RoundsTaskCount
    {
        /// <summary>
        /// Gets or sets the completed.
        /// </summary>
        /// <value>The completed.</value>
        [JsonProperty("completed")]
        public int Completed { get; set; }

        /// <summary>
        /// Gets or sets the skipped.
        /// </summary>
        /// <value>The skipped.</value>
        [JsonProperty("skipped")]
        public int Skipped { get; set; }

        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        /// <value>The total.</value>
        [JsonProperty("total")]
        public int Total { get; set; }
    }

    /// <summary>
    /// Rounds device status.
    /// </summary>
    public class RoundsDeviceStatus
    {
        /// <summary>
        /// Gets or sets the urgency high count.
        /// </summary>
        /// <value>The urgency high count.</value>
        [JsonProperty("urgencyHighCount")]
        public int UrgencyHighCount { get; set; }

        /// <summary>
        /// Gets or sets the urgency medium count.
        /// </summary>
        /// <value>The urgency medium count.</value>
        [JsonProperty("urgencyMediumCount")]
        public int UrgencyMediumCount { get; set; }
    }
}
