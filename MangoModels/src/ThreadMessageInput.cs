/*
 * Carries the thread id, text and optional team id for a new message.
 */
namespace Mango.Models
{
    public class ThreadMessageInput
    {
        public int ThreadId { get; set; }
        public string Body { get; set; }
        public int? TeamId { get; set; }
    }
}
