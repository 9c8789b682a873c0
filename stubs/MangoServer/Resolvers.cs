// Stand-in for the API's resolvers: they answer the schema's fields from the in-memory store and work out every figure.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GraphQL;
using Microsoft.AspNetCore.Http;

namespace MangoServer
{
    #region Shapes the resolvers build

    public class Connection<T>
    {
        public List<Edge<T>> Edges { get; set; }
        public PageInfo PageInfo { get; set; }
        public int TotalCount { get; set; }

        /// <summary>
        /// One page of items: the cursor of an edge is its position in the whole list, "after" starts behind it.
        /// </summary>
        public static Connection<T> Page(List<T> items, int? first, string after)
        {
            var start = after == null ? 0 : int.Parse(after) + 1;
            var count = Math.Max(0, Math.Min(first ?? items.Count, items.Count - start));
            var edges = items.Skip(start).Take(count).Select((item, i) => new Edge<T> { Cursor = (start + i).ToString(), Node = item }).ToList();
            return new Connection<T>
            {
                Edges = edges,
                TotalCount = items.Count,
                PageInfo = new PageInfo
                {
                    HasNextPage = start + count < items.Count,
                    HasPreviousPage = start > 0,
                    StartCursor = edges.FirstOrDefault()?.Cursor,
                    EndCursor = edges.LastOrDefault()?.Cursor
                }
            };
        }
    }

    public class Edge<T>
    {
        public string Cursor { get; set; }
        public T Node { get; set; }
    }

    public class PageInfo
    {
        public bool HasNextPage { get; set; }
        public bool HasPreviousPage { get; set; }
        public string StartCursor { get; set; }
        public string EndCursor { get; set; }
    }

    public class TaskCount
    {
        public int Completed { get; set; }
        public int Skipped { get; set; }
        public int Total { get; set; }
    }

