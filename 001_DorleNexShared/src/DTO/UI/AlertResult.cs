/*
 * Reports an alert's outcome: the chosen index, the offered values, and whether it was canceled.
 */
namespace DorleNex.Shared.DTO.UI
{
    public class AlertResult
    {
        public int SelectedIndex { get; set; }
        public string[] Values { get; set; }
        public bool Canceled { get; set; }
    }
}
