using UnityEngine;

public enum RSEventType
{
    /// <summary>
    /// UI类型
    /// </summary>
    eUIEvent,
    /// <summary>
    /// 触发器类型
    /// </summary>
    eTriggerEvent,
}

/// <summary>
/// TagAndName (3) equals OnlyTag (1) plus OnlyName (2).
/// </summary>
public enum RSTriggerMode
{
    /// <summary>无（动作）</summary>
    None = 0,
    /// <summary>只检测标签</summary>
    OnlyTag = 1,
    /// <summary>只检测名称</summary>
    OnlyName = 2,
    /// <summary>标签和名称</summary>
    TagAndName = 3
}
