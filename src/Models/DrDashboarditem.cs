/*
 * Describes one dashboard tile by its id, page name and image string.
 */
namespace LordaNo.Models
{
    public class DrDashboarditem
    {
        public int Id { get; set; }
        public string PageName { get; set; }
        public string Image { get; set; }
    }
}
