namespace Mango.Models
{
    /// <summary>
    /// Device status.
    /// </summary>
    public class DeviceStatus
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public DeviceType Device { get; set; }

        /// <summary>
        /// Gets or sets the yellow count.
        /// </summary>
        /// <value>The yellow count.</value>
        public int YellowCount { get; set; }

        /// <summary>
        /// Gets or sets the red count.
        /// </summary>
        /// <value>The red count.</value>
        public int RedCount { get; set; }

       /// <summary>
        /// Gets the first status.
        /// </summary>
        /// <value>The first status.</value>
        public StatusColorType FirstStatus
        {
            get
            {
                if (RedCount > 0)
                {
                    return StatusColorType.Red;
                }

                if (YellowCount > 0)
                {
                    return StatusColorType.Yellow;
                }

                return StatusColorType.Green;
            }
        }

        /// <summary>
        /// Gets the first count.
        /// </summary>
        /// <value>The first count.</value>
        public string FirstCount
        {
            get
            {
                if (RedCount > 0)
                {
                    return RedCount.ToString();
                }

                if (YellowCount > 0)
                {
                    return YellowCount.ToString();
                }

                return "  ";
            }
        }

        /// <summary>
        /// Gets the second status.
        /// </summary>
        /// <value>The second status.</value>
        public StatusColorType SecondStatus
        {
            get
            {
                return StatusColorType.Yellow;
            }
        }

        /// <summary>
        /// Gets the second count.
        /// </summary>
        /// <value>The second count.</value>
        public string SecondCount
        {
            get
            {
                return YellowCount.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is second count visible.
        /// </summary>
        /// <value><c>true</c> if this instance is second count visible; otherwise, <c>false</c>.</value>
        public bool IsSecondCountVisible
        {
            get
            {
                return YellowCount > 0 && RedCount > 0;
            }
        }
    }
}
