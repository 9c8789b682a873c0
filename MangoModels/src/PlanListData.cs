namespace Mango.Models
{
    /// <summary>
    /// Plan list data.
    /// </summary>
    public class PlanListData
    {
        /// <summary>
        /// Gets or sets the plan.
        /// </summary>
        /// <value>The plan.</value>
        public Plan Plan { get; set; }

        /// <summary>
        /// Gets or sets the type of the plan.
        /// </summary>
        /// <value>The type of the plan.</value>
        public PlanListType PlanType { get; set; }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public int SortOrder
        {
            get
            {
				return (int)this.PlanType;
            }
        }
    }
}
