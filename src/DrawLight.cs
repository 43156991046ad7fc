/*
 * Builds a pooled picture of stars and connecting lines from raw Star and Line data under this
 * transform. Init first returns any previous objects to the pool, places one DrawStar per Star at
 * its X,Y, then resolves each Line's two IDs to star transforms and spawns a DrawLine between
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawLight:MonoBehaviour
{

	public DrawStar StarBase;
	public DrawLine LineBase;

	List<DrawStar> listStar  = new List<DrawStar>();
	List<DrawLine> listLine  = new List<DrawLine>();


	public void Init(List<Star> listStarRaw, List<Line> listLineRaw){

		this.Dispose ();
		foreach(var star in listStarRaw){
			listStar.Add(this.CreateStar(star));
		}

		foreach(var line in listLineRaw){
			var tran1 = FindStar(line.IDA);
			var tran2 = FindStar(line.IDB);
			// Lines with an ID that matches no star are skipped silently; this includes ID -1,
			// which FindStar never matches.
			if(tran1 != null && tran2 != null ){
				listLine.Add(CreateStarLine(tran1, tran2));
			}
		}

	}

	#region Dispose

	public void Dispose(){
		foreach(var item in listStar){
			// Despawn rather than Destroy, matching the PoolManager.Spawn used to create them.
			item.Dispose2();
		}
		listStar.Clear();

		foreach(var item in listLine){
			item.Dispose2();
		}
		listLine.Clear();


	}

	#endregion



	private DrawStar CreateStar(Star star){
		var clone = PoolManager.Spawn(this.StarBase.gameObject).GetComponent<DrawStar>();
		clone.transform.SetParent(this.transform);
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = new Vector2(star.X, star.Y);
		clone.Init2 (star);
		return clone;
	}


	private DrawLine CreateStarLine(Transform a, Transform b){
		var clone = PoolManager.Spawn(this.LineBase.gameObject).GetComponent<DrawLine>();
		clone.transform.SetParent(this.transform);
		// First sibling, so lines are drawn beneath the stars.
		clone.transform.SetAsFirstSibling ();
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.zero;
		clone.From = a;
		clone.To = b;
		return clone;
	}


	public Transform FindStar(int id){
		foreach(var item in listStar) {
			if(item.Star.ID != -1 &&  item.Star.ID == id){
				return item.transform;
			}
		}
		return null;
	}



}
