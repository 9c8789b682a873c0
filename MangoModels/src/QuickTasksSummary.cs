namespace Mango.Models
{
    /// <summary>
    /// Quick tasks summary.
    /// </summary>
    public class QuickTasksSummary
    {
        /// <summary>
        /// Gets or sets the remaining tasks.
        /// </summary>
        /// <value>The remaining tasks.</value>
        public int RemainingTasks { get; set; }
    }
}
