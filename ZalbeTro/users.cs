/*
 * Stores one integer identifier behind a virtual property.
 */
using FluentNHibernate.Mapping;

namespace ZalbeTro
{
    class users
    {
        int id;
        /// <summary>
        /// Virtual, so a subclass may override both accessors.
        /// </summary>
        internal virtual int Id
        {
            get { return id; }
            set { id = value; }
        }
    }
}
