/*
 * A plain data carrier of string fields with no logic; any field left unset stays null.
 */
namespace RenmeTra.Login.Service.Models
{
    public class QKLParamModel
    {
        public string user { get; set; }

        public string biaoduanno { get; set; }
        public string checktime { get; set; }
        public string checkresult { get; set; }
        public string checkresultfile { get; set; }
        public string zbconfig { get; set; }
        public string files { get; set; }
        public string tbfile { get; set; }


    }
}
