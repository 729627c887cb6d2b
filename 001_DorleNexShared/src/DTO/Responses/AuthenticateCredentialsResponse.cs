/*
 * Defines plain property-bag types for an authentication reply and the user graph it carries. The
 * reply holds a user id, a ticket with issue and expiry times, the User, a security stamp and
 * error fields. User links out to an avatar, language, time zone, invites, one organisation
 * membership and a list of application memberships. Those memberships reach roles, permissions,
 * subscriptions and datasets. No type has logic, so every value, nulls included, is exactly what
 * whoever fills them puts there.
 */
using System.Collections.Generic;
using System;

namespace DorleNex.Shared.DTO.Responses
{
    /// <summary>
    /// Ticket fields and error fields sit side by side. Nothing here requires one set to be empty
    /// when the other is filled, so a reader decides from the values which case applies.
    /// </summary>
    public class AuthenticateCredentialsResponse
    {
        public string UserId { get; set; }
        public string Ticket { get; set; }
        public DateTime IssuedTime { get; set; }
        public DateTime ExpiresTime { get; set; }
        public User User { get; set; }
        public string SecurityStamp { get; set; }
        public string ErrorType { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Avatar points back to its User while User points to its Avatar, so a filled pair forms a
    /// cycle that any code walking the graph has to tolerate.
    /// </summary>
    public class Avatar
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string ContentType { get; set; }
        public string Data { get; set; }
        public string ExternalUrl { get; set; }
        public string RawUrl { get; set; }
        public User User { get; set; }
        public bool Delete { get; set; }
    }

    public class Language
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Inside this namespace the name TimeZone binds to this class rather than System.TimeZone,
    /// even with using System in scope, so User.TimeZone is this id, name and integer Offset.
    /// </summary>
    public class TimeZone
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Offset { get; set; }
    }

    /// <summary>
    /// Inviter declares no members, so any data received for it has nowhere to be stored and it
    /// stays an empty object.
    /// </summary>
    public class Inviter
    {
    }

    public class Invite
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string AcceptUrl { get; set; }
        public Inviter Inviter { get; set; }
    }

    public class Organisation
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
        public Avatar Avatar { get; set; }
        public Int32 Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    /// <summary>
    /// Permission holds its Role and Role lists its Permissions, a two-way link that can make the
    /// graph cyclic.
    /// </summary>
    public class Permission
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public Role Role { get; set; }
    }

    public class Role
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public IList<Permission> Permissions { get; set; }
    }
    /// <summary>
    /// Settings is empty in the same way and is reused by Dataset, Application, OrganisationUser
    /// and ApplicationUser, so none of them carries actual setting values here.
    /// </summary>
    public class Settings
    {
    }

    /// <summary>
    /// Subscription is also memberless, so Dataset.Subscriptions can only record how many entries
    /// there are.
    /// </summary>
    public class Subscription
    {
    }

    public class Dataset
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public IList<Subscription> Subscriptions { get; set; }
        public Settings Settings { get; set; }
        public string ClientApplicationId { get; set; }
        public string PhysicalName { get; set; }
        public string ServerName { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    /// <summary>
    /// ApplicationSubscription and Application point at each other, so these types also allow
    /// reference loops.
    /// </summary>
    public class ApplicationSubscription
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public Application Application { get; set; }
        public Dataset Dataset { get; set; }
        public bool Active { get; set; }
        public Organisation Organisation { get; set; }
        public bool Provisioned { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    public class Application
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public User User { get; set; }
        public Role Role { get; set; }
        public ApplicationSubscription ApplicationSubscription { get; set; }
        public Settings Settings { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    /// <summary>
    /// Reached from User.OrganisationUser, it holds the User again plus an Applications list. A
    /// user's application access can therefore appear both here and in User.ApplicationUsers.
    /// </summary>
    public class OrganisationUser
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public Organisation Organisation { get; set; }
        public User User { get; set; }
        public Role Role { get; set; }
        public Settings Settings { get; set; }
        public IList<Application> Applications { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    public class ApplicationUser
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public User User { get; set; }
        public Role Role { get; set; }
        public ApplicationSubscription ApplicationSubscription { get; set; }
        public Settings Settings { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    /// <summary>
    /// User carries its own Ticket string, separate from the Ticket on
    /// AuthenticateCredentialsResponse, and the code keeps no link between the two.
    /// </summary>
    public class User
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string Status { get; set; }
        public string Url { get; set; }
        public Avatar Avatar { get; set; }
        public Language Language { get; set; }
        public TimeZone TimeZone { get; set; }
        public IList<Invite> Invites { get; set; }
        public OrganisationUser OrganisationUser { get; set; }
        public IList<ApplicationUser> ApplicationUsers { get; set; }
        public string Ticket { get; set; }
        public bool Default { get; set; }
        public string Salutation { get; set; }
        public int Timestamp { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime UpdatedTime { get; set; }
    }

    
}
