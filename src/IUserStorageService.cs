/*
 * Declares the WCF service contract for a per-user storage area: pinned items and their notes,
 * users, documents or emails, an event log per document, and the space limits of a local database.
 * Every operation takes the localUsa flag and the caller's userId first, so an implementation
 * receives both on each call instead of holding them between calls. The list queries share one
 * paging shape of pageSize, pageNum, a ref int count and a filter string. They return the data
 * contract types declared alongside this interface.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Telbeno.Lmo.UsaService
{
    /// <summary>
    /// This Namespace qualifies the contract's messages on the wire. The data contracts use the
    /// same string, and changing either one changes the names that existing clients were generated
    /// against.
    /// </summary>
    [ServiceContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public interface IUserStorageService
    {
        
        /// <summary>
        /// With ref int count, WCF sends the caller's value in and returns whatever the service
        /// leaves in it as part of the reply. A client must therefore pass a variable and read it
        /// after the call; this holds for each paged query below.
        /// </summary>
        [OperationContract]
        List<LmoPinnedItem> GetAllPinnedItemsForALmoDocument(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter);
        [OperationContract]
        List<LmoPinnedItem> GetMyPinnedItemsForAllLmoDocuments(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter);
        [OperationContract]
        int PinItemForALmoDocument(bool localUsa, string userId, LmoPinnedItem item);
        /// <summary>
        /// Unlike PinItemForALmoDocument, this operation also carries the user and document records
        /// along with the pin, so one call hands all three to the service.
        /// </summary>
        [OperationContract]
        int PinItemForUserDocument(bool localUsa, string userId, LmoPinnedItem item, LmoUser lmoUser, LmoDocument lmoDocument);
        [OperationContract]
        int AddLmoUser(bool localUsa, string userId, LmoUser user);
        [OperationContract]
        int UpdateLmoUser(bool localUsa, string userId, LmoUser user);
        [OperationContract]
        int DeleteLmoUser(bool localUsa, string userId, LmoUser user);

        [OperationContract]
        int AddLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc);
        [OperationContract]
        int UpdateLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc);
        [OperationContract]
        int DeleteLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc);
        
        [OperationContract]
        int UnpinItemForALmoDocument(bool localUsa, string userId, LmoPinnedItem item);
        [OperationContract]
        int UnpinAllForALmoDocument(bool localUsa, string userId, string documentId);
        [OperationContract]
        int DeleteAllPinsForUser(bool localUsa, string userId);
        [OperationContract]
        int DeleteAllPinsForUserOlderThanGivenDate(bool localUsa, string userId, DateTime givenDate);
        [OperationContract]
        int GetPinCountForALmoDocument(bool localUsa, string userId, string documentId);
        [OperationContract]
        int GetPinCountForAllLmoDocuments(bool localUsa, string userId);
        [OperationContract]
        int AddLmoNoteForPinnedItem(bool localUsa, string userId, LmoNote note);
        [OperationContract]
        LmoNote GetLmoNoteForPinnedItem(bool localUsa, string userId, string pinId);
        [OperationContract]
        int DeleteLmoNoteForPinnedItem(bool localUsa, string userId, string pinId);

        [OperationContract]
        List<LmoUser> GetAllLmoUser(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter);

        [OperationContract]
        List<LmoDocument> GetAllLmoDocument(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter);

        /// <summary>
        /// Sizes in this group are longs, and SetLocalDbSpaceUsageLimit names its argument as a
        /// count of bytes.
        /// </summary>
        [OperationContract]
        long GetCurrentLocalDbSpaceUsage(bool localUsa, string userId);
        [OperationContract]
        int SetLocalDbSpaceUsageLimit(bool localUsa, string userId, long spaceInBytes);
        [OperationContract]
        long GetLocalDbSpaceUsageLimit(bool localUsa, string userId);
        [OperationContract]
        long GetFreeDiskSpaceAvailableForLocalDb(bool localUsa, string userId);
        [OperationContract]
        bool IsLocalDbSizeReachedMaxLimit(bool localUsa, string userId);
        [OperationContract]
        bool IsLocalDbSizeApproachingMaxLimit(bool localUsa, string userId);
        [OperationContract]
        bool IsLocalDbSizeLimitShowWarningOn(bool localUsa, string userId);
        [OperationContract]
        int SetLocalDbSizeLimitShowWarning(bool localUsa, string userId, bool settings);

        [OperationContract]
        int TouchLmoDocumentOrEmail(bool localUsa, string userId, string docId, LmoUser lmoUser, LmoDocument lmoDocument);
        [OperationContract]
        int DeleteAllEventsForUser(bool localUsa, string userId);
        [OperationContract]
        int DeleteAllEventsForUserOlderThanGivenDate(bool localUsa, string userId, DateTime givenDate);
        [OperationContract]
        int DeleteAllEventsForDocument(bool localUsa, string userId, string docId);

        [OperationContract]
        int DeleteEvent(bool localUsa, string userId, string eventId);

        [OperationContract]
        int DeleteEvents(bool localUsa, string userId, List<string> eventIds);

        [OperationContract]
        int UpdateEvent(bool localUsa, string userId, LmoEvent lmoEvent);

        /// <summary>
        /// The document id is passed once for the whole batch, separately from the EventDocument
        /// field that each LmoEvent also carries.
        /// </summary>
        [OperationContract]
        int InsertEvents(bool localUsa, string userId, string documentId, List<LmoEvent> lmoEvents);

        [OperationContract]
        List<LmoEvent> GetEvents(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter);
        [OperationContract]
        List<LmoEvent> GetActiveEvents(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter);
        /// <summary>
        /// Returns a plain string rather than an LmoEvent, so a caller gets no event fields from
        /// this operation.
        /// </summary>
        [OperationContract]
        string GetInitEventForLmoDocument(bool localUsa, string userId, string docId);
    }
}
