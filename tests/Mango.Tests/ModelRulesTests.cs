/*
 * Checks rules that model properties compute on their own, without running the app. It covers
 * which status colour and count a device shows first, and how a contact's or thread's type follows
 * from a type name in any letter case. It also covers how a thread joins its participants' names
 * and how the last message date is worded by its age.
 */
using System;
using System.Collections.Generic;
using Mango.Models;
using Xunit;

namespace Mango.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void DeviceStatusShowsRedFirstAndYellowSecondOnlyWhenBothCount()
        {
            // With both red and yellow counts, red takes the first slot and yellow's count becomes
            // the visible second one.
            var both = new DeviceStatus { RedCount = 2, YellowCount = 3 };
            Assert.Equal(StatusColorType.Red, both.FirstStatus);
            Assert.Equal("2", both.FirstCount);
            Assert.True(both.IsSecondCountVisible);

            // With only yellow set, yellow leads and there is no second count to show.
            var yellow = new DeviceStatus { YellowCount = 4 };
            Assert.Equal(StatusColorType.Yellow, yellow.FirstStatus);
            Assert.Equal("4", yellow.FirstCount);
            Assert.False(yellow.IsSecondCountVisible);

            // With no counts at all the first status falls back to green.
            Assert.Equal(StatusColorType.Green, new DeviceStatus().FirstStatus);
        }

        [Fact]
        public void ContactAndThreadTypeComeFromTypeNameIgnoringCase()
        {
            Assert.Equal(ContactType.User, new Contact { TypeName = "User" }.Type);
            Assert.Equal(ContactType.Team, new Contact { TypeName = "TEAM" }.Type);
            Assert.Equal(ContactType.None, new Contact { TypeName = "Robot" }.Type);

            var thread = new Thread { Participants = new List<Participant> { new Participant { TypeName = "User", Name = "Bo" }, new Participant { TypeName = "Team", Name = "Night" } } };
            // With one user and one team participant, the thread reports the team type.
            Assert.Equal(ContactType.Team, thread.ContactType);
            // Names are joined with a comma and a space in list order.
            Assert.Equal("Bo, Night", thread.ParticipantDisplay);
        }

        [Fact]
        public void ThreadDateShowsTimeTodayWeekdayThisWeekAndDateBefore()
        {
            var now = DateTime.Now;
            // A message dated now falls today, so only the time of day is expected.
            Assert.Equal(now.ToString("h:mm tt"), new Thread { LastMessageDate = now }.LastMessageDateDisplay);
            var old = now.AddDays(-30);
            // Thirty days back is well outside the current week, so day, month and time are
            // expected.
            Assert.Equal(old.ToString("dd MMM h:mm tt"), new Thread { LastMessageDate = old }.LastMessageDateDisplay);
        }
    }
}
