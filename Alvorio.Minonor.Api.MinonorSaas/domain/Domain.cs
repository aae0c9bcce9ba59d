using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alvorio.Minonor.Api.MinonorSaas.domain
{
    // Parts of requests; each private field goes into the request JSON under its own name.

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckApplyExtInfo
    {
        /// <summary>
        /// Every field is written, unset strings as null and unset ints as 0. Renaming a field
        /// renames its JSON key.
        /// </summary>
        string danweiname;
        string unifiedsocialcreditcode;
        public void setDanweiname(string value) => danweiname = value;
        public void setUnifiedsocialcreditcode(string value) => unifiedsocialcreditcode = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ConditionObject
    {
        int first;
        int pagesize;
        public void setFirst(int value) => first = value;
        public void setPageSize(int value) => pagesize = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class GridObject
    {
        /// <summary>
        /// A null list is sent as null, not as an empty array.
        /// </summary>
        List<OrderBy> orderbylist;
        public void setOrderByList(List<OrderBy> value) => orderbylist = value;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class OrderBy
    {
        int sort;
        string sortfield;
        public void setSort(int value) => sort = value;
        public void setSortfield(string value) => sortfield = value;
    }
}
