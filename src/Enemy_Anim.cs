using UnityEngine;

/// <summary>
/// An animated enemy (the chomper): it plays its attack when the ball touches it.
/// </summary>
public class Enemy_Anim : BaseEnemy
{
    public string m_animName = "attack";
    private Animator m_animator;

    public override void Initialize()
    {
        base.Initialize();
        m_animator = GetComponentInChildren<Animator>();
    }

    public override void TriggerEnter(Ball ball)
    {
        if (m_animator)
        {
            m_animator.Play(m_animName);
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (m_animator)
        {
            m_animator.Play("idle");
        }
    }
}
