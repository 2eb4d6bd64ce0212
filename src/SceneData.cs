using System;
using UnityEngine;

/// <summary>
/// A level's scene setup, one row of Resources/Config/SceneData: where the camera and ball start,
/// the camera's colour, distance, rotation and move-data index, the scene and showcase model
/// prefabs, and the ambient and fog settings.
/// </summary>
[Serializable]
public class SceneData
{
    public int levelId;
    public Vector3 CameraBornPoint;
    public Color MainCameraColor;
    public Vector3 RoleBornPoint;
    public float CameraMotorDistance;
    public Vector3 CameraRotation;
    /// <summary> Key of the camera's starting entry in GameDataModule.m_ListMoveCameraData. </summary>
    public int CameraModeIndex;
    /// <summary> Prefab path of the level's scene. </summary>
    public string scenePathName;
    /// <summary> Prefab path of the start screen's showcase model. </summary>
    public string senceMoudlePath;
    /// <summary> Ambient colour, hex. </summary>
    public string m_colorString;
    public string m_fogColorString;
    /// <summary> Fog start (x) and end (y) distance. </summary>
    public Vector2 m_vfogDistance;

    private GameObject m_senceMoudleObj;

    /// <summary>
    /// The showcase model prefab, loaded on first use.
    /// </summary>
    public GameObject SenceMoudleObj
    {
        get
        {
            if (m_senceMoudleObj == null)
            {
                m_senceMoudleObj = ResourcesManager.Load<GameObject>(senceMoudlePath);
            }
            return m_senceMoudleObj;
        }
    }
}
