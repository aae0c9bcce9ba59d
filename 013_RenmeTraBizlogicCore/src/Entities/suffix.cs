namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 区划的文件后缀规则（014 XiaQuNameDicModel.XiaQuAndName.suffix 的元素；无成员被使用）
    /// </summary>
    public class suffix
    {
    }
}
