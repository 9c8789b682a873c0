using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Quick task.
    /// </summary>
    public class QuickTask
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the cleaning round identifier.
        /// </summary>
        /// <value>The cleaning round identifier.</value>
        [JsonProperty("cleaningRoundId")]
        public int? CleaningRoundId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the completed at.
        /// </summary>
        /// <value>The completed at.</value>
        [JsonProperty("completedAt")]
        public DateTime? CompletedAt { get; set; }

        /// <summary>
        /// Gets or sets the created at.
        /// </summary>
        /// <value>The created at.</value>
        [JsonProperty("createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the due.
        /// </summary>
        /// <value>The due.</value>
        [JsonProperty("due")]
        public DateTime? Due { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [JsonProperty("location")]
        public Location Location { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the files.
        /// </summary>
        /// <value>The files.</value>
        [JsonProperty("files")]
        public List<File> Files { get; set; }

        /// <summary>
        /// Gets or sets the breadcrumb.
        /// </summary>
        /// <value>The breadcrumb.</value>
        public string Breadcrumb { get; set; }

        /// <summary>
        /// Gets or sets the type of the task category.
        /// </summary>
        /// <value>The type of the task category.</value>
        public TaskCategoryType TaskCategoryType { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is file path changed.
        /// </summary>
        /// <value><c>true</c> if this instance is file path changed; otherwise, <c>false</c>.</value>
        public bool IsFilePathChanged { get; set; }

        /// <summary>
        /// Gets or sets the due date.
        /// </summary>
        /// <value>The due date.</value>
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Gets or sets the due time.
        /// </summary>
        /// <value>The due time.</value>
        public TimeSpan DueTime { get; set; }
    }

    /// <summary>
    /// File.
    /// </summary>
    public class File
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
        /// Gets or sets the quick task identifier.
        /// </summary>
        /// <value>The quick task identifier.</value>
        [JsonProperty("quickTaskId")]
        public int QuickTaskId { get; set; }
    }
}
