/*
 * Base component for one track segment. OnCreateTile parents and places it from a TransformData,
 * shows its index in a child TextMesh, and stretches child 0 and the BoxCollider to its length.
 * OnDestroyTile moves it back to its pool position.
 */
using UnityEngine;
namespace User.Audio
{
    /// <summary>
    /// 地图进度条
    /// </summary>
    public abstract class Tile : MonoBehaviour
    {
        [HideInInspector]
        public Vector3 m_poolPosition = Vector3.zero;
        public PrefabName m_prefabName;
        public Direction m_direction;
        public float m_occupied;
        public TransformData m_currentTransformData;
        public BoxCollider m_boxCollider;
        public TextMesh m_textMesh;
        public void OnUpdate()
        {

        }
        public virtual void OnCreateTile(Direction direction, TransformData transformData, float occupied,int index)
        {
            m_currentTransformData = transformData;
            transform.parent = transformData.m_parent;
            m_direction = direction;
            m_occupied = occupied;
            // A BoxCollider on this object and a TextMesh among its children must exist, or the
            // lines below throw.
            m_boxCollider = GetComponent<BoxCollider>();

            m_textMesh = GetComponentInChildren<TextMesh>();
            m_textMesh.text = index.ToString();
            if (transformData.m_local)
            {
                transform.localPosition = transformData.m_position;
                transform.localRotation = transformData.m_rotation;
                Transform m_Cube = transform.GetChild(0);
                // Scales the cube to length occupied and shifts it by half, so the tile covers
                // local z 0 to occupied from its start: occupied 9 gives scale 9 centred at 4.5.
                m_Cube.localScale = new Vector3(m_Cube.localScale.x, m_Cube.localScale.y, occupied);
                m_Cube.localPosition = new Vector3(m_Cube.localPosition.x, m_Cube.localPosition.y, occupied / 2);
                m_boxCollider.size = new Vector3(m_Cube.localScale.x, m_Cube.localScale.y, occupied);
                m_boxCollider.center = new Vector3(m_Cube.localPosition.x, m_Cube.localPosition.y, occupied / 2);
            }
            else
            {
                transform.position = transformData.m_position;
                transform.rotation = transformData.m_rotation;
            }
        }
        public virtual void OnDestroyTile()
        {
            // The parent is left unchanged here; MapManager re-parents before calling this.
            transform.position = m_poolPosition;
            transform.rotation = Quaternion.identity;
        }
    }
}