    public class QuickTaskInput
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public int? LocationId { get; set; }
        public string Due { get; set; }
        public List<IFormFile> Files { get; set; }
        public List<string> FilesToRemove { get; set; }
    }

    public class ThreadInput
    {
        public string Message { get; set; }
        public int? CreatedBy { get; set; }
        public bool? IsCreatedByUser { get; set; }
        public List<ChatParticipantInput> Participants { get; set; }
    }

    public class ChatParticipantInput
    {
        public int Id { get; set; }
        public bool IsUser { get; set; }
    }

    public class ThreadMessageInput
    {
        public int ThreadId { get; set; }
        public string Body { get; set; }
        public int? TeamId { get; set; }
    }

    #endregion

    #region Root fields

    [GraphQLMetadata("Query")]
    public class QueryResolvers
    {
        private readonly Store _store;

        public QueryResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("loggedInUser")]
        public UserData LoggedInUser(IResolveFieldContext context)
        {
            return _store.Users.First(u => u.Id == context.UserId());
        }

        /// <summary>
        /// The customers with the sites the signed-in user may choose; customers without such a site are left out.
        /// </summary>
        [GraphQLMetadata("customers")]
        public Connection<CustomerData> Customers(IResolveFieldContext context, int? first, string after)
        {
            lock (_store)
            {
                var siteIds = _store.Users.First(u => u.Id == context.UserId()).SiteIds;
                var customers = _store.Customers.OrderBy(c => c.Id)
                    .Select(c => new CustomerData { Id = c.Id, Name = c.Name, Sites = c.Sites.Where(s => siteIds.Contains(s.Id)).ToList() })
                    .Where(c => c.Sites.Count > 0).ToList();
                return Connection<CustomerData>.Page(customers, first, after);
            }
        }

        [GraphQLMetadata("siteLocations")]
        public List<LocationData> SiteLocations(int siteId)
        {
            return _store.Locations.Where(l => l.SiteId == siteId).ToList();
        }

        [GraphQLMetadata("dispensers")]
        public List<DispenserData> Dispensers(int siteId)
        {
            var locationIds = SiteLocations(siteId).Select(l => l.Id).ToList();
            return _store.Dispensers.Where(d => locationIds.Contains(d.LocationId)).ToList();
        }

        [GraphQLMetadata("plans")]
        public List<PlanData> Plans(int siteId)
        {
            return _store.Plans.Where(p => p.SiteId == siteId).ToList();
        }

        [GraphQLMetadata("skippedTasks")]
        public List<SkippedTaskData> SkippedTasks(int siteId, bool? isDiscarded)
        {
            lock (_store)
            {
                var roundIds = Plans(siteId).Select(p => p.Id).ToList();
                return _store.SkippedTasks
                    .Where(s => roundIds.Contains(s.RoundId) && (isDiscarded == null || s.IsDiscarded == isDiscarded))
                    .OrderByDescending(s => s.SkippedAt)
                    .ToList();
            }
        }

        [GraphQLMetadata("quickTasks")]
        public Connection<QuickTaskData> QuickTasks(int siteId, int? first, string after, bool? isAsc, bool? onlyFinished, List<string> orderBy)
        {
            lock (_store)
            {
                var tasks = _store.QuickTasks.Where(q => q.SiteId == siteId && (q.CompletedAt != null) == (onlyFinished ?? false));
                IOrderedEnumerable<QuickTaskData> ordered = null;
                foreach (var field in orderBy ?? new List<string> { "id" })
                {
                    var property = typeof(QuickTaskData).GetProperty(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    Func<QuickTaskData, object> key = q => property.GetValue(q);
                    ordered = ordered == null
                        ? (isAsc ?? true ? tasks.OrderBy(key) : tasks.OrderByDescending(key))
                        : (isAsc ?? true ? ordered.ThenBy(key) : ordered.ThenByDescending(key));
                }
                return Connection<QuickTaskData>.Page(ordered.ToList(), first, after);
            }
        }

        [GraphQLMetadata("dashboard")]
        public object Dashboard(int siteId)
        {
            lock (_store)
            {
                var plans = Plans(siteId);
                var tasks = plans.SelectMany(p => p.RoundLocations).SelectMany(l => l.Schedules).SelectMany(s => s.RoundTasks).ToList();
                var locations = SiteLocations(siteId);
                var dispensers = Dispensers(siteId);
                var devices = new[] { "ToiletPaper", "Skincare", "HandTowel", "Bin" }
                    .Select(category => new
                    {
                        Device = category,
                        YellowCount = dispensers.Count(d => d.Category == category && d.Status == "Yellow"),
                        RedCount = dispensers.Count(d => d.Category == category && d.Status == "Red")
                    })
                    .ToList();
                devices.Add(new
                {
                    Device = "People",
                    YellowCount = locations.Count(l => l.HasPeopleCounter == true && l.PeopleCountStatus == "Yellow"),
                    RedCount = locations.Count(l => l.HasPeopleCounter == true && l.PeopleCountStatus == "Red")
                });
                devices.Add(new
                {
                    Device = "Feedback",
                    YellowCount = locations.Count(l => l.VisitorFeedbackStatus == "Yellow"),
                    RedCount = locations.Count(l => l.VisitorFeedbackStatus == "Red")
                });
                return new
                {
                    Plans = new
                    {
                        NumberOfPlans = plans.Count,
                        PlansCompleted = plans.Count(p => p.CompletedAt != null),
                        PlansStarted = plans.Count(p => p.StartedAt != null && p.CompletedAt == null),
                        SkippedTasks = tasks.Count(t => t.CompletedAt == null && _store.IsSkipped(t)),
                        TasksCompleted = tasks.Count(t => t.CompletedAt != null),
                        TotalNumberOfTasks = tasks.Count
                    },
                    SkippedTasks = new { SkippedTasks = SkippedTasks(siteId, false).Count },
                    QuickTasks = new { RemainingTasks = _store.QuickTasks.Count(q => q.SiteId == siteId && q.CompletedAt == null) },
                    Devices = devices
                };
            }
        }

        [GraphQLMetadata("contacts")]
        public List<object> Contacts()
        {
            return _store.Users.OrderBy(u => u.Name).Cast<object>()
                .Concat(_store.Teams.OrderBy(t => t.Name))
                .ToList();
        }

        [GraphQLMetadata("threads")]
        public List<ThreadData> Threads(IResolveFieldContext context)
        {
            lock (_store)
            {
                return _store.ThreadsOf(context.UserId()).OrderByDescending(t => t.Messages.Max(m => m.CreatedAt)).ToList();
            }
        }

        [GraphQLMetadata("threadMessages")]
        public List<MessageData> ThreadMessages(IResolveFieldContext context, int threadId)
        {
            lock (_store)
            {
                var thread = _store.ThreadsOf(context.UserId()).FirstOrDefault(t => t.Id == threadId);
                if (thread == null)
                {
                    throw new ExecutionError($"No thread {threadId} for this user.");
                }
                return thread.Messages.OrderBy(m => m.CreatedAt).ToList();
            }
        }
    }

    [GraphQLMetadata("Mutation")]
    public class MutationResolvers
    {
        private readonly Store _store;
        private readonly FileStore _files;

        public MutationResolvers(Store store, FileStore files)
        {
            _store = store;
            _files = files;
        }

        [GraphQLMetadata("quickTaskCreate")]
        public async Task<QuickTaskData> QuickTaskCreate(int siteId, QuickTaskInput quickTaskInput)
        {
            var task = new QuickTaskData { SiteId = siteId, CreatedAt = DateTime.Now };
            lock (_store)
            {
                task.Id = _store.NextId(_store.QuickTasks, q => q.Id);
                _store.QuickTasks.Add(task);
            }
            return await Save(task, quickTaskInput);
        }

        [GraphQLMetadata("quickTaskEdit")]
        public async Task<QuickTaskData> QuickTaskEdit(int id, QuickTaskInput quickTaskInput)
        {
            var task = _store.QuickTasks.FirstOrDefault(q => q.Id == id) ?? throw new ExecutionError($"No quick task {id}.");
            return await Save(task, quickTaskInput);
        }

        private async Task<QuickTaskData> Save(QuickTaskData task, QuickTaskInput input)
        {
            var added = new List<string>();
            foreach (var file in (input.Files ?? new List<IFormFile>()).Where(f => f != null))
            {
                added.Add(await _files.Add(file));
            }
            lock (_store)
            {
                task.Name = input.Name;
                task.Description = input.Description;
                task.Category = input.Category;
                task.LocationId = input.LocationId ?? task.LocationId;
                // A due time without offset is the phone's local time; one with an offset is turned into local time.
                task.Due = input.Due == null ? (DateTime?)null : DateTime.Parse(input.Due, CultureInfo.InvariantCulture);
                foreach (var name in input.FilesToRemove ?? new List<string>())
                {
                    task.Files.RemoveAll(f => f.Name == name);
                    _files.Remove(name);
                }
                foreach (var name in added)
                {
                    task.Files.Add(new FileData { Id = _store.NextId(_store.QuickTasks.SelectMany(q => q.Files), f => f.Id), Name = name, QuickTaskId = task.Id });
                }
            }
            return task;
        }

        [GraphQLMetadata("quickTaskDelete")]
        public bool QuickTaskDelete(int id)
        {
            lock (_store)
            {
                var task = _store.QuickTasks.FirstOrDefault(q => q.Id == id);
                if (task == null)
                {
                    return false;
                }
                task.Files.ForEach(f => _files.Remove(f.Name));
                return _store.QuickTasks.Remove(task);
            }
        }

        [GraphQLMetadata("deviceRegister")]
        public bool DeviceRegister(IResolveFieldContext context, DeviceData deviceInformation)
        {
            lock (_store)
            {
                deviceInformation.UserId = context.UserId();
                _store.Devices.RemoveAll(d => d.DeviceToken == deviceInformation.DeviceToken && d.Name == deviceInformation.Name);
                _store.Devices.Add(deviceInformation);
                return true;
            }
        }

        [GraphQLMetadata("threadCreate")]
        public int ThreadCreate(IResolveFieldContext context, ThreadInput threadInput)
        {
            var me = context.UserId();
            lock (_store)
            {
                var participants = threadInput.Participants ?? new List<ChatParticipantInput>();
                var thread = new ThreadData
                {
                    Id = _store.NextId(_store.Threads, t => t.Id),
                    UserIds = participants.Where(p => p.IsUser).Select(p => p.Id).Append(me).Distinct().ToList(),
                    TeamIds = participants.Where(p => !p.IsUser).Select(p => p.Id).Distinct().ToList()
                };
                thread.Messages.Add(new MessageData
                {
                    Id = _store.NextId(_store.Threads.SelectMany(t => t.Messages), m => m.Id),
                    ThreadId = thread.Id,
                    Body = threadInput.Message,
                    UserId = me,
                    TeamId = threadInput.IsCreatedByUser == false ? threadInput.CreatedBy : null,
                    CreatedAt = DateTime.Now
                });
                _store.Threads.Add(thread);
                return thread.Id;
            }
        }

        [GraphQLMetadata("threadMessageCreate")]
        public MessageData ThreadMessageCreate(IResolveFieldContext context, ThreadMessageInput threadMessageInput)
        {
            lock (_store)
            {
                var thread = _store.ThreadsOf(context.UserId()).FirstOrDefault(t => t.Id == threadMessageInput.ThreadId)
                    ?? throw new ExecutionError($"No thread {threadMessageInput.ThreadId} for this user.");
                var message = new MessageData
                {
                    Id = _store.NextId(_store.Threads.SelectMany(t => t.Messages), m => m.Id),
                    ThreadId = thread.Id,
                    Body = threadMessageInput.Body,
                    UserId = context.UserId(),
                    TeamId = threadMessageInput.TeamId,
                    CreatedAt = DateTime.Now
                };
                thread.Messages.Add(message);
                return message;
            }
        }
    }

    #endregion

    #region Fields worked out from the data

    public class LocationResolvers
    {
        private readonly Store _store;

        public LocationResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("isRoot")]
        public bool IsRoot([FromSource] LocationData location)
        {
            return location.ParentId == null;
        }

        [GraphQLMetadata("ChildIds")]
        public List<int> ChildIds([FromSource] LocationData location)
        {
            return _store.Locations.Where(l => l.ParentId == location.Id).Select(l => l.Id).ToList();
        }

        [GraphQLMetadata("locationState")]
        public LocationData LocationState([FromSource] LocationData location)
        {
            return location;
        }
    }

    public class PlanResolvers
    {
        private readonly Store _store;

        public PlanResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("teamName")]
        public string TeamName([FromSource] PlanData plan)
        {
            return _store.Teams.FirstOrDefault(t => t.Id == plan.TeamId)?.Name;
        }

        [GraphQLMetadata("taskCount")]
        public TaskCount TaskCount([FromSource] PlanData plan)
        {
            return Count(_store, plan.RoundLocations.SelectMany(l => l.Schedules));
        }

        [GraphQLMetadata("roundSchedules")]
        public List<RoundScheduleData> RoundSchedules([FromSource] PlanData plan)
        {
            return plan.RoundLocations.SelectMany(l => l.Schedules).ToList();
        }

        [GraphQLMetadata("deviceStatus")]
        public object DeviceStatus([FromSource] PlanData plan)
        {
            var locationIds = plan.RoundLocations.Select(l => l.LocationId).ToList();
            var dispensers = _store.Dispensers.Where(d => locationIds.Contains(d.LocationId)).ToList();
            var locations = _store.Locations.Where(l => locationIds.Contains(l.Id)).ToList();
            Func<string, int> count = status => dispensers.Count(d => d.Status == status)
                + locations.Count(l => l.HasPeopleCounter == true && l.PeopleCountStatus == status)
                + locations.Count(l => l.VisitorFeedbackStatus == status);
            return new { UrgencyHighCount = count("Red"), UrgencyMediumCount = count("Yellow") };
        }

        public static TaskCount Count(Store store, IEnumerable<RoundScheduleData> schedules)
        {
            var tasks = schedules.SelectMany(s => s.RoundTasks).ToList();
            return new TaskCount
            {
                Total = tasks.Count,
                Completed = tasks.Count(t => t.CompletedAt != null),
                Skipped = tasks.Count(t => t.CompletedAt == null && store.IsSkipped(t))
            };
        }
    }

    public class RoundLocationResolvers
    {
        private readonly Store _store;

        public RoundLocationResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("name")]
        public string Name([FromSource] RoundLocationData roundLocation)
        {
            return Location(roundLocation)?.Name;
        }

        [GraphQLMetadata("location")]
        public LocationData Location([FromSource] RoundLocationData roundLocation)
        {
            return _store.Locations.FirstOrDefault(l => l.Id == roundLocation.LocationId);
        }

        [GraphQLMetadata("taskCount")]
        public TaskCount TaskCount([FromSource] RoundLocationData roundLocation)
        {
            return PlanResolvers.Count(_store, roundLocation.Schedules);
        }
    }

    public class RoundScheduleResolvers
    {
        private readonly Store _store;

        public RoundScheduleResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("startTime")]
        public string StartTime([FromSource] RoundScheduleData schedule)
        {
            return schedule.StartTime.ToString("HH:mm:ss");
        }

        [GraphQLMetadata("endTime")]
        public string EndTime([FromSource] RoundScheduleData schedule)
        {
            return schedule.EndTime.ToString("HH:mm:ss");
        }

        [GraphQLMetadata("skippedTasks")]
        public List<SkippedTaskData> SkippedTasks([FromSource] RoundScheduleData schedule)
        {
            return _store.SkippedTasks.Where(s => s.RoundScheduleId == schedule.Id).ToList();
        }

        [GraphQLMetadata("completedSchedules")]
        public List<object> CompletedSchedules([FromSource] RoundScheduleData schedule)
        {
            var done = schedule.RoundTasks.All(t => t.CompletedAt != null || _store.IsSkipped(t));
            var last = schedule.RoundTasks.Max(t => t.CompletedAt);
            return done && last != null ? new List<object> { new { CompletedAt = last } } : new List<object>();
        }
    }

    public class RoundTaskResolvers
    {
        private readonly Store _store;

        public RoundTaskResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("skippedTask")]
        public SkippedTaskData SkippedTask([FromSource] RoundTaskData task)
        {
            return _store.SkippedTasks.FirstOrDefault(s => s.RoundTaskId == task.Id);
        }
    }

    public class SkippedTaskResolvers
    {
        private readonly Store _store;

        public SkippedTaskResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("roundTask")]
        public RoundTaskData RoundTask([FromSource] SkippedTaskData skipped)
        {
            return _store.AllRoundTasks().FirstOrDefault(t => t.Id == skipped.RoundTaskId);
        }

        [GraphQLMetadata("roundLocation")]
        public RoundLocationData RoundLocation([FromSource] SkippedTaskData skipped)
        {
            return _store.Plans.SelectMany(p => p.RoundLocations).FirstOrDefault(l => l.Id == skipped.RoundLocationId);
        }
    }

    public class QuickTaskResolvers
    {
        private readonly Store _store;

        public QuickTaskResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("location")]
        public LocationData Location([FromSource] QuickTaskData task)
        {
            return _store.Locations.FirstOrDefault(l => l.Id == task.LocationId);
        }
    }

    public class ThreadResolvers
    {
        private readonly Store _store;

        public ThreadResolvers(Store store)
        {
            _store = store;
        }

        [GraphQLMetadata("lastMessage")]
        public string LastMessage([FromSource] ThreadData thread)
        {
            lock (_store)
            {
                return thread.Messages.OrderBy(m => m.CreatedAt).LastOrDefault()?.Body;
            }
        }

        [GraphQLMetadata("lastMessageDate")]
        public DateTime? LastMessageDate([FromSource] ThreadData thread)
        {
            lock (_store)
            {
                return thread.Messages.Max(m => (DateTime?)m.CreatedAt);
            }
        }

        [GraphQLMetadata("participants")]
        public List<object> Participants(IResolveFieldContext context, [FromSource] ThreadData thread)
        {
            var me = context.UserId();
            return _store.Users.Where(u => u.Id != me && thread.UserIds.Contains(u.Id)).Cast<object>()
                .Concat(_store.Teams.Where(t => thread.TeamIds.Contains(t.Id)))
                .ToList();
        }
    }

    public static class ContextExtensions
    {
        /// <summary>
        /// The signed-in user whose bearer token came with the request.
        /// </summary>
        public static int UserId(this IResolveFieldContext context)
        {
            return int.Parse(context.User.FindFirst("sub").Value);
        }
    }

    #endregion
}
