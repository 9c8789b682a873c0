using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Location state.
    /// </summary>
    public class LocationState
    {
        /// <summary>
        /// Gets or sets the people count.
        /// </summary>
        /// <value>The people count.</value>
        [JsonProperty("peopleCount")]
        public int? PeopleCount { get; set; }

        /// <summary>
        /// Gets or sets the people count status.
        /// </summary>
        /// <value>The people count status.</value>
        [JsonProperty("peopleCountStatus")]
        public string PeopleCountStatus { get; set; }

        /// <summary>
        /// Gets or sets the visitor feedback status.
        /// </summary>
        /// <value>The visitor feedback status.</value>
        [JsonProperty("visitorFeedbackStatus")]
        public string VisitorFeedbackStatus { get; set; }
    }
}
