using System;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{
    /// <summary>
    /// Contact.
    /// </summary>
    public class Contact : BaseModel
    {
		/// <summary>
		/// The is selected.
		/// </summary>
		bool _isSelected;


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
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        [JsonProperty("__typename")]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public ContactType Type
        {
            get
            {
                if (TypeName.ToLower() == "user")
                {
                    return ContactType.User;
                }

                if (TypeName.ToLower() == "team")
                {
                    return ContactType.Team;
                }

                return ContactType.None;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is selected.
		/// </summary>
		/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
		public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
				OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
