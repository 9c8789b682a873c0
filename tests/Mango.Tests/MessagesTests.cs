using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Mango.Models;
using Mango.Resx;
using Mango.Views;
using Xunit;

namespace Mango.Tests
{
    public class MessagesTests : AppTest
    {
        [Fact]
        public async Task ConversationsListTheUsersThreadsNewestFirst()
        {
            await SignInToSiteAsync();
            // The message is posted to thread 1 before the list opens, which makes that thread the
            // newest.
            await PostAsAsync("erik", 1, "Are you in today?");

            await OpenConversationsAsync();
            var threads = (await Phone.ItemsAsync()).Cast<Thread>().ToList();

            // The display leaves out the signed-in user, and threads come newest first by their
            // latest message.
            Assert.Equal(new[] { "Erik Lund", "Sara Nilsson, Cleaning Team North", "Maria Berg, Johan Ek", "Johan Ek" }, threads.Select(t => t.ParticipantDisplay));
            Assert.Equal(new[] { "Are you in today?", "Remember the deep clean of Restroom 1A tonight.", "OK for me.", "Yes, from 7 every weekday." }, threads.Select(t => t.LastMessage));
            // IsOld differs between the thread just posted to and the oldest seeded one.
            Assert.False(threads.First().IsOld);
            Assert.True(threads.Last().IsOld);
        }

        [Fact]
        public async Task AThreadShowsItsMessagesByDayWithSenders()
        {
            await SignInToSiteAsync();
            // Row 0 is expected to be thread 1, the thread with the erik user.
            await OpenThreadAsync(0);

            // The expected lines are built from the server's own copy of thread 1, read as anna
            // (user 1), so the day separators follow whatever dates the server holds.
            var messages = (await AskAsAsync("anna", "query($id: Int!) { threadMessages(threadId: $id) { body userId createdAt } }", new { id = 1 }))
                .GetProperty("threadMessages").EnumerateArray()
                .Select(m => (Body: m.GetProperty("body").GetString(), Mine: m.GetProperty("userId").GetInt32() == 1, At: m.GetProperty("createdAt").GetDateTime()))
                .OrderBy(m => m.At).ToList();
            var expected = new List<string>();
            for (var i = 0; i < messages.Count; i++)
            {
                var day = messages[i].At.Date;
                // A separator comes before the first message of each new day: "Today" for today,
                // otherwise the weekday, then month name and day number in the current culture.
                if (i == 0 || messages[i - 1].At.Date != day)
                    expected.Add(day == DateTime.Today ? "Today" : $"{day.DayOfWeek}, {day:MMMM d}");
                // userId 1 marks the signed-in user's own lines as "me"; every other line in this
                // thread is expected from the erik user.
                expected.Add((messages[i].Mine ? "me: " : "Erik Lund: ") + messages[i].Body);
            }

            Assert.Equal(5, messages.Count);
            // With five messages, eight or more lines means at least three separators, so the
            // grouping by day is really exercised.
            Assert.True(expected.Count >= 8, "messages of several days, each day under its separator");
            Assert.Equal(expected, await MessageLinesAsync());

            // Sara (user 5) and Cleaning Team North (team 5) share an id: each message still names its own sender.
            await OpenThreadAsync(1);
            // OfType keeps only other people's rows, dropping separators and the user's own
            // messages.
            Assert.Equal(new[] { "Sara Nilsson", "Cleaning Team North", "Sara Nilsson" }, (await Phone.ItemsAsync()).OfType<MessagesOthersViewModel>().Select(m => m.Name));
        }

        [Fact]
        public async Task SendingAMessageAddsItToTheThread()
        {
            await SignInToSiteAsync();
            await OpenThreadAsync(0);

            await Phone.TypeAsync("Message", "On my way to Building B");
            await Phone.TapAsync("SendMessageClicked");
            // The send counts as done when the last own message shows the text; the entry box must
            // then be empty again.
            await Phone.WaitUntilAsync(() => Phone.ListItems.OfType<MessagesMineViewModel>().LastOrDefault()?.Body == "On my way to Building B");
            Assert.Equal("", await Phone.ValueAsync("Message"));

            await OpenConversationsAsync();
            // Back on the list, row 0 now carries the sent text as its last message.
            Assert.Equal("On my way to Building B", (await Phone.ItemsAsync()).Cast<Thread>().First().LastMessage);
        }

