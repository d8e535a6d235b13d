/*
 * Holds the content of a share: a link target, a title, a description and thumbnail bytes. The
 * constructor sets all four, and the properties can change them.
 */
namespace GameHall
{
    public class ShareWxData
    {
        /// <summary>
        /// The array is stored by reference, so later changes the caller makes to it show through
        /// Iconarr.
        /// </summary>
        byte[] iconarr;
        /// <summary>
        /// The empty-string defaults are overwritten by the constructor, even when it is given
        /// null.
        /// </summary>
        string url = string.Empty;
        string title = string.Empty;
        string description = string.Empty;

        public ShareWxData(string title, string url, string description,byte[] arr)
        {
            this.title = title;
            this.url = url;
            this.description = description;
            this.iconarr = arr;
        }

        /// <summary>
        /// 点击标题跳转到的连接
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// 内容描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// 缩略图
        /// </summary>
        public byte[] Iconarr
        {
            get { return iconarr; }
            set { iconarr = value; }
        }
    }
}
