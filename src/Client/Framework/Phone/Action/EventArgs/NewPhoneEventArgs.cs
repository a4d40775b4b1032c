using System;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Icon;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.Client.Framework.Phone.Action.EventArgs
{
    using Phone = PELDEBEX.ServerCluster.Phone.Phone;

    /// <summary>
    /// A call as a list shows it: the call and its direction for the listed entity.
    /// </summary>
    [Serializable]
    public class NewPhoneEventArgs : System.EventArgs, ITreeListArgs
    {
        public NewPhoneEventArgs()
        {
        }

        public NewPhoneEventArgs(Phone phone, ItemDirection itemDirection)
        {
            Phone = phone;
            ItemDirection = itemDirection;
            BinaryFilePath = phone.RecordingFile;
        }

        public Phone Phone { get; set; }
        public ItemDirection ItemDirection { get; set; }
        public bool IsKnown { get; set; }
        public bool IsRead { get; set; }

        /// <summary>
        /// The path of the call's recording.
        /// </summary>
        public string BinaryFilePath { get; set; }

        public string UID
        {
            get { return Phone.Id.ToString(); }
        }

        /// <summary>
        /// Calls are listed flat, so no row has a parent.
        /// </summary>
        public string ParentID
        {
            get { return string.Empty; }
        }

        public Guid ItemId
        {
            get { return Phone.Id; }
        }

        public Guid CommentId
        {
            get { return Phone.CommentId; }
            set { Phone.CommentId = value; }
        }

        public bool IfRecord
        {
            get { return !string.IsNullOrEmpty(BinaryFilePath); }
        }

        /// <summary>
        /// The icon of the call: voicemail or its direction, with a comment or without.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                bool hasComment = (CommentId != Guid.Empty);
                if (Phone.CallState == CallState.Voicemail)
                    return hasComment ? ControlIconList.VoicemailComment : ControlIconList.VoicemailList;
                if (ItemDirection == ItemDirection.Incoming)
                    return hasComment ? ControlIconList.CallIncomingComment : ControlIconList.CallIncoming;
                return hasComment ? ControlIconList.CallOutgoingComment : ControlIconList.CallOutgoing;
            }
        }
    }

    /// <summary>
    /// Calls to be linked to an entity and its parent.
    /// </summary>
    public class AssociateEventArgs : System.EventArgs
    {
        public AssociateEventArgs(string source, NewPhoneEventArgs[] args, EntityType entityType, IEntityItem entity,
            EntityType parentType, IEntityItem parent)
        {
            Source = source;
            Args = args;
            EntityType = entityType;
            Entity = entity;
            ParentType = parentType;
            Parent = parent;
        }

        public string Source { get; private set; }
        public NewPhoneEventArgs[] Args { get; private set; }
        public EntityType EntityType { get; private set; }
        public IEntityItem Entity { get; private set; }
        public EntityType ParentType { get; private set; }
        public IEntityItem Parent { get; private set; }
    }
}
