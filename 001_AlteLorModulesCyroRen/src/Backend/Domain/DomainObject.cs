/*
 * Supplies the shared base for the stored records: a Guid key, creation and modification
 * timestamps, and the user ids that go with them. Each new instance sets both timestamps from the
 * local clock in its constructor. The properties can overwrite those values afterwards, for
 * example when a stored row is loaded. Equality depends on Id alone, so two instances with the
 * same Id compare equal whatever their other values.
 */
namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    using System;

    /// <summary>
    /// Information about domain object.
    /// </summary>
    public class DomainObject
    {
        /// <summary>
        /// The created
        /// </summary>
        protected DateTime _created;

        /// <summary>
        /// The last modified
        /// </summary>
        protected DateTime _lastModified;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>
        /// The created.
        /// </value>
        public DateTime Created
        {
            get
            {
                return this._created;
            }

            set
            {
                this._created = value;
            }
        }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        /// <value>
        /// The last modified.
        /// </value>
        public DateTime LastModified
        {
            get
            {
                return this._lastModified;
            }

            set
            {
                this._lastModified = value;
            }
        }

        /// <summary>
        /// Gets or sets the created by user identifier.
        /// </summary>
        /// <value>
        /// The created by user identifier.
        /// </value>
        public int CreatedByUserId { get; set; }

        /// <summary>
        /// Gets or sets the last modified by user identifier.
        /// </summary>
        /// <value>
        /// The last modified by user identifier.
        /// </value>
        public int LastModifiedByUserId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObject"/> class.
        /// </summary>
        protected DomainObject()
        {
            // Both timestamps use local time rather than UTC, and each comes from a separate read
            // of the clock, so they can differ by a few ticks.
            _created = DateTime.Now;
            _lastModified = DateTime.Now;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(DomainObject other)
        {
            // A null argument is never equal; otherwise only the two Id values are compared, so
            // all other fields and the runtime subtype are ignored.
            if (other != null)
            {
                return this.Id.Equals(other.Id);
            }
            
            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any DomainObject subtype passes this check, so a Candidate and a Company with the
            // same Id compare equal. Null and every value that is not a DomainObject return false.
            if (obj == null || !(obj is DomainObject))
            {
                return false;
            }
            else
            {
                // The cast cannot fail because the check above has already returned for every
                // value that is not a DomainObject.
                return this.Equals((DomainObject)obj);
            }
        }

        /// <summary>
        /// Returns a hash code for this instance, taken from the Id as <see cref="Equals(DomainObject)"/> is.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
