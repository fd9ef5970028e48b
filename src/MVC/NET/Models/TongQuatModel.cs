namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// The dashboard's counts: news, projects, products, videos, images and unread mail.
    /// </summary>
    public class TongQuatModel
    {
        public int TinTuc { get; set; }
        public int DuAn { get; set; }
        public int SanPham { get; set; }
        public int Video { get; set; }
        public int HinhAnh { get; set; }
        public int Email { get; set; }
    }
}
