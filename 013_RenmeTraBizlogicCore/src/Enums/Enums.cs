/*
 * Shared enumerations for pages, steps, configuration levels, user and login kinds, CA modes and
 * check stages. Some members carry explicit numbers and others are numbered implicitly from the
 * member before them, and DescriptionAttribute from System.ComponentModel labels the FinshState
 * stages.
 */
using System.ComponentModel;

namespace RenmeTra.Bizlogic.Core.Enums
{
    /// <summary>
    /// 界面准换用的
    /// </summary>
    public enum PageType
    {
        HomePage,
        WorkPage
    }

    public enum OCType
    {
        Normal,
        OC创建工程,
        OC打开工程,
        OC导入答疑
    }

    public enum OperateStep
    {
        OpenProject,
        CheckBS,
        Generate
    }

    public enum ControlType
    {
        BlueButton,
        WhiteBlueButton,
        OrangeTipLabel
    }

    public enum TechMakeType
    {
        NONE = 0,
        TechManualMake=37,
        TechManualMake2=1,
        TechManualMakeExtend = 77,
        TechManualMakeCanAdd = 17,
        TechDoc = 2,
        ZBCADReader = 3,
        IntelligentTechDoc = 4,
        /// <summary>
        /// None is an alias for NONE, so both names share the value 0; Enum.ToString on 0 may
        /// return either name.
        /// </summary>
        None = NONE,
    }

    public enum ConfigLevel
    {
        /// <summary>
        /// FrameConfig takes 0 as the first member without a value; after DQBasicInfo = 1 the
        /// implicit values run AllowFBList 2, Frame 3, Area 4, Template 5 and Initial 6.
        /// </summary>
        FrameConfig,
        Default = -1,
        DQBasicInfo = 1,
        AllowFBList,
        Frame,
        Area,
        Template,
        Initial
    }

    public enum UserType
    {
        /// <summary>
        /// 未登录
        /// </summary>
        UnLogin = 0,

        /// <summary>
        /// 无限制日期
        /// </summary>
        NoExpireDate = 1,

        /// <summary>
        /// 超出限制日期
        /// </summary>
        BeyondExpireDate = 2,

        /// <summary>
        /// 符合限制日期
        /// </summary>
        InExpireDate = 3

        
    }
    /// <summary>
    /// VIP购买类型
    /// </summary>
    public enum ProVipBuyType
    {
        /// <summary>
        /// 日期
        /// </summary>
        Date = 1,
        /// <summary>
        /// 时间
        /// </summary>
        Time = 2,
        标桥 = 3,
        DuanBu = 4
    }

    public enum MultiQDType
    {
        /// <summary>
        /// 非多标段类型
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 招标方制作
        /// </summary>
        ZBOut,

        /// <summary>
        /// 代理文件制作
        /// </summary>
        ZBNoOut,
        /// <summary>
        /// After ZBNoOut at 2, the unassigned members continue as None 3, AB 4 and Solo 5.
        /// </summary>
        None,
        AB,
        Solo
    }

    public enum ProLoginType
    {
        /// <summary>
        /// 密码登录
        /// </summary>
        Pwd = 1,

        /// <summary>
        /// 手机验证码登录
        /// </summary>
        Sms = 2,

        /// <summary>
        /// CA登录
        /// </summary>
        CA = 3,

        /// <summary>
        /// 微信登录
        /// </summary>
        Bzt = 4,

        /// <summary>
        /// 二维码登录
        /// </summary>
        QR = 5,
        /// <summary>
        /// BZT repeats Bzt's value 4, so parsing either spelling gives the same value.
        /// </summary>
        BZT = Bzt
    }

    public enum CompareType
    {
        NONE = 0,
        /// <summary>
        /// 清单
        /// </summary>
        QD = 1,
        /// <summary>
        /// 投标函
        /// </summary>
        TBH,
        /// <summary>
        /// 清单+投标函
        /// </summary>
        Both,
        None = NONE,

    }

    public enum CAModeSelected
    {
        NONE = 0,
        /// <summary>
        /// CA through CA_BiZhiTong are numbered 1 to 5 after NONE; None is another name for 0.
        /// </summary>
        CA,
        EMPCA,
        Mobile,
        CA_GoSoft,
        CA_BiZhiTong,
        None = NONE
    }


    public enum FinshState
    {
        /// <summary>
        /// Members are numbered 0 to 7 in declaration order, and each Description repeats its
        /// member's name.
        /// </summary>
        [Description("检测文件是否完成")]
        检测文件是否完成,
        [Description("检测是否转成PDF")]
        检测是否转成PDF,
        [Description("检测PDF超链接是否正常")]
        检测PDF超链接是否正常,
        [Description("检测PDF文件中是否存在章")]
        检测PDF文件中是否存在章,
        [Description("检测投标文件菜单是否符合招标文件要求")]
        检测投标文件菜单是否符合招标文件要求,
        [Description("投标文件生成")]
        投标文件生成,
        [Description("投标文件加密")]
        投标文件加密,
        [Description("文件落地")]
        文件落地

    }
}
