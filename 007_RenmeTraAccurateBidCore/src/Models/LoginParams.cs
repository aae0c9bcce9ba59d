namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 根据ComboBox中的值返回登陆参数
    /// </summary>
    public struct LoginParams
    {
        /// <summary>
        /// LIST.BDBM 对应判断会有三个的CheckThreeCA功能模块中全局变量"Global.BiaoDuanBM"
        /// </summary>
        public string BiaoDuanBM;

        /// <summary>
        /// 对应Global.CommonEntity.BuildingName
        /// </summary>
        public string BiaoDuanName;

        /// <summary>
        /// 就是大标段地区名, 如:山东省-{TBContext.CommonEntity.DBJGMC} 
        /// </summary>
        public string AreaName;
        public string CertSN;//登录库
        public string CertDW;
        /// <summary>
        /// A bool field defaults to false when the struct is created with default.
        /// </summary>
        public bool IsOpenForm;
        public string FileType;//Form1()和SetproForm(),SetproForm(this.FileType)的作用,ALREADYCHECKPLAN
        public string EffectiveType;
        public string VipCheckFunction;
        public string ApplicationGuid;//验签的时候需要
        public bool IsAlvorioSoftWare;//用于标记判断是那种软件的LoginWithAreaCodeTable()
    }
}
