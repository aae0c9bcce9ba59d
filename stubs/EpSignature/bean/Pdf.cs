// Stand-in for EpSignature.epsignature.bean.Pdf of the signing SDK: the document an action works on (its URL).
namespace EpSignature.epsignature.bean
{
    public class Pdf
    {
        public string src { get; set; }
    }
}
