/*
 * Stretches and rotates a UI Image every frame so it runs from the From transform to the To
 * transform, using their local positions; both ends must share a parent with the line for that to
 * line up.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawLine : MonoBehaviour
{
	
	[HideInInspector]
	public Transform From;
	[HideInInspector]
	public  Transform To;

	private  Image image;

	public float Width = 1f;

	protected virtual void Start(){
		this.image = this.gameObject.GetComponent<Image>();
	}
	
	protected virtual void Update(){
		if (From == null || To == null) {
			return;
		}
		Vector2 fp;
		Vector2 tp;

		fp = this.From.localPosition ;
		tp = this.To.localPosition ;
		
		
		if (Application.isEditor) {
			this.gameObject.name = "Line (" + From.name + "-" + To.name + ")";
		}
		
		// Example: From (0,0) and To (3,4) give a width of 5 and an angle of atan2(4,3), about
		// 53.13 degrees.
		Vector3 heading = this.To.localPosition  - this.From.localPosition;
		float angle = Mathf.Atan2(heading.y, heading.x);
		
		this.image.transform.localPosition = new Vector3(fp.x,fp.y,0);
		float distance = Vector2.Distance(fp,tp);
		
		this.image.rectTransform.sizeDelta = new Vector2(distance,this.Width);
		
		this.image.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle * Mathf.Rad2Deg));
		
		
	}

	public virtual void Dispose(){
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Pooled counterpart of Dispose; use it only for objects that came from PoolManager.Spawn.
	/// </summary>
	public virtual void Dispose2(){
		PoolManager.Despawn(this.gameObject);
	}

}
