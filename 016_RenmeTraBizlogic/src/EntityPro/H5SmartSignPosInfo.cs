/*
 * Pairs a PDF path with signing positions typed by an external signature library request class.
 */
using EpSignature.epsignature.bean.req;
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.EntityPro
{
  public class H5SmartSignPosInfo
  {
    public string pdfPath { set; get; }
    public List<MultiPageWithUnfxiedPosSignReq.Position> pos { set; get; }
  }
}
