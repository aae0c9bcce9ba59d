// Stand-in for EpSignature.epsignature.bean.req.MultiPageSignReq of the signing SDK (position DTO only): one seal spot on several pages.
namespace EpSignature.epsignature.bean.req
{
    public class MultiPageSignReq
    {
        public class Position
        {
            public int[] pages { get; set; }
            public float x { get; set; }
            public float y { get; set; }
        }
    }
}
