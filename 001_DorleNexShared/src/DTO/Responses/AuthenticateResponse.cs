using System;
using DorleNex.Shared.DTO.Information;

namespace DorleNex.Shared.DTO.Responses
{
    /// <summary>
    /// UserId is a Guid here, whereas AuthenticateCredentialsResponse uses a string, so an id that
    /// is not a GUID cannot convert on deserialization.
    /// </summary>
    public class AuthenticateResponse
    {
        #region Public Properties
        /// <summary>
        /// UserID of the active mobile user
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Access authentication ticket for the user
        /// </summary>
        public string Ticket { get; set; }

        /// <summary>
        /// Access user instance.
        /// </summary>
        public MobileUser User { get; set; }
        #endregion
    }

    public class Count
    {
        /// <summary>
        /// The lower-case name matches a lower-case wire field without a JsonProperty attribute,
        /// unlike the members of ImpersonatingActor.
        /// </summary>
        public bool includeCount { get; set; }
    }

    /// <summary>
    /// Information about the person impersonating the mobile user.
    /// </summary>
    public class ImpersonatingActor
    {
        /// <summary>
        /// sub: subject of the impersonater.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sub")]
        public string Sub { get; set; }

        /// <summary>
        /// email: email address of the impersonater.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        /// <summary>
        /// amr: authentication method of the impersonater.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "amr")]
        public string Amr { get; set; }

        /// <summary>
        /// iss: ticket issuer
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "iss")]
        public string Iss { get; set; }

        /// <summary>
        /// exp: ticket expiry time.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "exp")]
        public int Exp { get; set; }
        
    }
}
