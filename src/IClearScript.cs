/*
 * Declares one method for objects to release their resources on a scene switch.
 */
using UnityEngine;

public interface IClearScript
{
    /**
     * 切换场景时清理资源
     */
    void OnClearScript();
}
