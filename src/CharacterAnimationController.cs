/*
 * Drives the ball's Animator from ChangeAnimation events: each event turns off the bool parameter
 * of the current animation and turns on the named one. Init must run before any event arrives,
 * since it fetches the Animator.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
    private Animator anim;
    private string currentName = CharacterAnimationName.Idle;

    public void Init()
    {
        anim = Ball.theBall.GetComponentInChildren<Animator>();
        SubscribeEvents();
        Play(currentName);
    }

    public void RemoveEvent()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.ChangeAnimation, Play);
    }

	private void SubscribeEvents()
	{ 
		EventDispatcher.Instance.AddListenerTrigger(EventNameList.ChangeAnimation, Play); 
	}
	private void Play(object data)
	{
        string name = data.ToString();
        if (string.IsNullOrEmpty(name))
            return;
		anim.SetBool(currentName, false);
		anim.SetBool(name, true);
		// Stumble is also played directly, so it restarts at once.
		if (name == CharacterAnimationName.Stumble)
		{
            anim.Play(name);
		}
		currentName = name; 
	}

    public void Reset()
    {
        Play(CharacterAnimationName.Idle);
    }
     
}
