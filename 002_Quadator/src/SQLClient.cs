using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;

namespace Quadator
{
    /// <summary>
    /// A chat message kept on the device: the stored twin of PublishExtendedMessage.
    /// </summary>
    public class HistoryMessages
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public string ChannelID { get; set; }

        public string Message { get; set; }

        [Indexed]
        public string UniqueMessageID { get; set; }

        public int SentBy { get; set; }

        public long TimeToken { get; set; }
    }
}

namespace Quadator.Service
{
    /// <summary>
    /// The local chat store on the platform's SQLite connection (ISQLite).
    /// </summary>
    public class SQLClient
    {
        private readonly SQLiteConnection database;

        public SQLClient()
        {
            database = DependencyService.Get<ISQLite>().GetConnection();
            database.CreateTable<HistoryMessages>();
        }

        public HistoryMessages GetMessages(string uniqueMessageId)
        {
            lock (database)
                return database.Table<HistoryMessages>().Where(x => x.UniqueMessageID == uniqueMessageId).FirstOrDefault();
        }

        /// <summary>
        /// The messages of a channel, oldest first.
        /// </summary>
        public List<HistoryMessages> GetchannelMessages(string channel)
        {
            lock (database)
                return database.Table<HistoryMessages>().Where(x => x.ChannelID == channel).OrderBy(x => x.TimeToken).ToList();
        }

        public void AddMessages(HistoryMessages item)
        {
            lock (database)
                database.Insert(item);
        }

        public void UpdateMessages(HistoryMessages item)
        {
            lock (database)
                database.Update(item);
        }
    }
}
