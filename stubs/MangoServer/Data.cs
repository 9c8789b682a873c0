// Stand-in for the API's database: the in-memory data, seeded from seed.json, that the resolvers read and change.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace MangoServer
{
    public class UserData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string Locale { get; set; }
        public List<int> TeamIds { get; set; } = new List<int>();
        public List<int> SiteIds { get; set; } = new List<int>();
        public List<RoleData> Roles { get; set; } = new List<RoleData>();
    }

    public class RoleData
    {
        public string Application { get; set; }
        public string Role { get; set; }
        public string RoleName { get; set; }
    }

    public class TeamData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class CustomerData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<SiteData> Sites { get; set; } = new List<SiteData>();
    }

    public class SiteData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class LocationData
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int? ParentId { get; set; }
        public bool? HasPeopleCounter { get; set; }
        public int? PeopleCount { get; set; }
        public string PeopleCountStatus { get; set; }
        public string VisitorFeedbackStatus { get; set; }
    }

    public class DispenserData
    {
        public int Id { get; set; }
        public int LocationId { get; set; }
        public string Category { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
    }

    public class PlanData
    {
        public int Id { get; set; }
        public int PlanId { get; set; }
        public string PlanName { get; set; }
        public int SiteId { get; set; }
        public int? TeamId { get; set; }
        public int? CleanedBy { get; set; }
        public DateTime? StartedAt { get; set; }
        public DateTime? CompletedAt { get; set; }
        public List<RoundLocationData> RoundLocations { get; set; } = new List<RoundLocationData>();
    }

    public class RoundLocationData
    {
        public int Id { get; set; }
        public int LocationId { get; set; }
        public List<RoundScheduleData> Schedules { get; set; } = new List<RoundScheduleData>();
    }

    public class RoundScheduleData
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int? Repeats { get; set; }
        public List<RoundTaskData> RoundTasks { get; set; } = new List<RoundTaskData>();
    }

    public class RoundTaskData
    {
        public int Id { get; set; }
        public int? CleaningTaskId { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string Frequency { get; set; }
        public DateTime? CompletedAt { get; set; }
    }

    public class SkippedTaskData
    {
        public int Id { get; set; }
        public int RoundId { get; set; }
        public int RoundLocationId { get; set; }
        public int RoundScheduleId { get; set; }
        public int RoundTaskId { get; set; }
        public string Reason { get; set; }
        public DateTime? SkippedAt { get; set; }
        public string Description { get; set; }
        public bool IsDiscarded { get; set; }
    }

    public class QuickTaskData
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public int? CleaningRoundId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public int LocationId { get; set; }
        public DateTime? Due { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? CompletedAt { get; set; }
        public List<FileData> Files { get; set; } = new List<FileData>();
    }

    public class FileData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int QuickTaskId { get; set; }
    }

    public class ThreadData
    {
        public int Id { get; set; }
        public List<int> UserIds { get; set; } = new List<int>();
        public List<int> TeamIds { get; set; } = new List<int>();
        public List<MessageData> Messages { get; set; } = new List<MessageData>();
    }

    public class MessageData
    {
        public int Id { get; set; }
        public int ThreadId { get; set; }
        public string Body { get; set; }
        public int? UserId { get; set; }
        public int? TeamId { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class DeviceData
    {
        public int UserId { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string VersionString { get; set; }
        public string Platform { get; set; }
        public string Idiom { get; set; }
        public string DeviceType { get; set; }
        public string DeviceToken { get; set; }
    }

    /// <summary>
    /// All the data, loaded once from seed.json. Times in the file are written as if it were its "now" and are moved
    /// by the same amount to the time the server starts. Callers lock the store while they change it.
    /// </summary>
    public class Store
    {
        public int SignedInUserId { get; set; }
        public List<UserData> Users { get; set; }
        public List<TeamData> Teams { get; set; }
        public List<CustomerData> Customers { get; set; }
        public List<LocationData> Locations { get; set; }
        public List<DispenserData> Dispensers { get; set; }
        public List<PlanData> Plans { get; set; }
        public List<SkippedTaskData> SkippedTasks { get; set; }
        public List<QuickTaskData> QuickTasks { get; set; }
        public List<ThreadData> Threads { get; set; }
        public List<DeviceData> Devices { get; set; } = new List<DeviceData>();

        public static Store Load(string path)
        {
            using (var document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                var seedNow = document.RootElement.GetProperty("now").GetDateTime();
                var now = DateTime.Now;
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                options.Converters.Add(new ShiftedDateTimeConverter(now.AddTicks(-(now.Ticks % TimeSpan.TicksPerMinute)) - seedNow));
                return document.RootElement.Deserialize<Store>(options);
            }
        }

        public int NextId<T>(IEnumerable<T> items, Func<T, int> id)
        {
            return items.Select(id).DefaultIfEmpty(0).Max() + 1;
        }

        public IEnumerable<RoundTaskData> AllRoundTasks()
        {
            return Plans.SelectMany(p => p.RoundLocations).SelectMany(l => l.Schedules).SelectMany(s => s.RoundTasks);
        }

        /// <summary>
        /// The threads a user takes part in, as a participant or through one of the user's teams.
        /// </summary>
        public IEnumerable<ThreadData> ThreadsOf(int userId)
        {
            var user = Users.First(u => u.Id == userId);
            return Threads.Where(t => t.UserIds.Contains(user.Id) || t.TeamIds.Intersect(user.TeamIds).Any());
        }

        public bool IsSkipped(RoundTaskData task)
        {
            return SkippedTasks.Any(s => s.RoundTaskId == task.Id);
        }
    }

    /// <summary>
    /// Reads seed times moved by a fixed amount, so that the seed's "now" is the minute the server starts.
    /// </summary>
    public class ShiftedDateTimeConverter : JsonConverter<DateTime>
    {
        private readonly TimeSpan _shift;

        public ShiftedDateTimeConverter(TimeSpan shift)
        {
            _shift = shift;
        }

        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return DateTime.SpecifyKind(reader.GetDateTime(), DateTimeKind.Unspecified) + _shift;
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value);
        }
    }

    /// <summary>
    /// The photo storage: uploads kept in memory under a generated name.
    /// </summary>
    public class FileStore
    {
        private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();

        public async Task<string> Add(IFormFile file)
        {
            var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
            using (var stream = new MemoryStream())
            {
                await file.CopyToAsync(stream);
                _files[name] = stream.ToArray();
            }
            return name;
        }

        public bool TryGet(string name, out byte[] file)
        {
            return _files.TryGetValue(name, out file);
        }

        public void Remove(string name)
        {
            _files.TryRemove(name, out _);
        }
    }
}
