using UnityEngine;
using UnityEngine.PostProcessing;

[RequireComponent(typeof(PostProcessingBehaviour))]
public class GameCamera : MonoBehaviour
{
	void Awake()
	{
		var pb = GetComponent<PostProcessingBehaviour>();
		// fix for ipad that can't handle the occlusion fx, so just disable the whole fx
		pb.enabled = !Device.DisablePostProcessingFX;
	}
}
