/*
 * Request and response shapes for fetching seals: the request holds a head with platform code,
 * numeric timestamp and token plus params with a dognum, and the response holds a status with an
 * int code and a list of seals.
 */
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.EntityPro
{
  public class BZTGetSealInfo
  {
    public class BZTGetSealInfoRequest
    {
      public Head head { get; set; }
      /// <summary>
      /// The @ escapes the C# keyword, so the property is named params.
      /// </summary>
      public Params @params { get; set; }
      public class Head
      {
        public string platformcode { get; set; }
        public long timestamp { get; set; }
        public string token { get; set; }
      }

      public class Params
      {
        public string dognum { get; set; }
      }

    }

    public class BZTGetSealInfoResponse
    {
      public Status status { get; set; }
      public Custom custom { get; set; }
      public class Status
      {
        public int code { get; set; }
        public string text { get; set; }
        /// <summary>
        /// A string here, while the request timestamp is a long.
        /// </summary>
        public string timestamp { get; set; }
      }

      public class Custom
      {
        public List<Seal> seals { get; set; }
      }

      public class Seal
      {
        public string sealguid { get; set; }
        public string sealtype { get; set; }
        public string sealname { get; set; }
        public string sealdata { get; set; }
        public string sealimg { get; set; }
        public object code_img { get; set; }
      }
    }
  }
}
