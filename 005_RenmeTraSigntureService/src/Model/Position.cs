namespace RenmeTra.SigntureService.Model
{
    /// <summary>
    /// One stamp placement read from the request JSON. page is 1-based: the view model subtracts
    /// one before publishing it.
    /// </summary>
    public class Position
    {
        /// <summary>
        /// 判断签章位置所在页
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// 判断所在宽度
        /// </summary>
        public float x { get; set; }

        /// <summary>
        /// 判断所在高度
        /// </summary>
        public float y { get; set; }

        /// <summary>
        /// 印章地址
        /// </summary>
        public string signimg { get; set; }

        /// <summary>
        /// 印章chu宽度
        /// </summary>
        public float imgwidth { get; set; }

        /// <summary>
        /// 印章chu高度
        /// </summary>
        public float imgheight { get; set; }

        public string FunctionName { get; set; }

        public int StartPageNo { get; set; }

        public int EndPageNo { get; set; }
    }
}
