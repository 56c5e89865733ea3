using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Dapper;
using Mono.Data.Sqlite;

namespace Telbeno.Lmo.UsaService
{
    /// <summary>
    /// IUserStorageService over SQLite, one database per storage area; Dapper binds the values and maps each data
    /// contract to the table named as its type.
    /// </summary>
    public class UserStorageService : IUserStorageService
    {
        /// <summary>
        /// Lets Dapper store the Uri members of the contracts as their text and read them back as Uri.
        /// </summary>
        static UserStorageService()
        {
            SqlMapper.AddTypeHandler(new UriHandler());
        }

        private class UriHandler : SqlMapper.TypeHandler<Uri>
        {
            public override void SetValue(IDbDataParameter parameter, Uri value) => parameter.Value = (object)value?.OriginalString ?? DBNull.Value;

            public override Uri Parse(object value) => new Uri((string)value, UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        /// Opens the area that localUsa picks and creates the tables of Schema.sql when missing.
        /// </summary>
        private static IDbConnection Open(bool localUsa)
        {
            var connection = new SqliteConnection(ConfigurationManager.ConnectionStrings[localUsa ? "LocalUsa" : "RemoteUsa"].ConnectionString);
            connection.Open();
            connection.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
            return connection;
        }

        /// <summary>
        /// Runs one statement on the area; returns the rows it stored, changed or removed.
        /// </summary>
        private static int Execute(bool localUsa, string sql, object args)
        {
            using (var connection = Open(localUsa))
            {
                return connection.Execute(sql, args);
            }
        }

        /// <summary>
        /// The first row of one query on the area, or the default of T where there is none.
        /// </summary>
        private static T First<T>(bool localUsa, string sql, object args)
        {
            using (var connection = Open(localUsa))
            {
                return connection.QueryFirstOrDefault<T>(sql, args);
            }
        }

        /// <summary>
        /// Stores item, a column per property of T, unless its key is stored already (with REPLACE, over it).
        /// </summary>
        private static int Add<T>(bool localUsa, T item, string conflict = "IGNORE")
        {
            var names = typeof(T).GetProperties().Select(p => p.Name).ToList();
            return Execute(localUsa, "INSERT OR " + conflict + " INTO " + typeof(T).Name + " (" + string.Join(", ", names) + ") VALUES (@" + string.Join(", @", names) + ")", item);
        }

        /// <summary>
        /// Sets the other columns of the row of T whose key, T's first property, is item's.
        /// </summary>
        private static int Update<T>(bool localUsa, T item)
        {
            var names = typeof(T).GetProperties().Select(p => p.Name).ToList();
            return Execute(localUsa, "UPDATE " + typeof(T).Name + " SET " + string.Join(", ", names.Skip(1).Select(n => n + " = @" + n)) + " WHERE " + names[0] + " = @" + names[0], item);
        }

        /// <summary>
        /// One page of the rows of T's table that match where and whose filterColumn contains filter, in that order;
        /// count is set to the rows that match before paging. pageNum counts from 1, and a pageSize of 0 or less
        /// returns every row.
        /// </summary>
        private static List<T> Page<T>(bool localUsa, string where, string filterColumn, string order, int pageSize, int pageNum, ref int count, string filter, object args)
        {
            var parameters = new DynamicParameters(args);
            parameters.Add("filter", "%" + filter + "%");
            parameters.Add("take", pageSize > 0 ? pageSize : -1);
            parameters.Add("skip", pageSize > 0 ? (pageNum - 1) * pageSize : 0);
            var from = " FROM " + typeof(T).Name + " WHERE " + where + " AND IFNULL(" + filterColumn + ", '') LIKE @filter";
            using (var connection = Open(localUsa))
            {
                count = connection.ExecuteScalar<int>("SELECT COUNT(*)" + from, parameters);
                return connection.Query<T>("SELECT *" + from + " ORDER BY " + order + " LIMIT @take OFFSET @skip", parameters).ToList();
            }
        }

        public int AddLmoUser(bool localUsa, string userId, LmoUser user) => Add(localUsa, user);

        public int UpdateLmoUser(bool localUsa, string userId, LmoUser user) => Update(localUsa, user);

        public int DeleteLmoUser(bool localUsa, string userId, LmoUser user) => Execute(localUsa, "DELETE FROM LmoUser WHERE UserID = @UserID", user);

        public List<LmoUser> GetAllLmoUser(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoUser>(localUsa, "1", "UserName", "UserName", pageSize, pageNum, ref count, filter, null);

        public int AddLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc) => Add(localUsa, doc);

        public int UpdateLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc) => Update(localUsa, doc);

