/*
 * Base for the persisted domain types: it carries a Guid Id, creation and modification times with
 * user ids, and bases equality and hashing on Id alone.
 */
using System;

namespace AlteLor.Modules.AlviFen.Components.Domain
{
    public class DomainObject
    {
        public Guid Id { get; set; }

        protected DateTime _created;

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        protected DateTime _lastModified;

        public DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        public int CreatedByUserId { get; set; }

        public int LastModifiedByUserId { get; set; }

        protected DomainObject()
        {
            // Both timestamps start at local time on construction; callers can overwrite them
            // through the setters.
            _created = DateTime.Now;
            _lastModified = DateTime.Now;
        }

        public bool Equals(DomainObject other)
        {
            // Objects with the same Id are equal even if other fields differ, so two new objects
            // whose Id is still the default Guid compare equal.
            return other == null ? false : Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DomainObject))
                return false;
            return Equals((DomainObject)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
