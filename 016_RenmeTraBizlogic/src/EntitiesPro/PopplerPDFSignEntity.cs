/*
 * Holds data classes for exchanging sign and seal information: file trees, seal lists, keyword and
 * position placements, finished signatures and seal details. It also has helpers for seal images
 * and the technical-file tree. Vector decodes a Base64 image, makes near-white pixels transparent,
 * lowers the alpha of the other pixels and returns a Base64 PNG. It returns an empty string on any
 * failure. SetTechNode and SetTechJson read the same TechTreeList tables and build the same
 * three-level shape. SetTechNode copies each technical file into the Tech folder and adds
 * TreeNodes. SetTechJson builds EpPdfViewerClassChild objects and lists only files already present
 * in that folder, so a file appears there only after it has been copied. HavePFDChild decides, for
 * both builders, which depth-1 rows are skipped.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.@global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenmeTra.Bizlogic.EntitiesPro
{
  public class PopplerPDFSignEntity
  {
    #region poppler.pdf盖章插件的相关实体
    public class EpPdfViewerClass
    {
      public string name { get; set; }
      public string url { get; set; }
      /// <summary>
      /// Filled with EpPdfViewerClassChild nodes, the recursive type below.
      /// </summary>
      public List<EpPdfViewerClassChild> children { get; set; }

      /// <summary>
      /// Recursive node; SetTechJson sets url to "" on folder levels and to the copied PDF path on
      /// file leaves, and never sets signstatus.
      /// </summary>
      public class EpPdfViewerClassChild
      {
        public string name { get; set; }
        public string url { get; set; }
        public string signstatus { get; set; }
        public List<EpPdfViewerClassChild> children { get; set; }
      }
    }

    public class EpPdfSealInfoList
    {
      public List<EpPdfSealInfo> sealinfo { get; set; }

      public class EpPdfSealInfo
      {
        public string sealtype { get; set; }
        public string sealimg { get; set; }
      }
    }

    public class EpPdfKeyWordList
    {
      public List<EpPdfKeyWord> keywordsign { get; set; }
      public class EpPdfKeyWord
      {
        public string sealtype { get; set; }
        public string keyword { get; set; }
      }

    }


    /// <summary>
    /// The x and y coordinates are kept as strings, not numbers.
    /// </summary>
    public class EpPdfDefaultPosition
    {
      public List<EpPdfPosition> defaultSign { get; set; }

      public class EpPdfPosition
      {
        public string sealtype { get; set; }
        public string x { get; set; }
        public string y { get; set; }
      }
    }


    /// <summary>
    /// Reuses the nested position and keyword types of the two list classes above; keysignmode is
    /// free text.
    /// </summary>
    public class EpPdfPreSignData
    {
      public List<EpPdfDefaultPosition.EpPdfPosition> positions { get; set; }
      public List<EpPdfKeyWordList.EpPdfKeyWord> keywords { get; set; }
      public string keysignmode { get; set; }
    }



    /// <summary>
    /// poppler.pdf获取到的完整盖章信息
    /// </summary>
    public class EpPdfSignCompleteInfoNew
    {
      /// <summary>
      /// Seal indexes are strings throughout, both in selectseals and in each sign's seal field.
      /// </summary>
      public List<EpPdfSignSelectSeal> selectseals { get; set; }
      public List<EpPdfSignCompleteInfo> signsarray { get; set; }

    }

    /// <summary>
    /// 记录选中的本地印章的类型
    /// </summary>
    public class EpPdfSignSelectSeal
    {
      public string index { get; set; }
      public string selectsealtype { set; get; }
    }

    /// <summary>
    /// poppler.pdf获取到单个pdf的盖章信息
    /// </summary>
    public class EpPdfSignCompleteInfo
    {
      public string pdf { get; set; }
      public List<PdfSignInfo> signs { get; set; }
      /// <summary>
      /// One stamp on one PDF: the page is an int, while the position is kept as plain text.
      /// </summary>
      public class PdfSignInfo
      {
        public int page { get; set; } //盖章的页码
        public string pos { get; set; } //盖章的位置信息
        public string seal { get; set; } //盖章的印章index              
      }
    }

    public class CASealInfo //印章信息
    {

      /// <summary>
      /// Stored as a string, matching the string seal field of PdfSignInfo.
      /// </summary>
      public string index { get; set; }          //poppler PDF插件中的 index
      public string sealname { get; set; }       //印章名称
      public string sealimg { get; set; }        //印章图片base64格式
      public string sealtype { set; get; }      //印章类型
      public string sealdata { set; get; }      //印章类型对应制作印章的数据，前置机用到
      public string sealguid { set; get; }      //印章唯一GUID
      public string encrypttype { set; get; }   //加密类型
      public string signcert { set; get; }      //签章证书
      public string dealimgtype { set; get; }   //去底图片auto、hand或者空，当有值时，图片处理自动去底或者选择区域去底
      public string sealtime { set; get; }   //印章创建的时间
      public string certname { set; get; }   //印章中证书名称，可空
      /// <summary>
      /// The picture height and width are strings, so any arithmetic needs parsing first.
      /// </summary>
      public string sealPicH { set; get; }   //印章图片高度
      public string sealPicW { set; get; }   //印章图片宽度
      public string sealdataTZWY { set; get; }//印章图片高度宽度对应的比例
    }

    /// <summary>
    /// Pairs a seal index with a seal type.
    /// </summary>
    public class RecordClass
    {
      public string index { get; set; }          //poppler PDF插件中的 index
      public string sealtype { get; set; }

    }


    public class SealsImage_Index
    {
      public string Index { set; get; }
      public string SealImage { set; get; }
      public string SealData { get; set; }
    }

    /// <summary>
    /// IsTech marks whether the entry is a technical file; the path and catalog are kept apart
    /// here.
    /// </summary>
    public class PDFAndCatalog
    {
      public string filePath { get; set; }
      public string FileCatalog { get; set; }
      public bool IsTech { get; set; }
      public string RealName { get; set; }
    }
    #endregion
    #region 文远知音盖章插件

    #region 文远知音印章信息结构
    /// <summary>
    /// All three seal fields are plain strings.
    /// </summary>
    public class TZWYCASealsInfo
    {
      public string esealname { set; get; }
      public string esealdata { set; get; }
      public string esealbase64 { set; get; }
    }
    #endregion
    #endregion



    /// <summary>
    /// 印章图片去除白色底色
    /// </summary>
    /// <param name="Base64StringImg">png印章Base64</param>
    /// <returns></returns>
    public static string Vector(string Base64StringImg)
    {
      // Any bad Base64, unreadable image or drawing error lands in the catch, so "" is the only
      // failure signal callers get.
      try
      {
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(Base64StringImg));
        Bitmap btImage = new Bitmap(ms);
        // Cloning to 32bpp ARGB gives every pixel an alpha channel, so transparency can be written
        // even when the source image has none.
        Bitmap btScreenBuffer = btImage.Clone(new Rectangle(0, 0, btImage.Width, btImage.Height), PixelFormat.Format32bppArgb);//复制

        for (int y = 0; y < btScreenBuffer.Height; y++)
        {
          for (int x = 0; x < btScreenBuffer.Width; x++)
          {
            Color color = btScreenBuffer.GetPixel(x, y);
            // Integer scaling to 90% alpha, for example A=255 gives 229 and A=100 gives 90.
            int GrayValue = (color.A * 9) / 10;
            Color bc;
            Color white = Color.White;
            // Euclidean RGB distance from white with threshold 25: (245,245,245) is about 8.66 and
            // becomes transparent, while (240,240,240) is about 25.98 and is kept.
            if (Math.Sqrt(
                Math.Pow((color.R - white.R), 2) +
                Math.Pow((color.G - white.G), 2) +
                Math.Pow((color.B - white.B), 2)) <= 25)

            {
              // Fully transparent white, so the background disappears.
              bc = Color.FromArgb(0, 255, 255, 255);
            }
            else
            {
              // Keeps the original colour and uses only the reduced alpha.
              bc = Color.FromArgb(GrayValue, color.R, color.G, color.B);
            }

            btScreenBuffer.SetPixel(x, y, bc);
          }
        }

        MemoryStream msStream = new MemoryStream();
        // Saved as PNG so the alpha channel survives whatever the input format was.
        btScreenBuffer.Save(msStream, ImageFormat.Png);
        byte[] bytes = new byte[msStream.Length];
        // Save leaves the stream at its end, so it must be rewound before the read or nothing is
        // copied.
        msStream.Position = 0; //将此流的当前读取位置设为0
        msStream.Read(bytes, 0, (int)msStream.Length); //将msStream中的数据读入到byetes中 

        msStream.Close();

        return Convert.ToBase64String(bytes);
      }
      catch (Exception e)
      {
        // The exception text is discarded.
        e.ToString();
        return "";
      }
    }

    #region 添加技术文件树
    /// <summary>
    /// Depth-first pre-order search: it tests the node itself, then each child subtree in order,
    /// and returns the first match or null. Matching is by substring, so value "1" also matches a
    /// Tag of "12", and a "path★catalog" Tag matches on its catalog text.
    /// </summary>
    public static TreeNode FindNode(TreeNode root, string value)
    {
      if (root == null)
      {
        return null;
      }
      else
      {

        if (root.Tag != null && root.Tag.ToString().Contains(value))
        {
          return root;
        }
        else
        {
          TreeNode tn = null;
          foreach (TreeNode etn in root.Nodes)
          {
            // Stops at the first subtree that returns a match, so later siblings are never
            // searched.
            tn = FindNode(etn, value);
            if (tn != null)
            {
              break;
            }
          }
          return tn;
        }
      }
    }
    public virtual void SetTechNode(TreeNode parentNode, string FileCatalog)
    {
      // Destination folder for copied PDFs; SetTechJson later looks for files in this same folder.
      string strFilePath = Environments.TemplatePath + "\\Tech";
      DirectoryOpi.Exists(strFilePath, true);
      DataView dv = null;
      dv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList", null);
      // Assumes at least one depth-0 row exists; with none, dv[0] throws, and only the first such
      // row becomes the top node.
      dv.RowFilter = "nodedepth = 0";//作为顶级

      TreeNode getDataNode = new TreeNode();
      getDataNode.Text = Convert.ToString(dv[0]["NodeName"]);
      getDataNode.Tag = Convert.ToString(dv[0]["ID"]);
      // Re-filters the same view, so the loop below sees only depth-1 rows.
      dv.RowFilter = "nodedepth = 1 ";

      foreach (DataRowView drv in dv)
      {
        // When any depth-2 row with NodeType 2 exists, only depth-1 rows whose nodetype is "2" are
        // kept; the count query runs again for each row.
        if (HavePFDChild() && Convert.ToString(drv["nodetype"]) != "2")
        {
          continue;
        }
        TreeNode getDataNode1 = new TreeNode();
        getDataNode1.Text = Convert.ToString(drv["NodeName"]);
        getDataNode1.Tag = Convert.ToString(drv["ID"]);


        // Depth-2 rows are linked to their depth-1 parent by a shared nodetype, not by ID.
        DataView nodetypeDv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList where nodetype=@nodetype and nodedepth = 2", new { nodetype = Convert.ToString(drv["nodetype"]) });
        foreach (DataRowView row in nodetypeDv)
        {
          TreeNode node = new TreeNode();
          node.Text = Convert.ToString(row["NodeName"]);
          node.Tag = Convert.ToString(row["ID"]);
          // File rows are linked to the depth-2 node by TreeName equal to its NodeName.
          DataView tmpDv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList1 where TreeName=@TreeName", new { TreeName = Convert.ToString(row["NodeName"]) });
          // Red marks a node with no FileName and no file rows; a node with a FileName but no file
          // rows stays uncoloured and has no children.
          if (string.IsNullOrEmpty(row["FileName"].ToString()) && tmpDv.Count == 0)//无技术文件
          {
            node.ForeColor = System.Drawing.Color.Red;
          }
          else
          {
            foreach (DataRowView tmp in tmpDv)
            {
              // Only rows with NodeType "1" become file leaves; other rows are ignored.
              if (tmp["NodeType"].ToString() == "1")//如果是技术文件
              {
                // The source name has no extension, and the copy gets ".pdf" appended.
                string strSourches = Environments.TemplatePath + "\\saveData\\Tech" + "\\" + Convert.ToString(tmp["FileName"]);
                string strDestPath = strFilePath + "\\" + Convert.ToString(tmp["FileName"]) + ".pdf";
                // Missing source files are skipped without any error or marker.
                if (File.Exists(strSourches))
                {
                  // File.Copy without the overwrite flag throws if the target exists, which is why
                  // the old copy is deleted first.
                  if (File.Exists(strDestPath))
                  {

                    File.Delete(strDestPath);//如果目标路径下存在文件则清理掉防止文件读取不到
                  }
                  File.Copy(strSourches, strDestPath);
                  TreeNode node2 = new TreeNode();
                  node2.Text = Convert.ToString(tmp["PFDInTree"]);
                  // Splitting the Tag on ★ gives the copied PDF path and the catalog; FindNode can
                  // match on either part.
                  node2.Tag = strDestPath + "★" + FileCatalog;//存储品目
                  node2.Name = "Child";

                  // IsQianZhang "1" selects image 0, and any other value selects image 1.
                  if (tmp["IsQianZhang"].ToString() == "1")
                  {
                    node2.ImageIndex = 0;
                  }
                  else
                  {
                    node2.ImageIndex = 1;
                  }
                  node.Nodes.Add(node2);
                }
              }
            }
          }
          getDataNode1.Nodes.Add(node);
        }
        getDataNode.Nodes.Add(getDataNode1);
      }
      //将获取的数据放到父节点
      parentNode.Nodes.Add(getDataNode);
    }
    /// <summary>
    /// 生成电签ps所用的Json格式
    /// </summary>
    /// <param name="FileCatalog"></param>
    /// <returns></returns>
    public virtual EpPdfViewerClass.EpPdfViewerClassChild SetTechJson(string FileCatalog)
    {
      // Follows the same traversal and filters as SetTechNode but copies nothing.
      string strFilePath = Environments.TemplatePath + "\\Tech";
      DirectoryOpi.Exists(strFilePath, true);
      DataView dv = null;
      dv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList", null);
      // As in SetTechNode, this needs a depth-0 row or dv[0] throws.
      dv.RowFilter = "nodedepth = 0";//作为顶级

      EpPdfViewerClass.EpPdfViewerClassChild epClass = new EpPdfViewerClass.EpPdfViewerClassChild();                                     
      epClass.name = Convert.ToString(dv[0]["NodeName"]);
      epClass.url = "";
      dv.RowFilter = "nodedepth = 1 ";

      List<EpPdfViewerClass.EpPdfViewerClassChild> allFile = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
      foreach (DataRowView drv in dv)
      {
        if (HavePFDChild() && Convert.ToString(drv["nodetype"]) != "2")
        {
          continue;
        }
        EpPdfViewerClass.EpPdfViewerClassChild epClass1 = new EpPdfViewerClass.EpPdfViewerClassChild();
        epClass1.name = Convert.ToString(drv["NodeName"]);
        epClass1.url = "";

        List<EpPdfViewerClass.EpPdfViewerClassChild> EpClass = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
        DataView nodetypeDv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList where nodetype=@nodetype and nodedepth = 2", new { nodetype = Convert.ToString(drv["nodetype"]) });
        foreach (DataRowView row in nodetypeDv)
        {
          EpPdfViewerClass.EpPdfViewerClassChild epClass2 = new EpPdfViewerClass.EpPdfViewerClassChild();
          epClass2.name = Convert.ToString(row["NodeName"]);
          epClass2.url = "";

          DataView tmpDv = TBContext.Instance.ProjectFileInfo.ExecuteDataView("select * from TechTreeList1 where TreeName=@TreeName", new { TreeName = Convert.ToString(row["NodeName"]) });
          List<EpPdfViewerClass.EpPdfViewerClassChild> tmpClass = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
          // The reverse of SetTechNode's red-node test; a node without files just gets an empty
          // child list, with no marking.
          if (!string.IsNullOrEmpty(row["FileName"].ToString()) || tmpDv.Count != 0)
          {
            foreach (DataRowView tmp in tmpDv)
            {
              if (tmp["NodeType"].ToString() == "1")//如果是技术文件
              {
                string strDestPath = strFilePath + "\\" + Convert.ToString(tmp["FileName"]) + ".pdf";
                // Checks the copied file in the Tech folder, not the source, so uncopied files are
                // left out.
                if (File.Exists(strDestPath))
                {
                  EpPdfViewerClass.EpPdfViewerClassChild epClass3 = new EpPdfViewerClass.EpPdfViewerClassChild();
                  epClass3.name = Convert.ToString(tmp["PFDInTree"]);
                  epClass3.url = strDestPath;
                  tmpClass.Add(epClass3);
                }
              }
            }
          }
          // Children are always a list and are never null, even when empty.
          epClass2.children = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
          epClass2.children.AddRange(tmpClass);
          EpClass.Add(epClass2);
        }
        epClass1.children = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
        epClass1.children.AddRange(EpClass);
        allFile.Add(epClass1);
      }
      epClass.children = new List<EpPdfViewerClass.EpPdfViewerClassChild>();
      epClass.children.AddRange(allFile);
      return epClass;
    }

    /// <summary>
    /// 判断技术文件树中是否存在第三层节点，且为技术目录树最底层（一般为系统自动生成文件树中的PFD文件节点）
    /// </summary>
    /// <returns></returns>
    private static bool HavePFDChild()
    {
      // True when at least one TechTreeList row has NodeType 2 at depth 2.
      return TBContext.Instance.ProjectFileInfo.ExecuteToInt("select count(*) from TechTreeList where NodeType=2 and NodeDepth=2", null) > 0;
    }

    #endregion
  }
}
