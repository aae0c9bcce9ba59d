using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace RenmeTra.Bizlogic.EntitiesPro
{
    /// <summary>
    /// 签章插件辅助：印章图片去底、缩放，技术文件树
    /// </summary>
    public class PopplerPDFSignHelper
    {
        /// <summary>
        /// 印章图片去除白色底色（失败返回空串）
        /// </summary>
        public static string Vector(string Base64StringImg)
        {
            return PopplerPDFSignEntity.Vector(Base64StringImg);
        }

        /// <summary>
        /// 图片宽度大于目标宽度时需要缩小，newScale 为缩小比例
        /// </summary>
        public static bool IsNeedResizeImage(string Base64StringImg, float targetWidth, out float newScale)
        {
            newScale = 1;
            if (targetWidth <= 0 || string.IsNullOrEmpty(Base64StringImg))
                return false;
            using (var ms = new MemoryStream(Convert.FromBase64String(Base64StringImg)))
            using (var img = Image.FromStream(ms))
            {
                if (img.Width <= targetWidth)
                    return false;
                newScale = targetWidth / img.Width;
                return true;
            }
        }

        /// <summary>
        /// 按比例缩小图片，返回 png 的 Base64
        /// </summary>
        public static string ImgScaleDown(string Base64StringImg, float scale)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(Base64StringImg)))
            using (var img = Image.FromStream(ms))
            using (var bmp = new Bitmap(Math.Max(1, (int)(img.Width * scale)), Math.Max(1, (int)(img.Height * scale)), PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
                }
                using (var outMs = new MemoryStream())
                {
                    bmp.Save(outMs, ImageFormat.Png);
                    return Convert.ToBase64String(outMs.ToArray());
                }
            }
        }

        /// <summary>
        /// 技术文件目录树，并列出树中每个 PDF 及其所在目录
        /// </summary>
        public virtual PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild SetTechJson(string FileName, string FileCatalog, out List<PopplerPDFSignEntity.PDFAndCatalog> pdfAndCatalogs)
        {
            var tree = new PopplerPDFSignEntity().SetTechJson(FileCatalog);
            var list = new List<PopplerPDFSignEntity.PDFAndCatalog>();
            void Collect(PopplerPDFSignEntity.EpPdfViewerClass.EpPdfViewerClassChild node)
            {
                if (!string.IsNullOrEmpty(node.url))
                    list.Add(new PopplerPDFSignEntity.PDFAndCatalog { filePath = node.url, FileCatalog = FileCatalog, IsTech = true, RealName = node.name });
                if (node.children != null)
                    node.children.ForEach(Collect);
            }
            Collect(tree);
            pdfAndCatalogs = list;
            return tree;
        }
    }
}
