/*
 * Holds the display values for one task entry: title, status image, category, repeat count and
 * skipped reason, plus visibility flags.
 */
using System;

using Skyline.Forms;

using Xamarin.Forms;

using Mango.Helpers;
using Mango.Models;

namespace Mango.Views
{
	internal class PlanDetailLocationTaskViewModel : BaseViewModel
	{
		public String Title { get; set; }
        public String TaskStatusImage { get; set; }

        /// <summary>
        /// Stays Other unless a caller assigns a category.
        /// </summary>
        public TaskCategoryType CategoryType { get; set; } = TaskCategoryType.Other;

        public Int32? Repeats { get; set; }
        /// <summary>
        /// Not derived from Repeats; callers set this flag and RepeatsText themselves.
        /// </summary>
        public Boolean IsRepeatsVisible { get; set; }
        public String RepeatsText { get; set; }

        public Boolean IsSkippedReasonVisible { get; set; }
        public String SkippedReasonText { get; set; }

        public PlanDetailLocationTaskViewModel()
        {
        }
    }
}
