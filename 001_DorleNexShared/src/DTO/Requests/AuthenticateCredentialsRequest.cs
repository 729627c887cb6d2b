/*
 * Carries the email address and password used for sign-in.
 */
namespace DorleNex.Shared.DTO.Requests
{
    public class AuthenticateCredentialsRequest
    {
        public string EmailAddress { get; set; }
        public string Password { get; set; }
    }
}
