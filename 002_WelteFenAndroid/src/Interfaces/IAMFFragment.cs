/*
 * Contract for fragments with a settable title and backward navigation.
 */
namespace WelteFen.Interfaces
{
    public interface IAMFFragment
    {
        void GoBack();
        string Title { get; set; }        
    }
}
