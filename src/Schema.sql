CREATE TABLE IF NOT EXISTS LmoUser (UserID TEXT PRIMARY KEY, UserName TEXT);
CREATE TABLE IF NOT EXISTS LmoDocument (DocumentID TEXT PRIMARY KEY, Title TEXT, IsShared BOOLEAN, ComputerName TEXT, Location TEXT,
    DocumentType TEXT, TouchPoint DATETIME);
CREATE TABLE IF NOT EXISTS LmoPinnedItem (PinID TEXT PRIMARY KEY, Title TEXT, URL TEXT, DeliveryURL TEXT, EmbedURL TEXT, Description TEXT,
    PinDateTime DATETIME, RawText TEXT, Operation TEXT, SearchText TEXT, PinCitation TEXT, PinCitationCaption TEXT, PinCitationUrl TEXT,
    PinSignal TEXT, PinUser TEXT, PinDocument TEXT, PinNotePreview TEXT, PinNoteDateTime DATETIME, PinTrail TEXT, PinEvent TEXT,
    PinShepSignalUrl TEXT);
CREATE TABLE IF NOT EXISTS LmoNote (NoteID TEXT, NoteDateTime DATETIME, NoteBody TEXT, UserID TEXT, PinID TEXT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS LmoEvent (EventID TEXT PRIMARY KEY, ParentEventID TEXT, EventDateTime DATETIME, EventUser TEXT,
    EventDocument TEXT, EventAction TEXT, EventActionParameter TEXT, EventActionParameterType TEXT, EventCitation TEXT,
    EventCitationCaption TEXT, EventCitationUrl TEXT, EventSignal TEXT, EventSignalID TEXT, EventCurrentSignal TEXT, EventNote TEXT,
    EventTag TEXT, IsDeleted BOOLEAN, HasChanged BOOLEAN, EventPin TEXT, EventText TEXT, EventShepSignalUrl TEXT);
CREATE TABLE IF NOT EXISTS Setting (Name TEXT PRIMARY KEY, Value INTEGER);
