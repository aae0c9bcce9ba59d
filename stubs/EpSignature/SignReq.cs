// Stand-in for the signing SDK's request type EpSignature.epsignature.bean.req.MultiPageWithUnfxiedPosSignReq (position DTO only).
namespace EpSignature.epsignature.bean.req
{
    public class MultiPageWithUnfxiedPosSignReq
    {
        public class Position
        {
            public int page { get; set; }
            public float x { get; set; }
            public float y { get; set; }
            public string signimg { get; set; }
            public float imgwidth { get; set; }
            public float imgheight { get; set; }
        }
    }
}
