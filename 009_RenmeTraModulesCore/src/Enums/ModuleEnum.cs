/*
 * Nests the CommonFileType enum, which classifies the files the modules handle, inside the
 * ModuleEnum class, so callers write ModuleEnum.CommonFileType.
 */
namespace RenmeTra.Modules.Core.Enums
{
    public class ModuleEnum
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        public enum CommonFileType
        {
            /// <summary>
            /// Members have implicit values counted from 0, with ZB at 0 and Unknown at 8, so
            /// inserting a member shifts every later numeric value.
            /// </summary>
            ZB,
            TB,
            BD,
            TB_NJM,
            TB_JM,
            ZB_Econ,
            TB_Econ,
            BD_Econ,
            Unknown,
            /// <summary>招标文件（007 选择文件用）</summary>
            ZBFile,
            /// <summary>投标文件</summary>
            BSFile,
            /// <summary>暗标文件</summary>
            AnBiaoFile,
            /// <summary>扩展名不是招标文件的</summary>
            UnKnown,
            /// <summary>扩展名不是投标文件的</summary>
            Unknown2,
            /// <summary>其他类型</summary>
            Unknown3
        }
    
    
    
    }
}
