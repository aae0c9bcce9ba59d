namespace RenmeTra.Modules.Core.Enums
{
    public class ModuleEnum
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        public enum CommonFileType
        {
            ZB,
            TB,
            BD,
            TB_NJM,
            TB_JM,
            ZB_Econ,
            TB_Econ,
            BD_Econ,
            /// <summary>
            /// Unknown is the value left for files that match none of the other types.
            /// </summary>
            Unknown
        }
    
    
    
    }
}
