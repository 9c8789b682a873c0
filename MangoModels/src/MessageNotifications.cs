namespace Mango.Models
{
    /// <summary>
    /// Message names sent through the MessagingCenter.
    /// </summary>
    public static class MessageNotifications
    {
        public const string GotoDeepLink = "GotoDeepLink";
    }
}
