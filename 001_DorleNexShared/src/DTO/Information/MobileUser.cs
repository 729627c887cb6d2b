/*
 * Holds a user's names. DisplayName joins the first and last names with a single space.
 */
namespace DorleNex.Shared.DTO.Information
{
    public class MobileUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }        
        public string DisplayName { get { return $"{this.FirstName} {this.LastName}"; } }
    }
}