        public int DeleteLmoDocumentOrEmail(bool localUsa, string userId, LmoDocument doc) => Execute(localUsa, "DELETE FROM LmoDocument WHERE DocumentID = @DocumentID", doc);

        public List<LmoDocument> GetAllLmoDocument(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoDocument>(localUsa, "1", "Title", "TouchPoint DESC", pageSize, pageNum, ref count, filter, null);

        /// <summary>
        /// Stores the user and the document, under docId, as the Add calls do, then sets the document's TouchPoint
        /// to now; returns the user row stored and the document row touched.
        /// </summary>
        public int TouchLmoDocumentOrEmail(bool localUsa, string userId, string docId, LmoUser lmoUser, LmoDocument lmoDocument)
        {
            lmoDocument.DocumentID = docId;
            AddLmoDocumentOrEmail(localUsa, userId, lmoDocument);
            return AddLmoUser(localUsa, userId, lmoUser) + Execute(localUsa, "UPDATE LmoDocument SET TouchPoint = @now WHERE DocumentID = @docId", new { now = DateTime.Now, docId });
        }

        public List<LmoPinnedItem> GetAllPinnedItemsForALmoDocument(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoPinnedItem>(localUsa, "PinDocument = @documentId", "Title", "PinDateTime DESC", pageSize, pageNum, ref count, filter, new { documentId });

        public List<LmoPinnedItem> GetMyPinnedItemsForAllLmoDocuments(bool localUsa, string userId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoPinnedItem>(localUsa, "PinUser = @userId", "Title", "PinDateTime DESC", pageSize, pageNum, ref count, filter, new { userId });

        public int PinItemForALmoDocument(bool localUsa, string userId, LmoPinnedItem item)
        {
            item.PinUser = userId;
            return Add(localUsa, item);
        }

        /// <summary>
        /// Stores the user, the document and the item pinned by that user on it; returns the rows stored.
        /// </summary>
        public int PinItemForUserDocument(bool localUsa, string userId, LmoPinnedItem item, LmoUser lmoUser, LmoDocument lmoDocument)
        {
            item.PinUser = lmoUser.UserID;
            item.PinDocument = lmoDocument.DocumentID;
            return AddLmoUser(localUsa, userId, lmoUser) + AddLmoDocumentOrEmail(localUsa, userId, lmoDocument) + Add(localUsa, item);
        }

        public int UnpinItemForALmoDocument(bool localUsa, string userId, LmoPinnedItem item) => Execute(localUsa, "DELETE FROM LmoPinnedItem WHERE PinID = @PinID", item);

        public int UnpinAllForALmoDocument(bool localUsa, string userId, string documentId) => Execute(localUsa, "DELETE FROM LmoPinnedItem WHERE PinDocument = @documentId", new { documentId });

        public int DeleteAllPinsForUser(bool localUsa, string userId) => Execute(localUsa, "DELETE FROM LmoPinnedItem WHERE PinUser = @userId", new { userId });

        public int DeleteAllPinsForUserOlderThanGivenDate(bool localUsa, string userId, DateTime givenDate) => Execute(localUsa, "DELETE FROM LmoPinnedItem WHERE PinUser = @userId AND PinDateTime < @givenDate", new { userId, givenDate });

        public int GetPinCountForALmoDocument(bool localUsa, string userId, string documentId) => First<int>(localUsa, "SELECT COUNT(*) FROM LmoPinnedItem WHERE PinDocument = @documentId", new { documentId });

        public int GetPinCountForAllLmoDocuments(bool localUsa, string userId) => First<int>(localUsa, "SELECT COUNT(*) FROM LmoPinnedItem WHERE PinUser = @userId", new { userId });

        public int AddLmoNoteForPinnedItem(bool localUsa, string userId, LmoNote note)
        {
            note.UserID = userId;
            return Add(localUsa, note, "REPLACE");
        }

        public LmoNote GetLmoNoteForPinnedItem(bool localUsa, string userId, string pinId) => First<LmoNote>(localUsa, "SELECT * FROM LmoNote WHERE PinID = @pinId", new { pinId });

        public int DeleteLmoNoteForPinnedItem(bool localUsa, string userId, string pinId) => Execute(localUsa, "DELETE FROM LmoNote WHERE PinID = @pinId", new { pinId });

        /// <summary>
        /// The path of the database file of the area that localUsa picks.
        /// </summary>
        private static string DatabaseFile(bool localUsa) => First<string>(localUsa, "SELECT file FROM pragma_database_list", null);

        /// <summary>
        /// The usage of the area's database as a share of its limit, or 0 while no limit is set.
        /// </summary>
        private double UsageOfLimit(bool localUsa, string userId)
        {
            var limit = GetLocalDbSpaceUsageLimit(localUsa, userId);
            return limit > 0 ? (double)GetCurrentLocalDbSpaceUsage(localUsa, userId) / limit : 0;
        }

        public long GetCurrentLocalDbSpaceUsage(bool localUsa, string userId) => new FileInfo(DatabaseFile(localUsa)).Length;

        public int SetLocalDbSpaceUsageLimit(bool localUsa, string userId, long spaceInBytes) => Execute(localUsa, "INSERT OR REPLACE INTO Setting VALUES ('SpaceUsageLimit', @spaceInBytes)", new { spaceInBytes });

        public long GetLocalDbSpaceUsageLimit(bool localUsa, string userId) => First<long>(localUsa, "SELECT Value FROM Setting WHERE Name = 'SpaceUsageLimit'", null);

        public long GetFreeDiskSpaceAvailableForLocalDb(bool localUsa, string userId) => new DriveInfo(DatabaseFile(localUsa)).AvailableFreeSpace;

        public bool IsLocalDbSizeReachedMaxLimit(bool localUsa, string userId) => UsageOfLimit(localUsa, userId) >= 1;

        public bool IsLocalDbSizeApproachingMaxLimit(bool localUsa, string userId) => UsageOfLimit(localUsa, userId) >= 0.9;

        public bool IsLocalDbSizeLimitShowWarningOn(bool localUsa, string userId) => First<bool?>(localUsa, "SELECT Value FROM Setting WHERE Name = 'ShowWarning'", null) ?? true;

        public int SetLocalDbSizeLimitShowWarning(bool localUsa, string userId, bool settings) => Execute(localUsa, "INSERT OR REPLACE INTO Setting VALUES ('ShowWarning', @settings)", new { settings });

        public int DeleteAllEventsForUser(bool localUsa, string userId) => Execute(localUsa, "DELETE FROM LmoEvent WHERE EventUser = @userId", new { userId });

        public int DeleteAllEventsForUserOlderThanGivenDate(bool localUsa, string userId, DateTime givenDate) => Execute(localUsa, "DELETE FROM LmoEvent WHERE EventUser = @userId AND EventDateTime < @givenDate", new { userId, givenDate });

        public int DeleteAllEventsForDocument(bool localUsa, string userId, string docId) => Execute(localUsa, "DELETE FROM LmoEvent WHERE EventDocument = @docId", new { docId });

        public int DeleteEvent(bool localUsa, string userId, string eventId) => Execute(localUsa, "DELETE FROM LmoEvent WHERE EventID = @eventId", new { eventId });

        public int DeleteEvents(bool localUsa, string userId, List<string> eventIds) => Execute(localUsa, "DELETE FROM LmoEvent WHERE EventID IN @eventIds", new { eventIds });

        public int UpdateEvent(bool localUsa, string userId, LmoEvent lmoEvent) => Update(localUsa, lmoEvent);

        public int InsertEvents(bool localUsa, string userId, string documentId, List<LmoEvent> lmoEvents)
        {
            lmoEvents.ForEach(e => { e.EventDocument = documentId; e.EventUser = userId; });
            return lmoEvents.Sum(e => Add(localUsa, e));
        }

        public List<LmoEvent> GetEvents(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoEvent>(localUsa, "EventDocument = @documentId", "EventText", "EventDateTime", pageSize, pageNum, ref count, filter, new { documentId });

        public List<LmoEvent> GetActiveEvents(bool localUsa, string userId, string documentId, int pageSize, int pageNum, ref int count, string filter) => Page<LmoEvent>(localUsa, "EventDocument = @documentId AND NOT IsDeleted", "EventText", "EventDateTime", pageSize, pageNum, ref count, filter, new { documentId });

        public string GetInitEventForLmoDocument(bool localUsa, string userId, string docId) => First<string>(localUsa, "SELECT EventID FROM LmoEvent WHERE EventDocument = @docId AND IFNULL(ParentEventID, '') = '' ORDER BY EventDateTime LIMIT 1", new { docId });
    }
}
