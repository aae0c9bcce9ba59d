/*
 * Describes a file tree whose nodes all carry string id, name, url, sign and type values.
 */
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.EntityPro
{
  public class SmartPdfTreeFolder
  {
    public string id { set; get; }
    public string name { set; get; }
    public string url { set; get; }
    public string sign { set; get; }
    public string type { set; get; }

    /// <summary>
    /// The folder's children are SmartPdfTreeFileChild nodes held in children1.
    /// </summary>
    public List<SmartPdfTreeFileChild> children1 { set; get; }
  }

  public class SmartPdfTreeFileChild
  {
    public string id { set; get; }
    public string name { set; get; }
    public string url { set; get; }
    public string sign { set; get; }
    public string type { set; get; }
    /// <summary>
    /// The recursive child list, which uses a different name, children2, from the folder's
    /// children1.
    /// </summary>
    public List<SmartPdfTreeFileChild> children2 { set; get; }
  }




}
