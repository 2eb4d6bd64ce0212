using UnityEngine;

/// <summary>
/// Type of GameController.m_mapController; the map itself is built and run by RevertMap.
/// </summary>
public class GameMapController : MonoBehaviour
{
}
