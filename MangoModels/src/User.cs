/*
 * Keeps the signed-in user's name, tokens, selected location and state, together with a profile of
 * language choice and notification switches.
 */
using System;

namespace Mango.Models
{
    public class User
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string IdentityToken { get; set; }
        public string Token { get; set; }
        public DateTime TokenExpiration { get; set; }
        /// <summary>
        /// Compares against the local clock; a token expiring exactly now counts as expired, and an
        /// unset TokenExpiration (DateTime.MinValue) always reads as expired.
        /// </summary>
        public bool IsTokenExpired { get { return TokenExpiration <= DateTime.Now; } }
        public string RefreshToken { get; set; }
        public Location SelectedLocation { get; set; }
        public string State { get; set; }
        public UserProfile Profile { get; set; }
    }

    /// <summary>
    /// Each notification flag is set independently, and all default to false until assigned.
    /// </summary>
    public class UserProfile
    {
        public AppLanguage SelectedLanguage { get; set; }
        public bool NotifyIfDispenserRed { get; set; }
        public bool NotifyIfPeopleCounterRed { get; set; }
        public bool NotifyIfFeedbackRed { get; set; }
        public bool NotifyIfNewMessage { get; set; }
        public bool NotifyIfTaskSkipped { get; set; }
        public bool NotifyIfQuickTaskOverdue { get; set; }
        public bool NotifyIfQuickTaskCompleted { get; set; }
        public bool NotifyIfPlanCompletedPercentInRange { get; set; }
    }
}
