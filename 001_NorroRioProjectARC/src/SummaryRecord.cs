/*
 * A plain data record for one summary or log entry: an identifier, event type, time,
 * classification, group, content and comment. All of them are freely settable.
 */
using System;
namespace NorroRio.ProjectARC
{
    public class SummaryRecord
    {
        public Guid ID { get; set; }
        public EventType EventType { get; set; }
        public DateTime Time { get; set; }
        public Classification Classification { get; set; }
        public string GroupName { get; set; }
        public string Content { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// The default constructor gives a fresh Guid, an Information event classified as
        /// Application at today's date with a midnight time, and empty strings rather than nulls.
        /// </summary>
        public SummaryRecord()
            : this(
                Guid.NewGuid(),
                EventType.Information,
                DateTime.Today,
                Classification.Application,
                string.Empty,
                string.Empty,
                string.Empty)
        {
        }
        public SummaryRecord(
            Guid id,
            EventType eventType,
            DateTime time,
            Classification classification,
            string groupName,
            string content,
            string comment)
        {
            ID = id;
            EventType = eventType;
            Time = time;
            Classification = classification;
            GroupName = groupName;
            Content = content;
            Comment = comment;
        }
    }
}
