using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Location.
    /// </summary>
    public class Location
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
        /// Gets or sets the has people counter.
        /// </summary>
        /// <value>The has people counter.</value>
        [JsonProperty("hasPeopleCounter")]
        public bool? HasPeopleCounter { get; set; }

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