        [Fact]
        public async Task StartingAChatCreatesTheThreadWithItsFirstMessage()
        {
            await SignInToSiteAsync();
            await OpenConversationsAsync();
            await Phone.TapAsync("ContactsClicked");
            await WaitForPageAsync<ContactsView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 7);
            await Phone.TapAsync("PullToRefresh");
            await Phone.WaitUntilAsync(() => !(bool)Phone.Value("IsRefreshing"));
            // Seven contacts load, and the pull to refresh must still leave exactly seven.
            Assert.Equal(7, (await Phone.ItemsAsync()).Count);

            // Rows 1 and 3 are chosen, while row 6 is tapped twice and ends up out of the chat.
            // That leaves two contacts who join the signed-in user: three participants in all.
            foreach (var index in new[] { 1, 3, 6, 6 })
                await Phone.TapItemAsync("ContactClicked", index);
            await Phone.TapAsync("StartChatClicked");
            await WaitForPageAsync<ThreadMessagesView>();
            Assert.Equal(new[] { "Anna Andersson", "Erik Lund", "Maria Berg" }, (await Phone.ItemsAsync()).OfType<Participant>().Select(p => p.Name));

            await Phone.TypeAsync("Message", "Meeting at 3 in the gym");
            await Phone.TapAsync("SendMessageClicked");
            await Phone.WaitUntilAsync(() => Phone.ListItems.OfType<MessagesMineViewModel>().Any());
            // A new thread's first message sits under a single "Today" separator.
            Assert.Equal(new[] { "Today", "me: Meeting at 3 in the gym" }, await MessageLinesAsync());
            Assert.Equal("", await Phone.ValueAsync("Message"));

            await OpenConversationsAsync();
            var thread = (await Phone.ItemsAsync()).Cast<Thread>().First();
            // The new thread heads the list, its display naming only the two other participants.
            Assert.Equal(("Erik Lund, Maria Berg", "Meeting at 3 in the gym"), (thread.ParticipantDisplay, thread.LastMessage));

