using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Round schedule.
    /// </summary>
    public class RoundSchedule
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>The start time.</value>
        [JsonProperty("startTime")]
        [JsonConverter(typeof(ParseStringConverter))]
        public TimeSpan? StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>The end time.</value>
        [JsonProperty("endTime")]
        [JsonConverter(typeof(ParseStringConverter))]
        public TimeSpan? EndTime { get; set; }

        /// <summary>
        /// Gets or sets the repeats.
        /// </summary>
        /// <value>The repeats.</value>
        [JsonProperty("repeats")]
        public int? Repeats { get; set; }

        /// <summary>
        /// Gets or sets the round tasks.
        /// </summary>
        /// <value>The round tasks.</value>
        [JsonProperty("roundTasks")]
        public List<RoundTask> RoundTasks { get; set; }

        /// <summary>
        /// Gets or sets the skipped tasks.
        /// </summary>
        /// <value>The skipped tasks.</value>
        [JsonProperty("skippedTasks")]
        public List<SkippedTask> SkippedTasks { get; set; }

        /// <summary>
        /// Gets or sets the completed schedules.
        /// </summary>
        /// <value>The completed schedules.</value>
        [JsonProperty("completedSchedules")]
        public List<CompletedSchedule> CompletedSchedules { get; set; }
    }

    /// <summary>
    /// Completed schedule.
    /// </summary>
    public class CompletedSchedule
    {
        /// <summary>
        /// Gets or sets the completed at.
        /// </summary>
        /// <value>The completed at.</value>
        [JsonProperty("completedAt")]
        public DateTime CompletedAt { get; set; }
    }

    /// <summary>
    /// Parse string converter.
    /// </summary>
    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(TimeSpan) || t == typeof(TimeSpan?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            TimeSpan ts;
            if (TimeSpan.TryParse(serializer.Deserialize<string>(reader), out ts))
            {
                return ts;
            }
            throw new Exception("Cannot unmarshal type TimeSpan");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }

            serializer.Serialize(writer, ((TimeSpan)untypedValue).ToString());
        }

        /// <summary>
        /// The singleton.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
