/*
 * Holds one thread message deserialized from JSON, mapping each property through Newtonsoft
 * attribute names, and derives a display string from its creation time.
 */
using System;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{
    public class ThreadMessage
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("threadId")]
        public int ThreadId { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        /// <summary>
        /// Both sender ids are nullable, so a message may carry a user id, a team id or neither.
        /// </summary>
        [JsonProperty("userId")]
        public int? UserId { get; set; }

        [JsonProperty("teamId")]
        public int? TeamId { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("__typename")]
        public string TypeName { get; set; }

        /// <summary>
        /// Today's messages show only the time, for example 3:05 PM; messages in the current week
        /// add the weekday, as in Tue 3:05 PM; older ones add day and month. Month and weekday
        /// names follow the current culture.
        /// </summary>
        public string TimeDisplay
        {
            get
            {
                if (CreatedAt.Date == DateTime.Today)
                    return CreatedAt.ToString("h:mm tt");
                if (CreatedAt.IsInCurrentWeek(DateTime.Now))
                    return CreatedAt.ToString("ddd h:mm tt");
                return CreatedAt.ToString("dd MMM h:mm tt");
            }
        }
    }
}
