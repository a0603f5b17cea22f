/*
 * Holds a user id and a collection name for a Repository.
 */
using System;

namespace Renvetec.DataAccessLayer.Repositories
{
    public class UserPaths
    {
        public Guid UserId { get; set; }

        public string Collection { get; set; }
    }
}
