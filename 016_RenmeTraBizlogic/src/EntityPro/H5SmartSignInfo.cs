/*
 * Holds one PDF path and a list of sign entries, each pairing a seal type and keyword with an
 * image string.
 */
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.EntityPro
{
  /// <summary>
  /// 手机端智能盖章信息
  /// </summary>
  public class H5SmartSignInfo
  {

    /// <summary>
    /// pdf文件路径
    /// </summary>
    public string pdf { set; get; }

    /// <summary>
    /// 签署内容
    /// </summary>
    public List<signDetail> signs { set; get; }
    
   
    public class signDetail
    {
      public string sealtype { get; set; }
      public string keyword { set; get; }
      public string img { set; get; }
    }
  }
}
