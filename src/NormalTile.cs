/*
 * Plain tile whose Initialize hides an optional child named "model" and fixes the hide distance at
 * 50; per-frame updates just run the base tile's.
 */
using User;
using UnityEngine;
using UnityEngine.UI;

public class NormalTile : BaseTile
{
	public NormalTile()
	{
	}

	public override void Initialize()
    {
        base.Initialize();
        m_model = transform.Find("model");
        if (m_model)
        {
            m_model.gameObject.SetActive(false);
        }
        m_fHideDistance = 50;
    }
	
	public override void UpdateElement()
	{
        base.UpdateElement();
    }
}
