namespace RenmeTra.FileShow.Core.Models
{
    /// <summary>
    /// SignType is a text code compared as "1", "2" or "3", not a number. Seal width and height are
    /// also kept as strings.
    /// </summary>
    public class BatchSignInfo
    {
        /// <summary>
        /// 类型  1：骑缝章  2：指定位置,  3根据关键字
        /// </summary>
        public string SignType { get; set; }

        /// <summary>
        /// 坐标x
        /// </summary>
        public float PositionX { get; set; }
        /// <summary>
        /// 坐标y
        /// </summary>
        public float PositionY { get; set; }

        /// <summary>
        /// 签章图片地址
        /// </summary>
        public string SignImg { get; set; }
        /// <summary>
        /// 章宽
        /// </summary>
        public string ImgWidth { get; set; }
        /// <summary>
        /// 章高
        /// </summary>
        public string ImgHeight { get; set; }

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord { get; set; }
    }
}
