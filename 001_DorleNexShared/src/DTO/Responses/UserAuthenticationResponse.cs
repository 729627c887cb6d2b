/*
 * Holds the authentication result: a list of user records plus a total count.
 */
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Responses
{
    public class UserAuthenticationResponse
    {
        public List<Item> Items { get; set; }
        public int TotalCount { get; set; }        
    }

    /// <summary>
    /// Holds one user's details, session ticket, default flag and timestamps. Timestamp is a string
    /// while the created and updated times are DateTime values.
    /// </summary>
    public class Item
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string Status { get; set; }
        public string Ticket { get; set; }
        public bool Default { get; set; }
        public string Salutation { get; set; }
        public string Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
        /// <summary>
        /// Reaching the organisation name goes through two nested objects,
        /// OrganisationUser.Organisation.Name, and either object may be null.
        /// </summary>
        public ItemOrganisationUser OrganisationUser { get; set; }        
    }

    public class ItemOrganisationUser
    {
        public ItemOrganisation Organisation { get; set; }
    }

    public class ItemOrganisation
    {
        public string Name { get; set; }
    }
}
