using System.Collections.Generic;

/// <summary>
/// Sent with RefreshKeyEvent: the keys held after the change and the key just taken or used.
/// </summary>
public class KeyModuleData
{
    public List<Trigger_KeyData> listData;
    public Trigger_KeyData currData;
}
