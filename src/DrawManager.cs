/*
 * Singleton that instantiates a DrawStar per Star and a DrawLine per Line of a ListStarManager
 * under this transform, and destroys them again in Dispose. Stars start at the local origin;
 * DrawStar.Init and its Update then position them from their targets. Lines are linked to stars
 * through FindStar, so stars must be added before lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawManager:MonoBehaviour
{

	public static DrawManager Instance;
	public DrawStar Star;
	public DrawLine StarLine;
	

	List<DrawStar> ListsStar = new List<DrawStar>();
	List<DrawLine> ListsStarLine = new List<DrawLine>();
	
	
	void Awake(){
		Instance = this;
	}

	/// <summary>
	/// Appends without clearing, so a second call adds to what is already shown; pairs whose IDs
	/// find no star are skipped.
	/// </summary>
	public void Init(ListStarManager listStar){
		foreach(var star in listStar.Stars){
			this.AddStar(star);
		}
		
		foreach(var line in listStar.Lines){
			Transform f = FindStar(line.IDA);
			Transform to = FindStar(line.IDB);
			if(f != null &&  to != null){
				this.AddStarLine(f,to);
			}
		}
		
	}

	public Transform FindStar(int id){
		foreach(var item in ListsStar) {
			if(item.Star.ID != -1 &&  item.Star.ID == id){
				return item.transform;
			}
		}
		return null;
			}

	
	public void AddStar(Star star){
		this.ListsStar.Add(CreateStar(star));
	}
	
	public  void AddStarLine(Transform a, Transform b)
	{
		this.ListsStarLine.Add(CreateStarLine(a, b));
	}

	private  DrawStar CreateStar(Star star){
		DrawStar clone = GameObject.Instantiate(this.Star);
		clone.transform.SetParent(this.transform);
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		clone.Init(star);
		return clone;
	}

	private DrawLine CreateStarLine(Transform a, Transform b){
		var clone = GameObject.Instantiate(this.StarLine);
		clone.transform.SetParent(this.transform);
		// First sibling keeps lines behind stars.
		clone.transform.SetAsFirstSibling ();
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		clone.From = a;
		clone.To = b;
		return clone;
	}
	
	#region Dispose
	
	/// <summary>
	/// Lines go first, then stars; both use Destroy, matching the Instantiate calls here.
	/// </summary>
	public  void Dispose(){
		if (this.ListsStarLine != null) {
			foreach(var item in this.ListsStarLine){
				item.Dispose();
			}
			this.ListsStarLine.Clear();
		}
		if (this.ListsStar != null) {
			foreach(var item in this.ListsStar){
				item.Dispose();
			}
			this.ListsStar.Clear();
		}
		
	}

	#endregion
}