            await Phone.TapAsync("ContactsClicked");
            await WaitForPageAsync<ContactsView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 7);
            await Phone.TapAsync("StartChatClicked");
            // Back on Contacts with no contact tapped, starting a chat is refused with the error
            // alert.
            Assert.Equal(AppResources.StartChatErrorMessage, (await WaitForAlertAsync()).Message);
        }

        [Fact]
        public async Task OthersMessagesArriveThroughPolling()
        {
            await SignInToSiteAsync();
            await OpenConversationsAsync();

            await PostAsAsync("maria", 2, "Can someone swap Friday with me?");
            // The app is not asked to reload here, so the list learns of the new message only by
            // polling, hence the long wait.
            await Phone.WaitUntilAsync(() => (Phone.ListItems.FirstOrDefault() as Thread)?.LastMessage == "Can someone swap Friday with me?", 30000);

            await Phone.TapItemAsync("ConversationClicked", 0);
            await WaitForPageAsync<ThreadMessagesView>();
            await PostAsAsync("johan", 2, "I can take it.");
            // A message posted to the open thread must reach the thread page by polling as well.
            await Phone.WaitUntilAsync(() => Phone.ListItems.OfType<MessagesOthersViewModel>().LastOrDefault()?.Body == "I can take it.", 20000);
            // The new row names its actual sender, not another participant of the thread.
            Assert.Equal("Johan Ek", (await Phone.ItemsAsync()).OfType<MessagesOthersViewModel>().Last().Name);
        }

        [Fact]
        public async Task NoContactEmptyMessageAndFailedSendAreRefused()
        {
            await SignInToSiteAsync();
            await OpenConversationsAsync();
            await Phone.TapAsync("ContactsClicked");
            await WaitForPageAsync<ContactsView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 7);

            await Phone.TapAsync("StartChatClicked");
            // With no contact chosen, the error alert shows; after OK the app stays on Contacts.
            Assert.Equal(AppResources.StartChatErrorMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            Assert.IsType<ContactsView>(Phone.Page);

            await Phone.TapItemAsync("ContactClicked", 1);
            await Phone.TapAsync("StartChatClicked");
            await WaitForPageAsync<ThreadMessagesView>();
            await Phone.TypeAsync("Message", "   ");
            await Phone.TapAsync("SendMessageClicked");
            // A message of only spaces must raise no alert and add no line; waiting for idle first
            // gives any send the chance to show.
            await Phone.WaitIdleAsync();
            Assert.Empty(Phone.Alerts);
            Assert.Empty(await MessageLinesAsync());

            // With the server stopped, the send fails and the chat error alert must show its own
            // title and message.
            StopServer();
            await Phone.TypeAsync("Message", "Hello?");
            await Phone.TapAsync("SendMessageClicked");
            var alert = await WaitForAlertAsync();
            Assert.Equal((AppResources.ChatErrorTitle, AppResources.ChatErrorMessage), (alert.Title, alert.Message));
        }

        async Task OpenConversationsAsync()
        {
            await Phone.TapAsync("ConversationsClicked");
            await WaitForPageAsync<ConversationsView>();
            // The list fills after the page appears, so this waits for at least one row.
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
        }

        async Task OpenThreadAsync(int index)
        {
            await OpenConversationsAsync();
            await Phone.TapItemAsync("ConversationClicked", index);
            await WaitForPageAsync<ThreadMessagesView>();
            // The helper takes an EmptyViewModel row in the list as the sign that the thread has
            // loaded.
            await Phone.WaitUntilAsync(() => Phone.ListItems.OfType<EmptyViewModel>().Any());
        }

        // The thread's list as text: separators, "me: body" and "sender: body".
        async Task<List<string>> MessageLinesAsync()
        {
            // Rows of other types, such as the EmptyViewModel row or participant rows, map to null
            // and are dropped.
            return (await Phone.ItemsAsync()).Select(item => item switch
            {
                MessagesDateSeparatorViewModel separator => separator.DateDisplay,
                MessagesMineViewModel mine => "me: " + mine.Body,
                MessagesOthersViewModel others => others.Name + ": " + others.Body,
                _ => null
            }).Where(line => line != null).ToList();
        }

        Task PostAsAsync(string username, int threadId, string body)
        {
            // The reply holds only the new message's id, which is not used.
            return AskAsAsync(username, "mutation($m: ThreadMessageInput!) { threadMessageCreate(threadMessageInput: $m) { id } }", new { m = new { threadId, body } });
        }

        // Another seeded user signs in through the provider (login_hint), then asks the API; returns data.
        static async Task<JsonElement> AskAsAsync(string username, string query, object variables)
        {
            // Redirects are not followed, so the authorize response's Location header, which
            // carries the code, can be read.
            using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            const string redirect = "mangomobileapp://callback/";
            // Two 32-digit hex GUIDs give a 64-character verifier, inside PKCE's 43 to 128
            // character range.
            var verifier = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            // The S256 challenge is the SHA-256 of the verifier in base64url without padding: "="
            // trimmed, "+" to "-", "/" to "_".
            var challenge = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // login_hint selects which seeded user the provider signs in.
            var authorize = await client.GetAsync($"{Server}/connect/authorize?response_type=code&client_id=YOUR_CLIENT_ID&redirect_uri={Uri.EscapeDataString(redirect)}"
                + $"&code_challenge={challenge}&code_challenge_method=S256&login_hint={username}");
            // The code is the code query parameter of the redirect's Location, up to the next "&".
            var code = Regex.Match(authorize.Headers.Location.OriginalString, "code=([^&]+)").Groups[1].Value;
            // The exchange must repeat the same redirect_uri and send the verifier whose hash went
            // out as the challenge.
            var token = await client.PostAsync(Server + "/connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["client_id"] = "YOUR_CLIENT_ID", ["redirect_uri"] = redirect, ["code"] = code, ["code_verifier"] = verifier
            }));
            var accessToken = JsonDocument.Parse(await token.Content.ReadAsStringAsync()).RootElement.GetProperty("access_token").GetString();
            var request = new HttpRequestMessage(HttpMethod.Post, Server + "/graphql") { Content = new StringContent(JsonSerializer.Serialize(new { query, variables }), Encoding.UTF8, "application/json") };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var reply = JsonDocument.Parse(await (await client.SendAsync(request)).Content.ReadAsStringAsync()).RootElement;
            // Any GraphQL errors fail the test, with the errors' JSON as the message.
            Assert.False(reply.TryGetProperty("errors", out var errors), errors.ToString());
            // Clone gives an element that stays valid independent of the parsed document's
            // lifetime.
            return reply.GetProperty("data").Clone();
        }
    }
}
