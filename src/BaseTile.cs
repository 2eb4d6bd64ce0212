using UnityEngine;
using User.TileMap;

/// <summary>
/// Base of the tiles the ball runs on. A tile's "model" child is its hint: it shows while the ball
/// is within m_fHideDistance, lights up (its optional "lighten" child) within m_fLightenDiatance,
/// and goes for good once the player has acted on the tile (setModeHide). Tiles that never call
/// initModeStatus stay in HideMode.
/// </summary>
public class BaseTile : BaseElement
{
    /// <summary>
    /// The ball's height when it lands on this tile.
    /// </summary>
    [HideInInspector]
    public float m_resetY;
    /// <summary>
    /// The group (grid) the tile belongs to; positions are compared in its local axes.
    /// </summary>
    [HideInInspector]
    public Transform groupTransform;
    public Transform m_model;
    public float m_fHideDistance = 6f;
    public float m_fLightenDiatance = 3f;
    public TileModeStatus m_modeStatus = TileModeStatus.HideMode;
    public TileShowStatus m_showStatus = TileShowStatus.ShowTile;

    public override TileObjectType GetTileObjectType
    {
        get { return TileObjectType.Tile; }
    }

    public override void Initialize()
    {
        base.Initialize();
        if (groupTransform == null)
        {
            groupTransform = transform.parent != null ? transform.parent : transform;
        }
        m_resetY = transform.position.y + Ball.roleRadius + Ball.tileRadius;
    }

    public override void Reset()
    {
        base.Reset();
        CancelInvoke("hideErrorModel");
        transform.localPosition = StartLocalPos;
        m_resetY = transform.position.y + Ball.roleRadius + Ball.tileRadius;
    }

    public virtual void TriggerEnter(Ball ball)
    {
        if (ball)
        {
            ball.EnterTile(gameObject);
        }
    }

    public virtual void TriggerExit(Ball ball)
    {
        if (ball)
        {
            ball.ExitTile(gameObject);
        }
    }

    public void initModeStatus()
    {
        m_modeStatus = TileModeStatus.NormalMode;
        m_showStatus = TileShowStatus.ShowTile;
        ApplyModel();
    }

    public void setModeHide()
    {
        m_modeStatus = TileModeStatus.HideMode;
        ApplyModel();
    }

    /// <summary>
    /// Lightens the hint while the ball is near, back to normal when it is not.
    /// </summary>
    public void nearOrFarHandle()
    {
        if (m_modeStatus == TileModeStatus.HideMode)
        {
            return;
        }
        TileModeStatus status = BallDistance() <= m_fLightenDiatance ? TileModeStatus.LightenMode : TileModeStatus.NormalMode;
        if (status != m_modeStatus)
        {
            m_modeStatus = status;
            ApplyModel();
        }
    }

    /// <summary>
    /// Shows the tile only while the ball is within m_fHideDistance (ahead or behind).
    /// </summary>
    public void hideOrShowMode()
    {
        TileShowStatus status = BallDistance() <= m_fHideDistance ? TileShowStatus.ShowTile : TileShowStatus.HideTile;
        if (status != m_showStatus)
        {
            m_showStatus = status;
            ApplyModel();
        }
    }

    /// <summary>
    /// A right tap on this tile.
    /// </summary>
    public void TriggerEffect()
    {
        MusicController.PlayAudio(CommonDefine.Audio_Right);
    }

    /// <summary>
    /// A wrong tap on this tile: its model flashes up; it stays up when the mistake killed the ball.
    /// </summary>
    public void TriggerErrorEffect(bool isDeath)
    {
        if (m_model == null)
        {
            return;
        }
        m_model.gameObject.SetActive(true);
        CancelInvoke("hideErrorModel");
        if (!isDeath)
        {
            Invoke("hideErrorModel", 0.3f);
        }
    }

    void hideErrorModel()
    {
        ApplyModel();
    }

    float BallDistance()
    {
        return Vector3.Distance(Ball.BallPosition, transform.position);
    }

    void ApplyModel()
    {
        if (m_model == null)
        {
            return;
        }
        m_model.gameObject.SetActive(m_modeStatus != TileModeStatus.HideMode && m_showStatus == TileShowStatus.ShowTile);
        Transform lighten = m_model.Find("lighten");
        if (lighten)
        {
            lighten.gameObject.SetActive(m_modeStatus == TileModeStatus.LightenMode);
        }
    }
}
