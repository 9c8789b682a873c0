namespace Mango.Models
{
    /// <summary>
    /// Plan summary.
    /// </summary>
    public class PlanSummary
    {
        /// <summary>
        /// Gets or sets the number of plans.
        /// </summary>
        /// <value>The number of plans.</value>
        public int NumberOfPlans { get; set; }

        /// <summary>
        /// Gets or sets the plans completed.
        /// </summary>
        /// <value>The plans completed.</value>
        public int PlansCompleted { get; set; }

        /// <summary>
        /// Gets or sets the plans started.
        /// </summary>
        /// <value>The plans started.</value>
        public int PlansStarted { get; set; }

        /// <summary>
        /// Gets or sets the skipped tasks.
        /// </summary>
        /// <value>The skipped tasks.</value>
        public int SkippedTasks { get; set; }

        /// <summary>
        /// Gets or sets the tasks completed.
        /// </summary>
        /// <value>The tasks completed.</value>
        public int TasksCompleted { get; set; }

        /// <summary>
        /// Gets or sets the total number of tasks.
        /// </summary>
        /// <value>The total number of tasks.</value>
        public int TotalNumberOfTasks { get; set; }
    }
}
