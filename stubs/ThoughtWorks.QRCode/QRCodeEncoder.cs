// Stand-in for ThoughtWorks.QRCode's QRCodeEncoder: the settings the callers make are handed on to the
// served QRCoder package, which draws the real QR code bitmap.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE,
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H,
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;

        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; } = 4;

        /// <summary>1-40; 0 picks the smallest version that holds the data.</summary>
        public int QRCodeVersion { get; set; } = 7;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Bitmap Encode(string content)
        {
            // QRCoder chooses the data mode from the content itself; BYTE content keeps UTF-8 off unless needed.
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(content, ToEccLevel(QRCodeErrorCorrect), false, false, QRCodeGenerator.EciMode.Default, QRCodeVersion <= 0 ? -1 : QRCodeVersion))
            using (var code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale, Color.Black, Color.White, false);
            }
        }

        private static QRCodeGenerator.ECCLevel ToEccLevel(ERROR_CORRECTION level)
        {
            switch (level)
            {
                case ERROR_CORRECTION.L: return QRCodeGenerator.ECCLevel.L;
                case ERROR_CORRECTION.Q: return QRCodeGenerator.ECCLevel.Q;
                case ERROR_CORRECTION.H: return QRCodeGenerator.ECCLevel.H;
                default: return QRCodeGenerator.ECCLevel.M;
            }
        }
    }
}
