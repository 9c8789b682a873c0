using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Dashboard.
    /// </summary>
    public class Dashboard
    {
        /// <summary>
        /// Gets or sets the plans.
        /// </summary>
        /// <value>The plans.</value>
        public PlanSummary Plans { get; set; } = new PlanSummary();

        /// <summary>
        /// Gets or sets the skipped tasks.
        /// </summary>
        /// <value>The skipped tasks.</value>
        public SkippedTasksSummary SkippedTasks { get; set; } = new SkippedTasksSummary();

        /// <summary>
        /// Gets or sets the quick tasks.
        /// </summary>
        /// <value>The quick tasks.</value>
        public QuickTasksSummary QuickTasks { get; set; } = new QuickTasksSummary();

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>The devices.</value>
        public List<DeviceStatus> Devices { get; set; } = new List<DeviceStatus>();
    }
}
