/*
 * Declares the WCF data contracts that the user storage service exchanges: pinned items, documents
 * or emails, users, events and notes. It also declares small id-and-title records for tags,
 * citations, action parameter types, signals and actions. Each class is a plain set of
 * auto-properties with no logic. Only members marked DataMember cross the wire, and every property
 * here is marked. All classes share one XML namespace with the service contract, so the serializer
 * matches them by that namespace and their member names.
 */
using System;
using System.Runtime.Serialization;

namespace Telbeno.Lmo.UsaService
{
    /// <summary>
    /// No Order or Name is set on these DataMember attributes, so DataContractSerializer writes
    /// each member under its property name in alphabetical order. Renaming a property therefore
    /// changes the wire format for clients built against it.
    /// </summary>
    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoPinnedItem
    {
        [DataMember]
        public string PinID { get; set; }
        [DataMember]
        public string Title { get; set; }
        /// <summary>
        /// URL, DeliveryURL and EmbedURL are deserialized as Uri, so their text must parse as a
        /// URI. PinCitationUrl and PinShepSignalUrl further down are plain strings with no such
        /// check.
        /// </summary>
        [DataMember]
        public Uri URL { get; set; }
        [DataMember]
        public Uri DeliveryURL { get; set; }
        [DataMember]
        public Uri EmbedURL { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// PinDateTime and PinNoteDateTime are non-nullable, so an item sent without them carries
        /// DateTime.MinValue rather than no value.
        /// </summary>
        [DataMember]
        public DateTime PinDateTime { get; set; }
        [DataMember]
        public string RawText { get; set; }
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public string SearchText { get; set; }
        [DataMember]
        public string PinCitation { get; set; }
        [DataMember]
        public string PinCitationCaption { get; set; }
        [DataMember]
        public string PinCitationUrl { get; set; }
        [DataMember]
        public string PinSignal { get; set; }
        [DataMember]
        public string PinUser { get; set; }
        /// <summary>
        /// PinUser and PinDocument are strings, not LmoUser or LmoDocument objects, so a pin refers
        /// to them without embedding their records.
        /// </summary>
        [DataMember]
        public string PinDocument { get; set; }
        [DataMember]
        public string PinNotePreview { get; set; }
        [DataMember]
        public DateTime PinNoteDateTime { get; set; }
        [DataMember]
        public string PinTrail { get; set; }
        [DataMember]
        public string PinEvent { get; set; }
        [DataMember]
        public string PinShepSignalUrl { get; set; }
    }

    /// <summary>
    /// One type serves both documents and emails, since the service's OrEmail operations all take
    /// it. DocumentType is a free-form string with no enum restricting its values.
    /// </summary>
    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoDocument
    {
        [DataMember]
        public string DocumentID { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public bool IsShared { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
        [DataMember]
        public string Location { get; set; }
        [DataMember]
        public string DocumentType { get; set; }
        /// <summary>
        /// TouchPoint is non-nullable and falls back to DateTime.MinValue when a sender omits it.
        /// </summary>
        [DataMember]
        public DateTime TouchPoint { get; set; }


    }

    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoUser
    {
        [DataMember]
        public string UserID { get; set; }
        [DataMember]
        public string UserName { get; set; }
    }

    /// <summary>
    /// ParentEventID is a bare string, so any link between events that it expresses is not checked
    /// by this class.
    /// </summary>
    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoEvent
    {
        [DataMember]
        public string EventID { get; set; }
        [DataMember]
        public string ParentEventID { get; set; }
        [DataMember]
        public DateTime EventDateTime { get; set; }
        [DataMember]
        public string EventUser { get; set; }
        [DataMember]
        public string EventDocument { get; set; }
        [DataMember]
        public string EventAction { get; set; }
        [DataMember]
        public string EventActionParameter { get; set; } //Type noted in next field
        [DataMember]
        public string EventActionParameterType { get; set; }
        [DataMember]
        public string EventCitation { get; set; }
        [DataMember]
        public string EventCitationCaption { get; set; }
        [DataMember]
        public string EventCitationUrl { get; set; }
        [DataMember]
        public string EventSignal { get; set; }
        [DataMember]
        public string EventSignalID { get; set; }
        [DataMember]
        public string EventCurrentSignal { get; set; }
        [DataMember]
        public string EventNote { get; set; }
        [DataMember]
        public string EventTag { get; set; }
        /// <summary>
        /// IsDeleted and HasChanged are plain flags sent with each event, and both come through as
        /// false when a sender leaves them out.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }
        [DataMember]
        public bool HasChanged { get; set; }
        [DataMember]
        public string EventPin { get; set; }
        [DataMember]
        public string EventText { get; set; }
        [DataMember]
        public string EventShepSignalUrl { get; set; }
        }

    /// <summary>
    /// This class and the id-and-title classes after it each pair a string id with a display string
    /// and hold nothing else.
    /// </summary>
    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoEventTag
    {
        [DataMember]
        public string EventTagID { get; set; }
        [DataMember]
        public string EventTagTitle { get; set; }
    }

    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoCitation
    {
        [DataMember]
        public string CitationID { get; set; }
        [DataMember]
        public string CitationTitle { get; set; }
        [DataMember]
        public string CitationCaption { get; set; }
        [DataMember]
        public string CitationUrl { get; set; }
       
    }

    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoActionParameterType
    {
        [DataMember]
        public string TypeID { get; set; }
        [DataMember]
        public string TypeTitle { get; set; }
    }

    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoSignal
    {
        [DataMember]
        public string SignalID { get; set; }
        [DataMember]
        public string SignalTitle { get; set; }
    }

    /// <summary>
    /// UserID and PinID are plain strings on the note, so the note names its owner and pinned item
    /// by id rather than holding those objects.
    /// </summary>
    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoNote
    {
        [DataMember]
        public string NoteID { get; set; }
        [DataMember]
        public DateTime NoteDateTime { get; set; }
        [DataMember]
        public string NoteBody { get; set; }
        [DataMember]
        public string UserID { get; set; }
        [DataMember]
        public string PinID { get; set; }


    }

    [DataContract(Namespace = "http://acme.example/UserStorageAreaService")]
    public class LmoAction
    {
        [DataMember]
        public string ActionID { get; set; }
        [DataMember]
        public string ActionTitle { get; set; }
    }
}
