/*
 * Drives a chat screen for a single message thread. OnPageLoadedAsync takes the Thread passed as
 * the view parameter, caches the logged-in user and loads the thread's messages. BuildMessageList
 * turns the raw messages into the bound list of date separators and message cells. Sending posts
 * either a new thread (when the thread's Id is 0) or a message to an existing one, then reloads.
 * HandleTimerEvent re-fetches messages and rebuilds only when the count has changed. Every path
 * that reads _thread expects OnPageLoadedAsync to have already set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Skyline.Forms;
using Xamarin.Forms;

namespace Mango.Views
{
    internal class ThreadMessagesViewModel : BaseAppPageViewModel
    {
        public FastObservableCollection<Participant> Participants { get; set; } = new FastObservableCollection<Participant>();
        /// <summary>
        /// Holds a mix of item types in display order: MessagesDateSeparatorViewModel,
        /// MessagesMineViewModel and MessagesOthersViewModel, followed by one trailing
        /// EmptyViewModel.
        /// </summary>
        public FastObservableCollection<object> MessageItems { get; set; } = new FastObservableCollection<object>();
        private string _message = null;
        private ICommand _sendMessageClickedCommand = null;

        public NullEventHandler ScrollToEndAfterLoaded;

        const string CONST_USER = "user";

        /// <summary>
        /// Raw server messages for the current thread. This field is never null, because every
        /// assignment falls back to an empty list. Its Count is the baseline that HandleTimerEvent
        /// compares against.
        /// </summary>
        List<ThreadMessage> _unformattedMessages = new List<ThreadMessage>();

        /// <summary>
        /// An Id of 0 means the thread has not yet been created on the server. Sending then creates
        /// it, and polling skips it until it has an Id.
        /// </summary>
        Thread _thread = null;
        LoggedInUser _user = null;

        public ThreadMessagesViewModel()
        {
            SelectedTabIndex = 0;
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public ICommand SendMessageClickedCommand
        {
            get
            {
                // The command is built once and cached. Message is cleared only after a successful
                // send, so the typed text stays in the box when the send fails.
                return _sendMessageClickedCommand ?? (_sendMessageClickedCommand = new ViewModelCommand(this, async () =>
                {
                    if (string.IsNullOrWhiteSpace(Message))
                        return;

                    try
                    {
                        //If the thread doesn't already exist, we create it first and then create our resulting message.

                        if (_thread.Id == 0)
                        {
                            #region Create Thread

                            // IsCreatedByUser, and each participant's IsUser flag, are true when
                            // TypeName equals "user", compared case-insensitively through ToLower.
                            ThreadInput newThread = new ThreadInput()
                            {
                                CreatedBy = _user.Id,
                                Message = Message,
                                IsCreatedByUser = _user.TypeName.ToLower() == CONST_USER
                            };

                            var chatParticipants = new List<ChatParticipant>();
                            foreach (var item in _thread.Participants)
                            {
                                chatParticipants.Add(new ChatParticipant()
                                {
                                    Id = item.Id,
                                    IsUser = item.TypeName.ToLower() == CONST_USER
                                });
                            }
                            newThread.Participants = chatParticipants;

                            int? newThreadId = await MessageServices.CreateThread(newThread);

                            if (newThreadId.HasValue)
                            {
                                //Ok, now that the thread is created, cache its id so polling can use it, and load its messages.

                                _thread.Id = newThreadId.Value;
                                Message = string.Empty;
                                await LoadMessageData();
                            }
                            else
                            {
                                //Tell the user we didn't send the message.

                                await AppNavigation.DisplayAlert(AppResources.ChatErrorTitle, AppResources.ChatErrorMessage, AppResources.Ok);
                            }
                            #endregion
                        }
                        else
                        {
                            // A "user" sender posts with no TeamId, and any other type posts with
                            // its own Id as TeamId. Because of the null-conditional, a null
                            // TypeName is treated as non-user and therefore gets a TeamId.
                            ThreadMessageInput newMessage = new ThreadMessageInput()
                            {
                                ThreadId = _thread.Id,
                                Body = Message,
                                TeamId = _user.TypeName?.ToLower() == CONST_USER ? null : (int?)_user.Id,
                            };

                            if (await MessageServices.CreateThreadMessage(newMessage))
                            {
                                Message = string.Empty;
                                await LoadMessageData();
                            }
                            else
                            {
                                await AppNavigation.DisplayAlert(AppResources.ChatErrorTitle, AppResources.ChatErrorMessage, AppResources.Ok);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log(ex, nameof(ThreadMessagesViewModel));

                        await AppNavigation.DisplayAlert(AppResources.ChatErrorTitle, AppResources.ChatErrorMessage, AppResources.Ok);
                    }
                }));
            }
        }

        public override async System.Threading.Tasks.Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            // The old cells are cleared first, so a previous thread's messages are not shown while
            // the new data loads.
            MessageItems.Clear();

            _user = await UserService.GetLoggedInUser();

            // If the parameter is not a Thread, _thread and Participants keep whatever they held
            // before.
            if (viewParameter != null && viewParameter is Thread)
            {
                _thread = viewParameter as Thread;

                Participants.Clear();
                Participants.AddItems(_thread.Participants);
                await LoadMessageData();
            }
        }

        public void StopTimer()
        {
            ThreadPollingTimer.Stop();
        }

        public void StartTimer()
        {
            //Start our polling timer
            ThreadPollingTimer.Start(this);
        }

        public async System.Threading.Tasks.Task HandleTimerEvent()
        {
            try
            {
                // Only positive Ids are polled, whereas LoadMessageData loads any nonzero Id.
                if (_thread.Id > 0)
                {
                    var items = await MessageServices.GetThreadMessages(_thread.Id);

                    // Only a change in the number of messages triggers a rebuild. An edit that
                    // keeps the count the same is not picked up by polling.
                    if (items.Count != _unformattedMessages.Count)
                    {
                        // The rebuild is posted to the main thread because it changes the UI-bound
                        // MessageItems collection. IsUpdatingData stays true while the rebuild
                        // runs.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            IsUpdatingData = true;

                            _unformattedMessages = items ?? new List<ThreadMessage>();
                            BuildMessageList();

                            IsUpdatingData = false;
                        });
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log(ex, nameof(ThreadMessagesViewModel));
            }
        }

        async System.Threading.Tasks.Task LoadMessageData()
        {
            if (_thread.Id != 0)
            {
                _unformattedMessages = await MessageServices.GetThreadMessages(_thread.Id) ?? new List<ThreadMessage>();

                BuildMessageList();
            }
        }

        void BuildMessageList()
        {
            MessageItems.Clear();

            List<object> newItems = new List<object>();

            //Convert our raw thread data into something we can use in my UI
            //Make sure the data is sorted by createdAt.  Sometimes the back end sends it out of order.
            var orderedMessages = _unformattedMessages.OrderBy(a => a.CreatedAt).ToList();

            // Starting at DateTime.MinValue makes the first message open a separator, unless that
            // message is dated on MinValue's own day.
            DateTime currentDateSeparator = DateTime.MinValue;

            // For messages on Monday at 9:00, Monday at 15:00 and Tuesday at 8:00, the list
            // becomes: separator, cell, cell, separator, cell. The Monday-to-Tuesday date change
            // is what triggers the second separator.
            foreach (var message in orderedMessages)
            {
                //If the last separator we made didn't fall on the same day, we need a new dividing date cell.
                if (currentDateSeparator.Date != message.CreatedAt.Date)
                {
                    string dateDisplay = null;

                    if (message.CreatedAt.Date == DateTime.Today)
                        dateDisplay = "Today";
                    else
                        dateDisplay = $"{message.CreatedAt.DayOfWeek}, {message.CreatedAt:MMMM d}";

                    newItems.Add(new MessagesDateSeparatorViewModel()
                    {
                        DateDisplay = dateDisplay,
                    });

                    // Only the Date part of this value is ever compared, so the time of day stored
                    // here has no effect.
                    currentDateSeparator = message.CreatedAt;
                }

                //Create our cell
                if (message.UserId == _user.Id)
                {
                    MessagesMineViewModel newMessage = new MessagesMineViewModel()
                    {
                        Body = message.Body,
                        TimeDisplay = message.CreatedAt.ToString("h:mm tt"),
                    };
                    newItems.Add(newMessage);
                }
                else
                {
                    //We need to display this message using the name of the person who sent it, as well as some aesthetic information to let them know if this person is a child 
                    //or a team member.  Find the person in our thread object: the team that matches the teamId, else the user that matches the userId
                    Participant participant = _thread.Participants.Where(x => x.TypeName.ToLower() == CONST_USER ? message.TeamId == null && x.Id == message.UserId : x.Id == message.TeamId).SingleOrDefault();

                    MessagesOthersViewModel newMessage = new MessagesOthersViewModel()
                    {
                        Body = message.Body,
                        TimeDisplay = message.CreatedAt.ToString("h:mm tt"),
                        Name = participant == null ? "" : participant.Name,
                        ContactType = participant == null ? ContactType.None : participant.TypeName.ToLower() == CONST_USER ? ContactType.User : ContactType.Team,
                    };
                    newItems.Add(newMessage);
                }
            }

            // The new items are added in one AddItems call after the earlier Clear, rather than
            // one Add per item.
            MessageItems.AddItems(newItems);

            MessageItems.Add(new EmptyViewModel());

            // Raised after every rebuild, including rebuilds triggered by polling, so the view can
            // scroll to the newest item.
            ScrollToEndAfterLoaded?.Invoke();
        }
    }
}
