/*
 * Five exception types, each derived directly from Exception with only a message constructor, let
 * callers catch seal, database, PDF merge, missing technical file and bookmark-link failures
 * separately.
 */
using System;

namespace RenmeTra.Bizlogic.Exceptions
{
  /// <summary>
  /// 电子公章异常
  /// </summary>
  public class AlvorioCaDotNetException : Exception
  {
    /// <summary>
    /// There is no constructor that takes an inner exception, so any underlying cause must be
    /// carried in the message text.
    /// </summary>
    public AlvorioCaDotNetException(string message)
        : base(message)
    { }


  }

  /// <summary>
  /// 数据库异常
  /// </summary>
  public class AlvorioDBException : Exception
  {
    public AlvorioDBException(string message)
        : base(message)
    { }
  }
  /// <summary>
  /// 合并PDF文件异常
  /// </summary>
  public class AlvorioMergePDFException : Exception
  {
    public AlvorioMergePDFException(string message)
        : base(message)
    { }
  }

  /// <summary>
  /// 应添加技术文件未添加异常
  /// </summary>
  public class AlvorioLackTechFileException : Exception
  {
    public AlvorioLackTechFileException(string message)
            : base(message)
    { }
  }

  /// <summary>
  /// 链接技术文件中制作标签时出错异常
  /// </summary>
  public class AlvorioLinkTechBookmarkException : Exception
  {
    public AlvorioLinkTechBookmarkException(string message)
            : base(message)
    { }
  }
}
