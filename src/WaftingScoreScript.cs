/*
 * A floating label that follows a 3D object in UI space for a fixed time. SetData stores the
 * target and switches to OPEN, which restarts the fade-in, makes Update re-project the target's
 * position each frame and starts a timer. After m_showTime seconds Wait switches to CLOSE, which
 * stops the tracking and parks the label off screen. WaftingScoreController reuses these labels in
 * turn.
 */
using UnityEngine;
using System.Collections;

public class WaftingScoreScript : MonoBehaviour 
{
    public enum WaftingScoreType
    {
        OPEN,
        CLOSE,
    }

    //获取position的回调
    public delegate void OnUpdateEvent();

    //页面类型
    public WaftingScoreType m_waftingScoreType = WaftingScoreType.CLOSE;

    //数据对象
    public WaftingScoreData m_data;

    //显示时间
    public float m_showTime = 3.0f;

    private OnUpdateEvent m_onUpdateEvent;

    //渐显的动画控制脚本
    public TweenAlpha m_tweenAlpha;


    // Update is called once per frame
    void Update()
    {
        if (m_onUpdateEvent != null)
            m_onUpdateEvent();
    }

    /// <summary>
    /// 刷新位置
    /// </summary>
    void RefreshPosition()
    {
        // Stops tracking when no data is set or the target has been destroyed, and leaves the
        // label where it was.
        if (m_data == null || m_data.m_target == null)
            return;

        transform.position = ExtensionOP.PositionBy3DWorldPosition(Camera.main, UICamera.mainCamera, m_data.m_target.transform.position);
    }


    /// <summary>
    /// 设置数据对象
    /// </summary>
    /// <param name="data"></param>
    public void SetData(WaftingScoreData data)
    {
        m_data = data;
        SwitchType(WaftingScoreType.OPEN);
    }

    /// <summary>
    /// 切换当前页面类型
    /// </summary>
    /// <param name="waftingScoreType"></param>
    public void SwitchType(WaftingScoreType waftingScoreType)
    {
        m_waftingScoreType = waftingScoreType;
        switch (waftingScoreType)
        {
            case WaftingScoreType.OPEN:
                m_tweenAlpha.ResetToBeginning();
                m_tweenAlpha.PlayForward();
                m_onUpdateEvent = RefreshPosition;
                // A reused label gets its full show time: the earlier timer is stopped.
                StopAllCoroutines();
                StartCoroutine(Wait());
                break;
            case WaftingScoreType.CLOSE:
                m_onUpdateEvent = null;
                // The label is moved far outside the view rather than disabled, so the component
                // keeps running with no callback set.
                transform.localPosition = new Vector3(10000.0f, 0, 0);
                break;
            default:break;
        }
    }

    /// <summary>
    /// 定时关闭
    /// </summary>
    /// <returns></returns>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(m_showTime);
        // Skips the switch when the label is already closed, for example by
        // WaftingScoreController.Refresh.
        if (m_waftingScoreType != WaftingScoreType.CLOSE)
            SwitchType(WaftingScoreType.CLOSE);
    }
}
