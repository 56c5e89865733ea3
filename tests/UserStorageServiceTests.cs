/*
 * Runs every call through a real WCF channel to the host that Program.CreateHost builds, so each
 * case also checks that its arguments, ref counts and data contracts survive BasicHttpBinding. The
 * host and client are static and shared, while xUnit makes a new instance per test, which gives
 * each test its own tag. Ids, titles and users carry that tag, so rows left in the databases by
 * earlier tests or runs don't match the filters and counts. Most cases use the local area; the
 * space-limit case uses the remote one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Xunit;

namespace Telbeno.Lmo.UsaService.Tests
{
    /// <summary>
    /// Each test calls the host that Program makes over BasicHttpBinding, as a client does, and tags what it stores
    /// with a new id.
    /// </summary>
    public class UserStorageServiceTests
    {
        private static readonly ServiceHost Host = Open();
        /// <summary>
        /// Static initializers run in text order, so Host is already open when its base address is
        /// read here.
        /// </summary>
        private static readonly IUserStorageService Client = new ChannelFactory<IUserStorageService>(new BasicHttpBinding(), Host.BaseAddresses[0].ToString()).CreateChannel();
        private readonly string tag = Guid.NewGuid().ToString();
        /// <summary>
        /// Starts at -1, so an asserted count can only have come back from the service through the
        /// ref parameter.
        /// </summary>
        private int count = -1;

        private static ServiceHost Open()
        {
            var host = Program.CreateHost();
            host.Open();
            return host;
        }

        [Fact]
        public void StartServesTheContractAtTheConfiguredAddress()
        {
            // The endpoint was added with an empty relative address, so its Uri is exactly the
            // configured base address.
            Assert.Equal("http://localhost:8733/UserStorageAreaService", Host.Description.Endpoints[0].Address.Uri.ToString());
        }

        [Fact]
        public void UsersAreStoredOnceRenamedPagedFilteredAndDeletedInTheirArea()
        {
            // The second "a" hits INSERT OR IGNORE on an existing key and is dropped, leaving
            // three users.
            foreach (var name in new[] { "c", "a", "b", "a" })
            {
                Client.AddLmoUser(true, "u", new LmoUser { UserID = tag + name, UserName = tag + name });
            }
            Assert.Equal(1, Client.UpdateLmoUser(true, "u", new LmoUser { UserID = tag + "a", UserName = tag + "z" }));
            // Sorted by UserName, the names are tag+"b", tag+"c" and tag+"z" (the renamed "a").
            // Page 2 of size 2 skips two rows and leaves only that last one.
            Assert.Equal(tag + "a", Client.GetAllLmoUser(true, "u", 2, 2, ref count, tag).Single().UserID);
            Assert.Equal(3, count);
            // A page size of 0 asks for every row. The remote area holds no user with this tag, so
            // the result is empty.
            Assert.Empty(Client.GetAllLmoUser(false, "u", 0, 1, ref count, tag));
            Assert.Equal(1, Client.DeleteLmoUser(true, "u", new LmoUser { UserID = tag + "a" }));
        }

        [Fact]
        public void DocumentsAreStoredUpdatedListedLatestFirstTouchedAndDeleted()
        {
            var old = new LmoDocument { DocumentID = tag + "1", Title = tag, TouchPoint = new DateTime(2020, 1, 2, 3, 4, 5), IsShared = true };
            Client.AddLmoDocumentOrEmail(true, "u", new LmoDocument { DocumentID = tag + "2", Title = tag + "mail", TouchPoint = new DateTime(2021, 1, 1) });
            Assert.Equal(1, Client.AddLmoDocumentOrEmail(true, "u", old));
            old.Location = "/docs";
            Assert.Equal(1, Client.UpdateLmoDocumentOrEmail(true, "u", old));
            // Counts the user row stored plus the document row touched. The Add of the document
            // itself is not part of the sum.
            Assert.Equal(2, Client.TouchLmoDocumentOrEmail(true, "u", tag + "3", new LmoUser { UserID = tag }, new LmoDocument { Title = tag }));
            var stored = Client.GetAllLmoDocument(true, "u", 0, 1, ref count, tag);
            // TouchPoint DESC puts the touched document (now) ahead of 2021 and 2020.
            Assert.Equal(new[] { tag + "3", tag + "2", tag + "1" }, stored.Select(d => d.DocumentID));
            Assert.True(stored[2].IsShared && stored[2].Location == "/docs" && stored[2].TouchPoint == old.TouchPoint);
            Assert.Equal(1, Client.DeleteLmoDocumentOrEmail(true, "u", old));
        }

        /// <summary>
        /// PinID is tag plus title, and every pin sits on the document whose id is the bare tag.
        /// </summary>
        private LmoPinnedItem Pin(string title, int year) => new LmoPinnedItem { PinID = tag + title, Title = title, PinDocument = tag, PinDateTime = new DateTime(year, 1, 1) };

        [Fact]
        public void PinsKeepTheirUrlsAndAreListedLatestFirstPagedFilteredAndCounted()
        {
            var first = Pin("first", 2020);
            first.URL = new Uri("http://example.org/a?b=c#d");
            Client.PinItemForALmoDocument(true, tag, first);
            Client.PinItemForALmoDocument(true, tag, Pin("second", 2022));
            // One user row, one document row and one pin, all new, give 3.
            Assert.Equal(3, Client.PinItemForUserDocument(true, tag, Pin("third", 2021), new LmoUser { UserID = tag + "u" }, new LmoDocument { DocumentID = tag }));
            // PinDateTime DESC orders 2022, 2021, 2020, and the first page of two holds the first
            // two. A null filter becomes "%%", which matches every title.
            Assert.Equal(new[] { "second", "third" }, Client.GetAllPinnedItemsForALmoDocument(true, "u", tag, 2, 1, ref count, null).Select(p => p.Title));
            Assert.Equal(3, count);
            // SQLite's LIKE ignores ASCII case, so "FIR" matches "first". "third" was pinned by
            // tag+"u" and is outside this user's list.
            var stored = Client.GetMyPinnedItemsForAllLmoDocuments(true, tag, 0, 1, ref count, "FIR").Single();
            // The query and fragment come back intact because the Uri handler stores
            // OriginalString.
            Assert.True(stored.URL == first.URL && stored.PinDateTime == first.PinDateTime && stored.PinUser == tag);
            Assert.Equal(3, Client.GetPinCountForALmoDocument(true, "u", tag));
            Assert.Equal(1, Client.GetPinCountForAllLmoDocuments(true, tag + "u"));
        }

        [Fact]
        public void UnpinningRemovesByPinOlderThanADateDocumentAndUser()
        {
            foreach (var year in new[] { 2019, 2020, 2021 })
            {
                Client.PinItemForALmoDocument(true, tag, Pin(year.ToString(), year));
            }
            Client.PinItemForALmoDocument(true, tag + "u", Pin("other", 2018));
            // Only PinID is used by the delete, so the year of 1 in this item has no effect.
            Assert.Equal(1, Client.UnpinItemForALmoDocument(true, tag, Pin("2021", 1)));
            // Only the 2019 pin is older. The 2020 pin is dated exactly 2020-01-01, and the
            // comparison is strict.
            Assert.Equal(1, Client.DeleteAllPinsForUserOlderThanGivenDate(true, tag, new DateTime(2020, 1, 1)));
            Assert.Equal(1, Client.DeleteAllPinsForUser(true, tag + "u"));
            // Only the 2020 pin is left on the document by now.
            Assert.Equal(1, Client.UnpinAllForALmoDocument(true, tag, tag));
        }

        [Fact]
        public void APinHasOneNoteThatIsReplacedReadAndDeleted()
        {
            Client.AddLmoNoteForPinnedItem(true, tag, new LmoNote { PinID = tag, NoteBody = "old" });
            // The REPLACE conflict mode overwrites the first note under the same PinID, and the
            // statement reports one row.
            Assert.Equal(1, Client.AddLmoNoteForPinnedItem(true, tag, new LmoNote { PinID = tag, NoteBody = "new" }));
            var note = Client.GetLmoNoteForPinnedItem(true, "u", tag);
            Assert.True(note.NoteBody == "new" && note.UserID == tag);
            Assert.Equal(1, Client.DeleteLmoNoteForPinnedItem(true, tag, tag));
            // With no row left, First returns the default of LmoNote, which is null.
            Assert.Null(Client.GetLmoNoteForPinnedItem(true, tag, tag));
        }

        private LmoEvent Event(string text, string parent, int year) => new LmoEvent { EventID = tag + text, ParentEventID = parent, EventText = text, EventDateTime = new DateTime(year, 1, 1) };

        [Fact]
        public void EventsAreStoredOnTheirDocumentListedEarliestFirstAndLeftOutOfTheActiveOnesWhenDeleted()
        {
            Assert.Equal(3, Client.InsertEvents(true, tag, tag, new List<LmoEvent> { Event("b", tag + "a", 2021), Event("a", null, 2020), Event("c", tag + "b", 2019) }));
            var stored = Client.GetEvents(true, "u", tag, 0, 1, ref count, null);
            // Ascending EventDateTime: c (2019), a (2020), b (2021), whatever the insert order.
            Assert.Equal(new[] { "c", "a", "b" }, stored.Select(e => e.EventText));
            Assert.True(stored[1].EventDocument == tag && stored[1].EventUser == tag);
            // "a" is the only event without a parent, so it is the initial one.
            Assert.Equal(tag + "a", Client.GetInitEventForLmoDocument(true, "u", tag));
            stored[2].IsDeleted = true;
            Assert.Equal(1, Client.UpdateEvent(true, tag, stored[2]));
            Assert.Equal(new[] { "c", "a" }, Client.GetActiveEvents(true, "u", tag, 0, 1, ref count, null).Select(e => e.EventText));
            // GetEvents still includes the deleted "b". Page 2 of size 2 skips "c" and "a".
            Assert.Equal("b", Client.GetEvents(true, "u", tag, 2, 2, ref count, null).Single().EventText);
            Assert.Equal(3, count);
            Assert.Single(Client.GetEvents(true, "u", tag, 0, 1, ref count, "B"));
        }

        [Fact]
        public void EventsAreRemovedByIdListDocumentDateAndUser()
        {
            Client.InsertEvents(true, tag, tag, new List<LmoEvent> { Event("a", null, 2019), Event("b", null, 2020), Event("c", null, 2021), Event("d", null, 2022) });
            Client.InsertEvents(true, tag, tag + "2", new List<LmoEvent> { Event("e", null, 2019), Event("f", null, 2020) });
            Client.InsertEvents(true, tag + "u", tag + "2", new List<LmoEvent> { Event("g", null, 2018) });
            Assert.Equal(1, Client.DeleteEvent(true, tag, tag + "a"));
            Assert.Equal(2, Client.DeleteEvents(true, tag, new List<string> { tag + "b", tag + "c", tag + "x" }));
            // After a, b and c are gone, this user's events are d, e and f. Only e (2019) is
            // before 2020.
            Assert.Equal(1, Client.DeleteAllEventsForUserOlderThanGivenDate(true, tag, new DateTime(2020, 1, 1)));
            Assert.Equal(1, Client.DeleteAllEventsForDocument(true, tag, tag));
            Assert.Equal(1, Client.DeleteAllEventsForUser(true, tag));
            Assert.Equal(1, Client.DeleteAllEventsForUser(true, tag + "u"));
        }

        [Fact]
        public void WithALimitSetItIsApproachedFromNinetyPercentAndReachedAtTheUsageAndTheWarningFlagIsKept()
        {
            var usage = Client.GetCurrentLocalDbSpaceUsage(false, "u");
            Assert.True(usage > 0 && Client.GetFreeDiskSpaceAvailableForLocalDb(false, "u") > 0);
            // A limit of 0 turns the usage share into 0, so neither threshold can be met.
            Assert.Equal(1, Client.SetLocalDbSpaceUsageLimit(false, "u", 0));
            Assert.False(Client.IsLocalDbSizeApproachingMaxLimit(false, "u"));
            Client.SetLocalDbSpaceUsageLimit(false, "u", usage + 1);
            // The share is usage/(usage+1). It is at least 0.9 once the file is 9 bytes or more,
            // and always below 1.
            Assert.True(Client.IsLocalDbSizeApproachingMaxLimit(false, "u") && !Client.IsLocalDbSizeReachedMaxLimit(false, "u"));
            Client.SetLocalDbSpaceUsageLimit(false, "u", usage);
            Assert.True(Client.IsLocalDbSizeReachedMaxLimit(false, "u"));
            Client.SetLocalDbSizeLimitShowWarning(false, "u", false);
            // The stored false overrides the default of true, which applies only while no setting
            // row exists.
            Assert.False(Client.IsLocalDbSizeLimitShowWarningOn(false, "u"));
        }
    }
}
