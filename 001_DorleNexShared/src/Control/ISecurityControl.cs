/*
 * Tracks login state and the current and last users; users are loaded, checked or created by
 * email, and synchronised, cleared or deleted.
 */
using System;
using System.Threading.Tasks;
using DorleNex.Shared.Security;

namespace DorleNex.Shared.Control
{
    public interface ISecurityControl
    {
        String LastUsername { get; set; }
        Boolean IsLoggedIn { get; set; }
        IUser CurrentUser { get; set; }
        IUser LastUser { get; }
        IUser LoadUser(String Email);
        Boolean Exists(String Email);
        IUser Create(String Email);
        Task SynchroniseAsync();
        void Synchronise();
        void Clear();
        void DeleteUsers();
    }
}
