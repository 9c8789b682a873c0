using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{
    /// <summary>
    /// Thread.
    /// </summary>
    public class Thread
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the last message.
        /// </summary>
        /// <value>The last message.</value>
        [JsonProperty("lastMessage")]
        public string LastMessage { get; set; }

        /// <summary>
        /// Gets or sets the last message date.
        /// </summary>
        /// <value>The last message date.</value>
        [JsonProperty("lastMessageDate")]
        public DateTime LastMessageDate { get; set; }

        /// <summary>
        /// Gets or sets the participants.
        /// </summary>
        /// <value>The participants.</value>
        [JsonProperty("participants")]
        public List<Participant> Participants { get; set; }

        /// <summary>
        /// Gets the contact type.
        /// </summary>
        /// <value>The contact type.</value>
        public ContactType ContactType
        {
            get
            {
                if (Participants != null && Participants.Any(x => x.TypeName.ToLower() == "team"))
                {
                    return ContactType.Team;
                }
                return ContactType.User;
            }
        }

        /// <summary>
        /// Gets the participant display.
        /// </summary>
        /// <value>The participant display.</value>
        public string ParticipantDisplay
        {
            get
            {
                if (Participants == null)
                {
                    return "";
                }

                if (Participants.Count > 1)
                {
                    return string.Join(", ", Participants.Select(x => x.Name));
                }

                if (Participants.Count == 1)
                {
                    return Participants.First().Name;
                }

                return "";
            }
        }

        /// <summary>
        /// Gets the last message date display.
        /// </summary>
        /// <value>The last message date display.</value>
        public string LastMessageDateDisplay
        {
            get
            {
                if (LastMessageDate.Date == DateTime.Now.Date)
                {
                    return LastMessageDate.ToString("h:mm tt");
                }

                if (LastMessageDate.IsInCurrentWeek(DateTime.Now))
                {
                    return LastMessageDate.ToString("ddd h:mm tt");
                }

                return LastMessageDate.ToString("dd MMM h:mm tt");
            }
        }


        public bool IsOld { get; set; }

    }

    /// <summary>
    /// Participant.
    /// </summary>
    public class Participant
    {
        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        [JsonProperty("__typename")]
        public string TypeName { get; set; }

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
    }

    /// <summary>
    /// Thread input.
    /// </summary>
    public class ThreadInput
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the created by.
        /// </summary>
        /// <value>The created by.</value>
        public int CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is created by user.
        /// </summary>
        /// <value><c>true</c> if this instance is created by user; otherwise, <c>false</c>.</value>
        public bool IsCreatedByUser { get; set; }

        /// <summary>
        /// Gets or sets the participants.
        /// </summary>
        /// <value>The participants.</value>
        public List<ChatParticipant> Participants { get; set; }
    }

    /// <summary>
    /// Chat participant.
    /// </summary>
    public class ChatParticipant
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is user.
        /// </summary>
        /// <value><c>true</c> if this instance is user; otherwise, <c>false</c>.</value>
        public bool IsUser { get; set; }
    }
}
