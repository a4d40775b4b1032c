// Stand-in for the server's call record (PELDEBEX.ServerCluster, which can't be had).
using System;
using System.ComponentModel;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Phone
{
    public enum CallState
    {
        [Description("Answered")]
        Answered,
        [Description("Missed")]
        Missed,
        [Description("Busy")]
        Busy,
        [Description("Voicemail")]
        Voicemail
    }

    /// <summary>
    /// One call. Times are in UTC, Duration in seconds; RecordingFile is the path of the call's
    /// recording, CommentId and Comment the comment linked to it.
    /// </summary>
    [Serializable]
    public class Phone
    {
        public Guid Id { get; set; }
        public string CallerNumber { get; set; }
        public string DialNumber { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public double Duration { get; set; }
        public CallState CallState { get; set; }
        public ItemDirection Direction { get; set; }
        public string RecordingFile { get; set; }
        public Guid CommentId { get; set; }
        public string Comment { get; set; }

        public Phone Clone()
        {
            return (Phone)MemberwiseClone();
        }
    }
}
