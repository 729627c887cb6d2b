/*
 * Updates badges, either blocking or as an awaitable Task.
 */
using System.Threading.Tasks;

namespace DorleNex.Shared.Control
{
    public interface IBadgeControl
    {
        void UpdateBadges();
        Task UpdateBadgesAsync();
    }
}
