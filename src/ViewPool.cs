/*
 * Component that only declares public slots for view GameObjects, to be filled in the Unity
 * inspector; it has no logic of its own.
 */
using UnityEngine;

public class ViewPool : MonoBehaviour {

    public GameObject m_reportViewModule;
    public GameObject m_playViewModule;
    public GameObject m_gameStartViewModule;
    public GameObject m_toScoreViewModule;
    public GameObject m_roleLockViewModule;
    public GameObject m_exitViewModule;
    public GameObject m_settingViewModule;
    public GameObject m_shareViewModule;
}
