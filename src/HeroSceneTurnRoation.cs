/*
 * Attached to spawned models to handle touch input each frame. A one-finger drag turns the model
 * about the world vertical axis, except in the scene named "zbar". A two-finger pinch changes the
 * scale by the same amount on every axis, and a new scale is applied only while each component
 * stays strictly between 0.9 and 3.0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class HeroSceneTurnRoation : MonoBehaviour
{
	/// <summary>
	/// The touches from the previous frame, used as the baseline for the pinch distance.
	/// </summary>
	private Touch oldTouch1;
	private Touch oldTouch2;

	void Start(){}
	
	void Update ()
	{
		if (Input.touchCount <= 0)
			return;
		if (Input.touchCount == 1) {//单点触摸，水平旋转
			Touch singleTouch = Input.GetTouch (0);
			Vector2 deltaPos = singleTouch.deltaPosition;
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "zbar"){
				// The horizontal drag in pixels becomes degrees. A drag of 10 pixels turns the
				// model 10 degrees about the downward axis.
				transform.Rotate (Vector3.down * deltaPos.x, Space.World);
			}
		} 
		if (Input.touchCount < 2)
			return;
		Touch newTouch1 = Input.GetTouch (0);
		Touch newTouch2 = Input.GetTouch (1);
		// When the second finger first lands, only the baseline is stored. This keeps the first
		// distance from being compared with stale touches.
		if (newTouch2.phase == TouchPhase.Began) {
			oldTouch2 = newTouch2;
			oldTouch1 = newTouch1;
			return;
		}
		//计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型  
		float oldDistance = Vector2.Distance (oldTouch1.position, oldTouch2.position);
		float newDistance = Vector2.Distance (newTouch1.position, newTouch2.position);
				//两个距离之差，为正表示放大手势， 为负表示缩小手势  
		float offset = newDistance - oldDistance;
				//放大因子， 一个像素按 0.01倍来算(100可调整)  
		float scaleFactor = offset / 100f;
		Vector3 localScale = transform.localScale;
		Vector3 scale = new Vector3 (localScale.x + scaleFactor, 
				                localScale.y + scaleFactor, 
				                localScale.z + scaleFactor);
		//在什么情况下进行缩放  
		if (scale.x > 0.9f && scale.y > 0.9f && scale.z > 0.9f && 
						scale.x < 3.0f && scale.y < 3.0f && scale.z < 3.0f) {
			transform.localScale = scale;
		}
		// The baseline updates even when the new scale was rejected, so a pinch that hits a limit
		// does not build up.
		oldTouch1 = newTouch1;
		oldTouch2 = newTouch2;
	}
}
