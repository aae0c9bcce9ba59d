using System;

namespace RenmeTra.AccurateBid.Core.Entities
{
    /// <summary>
    /// 检查模块标记：检查类以 名称 + "BS" 注册为 ICheckBSBase（如 "EconCheck" → "EconCheckBS"，
    /// 即 CheckBSServiceNew 以标记 "Econ" + "CheckBS" 取到的名称），见 AccurateBidCoreExtensions
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class CheckBSAttribute : Attribute
    {
        public string Name { get; }

        public CheckBSAttribute(string name)
        {
            Name = name;
        }
    }
}
