namespace Mango.Models
{
    /// <summary>
    /// Skipped tasks summary.
    /// </summary>
    public class SkippedTasksSummary
    {
        /// <summary>
        /// Gets or sets the skipped tasks.
        /// </summary>
        /// <value>The skipped tasks.</value>
        public int SkippedTasks { get; set; }
    }
}
