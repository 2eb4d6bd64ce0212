/*
 * Drops the model's child blocks one after another on entry. Initialize records each block's
 * starting world position. TriggerEnter schedules each block to join m_fallingList after its
 * delay, and UpdateElement lowers every listed block by FallingSpeed per second until it is 30
 * units below its start. Reset clears the list, cancels pending drops and puts every block back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerFallingBlock : BaseTriggerBox
{
    private Transform m_model;

    [System.Serializable]
    public struct FallingData
    {
        public float IntervalTime;
        public float FallingSpeed;
    }

    public FallingData data;

    Dictionary<GameObject, Vector3> m_blockPosDic = new Dictionary<GameObject, Vector3>();
    List<GameObject> m_fallingList = new List<GameObject>();

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<FallingData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }

    public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        for (int index = 0; index < m_model.childCount; index++)
        {
            Transform childTrans = m_model.GetChild(index);
            m_blockPosDic[childTrans.gameObject] = childTrans.position;
        }
    }

    public override void TriggerEnter(Ball ball)
    {
        int iIndex = 0;
        foreach (GameObject go in m_blockPosDic.Keys)
        {
            // Example: an IntervalTime of 0.5 gives delays of 0, 0.5 and 1 for three blocks, in
            // the order the dictionary lists them.
            CoroutineManager.CreateCoroutine(CoroutineManagerType.FALLING_BLOCK, waiteDrop(go, iIndex * data.IntervalTime));
            iIndex++;
        }
    }

    IEnumerator waiteDrop(GameObject fallingObj, float time)
    {
        yield return new WaitForSeconds(time);
        // A second entry does not add a falling block again.
        if (!m_fallingList.Contains(fallingObj))
        {
            m_fallingList.Add(fallingObj);
        }
    }

    public override void UpdateElement()
    {
        base.UpdateElement();
        for (int index = 0; index < m_fallingList.Count; index++)
        {
            Transform childTrans = m_fallingList[index].transform;
            childTrans.position -= new Vector3(0f, Time.deltaTime * data.FallingSpeed, 0f);
            // Example: a FallingSpeed of 10 takes 3 seconds to cover the 30 units; the block then
            // stays where it stopped.
            if (m_blockPosDic[childTrans.gameObject].y - childTrans.position.y >= 30f)
            {
                m_fallingList.RemoveAt(index);
                // Steps back so the element that RemoveAt moved into this slot is not skipped.
                index--;
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Falling blocks stop, and the drops still waiting are called off.
        m_fallingList.Clear();
        CoroutineManager.DestroyCoroutine(CoroutineManagerType.FALLING_BLOCK);

        foreach(GameObject go in m_blockPosDic.Keys)
        {
            go.transform.position = m_blockPosDic[go];
        }
    }
}
