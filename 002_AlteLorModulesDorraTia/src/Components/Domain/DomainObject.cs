/*
 * Base for the module's stored records: a Guid Id, creation and modification stamps, and the user
 * ids behind them. Equality compares Id alone, so two instances with the same Id are equal
 * whatever their other fields hold. GenericService reads and fills these shared fields on create
 * and update.
 */
using System;

namespace AlteLor.Modules.DorraTia.Components.Domain
{
    public class DomainObject
    {
        protected DateTime _created;
        protected DateTime _lastModified;
        public Guid Id { get; set; }
        

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        public int CreatedByUserId { get; set; }
        public int LastModifiedByUserId { get; set; }

        /// <summary>
        /// Both stamps start at local now, so GenericService.Create keeps this Created value; it
        /// still overwrites LastModified when inserting.
        /// </summary>
        protected DomainObject()
        {
            _created = DateTime.Now;
            _lastModified = DateTime.Now;
        }

        public bool Equals(DomainObject other)
        {
            // Id is unique so comparison is easy
            return other != null && Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DomainObject))
            {
                return false;
            }

            return Equals((DomainObject)obj);
        }
    }
}
