namespace LorroLin
{
    // Parameter objects of the member import's SQL: each public property binds the @name of the same
    // name, or the next '?' in declaration order. guid = the member unit key ("name★type"),
    // DWGuid / danweiguid = its part before the first '★'.

    public class KeyHolder<T>
    {
        public KeyHolder(T guid) { this.guid = guid; }
        public T guid { get; }
    }

    public class SingleKey<T>
    {
        public SingleKey(T qyguid) { this.qyguid = qyguid; }
        public T qyguid { get; }
    }

    public class ParameterValue<T>
    {
        public ParameterValue(T LoginID) { this.LoginID = LoginID; }
        public T LoginID { get; }
    }

    public class GuidPairFilter<T1, T2>
    {
        public GuidPairFilter(T1 guid, T2 DWGuid) { this.guid = guid; this.DWGuid = DWGuid; }
        public T1 guid { get; }
        public T2 DWGuid { get; }
    }

    public class GuidPairKey<T1, T2>
    {
        public GuidPairKey(T1 qyguid, T2 danweiguid) { this.qyguid = qyguid; this.danweiguid = danweiguid; }
        public T1 qyguid { get; }
        public T2 danweiguid { get; }
    }

    public class GuidTypeKey<T1, T2, T3>
    {
        public GuidTypeKey(T1 qyguid, T2 danweiguid, T3 mytype) { this.qyguid = qyguid; this.danweiguid = danweiguid; this.mytype = mytype; }
        public T1 qyguid { get; }
        public T2 danweiguid { get; }
        public T3 mytype { get; }
    }
}
