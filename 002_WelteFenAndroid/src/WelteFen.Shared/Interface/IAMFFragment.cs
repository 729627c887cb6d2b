namespace WelteFen.Intefaces
{
    public interface IAMFFragment
    {
        void GoBack();
        string Title { get; set; }        
    }
}
