/*
 * On Start, even in edit mode, makes the attached camera render depth.
 */
using UnityEngine;
[ExecuteInEditMode]
public class EnableCameraDepthTexture : MonoBehaviour
{
	void Start()
	{
		GetComponent<Camera> ().depthTextureMode = DepthTextureMode.Depth;
	}
}
